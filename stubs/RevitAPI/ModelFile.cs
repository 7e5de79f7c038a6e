// Stand-in for Revit (RevitAPI.dll): opening a project is Revit's part, so the stand-in reads its
// own plain XML model format (System.Xml.Linq) into a Document. Lengths are decimal feet; plan
// points are written "x,y x,y ...", outer loops counter-clockwise. See stubs/models/sample.xml.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB.Architecture;

namespace Autodesk.Revit.DB
{
    internal static class ModelFile
    {
        internal static Document Open(Application application, string path)
        {
            XElement model = XDocument.Load(path).Root ?? throw new Exceptions.ArgumentException("The model file is empty.");
            var doc = new Document(application, path)
            {
                Loading = true,
                IsFamilyDocument = Bool(model, "family"),
                LengthUnit = Unit((string)model.Attribute("lengthUnit") ?? "FeetFractionalInches"),
                ComputeVolumes = Bool(model, "computeVolumes")
            };
            var levels = new Dictionary<string, Level>();
            var symbols = new Dictionary<string, FamilySymbol>();

            foreach (XElement e in Items(model, "Phases")) doc.Add(new Phase { Name = Text(e, "name"), BuiltInCategory = BuiltInCategory.OST_Phases });
            foreach (XElement e in Items(model, "Levels")) levels[Text(e, "name")] = doc.Add(new Level(Text(e, "name"), Number(e, "elevation")));
            Category lines = doc.Settings.Categories[BuiltInCategory.OST_Lines];
            foreach (XElement e in Items(model, "LineStyles")) lines.AddLineStyle(Text(e, "name"));
            foreach (XElement e in Items(model, "Templates")) AddTemplate(doc, e);
            foreach (XElement e in Items(model, "ViewFamilyTypes"))
            {
                var type = doc.Add(new ViewFamilyType((ViewFamily)Enum.Parse(typeof(ViewFamily), Text(e, "family")), Text(e, "name")) { FamilyName = Text(e, "family") });
                string template = (string)e.Attribute("defaultTemplate");
                if (template != null)
                    type.get_Parameter(BuiltInParameter.DEFAULT_VIEW_TEMPLATE).Set(doc.Elements.OfType<View>().Single(v => v.IsTemplate && v.Name == template).Id);
            }
            foreach (XElement e in Items(model, "FilledRegionTypes")) doc.Add(new FilledRegionType { Name = Text(e, "name"), FamilyName = "Filled region" });
            foreach (XElement e in Items(model, "DimensionTypes"))
                doc.Add(new DimensionType((DimensionStyleType)Enum.Parse(typeof(DimensionStyleType), (string)e.Attribute("style") ?? "Linear")) { Name = Text(e, "name"), FamilyName = "Linear Dimension Style" });
            foreach (XElement e in Items(model, "ViewportTypes")) doc.Add(new ElementType { Name = Text(e, "name"), FamilyName = "Viewport", ShowsTitle = Bool(e, "title") });
            foreach (XElement f in Items(model, "Families"))
            {
                var family = doc.Add(new Family { Name = Text(f, "name") });
                var category = (BuiltInCategory)Enum.Parse(typeof(BuiltInCategory), Text(f, "category"));
                foreach (XElement t in f.Elements("Type"))
                {
                    FamilySymbol symbol = category == BuiltInCategory.OST_RoomTags ? new RoomTagType(family, Text(t, "name")) : new FamilySymbol(family, category, Text(t, "name"));
                    if (category == BuiltInCategory.OST_TitleBlocks) symbol.SetSize(Number(t, "width"), Number(t, "height"));
                    if (Bool(t, "inactive")) symbol.Deactivate();
                    symbols[family.Name + " : " + symbol.Name] = doc.Add(symbol);
                }
            }
            foreach (XElement e in Items(model, "Walls"))
            {
                Level level = levels[Text(e, "level")];
                XYZ start = new XYZ(Number(e, "x1"), Number(e, "y1"), level.Elevation), end = new XYZ(Number(e, "x2"), Number(e, "y2"), level.Elevation);
                doc.Add(new Wall(start, end, Number(e, "thickness"), level.Elevation, level.Elevation + Number(e, "height")) { LevelId = level.Id });
            }
            foreach (XElement e in Items(model, "Floors").Concat(Items(model, "Ceilings")))
            {
                Level level = levels[Text(e, "level")];
                double bottom = level.Elevation + Number(e, e.Name == "Floor" ? "top" : "height") - (e.Name == "Floor" ? Number(e, "thickness") : 0);
                Solid solid = Solid.Prism(Points(e, "points", 0), bottom, bottom + Number(e, "thickness"));
                HostObject host = e.Name == "Floor" ? (HostObject)new Floor(solid) : new Ceiling(solid);
                host.LevelId = level.Id;
                doc.Add(host);
            }
            foreach (XElement e in Items(model, "Rooms")) AddRoom(doc, e, levels[Text(e, "level")]);
            foreach (XElement e in Items(model, "Instances"))
            {
                Level level = levels[Text(e, "level")];
                var instance = new FamilyInstance(symbols[Text(e, "type")], new XYZ(Number(e, "x"), Number(e, "y"), level.Elevation + Number(e, "sill")),
                    new XYZ(Number(e, "facingX"), Number(e, "facingY"), 0), Number(e, "width"), Number(e, "depth"), Number(e, "height")) { LevelId = level.Id };
                doc.Add(instance);
            }
            foreach (XElement e in Items(model, "Legends"))
                doc.Add(new View(ViewType.Legend, Transform.Identity, XYZ.Zero, new XYZ(1, 1, 0)) { Name = Text(e, "name"), FixedOutline = new BoundingBoxUV(0, 0, Number(e, "width"), Number(e, "height")) });
            foreach (XElement e in Items(model, "Plans"))
            {
                ViewFamilyType type = doc.Elements.OfType<ViewFamilyType>().First(t => t.Name == Text(e, "type"));
                ViewPlan.Create(doc, type.Id, levels[Text(e, "level")].Id);
            }
            doc.Loading = false;
            doc.IsReadOnly = Bool(model, "readOnly");
            return doc;
        }

