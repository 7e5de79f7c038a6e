// Stand-in for Revit (RevitAPI.dll): elements, parameters and the model elements the add-in reads
// (levels, phases, walls, floors, ceilings, family instances, rooms) and what it creates besides
// views (filled regions, tags, dimensions, detail lines). Plain code, not Autodesk's.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Autodesk.Revit.DB.Architecture;

namespace Autodesk.Revit.DB
{
    public class Definition
    {
        internal Definition(string name) { Name = name; }
        public string Name { get; }
    }

    /// <summary>A stored value; changes are journalled so transactions can undo them.</summary>
    public class Parameter
    {
        private readonly Element owner;
        private object value;

        internal Parameter(Element owner, string name, BuiltInParameter builtIn, StorageType storageType, object value, bool readOnly = false)
        {
            this.owner = owner;
            Definition = new Definition(name);
            BuiltIn = builtIn;
            StorageType = storageType;
            this.value = value;
            IsReadOnly = readOnly;
        }

        public Definition Definition { get; }
        internal BuiltInParameter BuiltIn { get; }
        public StorageType StorageType { get; }
        public bool IsReadOnly { get; }
        public double AsDouble() => value is double d ? d : value is int i ? i : 0;
        public int AsInteger() => value is int i ? i : 0;
        public string AsString() => StorageType == StorageType.String ? (string)value : null;
        public ElementId AsElementId() => value as ElementId ?? (StorageType == StorageType.ElementId ? ElementId.InvalidElementId : null);

        public string AsValueString()
        {
            switch (StorageType)
            {
                case StorageType.String: return (string)value;
                // A double is shown as its raw internal number with at most two decimals (2.5 feet
                // gives "2.5"), unlike Revit, which formats it in the document's display units.
                case StorageType.Double: return AsDouble().ToString("0.##", CultureInfo.InvariantCulture);
                case StorageType.Integer: return AsInteger().ToString(CultureInfo.InvariantCulture);
                case StorageType.ElementId: return owner.Document?.GetElement(AsElementId())?.Name;
                default: return null;
            }
        }

        public void Set(string text) => Store(StorageType.String, text);
        public void Set(int number) => Store(StorageType.Integer, number);
        public void Set(ElementId id) => Store(StorageType.ElementId, id);

        private void Store(StorageType type, object newValue)
        {
            if (IsReadOnly) throw new Exceptions.InvalidOperationException("The parameter is read-only.");
            if (type != StorageType) throw new Exceptions.InvalidOperationException("The parameter does not store this kind of value.");
            object old = value;
            owner.Document.Journal(() => value = old);
            value = newValue;
        }
    }

    public class ParameterSet : IEnumerable
    {
        private readonly List<Parameter> parameters;
        internal ParameterSet(IEnumerable<Parameter> parameters) { this.parameters = parameters.ToList(); }
        public IEnumerator GetEnumerator() => parameters.GetEnumerator();
    }

    public class Element
    {
        private readonly List<Parameter> parameters = new List<Parameter>();
        private string name = "";
        private ElementId typeId = ElementId.InvalidElementId;

        public Document Document { get; internal set; }
        public ElementId Id { get; internal set; }
        public string UniqueId => Document.DocumentGuid.ToString("D") + "-" + Id.Value.ToString("x8", CultureInfo.InvariantCulture);
        internal BuiltInCategory BuiltInCategory { get; set; } = BuiltInCategory.INVALID;
        public Category Category => BuiltInCategory == BuiltInCategory.INVALID ? null : Document.Settings.Categories[BuiltInCategory];
        public ElementId LevelId { get; internal set; } = ElementId.InvalidElementId;
        public ElementId OwnerViewId { get; internal set; } = ElementId.InvalidElementId;
        /// <summary>The element this one belongs to; deleting that deletes this.</summary>
        internal ElementId HostId { get; set; } = ElementId.InvalidElementId;
        public virtual Location Location => null;
        public ParameterSet Parameters => new ParameterSet(parameters);

