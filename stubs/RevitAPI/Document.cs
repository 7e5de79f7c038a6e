// Stand-in for Revit (RevitAPI.dll): the document as an element store by id, its transactions
// (an undo journal), categories and the element collector. Not Autodesk's implementation.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Autodesk.Revit.ApplicationServices;

namespace Autodesk.Revit.DB
{
    public class Document
    {
        private readonly SortedDictionary<long, Element> elements = new SortedDictionary<long, Element>();
        private readonly List<Action> journal = new List<Action>();
        private long nextId = 100;
        internal Transaction OpenTransaction;
        internal bool Loading;

        internal Document(Application application, string pathName)
        {
            Application = application;
            PathName = pathName;
            Title = System.IO.Path.GetFileNameWithoutExtension(pathName);
            Create = new Creation.Document(this);
            Settings = new Settings(this);
            DocumentGuid = Guid.NewGuid();
        }

        public Application Application { get; }
        public Creation.Document Create { get; }
        public Settings Settings { get; }
        public string PathName { get; }
        public string Title { get; }
        public bool IsFamilyDocument { get; internal set; }
        public bool IsReadOnly { get; internal set; }
        public bool IsModifiable => OpenTransaction != null;
        internal Guid DocumentGuid { get; }
        internal ForgeTypeId LengthUnit { get; set; } = UnitTypeId.FeetFractionalInches;
        internal bool ComputeVolumes { get; set; }
        internal IEnumerable<Element> Elements => elements.Values;
        internal int JournalLength => journal.Count;

        public Units GetUnits() => new Units(LengthUnit);

        /// <summary>Null for an unknown or invalid id; the same instance every time.</summary>
        public Element GetElement(ElementId id)
        {
            if (id is null) throw new ArgumentNullException(nameof(id));
            return elements.TryGetValue(id.Value, out Element e) ? e : null;
        }

        /// <summary>Values are computed when read, so there is nothing left to regenerate.</summary>
        public void Regenerate() { }

        /// <summary>Deletes the element and everything that depends on it.</summary>
        public ICollection<ElementId> Delete(ElementId elementId)
        {
            Element element = GetElement(elementId) ?? throw new Exceptions.ArgumentException("The element does not exist in the document.");
            var deleted = new List<ElementId>();
            foreach (Element dependent in elements.Values.Where(e => e.DependsOn(element)).ToList())
                if (elements.ContainsKey(dependent.Id.Value)) deleted.AddRange(Delete(dependent.Id));
            Journal(() => elements[element.Id.Value] = element);
            elements.Remove(element.Id.Value);
            deleted.Add(elementId);
            return deleted;
        }

        internal ElementId NewId() => new ElementId(nextId++);

        internal T Add<T>(T element) where T : Element
        {
            element.Document = this;
            element.Id = NewId();
            Journal(() => elements.Remove(element.Id.Value));
            elements[element.Id.Value] = element;
            return element;
        }

        /// <summary>Records how to undo a change; changes need an open transaction.</summary>
        internal void Journal(Action undo)
        {
            if (Loading) return;
            if (OpenTransaction == null)
                throw new Exceptions.InvalidOperationException("Attempt to modify the model outside of a transaction.");
            journal.Add(undo);
        }

        internal void UndoTo(int length)
        {
            for (int i = journal.Count - 1; i >= length; i--) journal[i]();
            journal.RemoveRange(length, journal.Count - length);
        }

        internal void ClearJournal() => journal.Clear();
    }

    public class Transaction : IDisposable
    {
        private readonly Document document;
        private TransactionStatus status = TransactionStatus.Uninitialized;

        public Transaction(Document document, string name) { this.document = document; Name = name; }
        public string Name { get; }

        public TransactionStatus Start()
        {
            if (document.OpenTransaction != null || document.IsReadOnly)
                throw new Exceptions.InvalidOperationException("A transaction cannot be started now.");
            document.OpenTransaction = this;
            return status = TransactionStatus.Started;
        }

        public TransactionStatus Commit()
        {
            if (status != TransactionStatus.Started) throw new Exceptions.InvalidOperationException("The transaction has not been started.");
            // Committing here only forgets the undo journal, and no regeneration or failure
            // processing runs, unlike Revit, where committing regenerates the model and reports
            // warnings and errors through failure handling.
            document.ClearJournal();
            document.OpenTransaction = null;
            return status = TransactionStatus.Committed;
        }

        public TransactionStatus RollBack()
        {
            if (status != TransactionStatus.Started) throw new Exceptions.InvalidOperationException("The transaction has not been started.");
            document.UndoTo(0);
            document.OpenTransaction = null;
            return status = TransactionStatus.RolledBack;
        }