        private static void AddTemplate(Document doc, XElement e)
        {
            var viewType = (ViewType)Enum.Parse(typeof(ViewType), Text(e, "viewType"));
            View template = viewType == ViewType.ThreeD ? new View3D()
                : viewType == ViewType.Elevation ? ViewSection.Looking(XYZ.BasisY, XYZ.Zero, 100)
                : ViewPlan.Blank(viewType, doc, 0);
            template.IsTemplate = true;
            template.Scale = (int)Number(e, "scale");
            template.Name = Text(e, "name");
            doc.Add(template);
        }

        private static void AddRoom(Document doc, XElement e, Level level)
        {
            var loops = e.Elements("Island").Select(i => Points(i, "points", level.Elevation)).Prepend(Points(e, "points", level.Elevation)).Where(l => l.Count > 0).ToList();
            var room = new Room
            {
                BuiltInCategory = BuiltInCategory.OST_Rooms,
                LevelId = level.Id,
                Loops = loops,
                Bottom = level.Elevation,
                Top = level.Elevation + Number(e, "height"),
            };
            XAttribute x = e.Attribute("x");
            room.Point = x != null ? new XYZ(Number(e, "x"), Number(e, "y"), level.Elevation)
                : loops.Count == 0 ? null : new XYZ(loops[0].Average(p => p.X), loops[0].Average(p => p.Y), level.Elevation);
            string phase = (string)e.Attribute("phase");
            Phase roomPhase = doc.Elements.OfType<Phase>().LastOrDefault(p => phase == null || p.Name == phase);
            room.AddParameter("Name", BuiltInParameter.ROOM_NAME, StorageType.String, Text(e, "name"));
            room.AddParameter("Number", BuiltInParameter.ROOM_NUMBER, StorageType.String, Text(e, "number"));
            room.AddParameter("Phase", BuiltInParameter.ROOM_PHASE, StorageType.ElementId, roomPhase?.Id ?? ElementId.InvalidElementId, true);
            room.AddParameter("Level", BuiltInParameter.INVALID, StorageType.ElementId, level.Id, true);
            room.AddParameter("Area", BuiltInParameter.INVALID, StorageType.Double, room.Area, true);
            foreach (XElement p in e.Elements("Parameter"))
            {
                string kind = (string)p.Attribute("type") ?? "string";
                object value = kind == "double" ? Number(p, "value") : kind == "integer" ? (object)(int)Number(p, "value") : Text(p, "value");
                room.AddParameter(Text(p, "name"), BuiltInParameter.INVALID, kind == "double" ? StorageType.Double : kind == "integer" ? StorageType.Integer : StorageType.String, value);
            }
            room.Name = Text(e, "name");
            doc.Add(room);
        }

