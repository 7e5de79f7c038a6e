/*
 * Holds the settings for a room 3D view and builds its geometry. Room3DOptions validates each
 * setting and round-trips through XML, which CreateForRow also uses to copy shared options per
 * row. GetRoomSectionBox fits a box, rotated about Z and centred on the room, around the room's
 * solid, then trims it for ceiling, top and camera-side cuts. SetOrientation aims a camera at that
 * box from the chosen direction and elevation, and FitCrop sizes the crop region to the box's
 * projected corners.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB;

namespace Interior_View_Generator
{
    public sealed class Room3DOptions
    {
        /// <summary>
        /// The enum's integer value is multiplied by 45 degrees to get the horizontal camera angle
        /// in the room's rotated frame.
        /// </summary>
        public Room3DDirection Direction { get; set; } = Room3DDirection.SouthWest;

        /// <summary>
        /// Distance removed from the top of the section box, measured down from the room top or
        /// ceiling underside.
        /// </summary>
        public double TopCutMillimetres { get; set; } = 200;

        /// <summary>
        /// When set, the box top is lowered to the underside found by GetCoverUnderside if that
        /// returns a value.
        /// </summary>
        public bool AutoCutBelowCeiling { get; set; } = true;

        public bool CutCameraSideWalls { get; set; } = true;

        public double FrontCutMillimetres { get; set; } = 100;

        /// <summary>
        /// Added on all four horizontal sides, but not on sides removed by the front cut.
        /// </summary>
        public double MarginMillimetres { get; set; } = 150;

        /// <summary>
        /// Extends the box below the room's lowest point.
        /// </summary>
        public double BottomMarginMillimetres { get; set; } = 50;

        // 35° elevation plus 45° azimuth is the classic ±x/±y/±z isometric.
        public double CameraElevationDegrees { get; set; } = 35.26438968;

        public int Scale { get; set; } = 50;

        public bool NewRow { get; set; } = true;

        public bool Enabled { get; set; }

        public string TemplateName { get; set; } = "";

        public string NamePrefix { get; set; } = "3D";

        /// <summary>
        /// Validate runs first, so invalid options throw instead of being written; the
        /// invariant-culture writer keeps numbers culture-independent.
        /// </summary>
        public string ToXml()
        {
            Validate();
            using (var writer = new StringWriter(CultureInfo.InvariantCulture))
            {
                new XmlSerializer(typeof(Room3DOptions)).Serialize(writer, this);
                return writer.ToString();
            }
        }

        /// <summary>
        /// DTD processing is prohibited, no resolver is used and input is capped at 32768
        /// characters, and the result is validated before it is returned.
        /// </summary>
        public static Room3DOptions FromXml(string xml)
        {
            var settings = new XmlReaderSettings
            {
                DtdProcessing = DtdProcessing.Prohibit,
                XmlResolver = null,
                MaxCharactersInDocument = 32768
            };
            using (var reader = new StringReader(xml))
            using (var xmlReader = XmlReader.Create(reader, settings))
            {
                var result = (Room3DOptions)new XmlSerializer(typeof(Room3DOptions)).Deserialize(xmlReader);
                result.Validate();
                return result;
            }
        }

        public void Validate()
        {
            if (!Enum.IsDefined(typeof(Room3DDirection), Direction))
                throw new ArgumentException("Choose one of the eight 3D directions.");
            // Zero is allowed; NaN needs its own test because it fails every comparison, including
            // distance < 0.
            foreach (double distance in new[] { TopCutMillimetres, MarginMillimetres, BottomMarginMillimetres, FrontCutMillimetres })
            {
                if (double.IsNaN(distance) || double.IsInfinity(distance) || distance < 0)
                    throw new ArgumentException("3D cut and margins must be finite, non-negative distances.");
            }
            // Infinity is rejected by the range test, but NaN must be tested separately.
            if (double.IsNaN(CameraElevationDegrees) || CameraElevationDegrees < 5 || CameraElevationDegrees > 85)
                throw new ArgumentException("3D camera elevation must be between 5 and 85 degrees.");
            if (Scale < 1 || Scale > 1000)
                throw new ArgumentException("3D scale must be between 1 and 1000.");

        }
    }

    public static partial class Room3DViewGenerator
    {
        public static IVG_VIEW CreateForRow(Document doc, Room room,
            Room3DOptions shared, IVG_VIEW basePlan, IVG_CREATION_TYPE row)
        {
            // A missing template is accepted; only a template of the wrong view type throws.
            if (row.ViewTemplate != null && !(row.ViewTemplate is View3D))
                throw new InvalidOperationException("Room 3D requires a 3D view template. Choose a compatible template in its documentation row.");
            // The XML round trip gives a validated, independent copy, so setting TemplateName and
            // NewRow per row never changes the shared options.
            var options = Room3DOptions.FromXml(shared.ToXml());
            options.TemplateName = row.ViewTemplate?.Name ?? "";
            options.NewRow = row.NewLine;
            var view = Create(doc, room, options, basePlan);

            // If the parameter is absent the name part is "Unknown"; string parameters are read
            // raw, other types as their formatted display value.
            var nameParameter = room.LookupParameter(row.ViewNameParameter);
            var roomName = nameParameter == null ? "Unknown"
                : nameParameter.StorageType == StorageType.String ? nameParameter.AsString() : nameParameter.AsValueString();
            // Only the room and text part is trimmed, so the prefix keeps its underscores; room
            // "Kitchen" with empty text gives "Kitchen_", trimmed to "Kitchen".
            string name = row.ViewNamePrefix + (roomName + "_" + row.ViewNameText).Trim('_');
            if (string.IsNullOrWhiteSpace(name)) name = "Room 3D " + room.Number;
            // Each of these characters, and the backtick below, is replaced with an underscore
            // before the name is checked for uniqueness.
            string reserved = "\\:{}[]|;<>?~";
            for (int i = 0; i < reserved.Length; i++) name = name.Replace(reserved[i], '_');
            name = name.Replace('`', '_');
            name = UniqueName(doc, name);
            view.Revit_View.Name = name;
            // The description is set to the same name when the view has that parameter.
            var titleParameter = view.Revit_View.get_Parameter(BuiltInParameter.VIEW_DESCRIPTION);
            titleParameter?.Set(name);
            return view;
        }

        /// <summary>
        /// Works in a local frame rotated by angle about Z, with its origin at the centre of the
        /// room's bounding box, so the returned box's Min and Max are offsets from that centre.
        /// </summary>
        public static BoundingBoxXYZ GetRoomSectionBox(Document doc, Room room,
            Room3DOptions options, double angle)
        {
            options.Validate();
            BoundingBoxXYZ roomBox = room.get_BoundingBox(null);
            if (roomBox == null) throw new InvalidOperationException("Room has no geometry bounds.");

            XYZ roomCenter = roomBox.Transform.OfPoint((roomBox.Min + roomBox.Max) * 0.5);
            Transform local = Transform.CreateRotation(XYZ.BasisZ, angle);
            local.Origin = roomCenter;
            // Maps world points into the local frame so the extents follow the rotated room axes.
            Transform inverse = local.Inverse;

            XYZ min = null, max = null;
            using (var calculator = new SpatialElementGeometryCalculator(doc))
            {
                Solid solid = calculator.CalculateSpatialElementGeometry(room).GetGeometry();
                if (solid == null || solid.Volume <= 0)
                    throw new InvalidOperationException("Room has no valid enclosed 3D solid.");
                // Vertices of each triangulated face are gathered, so curved faces are bounded by
                // their tessellation points.
                foreach (Face face in solid.Faces)
                    foreach (XYZ point in face.Triangulate().Vertices)
                        Extend(inverse.OfPoint(point), ref min, ref max);
            }
            if (min == null) throw new InvalidOperationException("Room geometry is empty.");

            if (options.AutoCutBelowCeiling)
            {
                // The underside is compared in local Z by subtracting the centre's height, since
                // rotation about Z leaves heights unchanged.
                double? ceilingUnderside = GetCoverUnderside(doc, room, roomBox);
                if (ceilingUnderside.HasValue)
                    max = new XYZ(max.X, max.Y, Math.Min(max.Z, ceilingUnderside.Value - roomCenter.Z));
            }

            double top = Mm(options.TopCutMillimetres);
            // For example, with 2700 mm of local height and a 200 mm top cut, 2500 mm remain; the
            // box must keep more than 10 mm.
            if (max.Z - min.Z - top <= Mm(10))
                throw new InvalidOperationException("Top cut removes room '" + room.Number + "'. Reduce the 3D top cut.");

            double margin = Mm(options.MarginMillimetres);
            var box = new BoundingBoxXYZ
            {
                Transform = local,
                Min = new XYZ(min.X - margin, min.Y - margin,
                    min.Z - Mm(options.BottomMarginMillimetres)),
                Max = new XYZ(max.X + margin, max.Y + margin, max.Z - top)
            };

            if (options.CutCameraSideWalls)
            {
                // The signs of cos and sin show which sides face the camera; at 45 degrees both
                // are positive, so maxX and maxY become the room extent minus the front cut and
                // drop their margin.
                double opticalAngle = (int)options.Direction * Math.PI / 4.0;
                double horizontalX = Math.Cos(opticalAngle), horizontalY = Math.Sin(opticalAngle);
                double frontCut = Mm(options.FrontCutMillimetres);
                double minX = box.Min.X, maxX = box.Max.X;
                double minY = box.Min.Y, maxY = box.Max.Y;
                // The 1e-6 tolerance stops a cardinal direction, whose other component is only
                // rounding noise, from cutting that axis.
                if (horizontalX > 1e-6) maxX = max.X - frontCut;
                if (horizontalX < -1e-6) minX = min.X + frontCut;
                if (horizontalY > 1e-6) maxY = max.Y - frontCut;
                if (horizontalY < -1e-6) minY = min.Y + frontCut;
                if (maxX - minX <= Mm(10) || maxY - minY <= Mm(10))
                    throw new InvalidOperationException("Front cut removes room '" + room.Number + "'. Reduce the 3D front cut.");
                box.Min = new XYZ(minX, minY, box.Min.Z);
                box.Max = new XYZ(maxX, maxY, box.Max.Z);
            }
            return box;
        }

        /// <summary>
        /// Yields planar faces of solids, recursing into instance geometry so nested families are
        /// included.
        /// </summary>
        private static IEnumerable<PlanarFace> CoverFaces(GeometryElement geometry)
        {
            foreach (GeometryObject item in geometry)
            {
                if (item is Solid solid)
                    foreach (Face face in solid.Faces)
                        if (face is PlanarFace planar) yield return planar;
                var instance = item as GeometryInstance;
                if (instance != null)
                    foreach (PlanarFace planar in CoverFaces(instance.GetInstanceGeometry()))
                        yield return planar;
            }
        }

        /// <summary>
        /// Returns zero when plan rotation is disabled, when no straight boundary exists, or when
        /// the longest straight wall lies on a multiple of 90 degrees.
        /// </summary>
        private static double GetRoomAngle(Room room)
        {
            if (IVG_Parameters.Rotate_Plans_No) return 0;
            using (var boundaryOptions = new SpatialElementBoundaryOptions())
            {
                // Arcs are dropped by OfType<Line>; a null segment list gives no wall and an angle
                // of zero.
                Line mainWall = room.GetBoundarySegments(boundaryOptions)?
                    .SelectMany(loop => loop)
                    .Select(s => s.GetCurve())
                    .OfType<Line>()
                    .OrderByDescending(line => line.Length)
                    .FirstOrDefault();
                if (mainWall == null) return 0;
                // Adds 90 degrees and wraps into [0, 2π); a wall along (1,1) gives 45+90=135
                // degrees, quarter 1.5, so 135 degrees is returned, while a wall along X gives 90
                // degrees and returns 0.
                double wallAngle = (Math.Atan2(mainWall.Direction.Y, mainWall.Direction.X)
                    + Math.PI / 2 + 2 * Math.PI) % (2 * Math.PI);
                double quarter = wallAngle / (Math.PI / 2);
                return Math.Abs(quarter - Math.Round(quarter)) < 1e-6 ? 0 : wallAngle;
            }
        }

        private static void SetOrientation(View3D view, BoundingBoxXYZ box,
            Room3DOptions options)
        {
            XYZ centre = box.Transform.OfPoint((box.Min + box.Max) * 0.5);
            double opticalAngle = (int)options.Direction * Math.PI / 4.0;
            double elevation = options.CameraElevationDegrees * Math.PI / 180.0;
            double x = Math.Cos(opticalAngle) * Math.Cos(elevation);
            double y = Math.Sin(opticalAngle) * Math.Cos(elevation);
            double z = Math.Sin(elevation);
            XYZ direction = new XYZ(x, y, z);
            // The local direction is rotated by the box transform, so the azimuth is relative to
            // the room's rotated axes.
            XYZ viewDirectionWorld = box.Transform.OfVector(direction).Normalize();
            XYZ viewDirection = -viewDirectionWorld;
            // World Z projected perpendicular to the view direction; the 5 to 85 degree elevation
            // limit keeps them from being parallel, so Normalize always has a non-zero vector.
            XYZ up = (XYZ.BasisZ - viewDirection * XYZ.BasisZ.DotProduct(viewDirection)).Normalize();
            // Twice the box diagonal, at least one internal unit, keeps the eye outside the box.
            double size = Math.Max(1, (box.Max - box.Min).GetLength() * 2.0);
            view.SetOrientation(new ViewOrientation3D(centre + viewDirectionWorld * size, up, viewDirection));
        }

        /// <summary>
        /// Projects the box corners into crop-box coordinates, takes their X and Y extents plus 50
        /// mm padding and keeps the existing near and far Z values.
        /// </summary>
        private static void FitCrop(View3D view, BoundingBoxXYZ box)
        {
            BoundingBoxXYZ viewBox = view.CropBox;
            Transform inverse = viewBox.Transform.Inverse;
            XYZ min = null, max = null;
            foreach (XYZ world in GetWorldCorners(box))
                Extend(inverse.OfPoint(world), ref min, ref max);
            double padding = Mm(50);
            viewBox.Min = new XYZ(min.X - padding, min.Y - padding, viewBox.Min.Z);
            viewBox.Max = new XYZ(max.X + padding, max.Y + padding, viewBox.Max.Z);
            view.CropBox = viewBox;
        }

        /// <summary>
        /// Yields the box's eight corners in world coordinates.
        /// </summary>
        public static IEnumerable<XYZ> GetWorldCorners(BoundingBoxXYZ box)
        {
            for (int x = 0; x < 2; x++)
            for (int y = 0; y < 2; y++)
            for (int z = 0; z < 2; z++)
                yield return box.Transform.OfPoint(new XYZ(
                    x == 0 ? box.Min.X : box.Max.X,
                    y == 0 ? box.Min.Y : box.Max.Y,
                    z == 0 ? box.Min.Z : box.Max.Z));
        }

        /// <summary>
        /// The first point seeds both min and max; later points widen them component by component.
        /// </summary>
        private static void Extend(XYZ point, ref XYZ min, ref XYZ max)
        {
            min = min == null ? point : new XYZ(
                Math.Min(min.X, point.X), Math.Min(min.Y, point.Y), Math.Min(min.Z, point.Z));
            max = max == null ? point : new XYZ(
                Math.Max(max.X, point.X), Math.Max(max.Y, point.Y), Math.Max(max.Z, point.Z));
        }

        /// <summary>
        /// Comparison ignores case; clashes get " 01", " 02" and so on up to 9999, and "D2" only
        /// pads to two digits, so 100 stays "100".
        /// </summary>
        private static string UniqueName(Document doc, string basis)
        {
            var names = new HashSet<string>(new FilteredElementCollector(doc).OfClass(typeof(View))
                .Cast<View>().Select(v => v.Name), StringComparer.OrdinalIgnoreCase);
            if (!names.Contains(basis)) return basis;
            for (int i = 1; i < 10000; i++)
            {
                string candidate = basis + " " + i.ToString("D2");
                if (!names.Contains(candidate)) return candidate;
            }
            throw new InvalidOperationException("Could not create a unique 3D view name.");
        }
        /// <summary>
        /// Converts millimetres to Revit's internal length units.
        /// </summary>
        private static double Mm(double value)
        {
            return UnitUtils.ConvertToInternalUnits(value, UnitTypeId.Millimeters);
        }
    }
}