        public virtual string Name
        {
            get => name;
            set => Change(ref name, value, v => name = v);
        }

        /// <summary>Sets a field and journals the old value.</summary>
        internal void Change<T>(ref T field, T value, Action<T> restore)
        {
            T old = field;
            Document?.Journal(() => restore(old));
            field = value;
        }

        internal Parameter AddParameter(string parameterName, BuiltInParameter builtIn, StorageType storageType, object value, bool readOnly = false)
        {
            var parameter = new Parameter(this, parameterName, builtIn, storageType, value, readOnly);
            parameters.Add(parameter);
            return parameter;
        }

        public Parameter LookupParameter(string name) => parameters.FirstOrDefault(p => p.Definition.Name == name);
        public Parameter get_Parameter(BuiltInParameter parameterId) => parameters.FirstOrDefault(p => p.BuiltIn == parameterId && parameterId != BuiltInParameter.INVALID);

        public ElementId GetTypeId() => typeId;
        /// <summary>
        /// The list is empty unless a subclass overrides it, so ChangeTypeId then always throws,
        /// unlike Revit, which lists the types the element may switch to.
        /// </summary>
        public virtual ICollection<ElementId> GetValidTypes() => new List<ElementId>();

        public void ChangeTypeId(ElementId typeId)
        {
            if (!GetValidTypes().Contains(typeId)) throw new Exceptions.ArgumentException("The type is not valid for this element.");
            SetType(typeId);
        }

        internal void SetType(ElementId id) => Change(ref typeId, id, v => typeId = v);

        public virtual BoundingBoxXYZ get_BoundingBox(View view) => null;
        public virtual GeometryElement get_Geometry(Options options) => null;
        public virtual GeometryObject GetGeometryObjectFromReference(Reference reference) => null;

        public IList<ElementId> GetDependentElements(ElementFilter filter)
            => Document.Elements.Where(e => e.HostId == Id && (filter == null || filter.Passes(e))).Select(e => e.Id).ToList();

        /// <summary>Elements are never hidden one by one in the stand-in.</summary>
        public bool IsHidden(View view) => false;

        internal virtual bool DependsOn(Element element) => HostId == element.Id || OwnerViewId == element.Id;

        /// <summary>Model elements show where their box meets the view's volume; view-owned ones in their view.</summary>
        internal virtual bool IsVisibleIn(View view)
        {
            if (OwnerViewId != ElementId.InvalidElementId) return OwnerViewId == view.Id;
            BoundingBoxXYZ box = get_BoundingBox(null);
            return box != null && view.Sees(box);
        }

        /// <summary>
        /// In this file only CurveElement and FilledRegion override Move and nothing overrides
        /// Rotate, so moving other elements here throws, and so does rotating any element from this
        /// file, unlike Revit, which also moves and rotates tags, family instances and other
        /// movable elements.
        /// </summary>
        internal virtual void Move(XYZ translation) => throw new Exceptions.ArgumentException("The element cannot be moved.");
        internal virtual void Rotate(Line axis, double angle) => throw new Exceptions.ArgumentException("The element cannot be rotated.");
    }

    public class ElementType : Element
    {
        public string FamilyName { get; internal set; } = "";
        /// <summary>For viewport types: whether the viewport shows its title.</summary>
        internal bool ShowsTitle { get; set; } = true;
    }

    public class Family : Element { }

    public class FamilySymbol : ElementType
    {
        private bool active = true;
        private BoundingBoxXYZ size;

        internal FamilySymbol(Family family, BuiltInCategory category, string name)
        {
            Family = family;
            FamilyName = family.Name;
            BuiltInCategory = category;
            Name = name;
        }

        public Family Family { get; }
        public bool IsActive => active;
        public void Activate() => Change(ref active, true, v => active = v);
        internal void Deactivate() => active = false;