        private static IEnumerable<XElement> Items(XElement model, string group) => model.Elements(group).Elements();

        private static string Text(XElement e, string name) => (string)e.Attribute(name) ?? throw new Exceptions.ArgumentException("Model file: <" + e.Name + "> needs " + name + ".");

        private static double Number(XElement e, string name)
        {
            string text = (string)e.Attribute(name);
            return text == null ? 0 : double.Parse(text, CultureInfo.InvariantCulture);
        }

        private static bool Bool(XElement e, string name) => (bool?)e.Attribute(name) ?? false;

        private static List<XYZ> Points(XElement e, string name, double z)
            => ((string)e.Attribute(name) ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(p => p.Split(',')).Select(p => new XYZ(double.Parse(p[0], CultureInfo.InvariantCulture), double.Parse(p[1], CultureInfo.InvariantCulture), z)).ToList();

        private static ForgeTypeId Unit(string name) => (ForgeTypeId)typeof(UnitTypeId).GetProperty(name)?.GetValue(null) ?? throw new Exceptions.ArgumentException("Unknown length unit " + name + ".");
    }
}

namespace Autodesk.Revit.Creation
{
    using Autodesk.Revit.DB;

    public class Document
    {
        private readonly DB.Document document;
        internal Document(DB.Document document) { this.document = document; }

        /// <summary>
        /// Unlike Revit, which rejects a curve that does not lie in the view's plane, this stub
        /// adds any curve to any view without checking it.
        /// </summary>
        public DetailCurve NewDetailCurve(View view, Curve geometryCurve)
            => document.Add(new DetailCurve(geometryCurve) { OwnerViewId = view.Id });

        /// <summary>A linear dimension between two or more planar faces parallel to each other and across the line.</summary>
        public Dimension NewDimension(View view, Line line, ReferenceArray references, DimensionType dimensionType)
        {
            if (view.IsTemplate || view is View3D) throw new Exceptions.ArgumentException("The view cannot hold dimensions.");
            if (references.Items.Count < 2) throw new Exceptions.ArgumentException("A dimension needs at least two references.");
            var positions = new List<double>();
            foreach (Reference reference in references.Items)
            {
                // Only planar faces perpendicular to the dimension line are accepted in this stub,
                // whereas Revit's NewDimension also takes references to edges, curves, grids and
                // reference planes.
                if (!(document.GetElement(reference.ElementId)?.GetGeometryObjectFromReference(reference) is PlanarFace face)
                    || Math.Abs(Math.Abs(face.FaceNormal.DotProduct(line.Direction)) - 1) > 1e-6)
                    throw new Exceptions.ArgumentException("The references are not parallel faces across the dimension line.");
                positions.Add(face.Origin.DotProduct(line.Direction));
            }
            // With three or more references this stub keeps only the overall span: faces at 0, 4
            // and 10 along the line give a single value of 10. Revit instead splits such a
            // dimension into one segment per neighbouring pair.
            var dimension = document.Add(new Dimension(line, references, positions.Max() - positions.Min()) { OwnerViewId = view.Id });
            dimension.SetType(dimensionType.Id);
            return dimension;
        }

        /// <summary>A tag in a plan of the room's level, with the project's first room tag type.</summary>
        public RoomTag NewRoomTag(LinkElementId roomId, UV point, ElementId viewId)
        {
            if (!(document.GetElement(roomId.HostElementId) is Room room)) throw new Exceptions.ArgumentException("roomId is not a room.");
            if (!(document.GetElement(viewId) is ViewPlan view) || view.IsTemplate || view.LevelId != room.LevelId)
                throw new Exceptions.ArgumentException("Room tags go in a plan of the room's level.");
            RoomTagType type = document.Elements.OfType<RoomTagType>().FirstOrDefault() ?? throw new Exceptions.InvalidOperationException("No room tag type is loaded.");
            var tag = document.Add(new RoomTag(room, new XYZ(point.U, point.V, view.Origin.Z), type) { OwnerViewId = viewId });
            tag.SetType(type.Id);
            return tag;
        }
    }
}
