using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Interior_View_Generator
{
    /// <summary>
    /// Rows stacked downward from Sheet_Space_Start to Sheet_Space_End. Sheet_Height_Left is the
    /// vertical space still free.
    /// </summary>
    public class IVG_SHEET
    {
        public List<IVG_ROW> Rows_List { get; set; }
        public List<String> List_Room_Number { get; set; }
        public List<String> List_Room_Name { get; set; }
        public List<ElementId> RoomElementIds { get; set; } = new List<ElementId>();

        public double Sheet_Height_Left { get; set; }
        public string Sheet_Number { get; set; }
        public string Sheet_Name { get; set; }

        public XYZ Sheet_Space_Start { get; set; }
        public XYZ Sheet_Space_End { get; set; }

        public XYZ Sheet_Zero { get; set; }

        public XYZ Sheet_New_Row_Location { get; set; }

        public FamilySymbol TitleBlock { get; set; }

        public IVG_SHEET(XYZ sheetSpaceStart, XYZ sheetSpaceEnd, XYZ sheetZero, FamilySymbol titleBlock)
        {
            Rows_List = new List<IVG_ROW>();
            List_Room_Number = new List<string>();
            List_Room_Name = new List<string>();
            Sheet_Space_Start = sheetSpaceStart ?? throw new ArgumentNullException(nameof(sheetSpaceStart));
            Sheet_Space_End = sheetSpaceEnd ?? throw new ArgumentNullException(nameof(sheetSpaceEnd));
            Sheet_Zero = sheetZero ?? new XYZ(0, 0, 0);
            TitleBlock = titleBlock ?? throw new ArgumentNullException(nameof(titleBlock));

            // Start is the upper corner and End the lower one. For example, Y 1.8 and Y 0.2 leave
            // 1.6.
            Sheet_Height_Left = Sheet_Space_Start.Y - Sheet_Space_End.Y;

            Sheet_New_Row_Location = Sheet_Space_Start;
        }


        public bool Try_Add_Row(IVG_ROW row)
        {
            // Null or empty rows are refused and leave the sheet untouched.
            if (row == null || row.Views_List.Count == 0)
            {
                return false;
            }

            if (row.Row_Start == null) throw new InvalidOperationException("Row_Start must be initialized in the row.");

            double rowHeight = row.Row_Height_Actual;

            // Check if row fits on sheet. 
            if (Sheet_Height_Left >= rowHeight)
            {
                Rows_List.Add(row);
                // The fit test ignores spacing, so after a tight fit the height left goes
                // negative. For example, 0.5 left less a row 0.5 high and 0.1 spacing gives -0.1.
                Sheet_Height_Left -= rowHeight + IVG_Parameters.Spacing_Vertical;

                // Check if current new room ID has already been added to sheet. If not add it.
                if (!List_Room_Number.Contains(row.Room_Number))
                {
                    // A row carries only its last view's number and name, while RoomElementIds
                    // below covers every room in it.
                    List_Room_Number.Add(row.Room_Number);
                }
                if (!List_Room_Name.Contains(row.Room_Name))
                {
                    List_Room_Name.Add(row.Room_Name);
                }
                if (row.RoomElementIds.Count > 0)
                {
                    foreach (ElementId id in row.RoomElementIds)
                    {
                        if (!RoomElementIds.Contains(id))
                            RoomElementIds.Add(id);
                    }
                }
                return true;
            }
            else
            {
                return false;
            }
        }

        //Updates row location based on last added rows height and spacing from other rows in sheet
        public void UpdateNewRowLocation()
        {
            // Last() throws on an empty list, so call this only after a row was added.
            IVG_ROW lastRowAdded = Rows_List.Last();
            double startValue_last_row = lastRowAdded.Row_Start.Y;

            double value_new_row = startValue_last_row - (lastRowAdded.Row_Height_Actual + IVG_Parameters.Spacing_Vertical);
            Sheet_New_Row_Location = new XYZ(Sheet_Space_Start.X, value_new_row, Sheet_Space_Start.Z);
            // This replaces the value Try_Add_Row left. For example, with the last row starting at
            // Y 1.8, height 0.5, spacing 0.1 and the end at Y 0.2, the next row starts at Y 1.2
            // with 1.0 left.
            Sheet_Height_Left = value_new_row - Sheet_Space_End.Y;
        }

        // Method to remove the rows that belong to a room
        public List<IVG_ROW> RemoveRows(string RoomNumber, string RoomName)
        {
            // Find all rows with the matching room name and room number
            var rowsToRemove = new List<IVG_ROW>();

            foreach (var row in Rows_List)
            {
                // Both the number and the name must match the room of the row's last view.
                if (row.Room_Number == RoomNumber && row.Room_Name == RoomName)
                {
                    rowsToRemove.Add(row);
                }
            }

            // If no rows found, return an empty list
            if (rowsToRemove.Count == 0)
            {
                return new List<IVG_ROW>();
            }

            // If all rows need to be removed, return empty list indicating all rows should be removed
            if (rowsToRemove.Count == Rows_List.Count)
            {
                // When every row matches, nothing is removed and the result is empty, the same as
                // when nothing matches.
                return new List<IVG_ROW>();
            }

            // Remove the rows that have matching room name and room number
            if (rowsToRemove.Count > 0)
            {
                // The height left, the next row location and the room lists follow the rows that
                // stay.
                Rows_List.RemoveAll(r => r.Room_Number == RoomNumber && r.Room_Name == RoomName);
                UpdateNewRowLocation();
                List_Room_Number = Rows_List.Select(r => r.Room_Number).Distinct().ToList();
                List_Room_Name = Rows_List.Select(r => r.Room_Name).Distinct().ToList();
                RoomElementIds = Rows_List.SelectMany(r => r.RoomElementIds).Distinct().ToList();
                return rowsToRemove;
            }

            return new List<IVG_ROW>();
        }
    }
}