        /// <summary>A title block type gives its sheet extents in sheet feet.</summary>
        internal void SetSize(double width, double height) => size = new BoundingBoxXYZ { Min = XYZ.Zero, Max = new XYZ(width, height, 0) };
        public override BoundingBoxXYZ get_BoundingBox(View view) => size?.Copy();
    }

    public class Instance : Element { }

    public class Location { }

    public class LocationPoint : Location
    {
        internal LocationPoint(XYZ point) { Point = point; }
        public XYZ Point { get; }
    }

    public class Level : Element
    {
        internal Level(string name, double elevation) { Name = name; Elevation = elevation; BuiltInCategory = BuiltInCategory.OST_Levels; }
        public double Elevation { get; }

        /// <summary>A datum line across the elevation's crop, a little past its sides.</summary>
        public override BoundingBoxXYZ get_BoundingBox(View view)
        {
            if (view == null || view.ViewType != ViewType.Elevation) return null;
            BoundingBoxXYZ crop = view.CropBox;
            double overhang = 0.05 * view.Scale;
            double y = crop.Transform.Inverse.OfPoint(new XYZ(0, 0, Elevation)).Y;
            return BoundingBoxXYZ.Around(new[]
            {
                crop.Transform.OfPoint(new XYZ(crop.Min.X - overhang, y, 0)),
                crop.Transform.OfPoint(new XYZ(crop.Max.X + overhang, y, 0))
            });
        }

        /// <summary>Levels are datums: they show in elevations whose crop spans their height.</summary>
        internal override bool IsVisibleIn(View view)
        {
            if (view.ViewType != ViewType.Elevation || view.IsTemplate) return false;
            BoundingBoxXYZ crop = view.CropBox;
            double y = crop.Transform.Inverse.OfPoint(new XYZ(0, 0, Elevation)).Y;
            return y >= crop.Min.Y && y <= crop.Max.Y;
        }
    }

    public class Grid : Element { }

    public class Phase : Element { }

    /// <summary>Its faces carry references to it by face index.</summary>
    public class HostObject : Element
    {
        private readonly Solid solid;
        internal HostObject(Solid solid) { this.solid = new Solid(solid.PlanarFaces.Select((f, i) => new PlanarFace(f.Polygon, new Reference(this, i)))); }

        /// <summary>Faces carry references only when asked for.</summary>
        public override GeometryElement get_Geometry(Options options)
            => new GeometryElement(new[] { options != null && options.ComputeReferences ? solid : new Solid(Faces.Select(f => new PlanarFace(f.Polygon, null))) });
        public override GeometryObject GetGeometryObjectFromReference(Reference reference)
            => reference.ElementId == Id && reference.FaceIndex >= 0 ? solid.Faces.Items.ElementAtOrDefault(reference.FaceIndex) : null;
        public override BoundingBoxXYZ get_BoundingBox(View view) => BoundingBoxXYZ.Around(solid.Faces.Items.SelectMany(f => f.Polygon));
        internal IEnumerable<PlanarFace> Faces => solid.Faces.Items.Cast<PlanarFace>();
    }

    /// <summary>A straight wall; face 0 is its exterior side, face 1 its interior side.</summary>
    public class Wall : HostObject
    {
        internal Wall(XYZ start, XYZ end, double thickness, double bottom, double top)
            : base(Box(start, end, thickness, bottom, top))
        {
            Start = start; End = end; Thickness = thickness;
            BuiltInCategory = BuiltInCategory.OST_Walls;
        }

        internal XYZ Start { get; }
        internal XYZ End { get; }
        internal double Thickness { get; }
        /// <summary>Points to the exterior side.</summary>
        internal XYZ Orientation => XYZ.BasisZ.CrossProduct(End - Start).Normalize();

        private static Solid Box(XYZ start, XYZ end, double thickness, double bottom, double top)
        {
            XYZ o = XYZ.BasisZ.CrossProduct(end - start).Normalize() * (thickness / 2);
            // Plan outline counter-clockwise: interior side first, then the exterior side back.
            var plan = new List<XYZ> { start - o, end - o, end + o, start + o };
            Solid prism = Solid.Prism(plan, bottom, top);
            IList<PlanarFace> faces = prism.PlanarFaces;
            // Side faces follow the outline: face 4 faces the exterior (+o), face 2 the interior.
            return new Solid(new[] { faces[4], faces[2], faces[0], faces[1], faces[3], faces[5] });
        }
    }

