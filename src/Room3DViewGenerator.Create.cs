using System;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;

namespace Interior_View_Generator
{
    /// <summary>
    /// Camera bearing in 45 degree steps, counter-clockwise from east. The names are stored in
    /// presets and in the saved 3D settings.
    /// </summary>
    public enum Room3DDirection
    {
        East = 0,
        NorthEast = 1,
        North = 2,
        NorthWest = 3,
        West = 4,
        SouthWest = 5,
        South = 6,
        SouthEast = 7
    }

    public static partial class Room3DViewGenerator
    {
        /// <summary>
        /// An isometric view of the room: cut to the room's section box, looking from the chosen
        /// bearing, cropped to the box and named from the prefix and the room name, e.g. "3D
        /// Kitchen". The box is computed first, so a room that cannot be cut creates no view.
        /// </summary>
        public static IVG_VIEW Create(Document doc, Room room, Room3DOptions options, IVG_VIEW basePlan)
        {
            BoundingBoxXYZ box = GetRoomSectionBox(doc, room, options, GetRoomAngle(room));
            ViewFamilyType type = new FilteredElementCollector(doc).OfClass(typeof(ViewFamilyType)).Cast<ViewFamilyType>()
                .FirstOrDefault(t => t.ViewFamily == ViewFamily.ThreeDimensional)
                ?? throw new InvalidOperationException("No 3D view type exists in this project.");
            View3D view = View3D.CreateIsometric(doc, type.Id);
            view.Scale = options.Scale;
            // A template that controls the scale replaces the one just set.
            if (!string.IsNullOrEmpty(options.TemplateName))
            {
                View3D template = new FilteredElementCollector(doc).OfClass(typeof(View3D)).Cast<View3D>()
                    .FirstOrDefault(v => v.IsTemplate && v.Name == options.TemplateName)
                    ?? throw new InvalidOperationException("3D view template '" + options.TemplateName + "' was not found.");
                view.ViewTemplateId = template.Id;
            }
            view.SetSectionBox(box);
            view.IsSectionBoxActive = true;
            SetOrientation(view, box, options);
            view.CropBoxActive = true;
            FitCrop(view, box);

            string roomName = room.get_Parameter(BuiltInParameter.ROOM_NAME)?.AsString();
            view.Name = UniqueName(doc, (options.NamePrefix + " " + roomName).Trim());
            // The crop is already fitted and the view is not rotated on the sheet.
            return new IVG_VIEW(view, room.Number, roomName, IVG_ViewType.Room_3D, options.NewRow, 0, room.Id);
        }

        /// <summary>
        /// The world height of the lowest downward-facing planar face of a ceiling or floor slab
        /// above the room floor and over the room's plan extent; null when there is none.
        /// </summary>
        private static double? GetCoverUnderside(Document doc, Room room, BoundingBoxXYZ roomBox)
        {
            XYZ low = roomBox.Transform.OfPoint(roomBox.Min), high = roomBox.Transform.OfPoint(roomBox.Max);
            double? underside = null;
            foreach (Element cover in new FilteredElementCollector(doc).OfClass(typeof(HostObject)).Where(e => e is Ceiling || e is Floor))
            {
                GeometryElement geometry = cover.get_Geometry(new Options());
                if (geometry == null) continue;
                foreach (PlanarFace face in CoverFaces(geometry))
                {
                    if (face.FaceNormal.Z > -0.999999 || face.Origin.Z <= low.Z + Mm(1)) continue;
                    var points = face.Triangulate().Vertices;
                    if (points.Max(p => p.X) <= low.X || points.Min(p => p.X) >= high.X || points.Max(p => p.Y) <= low.Y || points.Min(p => p.Y) >= high.Y) continue;
                    if (underside == null || face.Origin.Z < underside) underside = face.Origin.Z;
                }
            }
            return underside;
        }
    }
}
