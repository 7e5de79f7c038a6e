/*
 * Gathers the form's inputs and keeps dependent controls in step. CommitInputs binds every control
 * into IVG_Parameters and the room selection, then copies each dropdown, checkbox and text box
 * into Properties.Settings.Default, writing to disk only when asked. ApplyRoomFilters rebuilds the
 * visible room list from the cached allRoomsItems, using up to two case-insensitive
 * parameter/value filters. The CheckedChanged handlers enable or disable the controls that depend
 * on a checkbox or radio, and InitializeCheckboxStates replays the six CT handlers so enabled
 * state matches the loaded check state.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using System;
using System.Linq;
using System.Windows.Forms;
using WF = System.Windows.Forms;

namespace Interior_View_Generator
{
    public partial class Interior_View_Generator_Form : System.Windows.Forms.Form
    {
        /// <summary>
        /// Returns false only when BindUIInputsToIVGParameters fails, and in that case no setting
        /// is touched. When persist is false, the values are still written to the in-memory
        /// Settings.Default, so any later Save call anywhere also stores them.
        /// </summary>
        internal bool CommitInputs(bool persist)
        {
            // 1) IVG_Parameters
            if (!BindUIInputsToIVGParameters()) return false;   // läser ALLA kontroller i denna Form
            // Runs only after the binding has succeeded; from here on the method has no path that
            // returns false.
            CollectSelectedRooms();                              // fyller IVG_Room.rooms_selected

            // 2) Room3D + rumsval
            BindRoom3DControls();                                // efter att IVG_Parameters.Room3D.Options satts
            ValidateRoomDocsInputs();


            // 3) Settings.Default (persist + template-dropdowns)
            Properties.Settings.Default.Room3DOptionsXml = IVG_Parameters.Room3D.ToXml();

            // With no selection, SelectedItem is null and an empty string is stored instead of
            // null. Every dropdown below follows the same pattern.
            Properties.Settings.Default.Sheet_titleblock = Sheet_titleblock.SelectedItem?.ToString() ?? "";


            Properties.Settings.Default.Legend_View_Name = Legend_View_Name.SelectedItem?.ToString() ?? "";
            Properties.Settings.Default.Legend_View_Location = Legend_View_Location.SelectedItem?.ToString() ?? "";
            Properties.Settings.Default.Legend_View = Legend_View.Checked;

            Properties.Settings.Default.CT_1_View_Template = CT_1_View_Template.SelectedItem?.ToString() ?? "";
            Properties.Settings.Default.CT_2_View_Template = CT_2_View_Template.SelectedItem?.ToString() ?? "";
            Properties.Settings.Default.CT_3_View_Template = CT_3_View_Template.SelectedItem?.ToString() ?? "";
            Properties.Settings.Default.CT_4_View_Template = CT_4_View_Template.SelectedItem?.ToString() ?? "";
            Properties.Settings.Default.CT_5_View_Template = CT_5_View_Template.SelectedItem?.ToString() ?? "";
            Properties.Settings.Default.CT_6_View_Template = CT_6_View_Template.SelectedItem?.ToString() ?? "";
            Properties.Settings.Default.CT_1_View_Type = CT_1_View_Type.SelectedItem?.ToString() ?? "";
            Properties.Settings.Default.CT_2_View_Type = CT_2_View_Type.SelectedItem?.ToString() ?? "";
            Properties.Settings.Default.CT_3_View_Type = CT_3_View_Type.SelectedItem?.ToString() ?? "";
            Properties.Settings.Default.CT_4_View_Type = CT_4_View_Type.SelectedItem?.ToString() ?? "";
            Properties.Settings.Default.CT_5_View_Type = CT_5_View_Type.SelectedItem?.ToString() ?? "";
            Properties.Settings.Default.CT_6_View_Type = CT_6_View_Type.SelectedItem?.ToString() ?? "";

            Properties.Settings.Default.CT_1 = CT_1.Checked;
            Properties.Settings.Default.CT_2 = CT_2.Checked;
            Properties.Settings.Default.CT_3 = CT_3.Checked;
            Properties.Settings.Default.CT_4 = CT_4.Checked;
            Properties.Settings.Default.CT_5 = CT_5.Checked;
            Properties.Settings.Default.CT_6 = CT_6.Checked;

            Properties.Settings.Default.CT_1_New_line = CT_1_New_line.Checked;
            Properties.Settings.Default.CT_2_New_line = CT_2_New_line.Checked;
            Properties.Settings.Default.CT_3_New_line = CT_3_New_line.Checked;
            Properties.Settings.Default.CT_4_New_line = CT_4_New_line.Checked;
            Properties.Settings.Default.CT_5_New_line = CT_5_New_line.Checked;
            Properties.Settings.Default.CT_6_New_line = CT_6_New_line.Checked;

            // Margins, padding, start numbers, gaps and offsets are stored as the raw typed text;
            // nothing in this method parses or range-checks them.
            Properties.Settings.Default.Sheet_Margin_Top = Sheet_Margin_Top.Text;
            Properties.Settings.Default.Sheet_Margin_Bottom = Sheet_Margin_Bottom.Text;
            Properties.Settings.Default.Sheet_Margin_Left = Sheet_Margin_Left.Text;
            Properties.Settings.Default.Sheet_Margin_Right = Sheet_Margin_Right.Text;

            Properties.Settings.Default.Sheet_Naming_Prefix = Sheet_Naming_Prefix.Text;
            Properties.Settings.Default.Sheet_Naming_Padding = Sheet_Naming_Padding.Text;
            Properties.Settings.Default.Sheet_Naming_StartNr = Sheet_Naming_StartNr.Text;
            Properties.Settings.Default.Sheet_Naming_Suffix = Sheet_Naming_Suffix.Text;

            Properties.Settings.Default.Sheet_Numbering_Prefix = Sheet_Numbering_Prefix.Text;
            Properties.Settings.Default.Sheet_Numbering_Padding = Sheet_Numbering_Padding.Text;
            Properties.Settings.Default.Sheet_Numbering_StartNr = Sheet_Numbering_StartNr.Text;
            Properties.Settings.Default.Sheet_Numbering_Suffix = Sheet_Numbering_Suffix.Text;

            Properties.Settings.Default.Views_Gap_Horizontal = Views_Gap_Horizontal.Text;
            Properties.Settings.Default.Views_Gap_Vertical = Views_Gap_Vertical.Text;
            Properties.Settings.Default.Views_Min_Elevation_Width = Views_Min_Elevation_Width.Text;

            // Only the Number radio of each naming and numbering pair is stored; the Parameter
            // radio's own state is not written.
            Properties.Settings.Default.Sheet_Numbering_Radio_Number = Sheet_Numbering_Radio_Number.Checked;
            Properties.Settings.Default.Sheet_Naming_Radio_Number = Sheet_Naming_Radio_Number.Checked;

            Properties.Settings.Default.Sheet_Naming_Combo_Parameter = Sheet_Naming_Combo_Parameter.SelectedItem?.ToString() ?? "";
            Properties.Settings.Default.Sheet_Numbering_Combo_Parameter = Sheet_Numbering_Combo_Parameter.SelectedItem?.ToString() ?? "";

            Properties.Settings.Default.Viewport_type = Viewport_type.SelectedItem?.ToString() ?? "";

            Properties.Settings.Default.Paper_Margin_Top = Paper_Margin_Top.Text;
            Properties.Settings.Default.Paper_Margin_Bottom = Paper_Margin_Bottom.Text;
            Properties.Settings.Default.Paper_Margin_Left = Paper_Margin_Left.Text;
            Properties.Settings.Default.Paper_Margin_Right = Paper_Margin_Right.Text;

            // Titelblock
            Properties.Settings.Default.Sheet_Use = Sheet_Use.Text ?? "";
            Properties.Settings.Default.Sheet_Category = Sheet_Category.Text ?? "";

            // Plan
            Properties.Settings.Default.Rotate_Plans_No = Rotate_Plans_No.Checked;

            // Rumsfilter
            Properties.Settings.Default.Rooms_Filter_Param1 = Rooms_Filter_Param1.SelectedItem?.ToString() ?? "";
            Properties.Settings.Default.Rooms_Filter_Param2 = Rooms_Filter_Param2.SelectedItem?.ToString() ?? "";

            // Viewport
            Properties.Settings.Default.CT_1_ViewNameParameter = CT_1_ViewNameParameter.SelectedItem?.ToString() ?? "";
            Properties.Settings.Default.CT_1_ViewNameText = CT_1_ViewNameText.Text;
            Properties.Settings.Default.CT_2_ViewNameParameter = CT_2_ViewNameParameter.SelectedItem?.ToString() ?? "";
            Properties.Settings.Default.CT_2_ViewNameText = CT_2_ViewNameText.Text;
            Properties.Settings.Default.CT_3_ViewNameParameter = CT_3_ViewNameParameter.SelectedItem?.ToString() ?? "";
            Properties.Settings.Default.CT_3_ViewNameText = CT_3_ViewNameText.Text;
            Properties.Settings.Default.CT_4_ViewNameParameter = CT_4_ViewNameParameter.SelectedItem?.ToString() ?? "";
            Properties.Settings.Default.CT_4_ViewNameText = CT_4_ViewNameText.Text;
            Properties.Settings.Default.CT_5_ViewNameParameter = CT_5_ViewNameParameter.SelectedItem?.ToString() ?? "";
            Properties.Settings.Default.CT_5_ViewNameText = CT_5_ViewNameText.Text;
            Properties.Settings.Default.CT_6_ViewNameParameter = CT_6_ViewNameParameter.SelectedItem?.ToString() ?? "";
            Properties.Settings.Default.CT_6_ViewNameText = CT_6_ViewNameText.Text;

            // Line tab
            Properties.Settings.Default.EV_Masking = EV_Masking_Bool.Checked;
            Properties.Settings.Default.EV_LINE_TOP = EV_LINE_TOP_Drop.SelectedItem?.ToString() ?? "";
            Properties.Settings.Default.EV_LINE_BOTTOM = EV_LINE_BOTTOM_Drop.SelectedItem?.ToString() ?? "";
            Properties.Settings.Default.EV_LINE_LEFT = EV_LINE_LEFT_Drop.SelectedItem?.ToString() ?? "";
            Properties.Settings.Default.EV_LINE_RIGHT = EV_LINE_RIGHT_Drop.SelectedItem?.ToString() ?? "";

            Properties.Settings.Default.FP_Masking = FP_Masking_Bool.Checked;
            Properties.Settings.Default.FP_LINE = FP_LINE_Drop.SelectedItem?.ToString() ?? "";

            Properties.Settings.Default.CP_Masking = CP_Masking_Bool.Checked;
            Properties.Settings.Default.CP_LINE = CP_LINE_Drop.SelectedItem?.ToString() ?? "";

            // Unlike the ToString pattern above, "as string" yields an empty string when the
            // selected item is not itself a string, even if that item would have a readable
            // ToString.
            Properties.Settings.Default.EV_ViewType = EV_ViewType_Drop.SelectedItem as string ?? "";
            Properties.Settings.Default.FP_ViewType = FP_ViewType_Drop.SelectedItem as string ?? "";
            Properties.Settings.Default.CP_ViewType = CP_ViewType_Drop.SelectedItem as string ?? "";

            Properties.Settings.Default.EV_Offset = EV_Offset_Text.Text;
            Properties.Settings.Default.FP_Offset = FP_Offset_Text.Text;
            Properties.Settings.Default.CP_Offset = CP_Offset_Text.Text;

            Properties.Settings.Default.FilledRegionTypeName = FilledRegionType_Drop.SelectedItem as string ?? "";

            // Save writes every Settings.Default property, not only the ones set here, so it also
            // stores values changed elsewhere without saving.
            if (persist)
                Properties.Settings.Default.Save();

            return true;
        }


        private void Rooms_list_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Both text-change handlers run the same two-filter pass; neither filters on a fixed name
        /// or number field of its own.
        /// </summary>
        private void Rooms_Filter_Name_TextChanged(object sender, EventArgs e)
        {
            ApplyRoomFilters();
        }

        private void Rooms_Filter_Number_TextChanged(object sender, EventArgs e)
        {
            ApplyRoomFilters();
        }





        /// <summary>
        /// Rebuilds Rooms_list from allRoomsItems, so that cache must hold every room item. A
        /// filter counts only when both its parameter and its value are non-empty, and a shown item
        /// must pass every active filter. Example: Param1 set, Value1 "1.0", Param2 empty; a room
        /// whose parameter string is "A1.05" passes, because the match is a substring test, while a
        /// room whose value is null fails.
        /// </summary>
        private void ApplyRoomFilters()
        {
            string selectedParam1 = Rooms_Filter_Param1.SelectedItem?.ToString();
            // Both the typed value and the room value are lower-cased with the current culture, so
            // matching ignores case.
            string filterValue1 = Rooms_Filter_Value1.Text.ToLower();

            string selectedParam2 = Rooms_Filter_Param2.SelectedItem?.ToString();
            string filterValue2 = Rooms_Filter_Value2.Text.ToLower();

            // BeginUpdate/EndUpdate suppress redrawing while the list is cleared and refilled, and
            // EndUpdate must run so the list paints again.
            Rooms_list.BeginUpdate();
            Rooms_list.Items.Clear();

            foreach (ListViewItem item in allRoomsItems)
            {
                // Items whose Tag is not a Room are never shown, whatever the filters.
                if (!(item.Tag is Room room)) continue;

                // Första filtret (kan vara tomt)
                bool match1 = true;
                if (!string.IsNullOrEmpty(selectedParam1) && !string.IsNullOrEmpty(filterValue1))
                {
                    string val1 = GetParameterValueAsString(room, selectedParam1);
                    // An active filter rejects a room when GetParameterValueAsString returns null
                    // for it.
                    match1 = val1 != null && val1.ToLower().Contains(filterValue1);
                }

                // Andra filtret (kan vara tomt)
                bool match2 = true;
                if (!string.IsNullOrEmpty(selectedParam2) && !string.IsNullOrEmpty(filterValue2))
                {
                    string val2 = GetParameterValueAsString(room, selectedParam2);
                    match2 = val2 != null && val2.ToLower().Contains(filterValue2);
                }

                // Endast om alla aktiva filter matchar visas item
                if (match1 && match2)
                {
                    // The same cached ListViewItem instances are re-added; Items.Clear above
                    // removed them first, so they no longer belong to the list when added again.
                    Rooms_list.Items.Add(item);
                }
            }

            Rooms_list.EndUpdate();
        }

        private void Legend_View_CheckedChanged(object sender, EventArgs e)
        {
            // Legend name and location are editable only while the legend option is checked; their
            // values are still saved by CommitInputs when disabled.
            bool isChecked = Legend_View.Checked;
            Legend_View_Name.Enabled = isChecked;
            Legend_View_Location.Enabled = isChecked;
        }



        /// <summary>
        /// Each radio handler acts only when its own radio becomes checked. When the user switches
        /// radios, the handler of the radio losing its check does nothing, and the handler of the
        /// newly checked radio sets all three controls. Numbering: padding and start number are
        /// used, and the parameter combo is disabled.
        /// </summary>
        private void Sheet_Naming_Radio_Number_CheckedChanged(object sender, EventArgs e)
        {
            if (Sheet_Naming_Radio_Number.Checked)
            {
                Sheet_Naming_Padding.Enabled = true;
                Sheet_Naming_StartNr.Enabled = true;
                Sheet_Naming_Combo_Parameter.Enabled = false;
            }
        }

        /// <summary>
        /// Parameter mode is the reverse: padding and start number are disabled, and the parameter
        /// combo is enabled.
        /// </summary>
        private void Sheet_Naming_Radio_Parameter_CheckedChanged(object sender, EventArgs e)
        {
            if (Sheet_Naming_Radio_Parameter.Checked)
            {
                Sheet_Naming_Padding.Enabled = false;
                Sheet_Naming_StartNr.Enabled = false;
                Sheet_Naming_Combo_Parameter.Enabled = true;
            }
        }

        private void Sheet_Numbering_Radio_Number_CheckedChanged(object sender, EventArgs e)
        {
            if (Sheet_Numbering_Radio_Number.Checked)
            {
                Sheet_Numbering_Padding.Enabled = true;
                Sheet_Numbering_StartNr.Enabled = true;
                Sheet_Numbering_Combo_Parameter.Enabled = false;
            }
        }

        private void Sheet_Numbering_Radio_Parameter_CheckedChanged(object sender, EventArgs e)
        {
            if (Sheet_Numbering_Radio_Parameter.Checked)
            {
                Sheet_Numbering_Padding.Enabled = false;
                Sheet_Numbering_StartNr.Enabled = false;
                Sheet_Numbering_Combo_Parameter.Enabled = true;
            }
        }

        /// <summary>
        /// Each CT checkbox enables or disables its five dependent controls together. CT_2 to CT_6
        /// repeat this with their own controls, so a new dependent control must be added to each
        /// handler.
        /// </summary>
        private void CT_1_CheckedChanged(object sender, EventArgs e)
        {
            var enabled = CT_1.Checked;
            CT_1_View_Type.Enabled = enabled;
            CT_1_View_Template.Enabled = enabled;
            CT_1_New_line.Enabled = enabled;
            CT_1_ViewNameParameter.Enabled = enabled;
            CT_1_ViewNameText.Enabled = enabled;
        }

        private void CT_2_CheckedChanged(object sender, EventArgs e)
        {
            var enabled = CT_2.Checked;
            CT_2_View_Type.Enabled = enabled;
            CT_2_View_Template.Enabled = enabled;
            CT_2_New_line.Enabled = enabled;
            CT_2_ViewNameParameter.Enabled = enabled;
            CT_2_ViewNameText.Enabled = enabled;
        }

        private void CT_3_CheckedChanged(object sender, EventArgs e)
        {
            var enabled = CT_3.Checked;
            CT_3_View_Type.Enabled = enabled;
            CT_3_View_Template.Enabled = enabled;
            CT_3_New_line.Enabled = enabled;
            CT_3_ViewNameParameter.Enabled = enabled;
            CT_3_ViewNameText.Enabled = enabled;
        }

        private void CT_4_CheckedChanged(object sender, EventArgs e)
        {
            var enabled = CT_4.Checked;
            CT_4_View_Type.Enabled = enabled;
            CT_4_View_Template.Enabled = enabled;
            CT_4_New_line.Enabled = enabled;
            CT_4_ViewNameParameter.Enabled = enabled;
            CT_4_ViewNameText.Enabled = enabled;
        }

        private void CT_5_CheckedChanged(object sender, EventArgs e)
        {
            var enabled = CT_5.Checked;
            CT_5_View_Type.Enabled = enabled;
            CT_5_View_Template.Enabled = enabled;
            CT_5_New_line.Enabled = enabled;
            CT_5_ViewNameParameter.Enabled = enabled;
            CT_5_ViewNameText.Enabled = enabled;
        }

        private void CT_6_CheckedChanged(object sender, EventArgs e)
        {
            var enabled = CT_6.Checked;
            CT_6_View_Type.Enabled = enabled;
            CT_6_View_Template.Enabled = enabled;
            CT_6_New_line.Enabled = enabled;
            CT_6_ViewNameParameter.Enabled = enabled;
            CT_6_ViewNameText.Enabled = enabled;
        }

        /// <summary>
        /// Unlike the other inputs, this checkbox updates IVG_Parameters and saves to disk at once,
        /// without CommitInputs. Because Save stores all settings, any unsaved values from an
        /// earlier CommitInputs(false) are written too.
        /// </summary>
        private void Rotate_Plans_No_CheckedChanged(object sender, EventArgs e)
        {
            IVG_Parameters.Rotate_Plans_No = Rotate_Plans_No.Checked;
            Properties.Settings.Default.Rotate_Plans_No = IVG_Parameters.Rotate_Plans_No;
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Passes null sender and args, which works because the CT handlers read only their
        /// checkboxes. Call it after the check states are loaded, or the dependent controls keep
        /// their designer-time enabled state.
        /// </summary>
        private void InitializeCheckboxStates()
        {
            CT_1_CheckedChanged(null, null);
            CT_2_CheckedChanged(null, null);
            CT_3_CheckedChanged(null, null);
            CT_4_CheckedChanged(null, null);
            CT_5_CheckedChanged(null, null);
            CT_6_CheckedChanged(null, null);
        }

        private void CT_2_View_Template_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void label37_Click(object sender, EventArgs e)
        {

        }

        private void Legend_View_Location_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void Sheet_Numbering_Padding_TextChanged(object sender, EventArgs e)
        {

        }

        private void Views_Min_Elevation_Width_TextChanged(object sender, EventArgs e)
        {

        }

        private void label21_Click(object sender, EventArgs e)
        {

        }

        private void pictureBox1_Click(object sender, EventArgs e)
        {

        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components is null when the designer created no container components, so it is
            // disposed only when present and only on an explicit dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
