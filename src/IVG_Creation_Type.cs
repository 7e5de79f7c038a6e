using Autodesk.Revit.DB;

namespace Interior_View_Generator
{
    /// <summary>
    /// One documentation row: what kind of views to make for each room, with which template,
    /// and how to name them.
    /// </summary>
    public class IVG_CREATION_TYPE
    {
        public IVG_ViewType ViewType { get; }
        // Null when the row's template is "(none)".
        public View ViewTemplate { get; }
        public bool NewLine { get; }
        public string ViewNameParameter { get; }
        public string ViewNameText { get; }
        public string ViewNamePrefix { get; set; }
        public bool DimensionSelected { get; set; }
        public RoomDocsDimensionOptions DimensionOptions { get; set; }

        public IVG_CREATION_TYPE(IVG_ViewType viewType, View viewTemplate, bool newLine, string viewNameParameter, string viewNameText)
        {
            ViewType = viewType;
            ViewTemplate = viewTemplate;
            NewLine = newLine;
            ViewNameParameter = viewNameParameter;
            ViewNameText = viewNameText;
        }
    }

    // The first member is the default documentation type.
    public enum IVG_ViewType
    {
        Floor_Plan,
        Ceiling_Plan,
        Elevation_by_marker,
        Elevation_by_wall,
        Room_3D
    }

    public enum IVG_LegendLocation
    {
        Top_Right,
        Top_Left,
        Bottom_Right,
        Bottom_Left
    }

    public enum IVG_RowAlignmentType
    {
        Top,
        Middle,
        Bottom
    }
}