    public class Floor : HostObject
    {
        internal Floor(Solid solid) : base(solid) { BuiltInCategory = BuiltInCategory.OST_Floors; }
    }

    public class Ceiling : HostObject
    {
        internal Ceiling(Solid solid) : base(solid) { BuiltInCategory = BuiltInCategory.OST_Ceilings; }
    }

    public static class HostObjectUtils
    {
        public static IList<Reference> GetSideFaces(HostObject hostObject, ShellLayerType side)
            => hostObject is Wall wall ? new List<Reference> { new Reference(wall, side == ShellLayerType.Exterior ? 0 : 1) } : new List<Reference>();
    }

    /// <summary>A door, window or other family placed at a point; doors and windows sit in a host wall.</summary>
    public class FamilyInstance : Instance
    {
        private readonly XYZ point;
        private readonly double width, depth, height;

        internal FamilyInstance(FamilySymbol symbol, XYZ point, XYZ facing, double width, double depth, double height)
        {
            BuiltInCategory = symbol.BuiltInCategory;
            Name = symbol.Name;
            this.point = point;
            FacingOrientation = facing.Normalize();
            this.width = width; this.depth = depth; this.height = height;
            SetType(symbol.Id);
        }

        public XYZ FacingOrientation { get; }
        public override Location Location => new LocationPoint(point);

        public override BoundingBoxXYZ get_BoundingBox(View view)
        {
            XYZ along = XYZ.BasisZ.CrossProduct(FacingOrientation) * (width / 2), across = FacingOrientation * (depth / 2);
            return BoundingBoxXYZ.Around(new[] { point - along - across, point + along + across, point - along + across, point + along - across, point + new XYZ(0, 0, height) + along + across });
        }

        /// <summary>The room on the facing side.</summary>
        public Room get_ToRoom(Phase phase) => IsOpening ? RoomAt(point + FacingOrientation * (depth / 2 + 0.5), phase) : null;
        /// <summary>The room on the other side.</summary>
        public Room get_FromRoom(Phase phase) => IsOpening ? RoomAt(point - FacingOrientation * (depth / 2 + 0.5), phase) : null;
        public Room get_Room(Phase phase) => IsOpening ? null : RoomAt(point, phase);

        private bool IsOpening => BuiltInCategory == BuiltInCategory.OST_Doors || BuiltInCategory == BuiltInCategory.OST_Windows;

        private Room RoomAt(XYZ p, Phase phase)
            => Document.Elements.OfType<Room>().FirstOrDefault(r => r.PhaseId == phase?.Id && r.IsPointInRoom(new XYZ(p.X, p.Y, r.Bottom + 1)));
    }

    public class GraphicsStyle : Element
    {
        internal GraphicsStyle(Category category, string name) { GraphicsStyleCategory = category; Name = name; }
        public Category GraphicsStyleCategory { get; }
        public GraphicsStyleType GraphicsStyleType => GraphicsStyleType.Projection;
    }

    public class CurveElement : Element
    {
        private Curve curve;
        private Element lineStyle;

        internal CurveElement(Curve curve) { this.curve = curve; BuiltInCategory = BuiltInCategory.OST_Lines; }

        public Curve GeometryCurve => curve;

        /// <summary>Only a line style (a graphics style of a Lines subcategory) is accepted.</summary>
        public Element LineStyle
        {
            get => lineStyle;
            set
            {
                if (!(value is GraphicsStyle style) || style.GraphicsStyleCategory?.Parent?.Id != new ElementId(BuiltInCategory.OST_Lines))
                    throw new Exceptions.ArgumentException("The element is not a line style.");
                Change(ref lineStyle, value, v => lineStyle = v);
            }
        }