        /// <summary>Disposing a started transaction rolls it back.</summary>
        public void Dispose()
        {
            if (status == TransactionStatus.Started) RollBack();
        }
    }

    public class SubTransaction : IDisposable
    {
        private readonly Document document;
        private TransactionStatus status = TransactionStatus.Uninitialized;
        private int mark;

        public SubTransaction(Document document) { this.document = document; }

        public TransactionStatus Start()
        {
            if (!document.IsModifiable) throw new Exceptions.InvalidOperationException("A sub-transaction needs an open transaction.");
            mark = document.JournalLength;
            return status = TransactionStatus.Started;
        }

        /// <summary>The changes stay in the enclosing transaction.</summary>
        public TransactionStatus Commit()
        {
            if (status != TransactionStatus.Started) throw new Exceptions.InvalidOperationException("The sub-transaction has not been started.");
            return status = TransactionStatus.Committed;
        }

        public TransactionStatus RollBack()
        {
            if (status != TransactionStatus.Started) throw new Exceptions.InvalidOperationException("The sub-transaction has not been started.");
            document.UndoTo(mark);
            return status = TransactionStatus.RolledBack;
        }

        public void Dispose()
        {
            if (status == TransactionStatus.Started) RollBack();
        }
    }

    public class Settings
    {
        internal Settings(Document document) { Categories = new Categories(document); }
        public Categories Categories { get; }
    }

    public class Categories
    {
        private readonly Document document;
        private readonly Dictionary<BuiltInCategory, Category> builtIn = new Dictionary<BuiltInCategory, Category>();

        internal Categories(Document document) { this.document = document; }

        [IndexerName("ItemByBuiltInCategory")]
        public Category this[BuiltInCategory id] => get_Item(id);

        public Category get_Item(BuiltInCategory id)
        {
            if (!builtIn.TryGetValue(id, out Category category))
                builtIn[id] = category = new Category(document, new ElementId(id), id.ToString().Replace("OST_", ""), null);
            return category;
        }
    }

    public class Category
    {
        internal readonly List<Category> Children = new List<Category>();
        internal GraphicsStyle ProjectionStyle;

        internal Category(Document document, ElementId id, string name, Category parent)
        {
            Document = document;
            Id = id;
            Name = name;
            Parent = parent;
        }

        internal Document Document { get; }
        public ElementId Id { get; }
        public string Name { get; }
        public Category Parent { get; }
        public CategoryNameMap SubCategories => new CategoryNameMap(Children);
        /// <summary>
        /// Only line styles made by AddLineStyle carry a projection style here, so built-in
        /// categories give null, and Cut always gives null, unlike Revit, which returns the
        /// category's style of the asked type wherever the category has one.
        /// </summary>
        public GraphicsStyle GetGraphicsStyle(GraphicsStyleType type) => type == GraphicsStyleType.Projection ? ProjectionStyle : null;

        /// <summary>A line style: a subcategory of Lines with its projection graphics style element.</summary>
        internal Category AddLineStyle(string name)
        {
            var sub = new Category(Document, Document.NewId(), name, this);
            sub.ProjectionStyle = Document.Add(new GraphicsStyle(sub, name));
            Children.Add(sub);
            return sub;
        }
    }

    public class CategoryNameMap : IEnumerable
    {
        private readonly List<Category> categories;
        internal CategoryNameMap(IEnumerable<Category> categories) { this.categories = categories.ToList(); }
        public IEnumerator GetEnumerator() => categories.GetEnumerator();
    }

    /// <summary>Filters the document's elements, in id order; enumerating it again starts over.</summary>
    public class FilteredElementCollector : IEnumerable<Element>
    {
        private readonly Document document;
        private readonly List<Func<Element, bool>> filters = new List<Func<Element, bool>>();

        public FilteredElementCollector(Document document) { this.document = document; }

        /// <summary>Only the elements visible in the view.</summary>
        public FilteredElementCollector(Document document, ElementId viewId) : this(document)
        {
            View view = document.GetElement(viewId) as View ?? throw new Exceptions.ArgumentException("viewId is not a view.");
            filters.Add(e => e.IsVisibleIn(view));
        }

        private FilteredElementCollector Where(Func<Element, bool> filter) { filters.Add(filter); return this; }

