/*
 * Fills the form's controls from the saved user settings in Properties.Settings.Default and from
 * the detail line style names found in doc, and handles the form's load and generate actions. The
 * load handler runs a fixed sequence of loaders, then re-runs three toggle handlers so dependent
 * controls match the restored state, and only then attaches the room filter handlers. Combo boxes
 * are restored by exact match against their current items and fall back to the first item when the
 * saved value is absent. The generate button closes the form with OK only after CommitInputs
 * accepts the inputs; otherwise the form stays open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;

namespace Interior_View_Generator
{
    public partial class Interior_View_Generator_Form : Form
    {
        // ===================================================================
        // Per-Section Line Style Configuration
        // ===================================================================

        private void LoadLineStyleDropdowns()
        {
            // The same name array feeds all six line style dropdowns, so they always offer
            // identical choices.
            var allLineStyleNames = GetAllDetailLineStyleNames(doc);

            // Clearing first keeps a repeated call from appending duplicate names to items that
            // are already loaded.
            EV_LINE_TOP_Drop.Items.Clear();
            EV_LINE_BOTTOM_Drop.Items.Clear();
            EV_LINE_LEFT_Drop.Items.Clear();
            EV_LINE_RIGHT_Drop.Items.Clear();

            EV_LINE_TOP_Drop.Items.AddRange(allLineStyleNames);
            EV_LINE_BOTTOM_Drop.Items.AddRange(allLineStyleNames);
            EV_LINE_LEFT_Drop.Items.AddRange(allLineStyleNames);
            EV_LINE_RIGHT_Drop.Items.AddRange(allLineStyleNames);

            // An empty style list leaves the elevation line dropdowns unselected; the offset boxes
            // below are filled either way.
            if (EV_LINE_TOP_Drop.Items.Count > 0)
            {
                // A saved style name that no longer exists in the document falls back to the first
                // style rather than leaving the dropdown blank.
                SelectComboOrFirst(EV_LINE_TOP_Drop, Properties.Settings.Default.EV_LINE_TOP);
                SelectComboOrFirst(EV_LINE_BOTTOM_Drop, Properties.Settings.Default.EV_LINE_BOTTOM);
                SelectComboOrFirst(EV_LINE_LEFT_Drop, Properties.Settings.Default.EV_LINE_LEFT);
                SelectComboOrFirst(EV_LINE_RIGHT_Drop, Properties.Settings.Default.EV_LINE_RIGHT);
            }

            // The offset settings are shown through ToString, so the boxes hold text and are not
            // checked here.
            EV_Offset_Text.Text = Properties.Settings.Default.EV_Offset.ToString();
            FP_Offset_Text.Text = Properties.Settings.Default.FP_Offset.ToString();
            CP_Offset_Text.Text = Properties.Settings.Default.CP_Offset.ToString();

            FP_LINE_Drop.Items.Clear();
            FP_LINE_Drop.Items.AddRange(allLineStyleNames); 
            // Checking the array length is equivalent to checking the dropdown's item count, since
            // the dropdown was just filled from that array.
            if (allLineStyleNames.Length > 0) SelectComboOrFirst(FP_LINE_Drop, Properties.Settings.Default.FP_LINE);

            CP_LINE_Drop.Items.Clear();
            CP_LINE_Drop.Items.AddRange(allLineStyleNames); 
            if (allLineStyleNames.Length > 0) SelectComboOrFirst(CP_LINE_Drop, Properties.Settings.Default.CP_LINE);
        }

        /// <summary>
        /// Selects the given string if present, or the first item otherwise.
        /// </summary>
        private void SelectComboOrFirst(ComboBox cb, string saved)
        {
            // Items.Contains compares with string equality, so the match is exact and
            // case-sensitive: a saved "Thin Lines" does not match an item "thin lines", and index
            // 0 is chosen instead. Null, empty or whitespace-only values go straight to the
            // fallback. An empty combo keeps its current selection.
            if (!string.IsNullOrWhiteSpace(saved) && cb.Items.Contains(saved))
                cb.SelectedItem = saved;
            else if (cb.Items.Count > 0)
                cb.SelectedIndex = 0;
        }

        // ===================================================================
        // Masking UI Preload
        // ===================================================================

        private void PreloadElevationMaskingUI()
        {
            // Each masking checkbox copies its boolean setting directly; no other controls are
            // enabled or disabled here.
            EV_Masking_Bool.Checked = Properties.Settings.Default.EV_Masking;
            FP_Masking_Bool.Checked = Properties.Settings.Default.FP_Masking;
            CP_Masking_Bool.Checked = Properties.Settings.Default.CP_Masking;
        }

        // ===================================================================
        // Preload Settings from Saved User Preferences
        // ===================================================================

        private void PreloadSettings()
        {
            // Restore Sheet Title Block
            if (Sheet_titleblock.Items.Contains(Properties.Settings.Default.Sheet_titleblock))
            {
                // The selection is made only when the saved title block name is still present;
                // otherwise the fallback pass further down picks the first item.
                Sheet_titleblock.SelectedItem =
                    Properties.Settings.Default.Sheet_titleblock;
            }

            // Restore Legend View settings
            if (Legend_View_Name.Items.Contains(Properties.Settings.Default.Legend_View_Name))
            {
                Legend_View_Name.SelectedItem =
                    Properties.Settings.Default.Legend_View_Name;
            }

            // The location is stored as text but the combo holds IVG_LegendLocation values, so it
            // is parsed before the lookup. Enum.TryParse also accepts numeric strings that match
            // no defined member, and the Contains check rejects those. An unparseable value leaves
            // the combo unselected until the fallback pass.
            if (Enum.TryParse(Properties.Settings.Default.Legend_View_Location, out IVG_LegendLocation savedLocation) && Legend_View_Location.Items.Contains(savedLocation))
            {
                Legend_View_Location.SelectedItem =
                    savedLocation;
            }

            // The legend checkbox is restored without calling its change handler here; the load
            // handler calls Legend_View_CheckedChanged separately.
            Legend_View.Checked = Properties.Settings.Default.Legend_View;

            // Restore CT View Templates
            if (CT_1_View_Template.Items.Contains(Properties.Settings.Default.CT_1_View_Template))
            {
                // The six template and six view type combos follow the title block pattern: they
                // are selected only on an exact saved match and are left for the fallback pass
                // otherwise.
                CT_1_View_Template.SelectedItem =
                    Properties.Settings.Default.CT_1_View_Template;
            }
            if (CT_2_View_Template.Items.Contains(Properties.Settings.Default.CT_2_View_Template))
            {
                CT_2_View_Template.SelectedItem =
                    Properties.Settings.Default.CT_2_View_Template;
            }
            if (CT_3_View_Template.Items.Contains(Properties.Settings.Default.CT_3_View_Template))
            {
                CT_3_View_Template.SelectedItem =
                    Properties.Settings.Default.CT_3_View_Template;
            }
            if (CT_4_View_Template.Items.Contains(Properties.Settings.Default.CT_4_View_Template))
            {
                CT_4_View_Template.SelectedItem =
                    Properties.Settings.Default.CT_4_View_Template;
            }
            if (CT_5_View_Template.Items.Contains(Properties.Settings.Default.CT_5_View_Template))
            {
                CT_5_View_Template.SelectedItem =
                    Properties.Settings.Default.CT_5_View_Template;
            }
            if (CT_6_View_Template.Items.Contains(Properties.Settings.Default.CT_6_View_Template))
            {
                CT_6_View_Template.SelectedItem =
                    Properties.Settings.Default.CT_6_View_Template;
            }

            // Restore CT View Types
            if (CT_1_View_Type.Items.Contains(Properties.Settings.Default.CT_1_View_Type))
            {
                CT_1_View_Type.SelectedItem =
                    Properties.Settings.Default.CT_1_View_Type;
            }
            if (CT_2_View_Type.Items.Contains(Properties.Settings.Default.CT_2_View_Type))
            {
                CT_2_View_Type.SelectedItem =
                    Properties.Settings.Default.CT_2_View_Type;
            }
            if (CT_3_View_Type.Items.Contains(Properties.Settings.Default.CT_3_View_Type))
            {
                CT_3_View_Type.SelectedItem =
                    Properties.Settings.Default.CT_3_View_Type;
            }
            if (CT_4_View_Type.Items.Contains(Properties.Settings.Default.CT_4_View_Type))
            {
                CT_4_View_Type.SelectedItem =
                    Properties.Settings.Default.CT_4_View_Type;
            }
            if (CT_5_View_Type.Items.Contains(Properties.Settings.Default.CT_5_View_Type))
            {
                CT_5_View_Type.SelectedItem =
                    Properties.Settings.Default.CT_5_View_Type;
            }
            if (CT_6_View_Type.Items.Contains(Properties.Settings.Default.CT_6_View_Type))
            {
                CT_6_View_Type.SelectedItem =
                    Properties.Settings.Default.CT_6_View_Type;
            }

            // Restore CT Settings (Checkboxes)
            CT_1.Checked = Properties.Settings.Default.CT_1;
            // The CT checkboxes are set straight from their booleans; InitializeCheckboxStates at
            // the end of this method updates the controls that depend on them.
            CT_2.Checked = Properties.Settings.Default.CT_2;
            CT_3.Checked = Properties.Settings.Default.CT_3;
            CT_4.Checked = Properties.Settings.Default.CT_4;
            CT_5.Checked = Properties.Settings.Default.CT_5;
            CT_6.Checked = Properties.Settings.Default.CT_6;

            // Restore New Line Settings
            CT_1_New_line.Checked = Properties.Settings.Default.CT_1_New_line;
            CT_2_New_line.Checked = Properties.Settings.Default.CT_2_New_line;
            CT_3_New_line.Checked = Properties.Settings.Default.CT_3_New_line;
            CT_4_New_line.Checked = Properties.Settings.Default.CT_4_New_line;
            CT_5_New_line.Checked = Properties.Settings.Default.CT_5_New_line;
            CT_6_New_line.Checked = Properties.Settings.Default.CT_6_New_line;

            // Restore Sheet Margins
            Sheet_Margin_Top.Text = Properties.Settings.Default.Sheet_Margin_Top;
            // Margin, naming, numbering and gap settings are stored as strings and copied into the
            // text boxes without parsing or validation.
            Sheet_Margin_Bottom.Text = Properties.Settings.Default.Sheet_Margin_Bottom;
            Sheet_Margin_Left.Text = Properties.Settings.Default.Sheet_Margin_Left;
            Sheet_Margin_Right.Text = Properties.Settings.Default.Sheet_Margin_Right;

            // Restore Sheet Naming Values
            Sheet_Naming_Prefix.Text = Properties.Settings.Default.Sheet_Naming_Prefix;
            Sheet_Naming_Padding.Text = Properties.Settings.Default.Sheet_Naming_Padding;
            Sheet_Naming_StartNr.Text = Properties.Settings.Default.Sheet_Naming_StartNr;
            Sheet_Naming_Suffix.Text = Properties.Settings.Default.Sheet_Naming_Suffix;

            // Restore Sheet Numbering Values
            Sheet_Numbering_Prefix.Text = Properties.Settings.Default.Sheet_Numbering_Prefix;
            Sheet_Numbering_Padding.Text = Properties.Settings.Default.Sheet_Numbering_Padding;
            Sheet_Numbering_StartNr.Text = Properties.Settings.Default.Sheet_Numbering_StartNr;
            Sheet_Numbering_Suffix.Text = Properties.Settings.Default.Sheet_Numbering_Suffix;

            // Restore Views Layout Settings
            Views_Gap_Horizontal.Text = Properties.Settings.Default.Views_Gap_Horizontal;
            Views_Gap_Vertical.Text = Properties.Settings.Default.Views_Gap_Vertical;
            Views_Min_Elevation_Width.Text = Properties.Settings.Default.Views_Min_Elevation_Width;

            // Set default selections if any saved combo value is missing
            if (Sheet_titleblock.SelectedIndex == -1 && Sheet_titleblock.Items.Count > 0)
                Sheet_titleblock.SelectedIndex = 0;

            // This fallback pass runs after every saved combo value has been tried, so any combo
            // left at index -1 gets its first item. A combo with no items stays at -1.
            if (Legend_View_Name.SelectedIndex == -1 && Legend_View_Name.Items.Count > 0)
                Legend_View_Name.SelectedIndex = 0;

            if (Legend_View_Location.SelectedIndex == -1 && Legend_View_Location.Items.Count > 0)
                Legend_View_Location.SelectedIndex = 0;

            if (CT_1_View_Template.SelectedIndex == -1 && CT_1_View_Template.Items.Count > 0)
                CT_1_View_Template.SelectedIndex = 0;

            if (CT_2_View_Template.SelectedIndex == -1 && CT_2_View_Template.Items.Count > 0)
                CT_2_View_Template.SelectedIndex = 0;

            if (CT_3_View_Template.SelectedIndex == -1 && CT_3_View_Template.Items.Count > 0)
                CT_3_View_Template.SelectedIndex = 0;

            if (CT_4_View_Template.SelectedIndex == -1 && CT_4_View_Template.Items.Count > 0)
                CT_4_View_Template.SelectedIndex = 0;

            if (CT_5_View_Template.SelectedIndex == -1 && CT_5_View_Template.Items.Count > 0)
                CT_5_View_Template.SelectedIndex = 0;

            if (CT_6_View_Template.SelectedIndex == -1 && CT_6_View_Template.Items.Count > 0)
                CT_6_View_Template.SelectedIndex = 0;

            if (CT_1_View_Type.SelectedIndex == -1 && CT_1_View_Type.Items.Count > 0)
                CT_1_View_Type.SelectedIndex = 0;

            if (CT_2_View_Type.SelectedIndex == -1 && CT_2_View_Type.Items.Count > 0)
                CT_2_View_Type.SelectedIndex = 0;

            if (CT_3_View_Type.SelectedIndex == -1 && CT_3_View_Type.Items.Count > 0)
                CT_3_View_Type.SelectedIndex = 0;

            if (CT_4_View_Type.SelectedIndex == -1 && CT_4_View_Type.Items.Count > 0)
                CT_4_View_Type.SelectedIndex = 0;

            if (CT_5_View_Type.SelectedIndex == -1 && CT_5_View_Type.Items.Count > 0)
                CT_5_View_Type.SelectedIndex = 0;

            if (CT_6_View_Type.SelectedIndex == -1 && CT_6_View_Type.Items.Count > 0)
                CT_6_View_Type.SelectedIndex = 0;

            // Restore Radio Buttons
            if (Properties.Settings.Default.Sheet_Numbering_Radio_Number)
                Sheet_Numbering_Radio_Number.Checked = true;
            else
                Sheet_Numbering_Radio_Parameter.Checked = true;

            // Only the radio that matches the saved boolean is set to true, so a false setting
            // selects the Parameter option.
            if (Properties.Settings.Default.Sheet_Naming_Radio_Number)
                Sheet_Naming_Radio_Number.Checked = true;
            else
                Sheet_Naming_Radio_Parameter.Checked = true;

            // Restore Paper Margins
            Paper_Margin_Top.Text = Properties.Settings.Default.Paper_Margin_Top;
            // Paper margins, like the sheet margins, are restored as raw text.
            Paper_Margin_Bottom.Text = Properties.Settings.Default.Paper_Margin_Bottom;
            Paper_Margin_Left.Text = Properties.Settings.Default.Paper_Margin_Left;
            Paper_Margin_Right.Text = Properties.Settings.Default.Paper_Margin_Right;

            // Restore Sheet Metadata
            Sheet_Use.Text = Properties.Settings.Default.Sheet_Use;
            Sheet_Category.Text = Properties.Settings.Default.Sheet_Category;

            // Restore Rotate Plans Radio Buttons
            Rotate_Plans_No.CheckedChanged += Rotate_Plans_No_CheckedChanged;
            // The handler is attached before Checked is assigned, so it runs when the value
            // actually changes. CheckedChanged does not fire when the value is unchanged, so
            // IVG_Parameters.Rotate_Plans_No is also set directly here to keep it in step in that
            // case.
            IVG_Parameters.Rotate_Plans_No = Properties.Settings.Default.Rotate_Plans_No;
            Rotate_Plans_No.Checked = Properties.Settings.Default.Rotate_Plans_No;
            // Rotate_Plans_Yes is set to the inverse, so each restore leaves one of the pair
            // checked.
            Rotate_Plans_Yes.Checked = !Properties.Settings.Default.Rotate_Plans_No;

            // Preload View Naming Fields (parameter + custom text) per CT
            PreloadViewNamingFields(CT_1_ViewNameParameter, CT_1_ViewNameText,
                Properties.Settings.Default.CT_1_ViewNameParameter,
                Properties.Settings.Default.CT_1_ViewNameText);
            // Each CT gets the same treatment: its parameter combo and its free-text box are
            // restored from that CT's pair of settings.
            PreloadViewNamingFields(CT_2_ViewNameParameter, CT_2_ViewNameText,
                Properties.Settings.Default.CT_2_ViewNameParameter,
                Properties.Settings.Default.CT_2_ViewNameText);
            PreloadViewNamingFields(CT_3_ViewNameParameter, CT_3_ViewNameText,
                Properties.Settings.Default.CT_3_ViewNameParameter,
                Properties.Settings.Default.CT_3_ViewNameText);
            PreloadViewNamingFields(CT_4_ViewNameParameter, CT_4_ViewNameText,
                Properties.Settings.Default.CT_4_ViewNameParameter,
                Properties.Settings.Default.CT_4_ViewNameText);
            PreloadViewNamingFields(CT_5_ViewNameParameter, CT_5_ViewNameText,
                Properties.Settings.Default.CT_5_ViewNameParameter,
                Properties.Settings.Default.CT_5_ViewNameText);
            PreloadViewNamingFields(CT_6_ViewNameParameter, CT_6_ViewNameText,
                Properties.Settings.Default.CT_6_ViewNameParameter,
                Properties.Settings.Default.CT_6_ViewNameText);

            // Restore Checkbox States and Enable/Disable Controls
            InitializeCheckboxStates();
        }

        /// <summary>
        /// Preloads a view naming combo box and text box from saved settings.
        /// </summary>
        private void PreloadViewNamingFields(ComboBox comboBox, TextBox textBox,
            string savedParameter, string savedText)
        {
            // A saved parameter is used only if it is non-empty and present in the combo.
            // Otherwise "Number" is preferred if listed, and the first item is used after that.
            // For example, saved "Room Name" with items ["Name", "Number"] selects "Number". An
            // empty combo is left untouched.
            if (!string.IsNullOrEmpty(savedParameter) &&
                comboBox.Items.Contains(savedParameter))
            {
                comboBox.SelectedItem = savedParameter;
            }
            else if (comboBox.Items.Count > 0)
            {
                comboBox.SelectedItem = comboBox.Items.Contains("Number")
                    ? "Number"
                    : comboBox.Items[0];
            }

            // The text box is always overwritten with the saved text, whether or not a parameter
            // was matched.
            textBox.Text = savedText;
        }

        // ===================================================================
        // Form Event Handlers
        // ===================================================================

        private void Interior_View_Generator_Form_Load(object sender, EventArgs e)
        {
            // The loaders run in this order, each after the previous one has finished. The three
            // handler calls with null arguments only re-apply their enable and disable logic to
            // the current control state, so those handlers must not use sender or e.
            LoadData();
            LoadRoomParametersForFiltering();
            InitializeCheckboxStates();
            LoadRooms();
            Legend_View_CheckedChanged(null, null);
            Sheet_Naming_Radio_Number_CheckedChanged(null, null);
            Sheet_Numbering_Radio_Number_CheckedChanged(null, null);

            // Initialize event handlers for combo boxes
            InitializeComboBoxEvents();

            // Populate view name parameter dropdowns
            PopulateViewNameParameters();

            // Update elevation controls based on current settings
            UpdateElevationControls();

            // Load viewport types dropdown
            LoadViewportTypes();

            // Load per-section line style dropdowns
            LoadLineStyleDropdowns();

            // Restore masking checkboxes
            PreloadElevationMaskingUI();

            // Load view type dropdowns
            LoadViewTypeDropdowns();

            // Load filled region dropdowns
            LoadFilledRegionTypes();

            // Load Room 3D controls
            LoadRoom3DControls();

            // Apply ROOM_Docs defaults
            ApplyRoomDocsDefaults();

            // Add event handlers for room parameter filtering
            Rooms_Filter_Param1.SelectedIndexChanged += Rooms_Filter_Param_SelectedIndexChanged;
            // The filter handlers are attached last, so any selection or text changes made while
            // the earlier steps fill these controls do not trigger filtering. Both parameter
            // combos share one handler, and both value boxes share another.
            Rooms_Filter_Param2.SelectedIndexChanged += Rooms_Filter_Param_SelectedIndexChanged;
            Rooms_Filter_Value1.TextChanged += Rooms_Filter_Value_TextChanged;
            Rooms_Filter_Value2.TextChanged += Rooms_Filter_Value_TextChanged;
        }

        /// <summary>
        /// The minimum elevation width label and box are enabled if at least one of the six CT view
        /// types is "Elevation_by_wall". A combo with no selection yields null, which never equals
        /// the string. For example, CT_3 set to "Elevation_by_wall" with all the others different
        /// enables both controls.
        /// </summary>
        private void View_Type_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool isElevationActive = (CT_1_View_Type.SelectedItem?.ToString() == "Elevation_by_wall" ||
                                CT_2_View_Type.SelectedItem?.ToString() == "Elevation_by_wall" ||
                                CT_3_View_Type.SelectedItem?.ToString() == "Elevation_by_wall" ||
                                CT_4_View_Type.SelectedItem?.ToString() == "Elevation_by_wall" ||
                                CT_5_View_Type.SelectedItem?.ToString() == "Elevation_by_wall" ||
                                CT_6_View_Type.SelectedItem?.ToString() == "Elevation_by_wall");

            // Both controls are disabled when no CT uses "Elevation_by_wall"; the box keeps its
            // text while disabled.
            label21.Enabled = isElevationActive;
            Views_Min_Elevation_Width.Enabled = isElevationActive;
        }

        /// <summary>
        /// The Generate button validates the form and, only on success, closes it with an OK result
        /// for the caller.
        /// </summary>
        private void Generate_button_Click(object sender, EventArgs e)
        {
            try
            {
                // When CommitInputs returns false, the method returns without setting
                // DialogResult, so the form stays open for corrections.
                if (!CommitInputs(true))
                    return;

                // DialogResult is set before Close so the caller sees OK once the form has closed.
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                // Any exception thrown while committing inputs or closing is shown as an input
                // error, and the form remains open.
                MessageBox.Show(
                    "Error: " + ex.Message,
                    "Input Error",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }
    }
}