        internal override void Move(XYZ translation)
        {
            Curve moved = curve.Transformed(Transform.Frame(translation, XYZ.BasisX, XYZ.BasisY, XYZ.BasisZ));
            Change(ref curve, moved, v => curve = v);
        }
    }

    public class DetailCurve : CurveElement
    {
        internal DetailCurve(Curve curve) : base(curve) { }
    }

    public class Sketch : Element
    {
        public IList<ElementId> GetAllElements() => Document.Elements.Where(e => e.HostId == Id).Select(e => e.Id).ToList();
    }

    public class FilledRegionType : ElementType { }

    /// <summary>A filled region drawn in one view; its boundary lines live in a sketch.</summary>
    public class FilledRegion : Element
    {
        private List<CurveLoop> loops;

        public static FilledRegion Create(Document document, ElementId typeId, ElementId viewId, IList<CurveLoop> boundaries)
        {
            if (!(document.GetElement(typeId) is FilledRegionType)) throw new Exceptions.ArgumentException("typeId is not a filled region type.");
            if (!(document.GetElement(viewId) is View view) || view.IsTemplate || view is View3D) throw new Exceptions.ArgumentException("The view cannot hold a filled region.");
            if (boundaries == null || boundaries.Count == 0 || boundaries.Any(l => !l.IsClosed))
                throw new Exceptions.ArgumentException("The boundaries must be closed loops.");
            var region = document.Add(new FilledRegion { OwnerViewId = viewId, BuiltInCategory = BuiltInCategory.OST_DetailComponents, loops = boundaries.ToList() });
            region.SetType(typeId);
            var sketch = document.Add(new Sketch { HostId = region.Id, BuiltInCategory = BuiltInCategory.OST_SketchLines });
            foreach (Curve c in boundaries.SelectMany(l => l))
                document.Add(new CurveElement(c) { HostId = sketch.Id });
            return region;
        }

        public IList<CurveLoop> GetBoundaries() => loops.ToList();

        internal override void Move(XYZ translation)
        {
            Transform shift = Transform.Frame(translation, XYZ.BasisX, XYZ.BasisY, XYZ.BasisZ);
            Change(ref loops, loops.Select(l => l.Transformed(shift)).ToList(), v => loops = v);
            foreach (ElementId sketch in GetDependentElements(new ElementClassFilter(typeof(Sketch))))
                foreach (ElementId curve in ((Sketch)Document.GetElement(sketch)).GetAllElements())
                    Document.GetElement(curve).Move(translation);
        }
    }

    public class TextNote : Element { }

    public class DimensionType : ElementType
    {
        internal DimensionType(DimensionStyleType styleType) { StyleType = styleType; }
        public DimensionStyleType StyleType { get; }
    }

    /// <summary>A linear dimension between parallel faces; its value is their distance along the line.</summary>
    public class Dimension : Element
    {
        internal Dimension(Line line, ReferenceArray references, double value)
        {
            Curve = line; References = references; Value = value;
            BuiltInCategory = BuiltInCategory.OST_Dimensions;
        }

        public Curve Curve { get; }
        public ReferenceArray References { get; }
        public double? Value { get; }
        public XYZ Origin => ((Line)Curve).Evaluate(0.5, true);
    }

    /// <summary>A tag head is drawn as a 12 × 3 mm label on paper.</summary>
    internal static class TagBox
    {
        internal static BoundingBoxXYZ Around(XYZ head, View view, bool vertical)
        {
            // Every tag head gets this size whatever its family or text, unlike Revit, where the
            // extents follow the tag family's graphics and the text it shows.
            double halfWidth = 6 / 304.8 * view.Scale, halfHeight = 1.5 / 304.8 * view.Scale;
            if (vertical) (halfWidth, halfHeight) = (halfHeight, halfWidth);
            XYZ r = view.RightDirection * halfWidth, u = view.UpDirection * halfHeight;
            return BoundingBoxXYZ.Around(new[] { head - r - u, head + r + u, head - r + u, head + r - u });
        }
    }

