/*
 * Validates a sheet layout and throws RoomDocsSheetLayoutException, an InvalidOperationException
 * carrying text meant for the user, on failure. CheckViewsFit compares each view's measured size
 * with the usable area held in IVG_Parameters, so views must be measured and sheet space set
 * first. CheckAssignedViews then inspects IVG_Parameters.iVG_SHEETs after views have been
 * distributed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Interior_View_Generator
{
    public sealed class RoomDocsSheetLayoutException : InvalidOperationException
    {
        public RoomDocsSheetLayoutException(string message) : base(message) { }
    }

    public static class RoomDocsSheetLayoutValidation
    {
        public static void CheckViewsFit(IList<IVG_VIEW> views)
        {
            // Start is the upper-left corner and End the lower-right, as the subtractions show;
            // sizes are in feet.
            double availableWidth = IVG_Parameters.Sheet_Space_End.X - IVG_Parameters.Sheet_Space_Start.X;
            double availableHeight = IVG_Parameters.Sheet_Space_Start.Y - IVG_Parameters.Sheet_Space_End.Y;
            if (availableWidth <= 0 || availableHeight <= 0)
                throw new RoomDocsSheetLayoutException("Sheet margins or the legend leave no usable space. Choose a larger titleblock or reduce the margins.");
            if (views == null || views.Count == 0)
                throw new RoomDocsSheetLayoutException("No documentation views were produced for the selected rooms.");

            // Horizontal spacing is added to the width only. Example: available width 0.9, view
            // width 0.8 and spacing 0.15 give 0.95, so the view is oversized.
            List<IVG_VIEW> oversized = views
                .Where(v => v.Width_On_Sheet + IVG_Parameters.Spacing_Horizontal > availableWidth || v.Height_On_Sheet > availableHeight)
                .ToList();
            if (oversized.Count == 0) return;

            // At most eight views are listed; the rest are only counted.
            IEnumerable<string> examples = oversized.Take(8).Select(v => "• " + v.Revit_View.Name + " (room " + v.Room_Number + "): " + Size(v.Width_On_Sheet + IVG_Parameters.Spacing_Horizontal, v.Height_On_Sheet));
            throw new RoomDocsSheetLayoutException(
                "Some views do not fit the selected sheet at their current scale.\n\n" +
                "Available area: " + Size(availableWidth, availableHeight) + "\n" +
                string.Join("\n", examples) + (oversized.Count > 8 ? "\nAnd " + (oversized.Count - 8) + " more views." : "") +
                "\n\nChoose a larger titleblock, reduce margins/gaps, or change the view scale in its template. All generated changes have been rolled back.");
        }

        private static string Size(double width, double height)
        {
            // There are 304.8 mm per foot: 0.5 ft gives 152.4, shown as 152.
            return Math.Round(width * 304.8) + " × " + Math.Round(height * 304.8) + " mm";
        }

        public static void CheckAssignedViews(IList<IVG_VIEW> expected)
        {
            List<IVG_SHEET> sheets = IVG_Parameters.iVG_SHEETs;
            if (sheets.Any(s => s.Rows_List.Count == 0 || s.Rows_List.Any(r => r.Views_List.Count == 0)))
                throw new RoomDocsSheetLayoutException("An empty sheet or documentation row was produced. No sheets were saved. Check the selected titleblock, margins and view scales.");
            List<IVG_VIEW> actual = sheets.SelectMany(s => s.Rows_List).SelectMany(r => r.Views_List).ToList();
            // Counts must match and each expected view must occur once by reference, so a view
            // placed twice with another missing still fails.
            if (actual.Count != expected.Count || expected.Any(v => actual.Count(a => ReferenceEquals(a, v)) != 1))
                throw new RoomDocsSheetLayoutException("Not all documentation views could be placed exactly once. Choose a larger titleblock or reduce view scales. All generated changes have been rolled back.");
        }
    }
}
