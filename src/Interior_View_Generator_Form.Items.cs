using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using ComboBox = System.Windows.Forms.ComboBox;

namespace Interior_View_Generator
{
    /// <summary>The controls of one drawing's row on the Dimensions page.</summary>
    public class DimensionRow
    {
        public CheckBox Horizontal { get; set; }
        public CheckBox Vertical { get; set; }
        public ComboBox Type { get; set; }
        public ComboBox HorizontalPosition { get; set; }
        public ComboBox VerticalPosition { get; set; }
        public NumericUpDown Inset { get; set; }
    }

    /// <summary>The controls of one category's row on the Tags page, with its tag types.</summary>
    public class TagRow
    {
        public RoomDocsTagCategory Category { get; set; }
        // Index-aligned with the items of Type.
        public List<FamilySymbol> Symbols { get; set; }
        public CheckBox Use { get; set; }
        public ComboBox Type { get; set; }
        public CheckBox FP { get; set; }
        public CheckBox RCP { get; set; }
        public CheckBox Elevations { get; set; }
        public CheckBox Leader { get; set; }
        // "Horizontal" or "Vertical".
        public ComboBox Orientation { get; set; }
        // Indexes RoomDocsTagging.PositionNames.
        public ComboBox Position { get; set; }
    }

    /// <summary>A line style entry of a combo, shown by its name.</summary>
    public class LineStyleItem
    {
        public string Name { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>Sorts the rooms list by the text of the clicked column.</summary>
    public class ListViewItemComparer : IComparer
    {
        private readonly int column;
        private readonly SortOrder order;

        public ListViewItemComparer(int column, SortOrder order)
        {
            this.column = column;
            this.order = order;
        }

        public int Compare(object x, object y)
        {
            int result = string.Compare(((ListViewItem)x).SubItems[column].Text, ((ListViewItem)y).SubItems[column].Text, StringComparison.CurrentCulture);
            return order == SortOrder.Descending ? -result : result;
        }
    }
}