    public class IndependentTag : Element
    {
        private XYZ head;
        private ElementId tagged;

        public static IndependentTag Create(Document document, ElementId symbolId, ElementId ownerDBViewId, Reference referenceToTag, bool addLeader, TagOrientation tagOrientation, XYZ pnt)
        {
            if (!(document.GetElement(symbolId) is FamilySymbol symbol) || !symbol.BuiltInCategory.ToString().EndsWith("Tags", StringComparison.Ordinal) && (int)symbol.BuiltInCategory != -2005022)
                throw new Exceptions.ArgumentException("symbolId is not a tag type.");
            if (!(document.GetElement(ownerDBViewId) is View view) || view.IsTemplate) throw new Exceptions.ArgumentException("The view cannot hold tags.");
            Element element = document.GetElement(referenceToTag.ElementId) ?? throw new Exceptions.ArgumentException("The reference does not exist.");
            if (!element.IsVisibleIn(view)) throw new Exceptions.ArgumentException("The element is not visible in the view.");
            // The addLeader argument is ignored, so no tag made here has a leader, unlike Revit,
            // which draws one when it is true.
            var tag = document.Add(new IndependentTag { OwnerViewId = ownerDBViewId, BuiltInCategory = symbol.BuiltInCategory, head = pnt, tagged = element.Id, TagOrientation = tagOrientation });
            tag.SetType(symbolId);
            return tag;
        }

        public XYZ TagHeadPosition { get => head; set => Change(ref head, value, v => head = v); }
        public TagOrientation TagOrientation { get; private set; }
        public ICollection<ElementId> GetTaggedLocalElementIds() => new List<ElementId> { tagged };
        public override BoundingBoxXYZ get_BoundingBox(View view) => view == null ? null : TagBox.Around(head, view, TagOrientation == TagOrientation.Vertical);
        internal override bool DependsOn(Element element) => base.DependsOn(element) || tagged == element.Id;
    }

    public class SpatialElementTag : Element { }

    public class BoundarySegment
    {
        private readonly Curve curve;
        internal BoundarySegment(Curve curve, ElementId elementId) { this.curve = curve; ElementId = elementId; }
        public ElementId ElementId { get; }
        public Curve GetCurve() => curve;
    }

    public class SpatialElementBoundaryOptions : IDisposable
    {
        public SpatialElementBoundaryLocation SpatialElementBoundaryLocation { get; set; } = SpatialElementBoundaryLocation.Finish;
        public void Dispose() { }
    }

    /// <summary>A room bounded by a plan polygon (outer loop counter-clockwise, then islands) and a height.</summary>
    public class SpatialElement : Element
    {
        public string Number => get_Parameter(BuiltInParameter.ROOM_NUMBER)?.AsString();

        public double Area => Loops.Count == 0 ? 0 : Math.Abs(SignedArea(Loops[0])) - Loops.Skip(1).Sum(l => Math.Abs(SignedArea(l)));
        internal List<List<XYZ>> Loops { get; set; } = new List<List<XYZ>>();
        internal double Bottom { get; set; }
        internal double Top { get; set; }
        internal XYZ Point { get; set; }
        internal ElementId PhaseId => get_Parameter(BuiltInParameter.ROOM_PHASE)?.AsElementId();
        public override Location Location => Point == null ? null : new LocationPoint(Point);

        internal static double SignedArea(IList<XYZ> loop)
        {
            double s = 0;
            for (int i = 0; i < loop.Count; i++) s += loop[i].X * loop[(i + 1) % loop.Count].Y - loop[(i + 1) % loop.Count].X * loop[i].Y;
            return s / 2;
        }

