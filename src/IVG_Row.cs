using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Interior_View_Generator
{
    /// <summary>
    /// Views packed left to right from Row_Start. Width_Left and Height_Left hold the space that
    /// remains once every added view is counted.
    /// </summary>
    public class IVG_ROW
    {

        //List of the views held by the row
        public List<IVG_VIEW> Views_List { get; set; }

        public double Width_Left { get; set; }
        public double Height_Left { get; set; }

        //Height will be adjusted depending on the highest element in the row. 
        // If element is higher row height will be set to height of element
        public double Row_Height_Actual { get; set; }

        //Alignment type of the row. Determins where views will be placed. 
        //Top aligns top edges of the views, Middle aligns the mids of the views and Bottom aligns the bottom edges
        public IVG_RowAlignmentType Alignment_Type { get; set; }

        //The room number and room name of the last view added to the row
        public string Room_Number { get; set; }
        public string Room_Name { get; set; }

        //Might be useful for debugging. The last view type. Indicates which view_type the render view that ends the row had
        public IVG_ViewType Last_View_Type { get; set; }

        public XYZ Row_Start { get; set; }

        public XYZ Row_End { get; set; }
        public List<ElementId> RoomElementIds { get; set; } = new List<ElementId>();

        public IVG_ROW(IVG_RowAlignmentType alignmentType, XYZ rowStart, double totalWidth, double totalHeight)
        {
            Views_List = new List<IVG_VIEW>();
            Width_Left = totalWidth;
            Height_Left = totalHeight;
            Alignment_Type = alignmentType;
            
            Row_Start = rowStart ?? throw new ArgumentNullException(nameof(rowStart));
            Row_End = rowStart;
        }

        /// <summary>
        /// Location_On_Sheet is the view's centre. Y descends from Row_Start.Y, and the case chosen
        /// decides which edge or midline lines up across views.
        /// </summary>
        public void CalculateViewPositions()
        {
            // A row is empty only when its first view did not fit, for example when the view is
            // wider than the titleblock area at this scale.
            if (Views_List.Count == 0)
            {
                throw new RoomDocsSheetLayoutException(
                    "Cannot place an empty documentation row. Check the titleblock and view scale.");
            }

            double maxHeight = Views_List.Max(v => v.Height_On_Sheet);
            double currentX = Row_Start.X;

            foreach (var view in Views_List)
            {
                double currentY = 0;
                switch (Alignment_Type)
                {
                    case IVG_RowAlignmentType.Top:
                        currentY = Row_Start.Y - view.Height_On_Sheet / 2;
                        break;
                    case IVG_RowAlignmentType.Middle:
                        currentY = Row_Start.Y - (maxHeight / 2);
                        break;
                    case IVG_RowAlignmentType.Bottom:
                        // The bottom edge sits at Row_Start.Y - maxHeight. With maxHeight 0.5 and
                        // a view 0.3 high, the centre is at Row_Start.Y - 0.35.
                        currentY = Row_Start.Y - maxHeight + view.Height_On_Sheet / 2;
                        break;
                }

                view.Location_On_Sheet = new XYZ(currentX + view.Width_On_Sheet / 2, currentY, Row_Start.Z);
                currentX += view.Width_On_Sheet + IVG_Parameters.Spacing_Horizontal;
                
            }

        }

        public bool AddView_ToRow(IVG_VIEW view)
        {
            double viewWidth = view.Width_On_Sheet;
            double viewHeight = view.Height_On_Sheet;


            // Each view reserves its width plus one spacing, the last view included.
            if ((viewWidth + IVG_Parameters.Spacing_Horizontal) > Width_Left ||
                viewHeight > Height_Left)
            {
                return false;
            }

            Views_List.Add(view);

            // Height_Left is charged only for the tallest view. For example, 2.0 less a first view
            // 0.5 high leaves 1.5. A later view 0.7 high swaps 0.5 for 0.7 and leaves 1.3.
            if (viewHeight > Row_Height_Actual)
            {
                if (Row_Height_Actual == 0)
                {
                    Height_Left -= viewHeight;
                }
                else
                {
                    Height_Left = Height_Left + Row_Height_Actual - viewHeight;
                }
                Row_Height_Actual = viewHeight;
                Row_End = new XYZ(Row_End.X + viewWidth + IVG_Parameters.Spacing_Horizontal,
                    Row_Start.Y - Row_Height_Actual, Row_Start.Z);
            }
            else
            {
                Row_End = new XYZ(Row_End.X + viewWidth + IVG_Parameters.Spacing_Horizontal, Row_End.Y, Row_Start.Z);
            }

            Last_View_Type = view.View_Type;

            // These are overwritten on every add, so the row reports the room of its last view
            // only.
            Room_Number = view.Room_Number;
            Room_Name = view.Room_Name;
            
            Width_Left -= view.Width_On_Sheet + IVG_Parameters.Spacing_Horizontal;

            // Invalid ids are skipped, and each room id is kept once, in the order it first
            // appeared.
            if (view.RoomElementId != ElementId.InvalidElementId && !RoomElementIds.Contains(view.RoomElementId))
            {
                RoomElementIds.Add(view.RoomElementId);
            }

            return true;
        }
    }
}
