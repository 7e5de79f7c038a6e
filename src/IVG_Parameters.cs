using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;

namespace Interior_View_Generator
{
    /// <summary>
    /// The state of one generation: what the window (or the API) chose, and what the run builds
    /// up. Lengths are in feet unless noted; sheet values are feet on paper.
    /// </summary>
    public static class IVG_Parameters
    {
        public static List<IVG_CREATION_TYPE> Creation_Types { get; set; } = new List<IVG_CREATION_TYPE>();
        public static List<Room> Selected_Rooms { get; set; } = new List<Room>();
        public static List<IVG_VIEW> IVG_Views { get; set; } = new List<IVG_VIEW>();
        public static List<IVG_SHEET> iVG_SHEETs { get; set; } = new List<IVG_SHEET>();
        public static IVG_SHEET Active_Sheet { get; set; }

        public static FamilySymbol TitleBlock_Family { get; set; }

        public static bool LegendView { get; set; }
        public static string LegendName { get; set; }
        public static IVG_LegendLocation Legend_Location { get; set; }
        public static View LegendViewElement { get; set; }
        public static XYZ LegendPosition { get; set; }

        public static double Views_Min_Elevation_Width { get; set; }
        public static double Spacing_Horizontal { get; set; }
        public static double Spacing_Vertical { get; set; }
        public static double Offset_Top { get; set; }
        public static double Offset_Bottom { get; set; }
        public static double Offset_Left { get; set; }
        public static double Offset_Right { get; set; }
        public static double Paper_Offset_Top { get; set; }
        public static double Paper_Offset_Bottom { get; set; }
        public static double Paper_Offset_Left { get; set; }
        public static double Paper_Offset_Right { get; set; }

        // Start is the top-left corner of the usable sheet space and End the bottom-right.
        public static XYZ Sheet_Space_Start { get; set; }
        public static XYZ Sheet_Space_End { get; set; }
        public static XYZ Sheet_Zero { get; set; }

        public static IVG_RowAlignmentType Row_Alignment { get; set; } = IVG_RowAlignmentType.Bottom;
        public static bool Rotate_Plans_No { get; set; } = true;
        public static bool SeparateRoomSheets { get; set; }

        public static RoomDocsTagOptions Tagging { get; set; }
        public static RoomDocsDimensionOptions Dimensions { get; set; }
        public static Room3DOptions Room3D { get; set; } = new Room3DOptions();

        // No input sets these. Offset_Frame is in centimetres; Offset_around_plan is the plan
        // crop fallback when the FP/CP offset settings do not parse.
        public static double Offset_Frame { get; set; } = 20;
        public static double Offset_around_plan { get; set; } = 30.48;
        public static bool DistributeFromTopLeft { get; set; } = true;
        public static double ScopeBoxRotation { get; set; }
    }
}