        /// <summary>
        /// Any type is accepted here and matched with IsInstanceOfType, subclasses included, unlike
        /// Revit, which throws for classes that exist only in the API, such as Room, which must be
        /// collected as SpatialElement.
        /// </summary>
        public FilteredElementCollector OfClass(Type type) => Where(type.IsInstanceOfType);
        public FilteredElementCollector OfCategory(BuiltInCategory category) => Where(e => e.BuiltInCategory == category);
        public FilteredElementCollector WhereElementIsElementType() => Where(e => e is ElementType);
        public FilteredElementCollector WhereElementIsNotElementType() => Where(e => !(e is ElementType));
        public FilteredElementCollector OwnedByView(ElementId viewId) => Where(e => e.OwnerViewId == viewId);
        public FilteredElementCollector WherePasses(ElementFilter filter) => Where(filter.Passes);

        public IList<Element> ToElements() => this.ToList();
        public ICollection<ElementId> ToElementIds() => this.Select(e => e.Id).ToList();

        /// <summary>
        /// With no filter added this yields every element in the document, unlike Revit, which
        /// throws when a collector with no filter applied is iterated or its elements are
        /// extracted.
        /// </summary>
        public IEnumerator<Element> GetEnumerator() => document.Elements.Where(e => filters.All(f => f(e))).ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public abstract class ElementFilter
    {
        internal abstract bool Passes(Element element);
    }

    public class ElementClassFilter : ElementFilter
    {
        private readonly Type type;
        public ElementClassFilter(Type type) { this.type = type; }
        internal override bool Passes(Element element) => type.IsInstanceOfType(element);
    }

    public class ElementParameterFilter : ElementFilter
    {
        private readonly FilterRule rule;
        public ElementParameterFilter(FilterRule rule) { this.rule = rule; }
        internal override bool Passes(Element element) => rule.Passes(element);
    }

    public abstract class FilterRule
    {
        internal abstract bool Passes(Element element);
    }

    public class FilterElementIdRule : FilterRule
    {
        private readonly FilterableValueProvider provider;
        private readonly FilterNumericRuleEvaluator evaluator;
        private readonly ElementId value;

        public FilterElementIdRule(FilterableValueProvider valueProvider, FilterNumericRuleEvaluator evaluator, ElementId ruleValue)
        {
            provider = valueProvider; this.evaluator = evaluator; value = ruleValue;
        }

        internal override bool Passes(Element element)
        {
            ElementId actual = provider.Value(element)?.AsElementId();
            return actual is not null && evaluator.Evaluate(actual.Value.CompareTo(value.Value));
        }
    }

    public abstract class FilterableValueProvider
    {
        internal abstract Parameter Value(Element element);
    }

    public class ParameterValueProvider : FilterableValueProvider
    {
        private readonly ElementId parameter;
        public ParameterValueProvider(ElementId parameter) { this.parameter = parameter; }
        /// <summary>
        /// Only built-in parameters can be found, because the id is cast back to the enum, unlike
        /// Revit, whose provider also reads shared and project parameters by their ids.
        /// </summary>
        internal override Parameter Value(Element element) => element.get_Parameter((BuiltInParameter)parameter.Value);
    }

    public abstract class FilterNumericRuleEvaluator
    {
        internal abstract bool Evaluate(int comparison);
    }

    public class FilterNumericEquals : FilterNumericRuleEvaluator
    {
        internal override bool Evaluate(int comparison) => comparison == 0;
    }

    public interface IFailuresPreprocessor
    {
        FailureProcessingResult PreprocessFailures(FailuresAccessor failuresAccessor);
    }

    public class FailureMessageAccessor { }

    public class FailuresAccessor
    {
        /// <summary>
        /// Nothing here ever adds to this list, so GetFailureMessages always returns an empty list
        /// in this stub, unlike Revit, where it holds the warnings and errors raised by the
        /// transaction being committed.
        /// </summary>
        private readonly List<FailureMessageAccessor> messages = new List<FailureMessageAccessor>();
        public IList<FailureMessageAccessor> GetFailureMessages() => messages.ToList();
        public void DeleteWarning(FailureMessageAccessor failure) => messages.Remove(failure);
    }

    public class ElementSet : IEnumerable
    {
        private readonly List<Element> items = new List<Element>();
        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }
}

namespace Autodesk.Revit.ApplicationServices
{
    public class Application
    {
        /// <summary>Curves shorter than this (feet) are refused.</summary>
        public double ShortCurveTolerance => DB.Line.ShortCurveTolerance;

        /// <summary>Opens a model file of the stand-in's plain XML format (see ModelFile.cs).</summary>
        public DB.Document OpenDocumentFile(string filePath) => DB.ModelFile.Open(this, filePath);
    }
}
