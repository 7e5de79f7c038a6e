/*
 * Wraps a Revit view with its room data and its size on paper, which rows use to check fit and to
 * place the view. The constructor derives that size from the view's crop box at once, so any later
 * change to the crop box or scale is not reflected.
 */
using Autodesk.Revit.DB;

namespace Interior_View_Generator
{
    public class IVG_VIEW
    {
        public RoomDocsDimensionOptions DimensionOptions { get; set; }
        public View Revit_View { get; set; }
        public IVG_ViewType View_Type { get; set; }
        public bool New_Row { get; set; }
        public double Width_On_Sheet { get; set; }
        public double Height_On_Sheet { get; set; }
        public bool DimensionSelected { get; set; } = true;
        public XYZ ViewportPlacementOffset { get; set; } = XYZ.Zero;
        /// <summary>
        /// Center point of the viewport on the sheet; it stays unset until the row computes its
        /// view positions.
        /// </summary>
        public XYZ Location_On_Sheet { get; set; }
        public string Room_Number { get; set; }
        public string Room_Name { get; set; }
        public double RotationAngleRadians { get; set; }
        public XYZ HelpCenter { get; set; } // Center of the helper room (for orientation)
        public ElementId RoomElementId { get; set; } // Revit room element id

        public IVG_VIEW(View revitView, string roomNumber, string roomName, IVG_ViewType IVGviewType, bool newRow, double rotationAngleRadians, ElementId roomElementId)
        {
            Revit_View = revitView;
            View_Type = IVGviewType;
            New_Row = newRow;
            Room_Name = roomName;
            Room_Number = roomNumber;
            
            RotationAngleRadians = rotationAngleRadians;
            SetCropBoxDimensions(revitView);
            RoomElementId = roomElementId;

            
        }
        /// <summary>
        /// Same as the main constructor with no rotation.
        /// </summary>
        public IVG_VIEW(View revitView, string roomNumber, string roomName, IVG_ViewType IVGviewType, bool newRow, ElementId roomElementId)
            : this(revitView, roomNumber, roomName, IVGviewType, newRow, 0, roomElementId) { }

        private void SetCropBoxDimensions(View view)
        {
            BoundingBoxXYZ cropBox = view.CropBox;
            if (cropBox != null)
            {
                double viewScale = view.Scale;

                double width = cropBox.Max.X - cropBox.Min.X;
                double height = cropBox.Max.Y - cropBox.Min.Y;

                // Model length divided by scale gives paper length; for example, a 20 ft crop
                // width at scale 50 gives 0.4 ft on the sheet.
                Width_On_Sheet = width / viewScale;
                Height_On_Sheet = height / viewScale;
            }
            else
            {
                // A view with no crop box takes no height in a row and only the horizontal spacing
                // in width.
                Width_On_Sheet = 0;
                Height_On_Sheet = 0;
            }
        }

        
    }
}