        /// <summary>Every boundary location gives the finish polygon: walls are taken as all core.</summary>
        public IList<IList<BoundarySegment>> GetBoundarySegments(SpatialElementBoundaryOptions options)
        {
            var result = new List<IList<BoundarySegment>>();
            if (Area <= 0) return result;
            foreach (List<XYZ> loop in Loops)
                result.Add(loop.Select((p, i) => new BoundarySegment(Line.CreateBound(p, loop[(i + 1) % loop.Count]), BoundingWall(p, loop[(i + 1) % loop.Count]))).ToList<BoundarySegment>());
            return result;
        }

        /// <summary>The wall whose interior or exterior face carries the segment.</summary>
        private ElementId BoundingWall(XYZ a, XYZ b)
        {
            foreach (Wall wall in Document.Elements.OfType<Wall>())
                foreach (XYZ offset in new[] { wall.Orientation * (wall.Thickness / 2), wall.Orientation * (-wall.Thickness / 2) })
                {
                    XYZ s = wall.Start + offset, d = (wall.End - wall.Start).Normalize();
                    double Off(XYZ p) => (new XYZ(p.X, p.Y, s.Z) - s).CrossProduct(d).GetLength();
                    double At(XYZ p) => (new XYZ(p.X, p.Y, s.Z) - s).DotProduct(d);
                    double length = wall.Start.DistanceTo(wall.End);
                    if (Off(a) < 1e-6 && Off(b) < 1e-6 && Math.Min(At(a), At(b)) > -1e-6 && Math.Max(At(a), At(b)) < length + 1e-6)
                        return wall.Id;
                }
            return ElementId.InvalidElementId;
        }

        public override BoundingBoxXYZ get_BoundingBox(View view)
        {
            if (Loops.Count == 0) return null;
            List<XYZ> outer = Loops[0];
            return new BoundingBoxXYZ { Min = new XYZ(outer.Min(p => p.X), outer.Min(p => p.Y), Bottom), Max = new XYZ(outer.Max(p => p.X), outer.Max(p => p.Y), Top) };
        }

        /// <summary>Inside the outer loop, outside every island, between floor and upper limit.</summary>
        internal bool Contains(XYZ point)
        {
            if (Loops.Count == 0 || point.Z < Bottom || point.Z > Top) return false;
            return Inside(Loops[0], point) && !Loops.Skip(1).Any(l => Inside(l, point));
        }

        internal static bool Inside(IList<XYZ> ring, XYZ p)
        {
            bool inside = false;
            for (int i = 0, j = ring.Count - 1; i < ring.Count; j = i++)
                if ((ring[i].Y > p.Y) != (ring[j].Y > p.Y) && p.X < (ring[j].X - ring[i].X) * (p.Y - ring[i].Y) / (ring[j].Y - ring[i].Y) + ring[i].X)
                    inside = !inside;
            return inside;
        }

        internal Solid Shape() => Solid.Prism(Loops[0], Bottom, Top);
    }

    public class LinkElementId
    {
        public LinkElementId(ElementId hostElementId) { HostElementId = hostElementId; }
        public ElementId HostElementId { get; }
    }

    public class SpatialElementBoundarySubface
    {
        private readonly Face face;
        internal SpatialElementBoundarySubface(ElementId host, Face face) { SpatialBoundaryElement = new LinkElementId(host); this.face = face; }
        public LinkElementId SpatialBoundaryElement { get; }
        public Face GetBoundingElementFace() => face;
    }

    public class SpatialElementGeometryResults
    {
        private readonly SpatialElement room;
        private readonly Solid solid;

        internal SpatialElementGeometryResults(SpatialElement room) { this.room = room; solid = room.Shape(); }

        public Solid GetGeometry() => solid;

        /// <summary>The floor under the room's bottom face, the ceiling over its top face.</summary>
        public IList<SpatialElementBoundarySubface> GetBoundaryFaceInfo(Face face)
        {
            var result = new List<SpatialElementBoundarySubface>();
            // Only horizontal faces are matched, so the room's side faces give an empty list here,
            // unlike Revit, which also reports the wall faces that bound them.
            if (!(face is PlanarFace planar) || Math.Abs(planar.FaceNormal.Z) < 0.999999) return result;
            bool bottom = planar.FaceNormal.Z < 0;
            XYZ probe = room.Point;
            foreach (HostObject host in room.Document.Elements.OfType<HostObject>().Where(h => bottom ? h is Floor : h is Ceiling))
            {
                PlanarFace bounding = host.Faces.FirstOrDefault(f => Math.Abs(f.FaceNormal.Z - (bottom ? 1 : -1)) < 1e-9
                    && Math.Abs(f.Origin.Z - planar.Origin.Z) < 1e-6 && probe != null && SpatialElement.Inside(f.Polygon, probe));
                if (bounding != null) result.Add(new SpatialElementBoundarySubface(host.Id, bounding));
            }
            return result;
        }
    }

    public class SpatialElementGeometryCalculator : IDisposable
    {
        public SpatialElementGeometryCalculator(Document document) { }

        public SpatialElementGeometryResults CalculateSpatialElementGeometry(SpatialElement spatialElement)
        {
            if (spatialElement.Area <= 0) throw new Exceptions.ArgumentException("The room is not enclosed.");
            return new SpatialElementGeometryResults(spatialElement);
        }

        public void Dispose() { }
    }

    public class AreaVolumeSettings
    {
        private AreaVolumeSettings(bool computeVolumes) { ComputeVolumes = computeVolumes; }
        public bool ComputeVolumes { get; }
        public static AreaVolumeSettings GetAreaVolumeSettings(Document document) => new AreaVolumeSettings(document.ComputeVolumes);
    }

    public static class ElementTransformUtils
    {
        public static void MoveElement(Document document, ElementId elementToMove, XYZ translation) => document.GetElement(elementToMove).Move(translation);
        public static void RotateElement(Document document, ElementId elementToRotate, Line axis, double angle) => document.GetElement(elementToRotate).Rotate(axis, angle);
    }
}

namespace Autodesk.Revit.DB.Architecture
{
    public class Room : SpatialElement
    {
        public GeometryElement ClosedShell => Area <= 0 ? null : new GeometryElement(new[] { Shape() });

        public bool IsPointInRoom(XYZ point) => Contains(point);
    }

    public class RoomTagType : FamilySymbol
    {
        internal RoomTagType(Family family, string name) : base(family, BuiltInCategory.OST_RoomTags, name) { }
    }

    public class RoomTag : SpatialElementTag
    {
        private XYZ head;
        private RoomTagType type;
        private bool leader;
        private SpatialElementTagOrientation orientation;

        internal RoomTag(Room room, XYZ head, RoomTagType type)
        {
            Room = room; this.head = head; this.type = type;
            BuiltInCategory = BuiltInCategory.OST_RoomTags;
        }

        public Room Room { get; }
        public ElementId TaggedLocalRoomId => Room.Id;
        public XYZ TagHeadPosition { get => head; set => Change(ref head, value, v => head = v); }
        public RoomTagType RoomTagType { get => type; set => Change(ref type, value ?? throw new Exceptions.ArgumentException("A room tag type is required."), v => type = v); }
        public bool HasLeader { get => leader; set => Change(ref leader, value, v => leader = v); }
        public SpatialElementTagOrientation TagOrientation { get => orientation; set => Change(ref orientation, value, v => orientation = v); }
        public override BoundingBoxXYZ get_BoundingBox(View view) => view == null ? null : TagBox.Around(head, view, orientation == SpatialElementTagOrientation.Vertical);
        internal override bool DependsOn(Element element) => base.DependsOn(element) || Room.Id == element.Id;
    }
}

namespace Autodesk.Revit.DB.Plumbing { public class Pipe { } }
namespace Autodesk.Revit.DB.Mechanical { public class Duct { } }
namespace Autodesk.Revit.DB.Electrical { public class Wire { } }
namespace Autodesk.Revit.DB.Structure { public enum StructuralType { NonStructural } }
namespace Autodesk.Revit.DB.ExtensibleStorage { public class Schema { } }
