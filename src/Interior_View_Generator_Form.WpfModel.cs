/*
 * Builds the Dimensions and Tags pages in code, reads every documentation, dimension and tag
 * control into option objects, and validates them before generation. It also loads and saves
 * presets and keeps a list of preset choices that could not be matched to a control.
 * MigrateWpfLegacy3D moves the separate Room 3D checkbox into one of the six documentation rows.
 * The pending-choice list missingPresetChoices is replaced by LoadWpfPreset, rewritten by
 * MigrateWpfLegacy3D, and read by ValidateRoomDocsInputs and WpfUnmappedResources.
 * InitializeWpfModel runs the form's Load handler, and AcceptWpfInputs starts generation through
 * Generate_button_Click and reports success from the form's DialogResult.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Application = Autodesk.Revit.ApplicationServices.Application;
using Document = Autodesk.Revit.DB.Document;
using Color = System.Drawing.Color;
using View = Autodesk.Revit.DB.View;
using Autodesk.Revit.DB.Architecture;
using static Interior_View_Generator.IVG_Utils;
using ComboBox = System.Windows.Forms.ComboBox;
using TextBox = System.Windows.Forms.TextBox;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.UI;
using Font = System.Drawing.Font;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.Attributes;

namespace Interior_View_Generator
{
    public partial class Interior_View_Generator_Form : System.Windows.Forms.Form
    {
        /// <summary>
        /// Revit document used for unit formatting, the dimension and tag type lists, and the
        /// validators.
        /// </summary>
        private Document doc;
        private TextBox Sheet_Naming_Padding;
        private ComboBox Legend_View_Name;
        private ComboBox Legend_View_Location;
        private TextBox Views_Gap_Horizontal;
        private TextBox Views_Gap_Vertical;
        private TextBox Views_Min_Elevation_Width;
        private ListView Rooms_list;
        private TextBox Sheet_Numbering_Padding;
        private TextBox Sheet_Category;
        private TextBox Sheet_Use;
        private TextBox CP_Offset_Text;
        private TextBox FP_Offset_Text;
        private TextBox EV_Offset_Text;
        private TabPage documentationPage;
        private TabPage sheetsPage;
        private CheckBox room3DEnabled;
        private CheckBox room3DNewRow;
        private ComboBox room3DTemplate;
        private ComboBox sheetRoomPacking;
        private TextBox room3DPrefix;
        internal CheckBox WpfDimensionsEnabled;
        internal CheckBox WpfDimensionHorizontal;
        internal CheckBox WpfDimensionVertical;
        internal ComboBox WpfDimensionType;
        internal ComboBox WpfDimensionHorizontalPosition;
        internal ComboBox WpfDimensionVerticalPosition;
        internal NumericUpDown WpfDimensionInset;
        internal CheckBox[] WpfDimensionDrawings;
        /// <summary>
        /// One row of per-drawing dimension settings for each documentation row, at the same index
        /// as WpfDimensionDrawings; WpfDimensionDrawingOptions reads it.
        /// </summary>
        internal DimensionRow[] WpfDimensionRows;
        /// <summary>
        /// Its order matches the Items of every dimension type combo, so a combo's SelectedIndex is
        /// also an index into this list.
        /// </summary>
        private List<DimensionType> dimensionTypes;
        internal CheckBox WpfTagsEnabled;
        /// <summary>
        /// Each entry starts with a control name followed by ':'. Readers take the text before the
        /// first ':', so every entry must contain one. The list stays empty until a preset is
        /// loaded.
        /// </summary>
        private List<string> missingPresetChoices = new List<string>();
        /// <summary>
        /// One row per RoomDocsTagging category, in category order, filled by
        /// InitializeTagControls.
        /// </summary>
        internal readonly List<TagRow> WpfTagRows = new List<TagRow>();
        /// <summary>
        /// Throws InvalidOperationException with a user-facing message at the first failed check.
        /// SeparateRoomSheets, Tagging and Dimensions are written into IVG_Parameters before the
        /// later checks run, so they stay set even when a later check throws.
        /// </summary>
        private void ValidateRoomDocsInputs()
        {
            // Packing index 1 means one room per sheet; any other selection shares sheets, and no
            // selection is rejected.
            if (sheetRoomPacking.SelectedIndex < 0) throw new InvalidOperationException("Choose how rooms are arranged on sheets.");
            IVG_Parameters.SeparateRoomSheets = sheetRoomPacking.SelectedIndex == 1;
            // Both builders run their own validators, so either call can throw before the checks
            // below.
            IVG_Parameters.Tagging = WpfTagOptions();
            IVG_Parameters.Dimensions = WpfDimensionOptions();
            // Dimensions apply only to floor plans and the two elevation kinds, so at least one
            // such creation type must have DimensionSelected.
            if (IVG_Parameters.Dimensions.Enabled && !IVG_Parameters.Creation_Types.Any(t =>
                (t.ViewType == IVG_ViewType.Floor_Plan || t.ViewType == IVG_ViewType.Elevation_by_marker || t.ViewType == IVG_ViewType.Elevation_by_wall)
                    && t.DimensionSelected))
                throw new InvalidOperationException("Dimensions: tick an enabled floor plan or elevation drawing in Documentation → Dimensions, or turn off dimensioning.");
            // At least one tag rule must target a view kind that is actually created. For example,
            // when the only rule ticks only Ceiling and no Ceiling_Plan row exists, this throws.
            if (IVG_Parameters.Tagging.Enabled && !IVG_Parameters.Tagging.Rules.Any(r => IVG_Parameters.Creation_Types.Any(t =>
                (r.FloorPlan && t.ViewType == IVG_ViewType.Floor_Plan) || (r.CeilingPlan && t.ViewType == IVG_ViewType.Ceiling_Plan) ||
                (r.Elevations && (t.ViewType == IVG_ViewType.Elevation_by_marker || t.ViewType == IVG_ViewType.Elevation_by_wall)))))
                throw new InvalidOperationException("Tags: enable matching 2D documentation views, or turn off automatic tagging.");
            // A preset choice that found no match blocks generation only while its combo is still
            // unselected and WpfResourceRequired reports it in use.
            foreach (string missing in missingPresetChoices)
            {
                string controlName = missing.Substring(0, missing.IndexOf(':'));
                if (!WpfResourceRequired(controlName)) continue;
                ComboBox target = RoomDocsPresets.Descendants(this).OfType<ComboBox>().FirstOrDefault(c => c.Name == controlName);
                if (target != null && target.SelectedIndex < 0) throw new InvalidOperationException("Select a replacement for " + missing);
            }
            // A null template is accepted, but a template that is set must be a 3D view.
            foreach (var row in IVG_Parameters.Creation_Types.Where(t => t.ViewType == IVG_ViewType.Room_3D))
                if (row.ViewTemplate != null && !(row.ViewTemplate is View3D))
                    throw new InvalidOperationException("Room 3D requires a 3D view template in its documentation row.");

            // Floor plans expect a FloorPlan template and ceiling plans a CeilingPlan template;
            // any other kind, meaning both elevation kinds, expects Elevation. For example, a
            // Floor_Plan row given a ceiling plan template throws, naming both.
            foreach (var row in IVG_Parameters.Creation_Types.Where(t => t.ViewTemplate != null && t.ViewType != IVG_ViewType.Room_3D))
            {
                ViewType expected = row.ViewType == IVG_ViewType.Floor_Plan ? ViewType.FloorPlan : row.ViewType == IVG_ViewType.Ceiling_Plan ? ViewType.CeilingPlan : ViewType.Elevation;
                if (row.ViewTemplate.ViewType != expected) throw new InvalidOperationException("Documentation '" + row.ViewNameText + "' is " + row.ViewType + " but template '" + row.ViewTemplate.Name + "' is " + row.ViewTemplate.ViewType + ". Choose a matching view type and template in Views & names.");
            }
            if (IVG_Parameters.TitleBlock_Family == null) throw new InvalidOperationException("Select a titleblock before generating sheets.");
            if (IVG_Parameters.Selected_Rooms.Count == 0) throw new InvalidOperationException("Select at least one room.");
            // With no documentation rows, an enabled Room 3D alone is still enough.
            if (IVG_Parameters.Creation_Types.Count == 0 && !IVG_Parameters.Room3D.Enabled) throw new InvalidOperationException("Enable at least one documentation view or Room 3D.");
        }

        /// <summary>
        /// One rule per ticked category row of the Tags page, checked as the API's tag overrides
        /// are.
        /// </summary>
        internal RoomDocsTagOptions WpfTagOptions()
        {
            // Enabled copies the master checkbox, but rules are still built from ticked rows when
            // it is off.
            var options = new RoomDocsTagOptions { Enabled = WpfTagsEnabled.Checked };
            foreach (var tag in WpfTagRows.Where(t => t.Use.Checked))
            {
                // Vertical is true only for the second orientation item, and Position is the raw
                // index into RoomDocsTagging.PositionNames.
                options.Rules.Add(new RoomDocsTagRule
                {
                    CategoryKey = tag.Category.Key,
                    // An unselected type is left null, which Validate reports for the category.
                    TypeId = tag.Type.SelectedIndex >= 0 ? tag.Symbols[tag.Type.SelectedIndex].Id : null,
                    FloorPlan = tag.FP.Checked,
                    CeilingPlan = tag.RCP.Checked,
                    Elevations = tag.Elevations.Checked,
                    Leader = tag.Leader.Checked,
                    Vertical = tag.Orientation.SelectedIndex == 1,
                    Position = tag.Position.SelectedIndex
                });
            }
            // Runs before the return, so options are returned only if Validate completes without
            // throwing.
            RoomDocsTagging.Validate(doc, options);
            return options;
        }

        /// <summary>
        /// Whether a combo that a preset left unselected blocks generation: only while it is in
        /// use with the current choices. The titleblock and viewport type are always in use.
        /// </summary>
        internal bool WpfResourceRequired(string controlName)
        {
            // Searches every descendant control by name on each call; a missing checkbox counts as
            // unticked.
            bool Ticked(string name) => RoomDocsPresets.Descendants(this).OfType<CheckBox>().FirstOrDefault(c => c.Name == name)?.Checked ?? false;
            // Controls of a documentation row are named "CT_<digit>_…" and are in use only while
            // that row is ticked; for example "CT_3_View_Template" checks "CT_3". Only a single
            // digit is matched.
            Match row = Regex.Match(controlName, @"^CT_(\d)_");
            if (row.Success) return Ticked("CT_" + row.Groups[1].Value);
            // A per-drawing dimension control needs the master switch, the documentation row and
            // the per-drawing box. For example, "Dimensions_Row2_Type" checks Dimensions_Enabled,
            // CT_2 and Dimensions_CT_2.
            Match dimensionRow = Regex.Match(controlName, @"^Dimensions_Row(\d)_");
            if (dimensionRow.Success) return WpfDimensionsEnabled.Checked && Ticked("CT_" + dimensionRow.Groups[1].Value) && Ticked("Dimensions_CT_" + dimensionRow.Groups[1].Value);
            // A tag type combo such as "Tags_Lighting_Type" is in use while tagging is on and
            // "Tags_Lighting_Use" is ticked.
            Match tag = Regex.Match(controlName, @"^Tags_(\w+)_Type$");
            if (tag.Success) return WpfTagsEnabled.Checked && Ticked("Tags_" + tag.Groups[1].Value + "_Use");
            // Elevation masking line combos matter only while elevation masking is on.
            if (controlName.StartsWith("EV_LINE_")) return EV_Masking_Bool.Checked;
            switch (controlName)
            {
                case "Sheet_titleblock": case "Viewport_type": return true;
                case "Dimensions_Type": return WpfDimensionsEnabled.Checked;
                case "Legend_View_Name": return Legend_View.Checked;
                case "FP_LINE_Drop": return FP_Masking_Bool.Checked;
                case "CP_LINE_Drop": return CP_Masking_Bool.Checked;
                // The filled region type is shared, so any of the three masking options makes it
                // required.
                case "FilledRegionType_Drop": return FP_Masking_Bool.Checked || CP_Masking_Bool.Checked || EV_Masking_Bool.Checked;
                case "Room3DTemplate": return room3DEnabled.Checked;
                // The parameter combos are unused while the plain-number radio button is chosen.
                case "Sheet_Numbering_Combo_Parameter": return !Sheet_Numbering_Radio_Number.Checked;
                case "Sheet_Naming_Combo_Parameter": return !Sheet_Naming_Radio_Number.Checked;
                // Names not listed here never block generation.
                default: return false;
            }
        }

        /// <summary>
        /// Ticks the rooms that match and unticks the rest. Ticked rooms hidden by the filter are
        /// put back in the list, which is all CollectSelectedRooms reads.
        /// </summary>
        internal int WpfSelectRooms(Func<Room, bool> predicate)
        {
            // Items whose Tag is not a Room are always unticked.
            foreach (var item in allRoomsItems) item.Checked = item.Tag is Room room && predicate(room);
            foreach (var item in allRoomsItems.Where(x => x.Checked)) if (!Rooms_list.Items.Contains(item)) Rooms_list.Items.Add(item);
            // Counts ticked items across all rooms, including those re-added to the visible list
            // above.
            return allRoomsItems.Count(x => x.Checked);
        }

        /// <summary>
        /// Runs the form's Load handler directly without showing the form, so the controls and room
        /// lists are filled before any accessor is used.
        /// </summary>
        internal void InitializeWpfModel()
        {
            Interior_View_Generator_Form_Load(this, EventArgs.Empty);
            // Reading Handle creates the list view's window handle; the value itself is discarded.
            _ = Rooms_list.Handle;
        }
        internal ListView WpfRooms { get { return Rooms_list; } }
        internal List<ListViewItem> WpfAllRooms { get { return allRoomsItems; } }
        /// <summary>
        /// First throws InvalidOperationException when no descendant has this name, so callers must
        /// pass existing control names.
        /// </summary>
        internal Control WpfControl(string name) { return RoomDocsPresets.Descendants(this).First(c => c.Name == name); }
        /// <summary>
        /// Step 1 uses the documentation page and any other step the sheets page. It takes the
        /// first TabControl there and the tab whose text equals the section, except that "Naming"
        /// on step 1 maps to the "View naming" tab. It throws if no such tab exists.
        /// </summary>
        internal Control WpfPage(int step, string section) { return (step == 1 ? documentationPage : sheetsPage).Controls.OfType<TabControl>().First().TabPages.Cast<TabPage>().First(p => p.Text == (section == "Naming" && step == 1 ? "View naming" : section)); }
        /// <summary>
        /// Checkboxes and radio buttons return "" because they carry their own text. Otherwise it
        /// tries fixed names, then name patterns, then the nearest Label to the left, and finally
        /// the control name made readable.
        /// </summary>
        internal string WpfLabel(Control control)
        {
            if (control is CheckBox || control is RadioButton) return "";
            var known = new Dictionary<string, string>
            {
                { "Room3DTopCut", "Top cut (mm)" },
                { "Room3DFrontCut", "Front cut (mm)" },
                { "Room3DMargin", "Room margin (mm)" },
                { "Room3DBottom", "Bottom margin (mm)" },
                { "Room3DElevation", "Camera elevation (°)" },
                { "Room3DScale", "View scale 1 :" },
                { "Room3DTemplate", "3D view template" },
                { "Room3DNamePrefix", "View name prefix" }
            };
            if (known.ContainsKey(control.Name)) return known[control.Name];
            switch (control.Name)
            {
                case "FP_Offset_Text": return "Floor plan crop offset (cm)";
                case "CP_Offset_Text": return "RCP crop offset (cm)";
                case "EV_Offset_Text": return "Elevation crop offset (cm)";
                case "Views_Min_Elevation_Width":
                    // The unit text follows the project's length units, computed in
                    // WpfLengthInputUnit.
                    return "Minimum wall segment width (" + WpfLengthInputUnit(true) + ")";
                case "Views_Gap_Horizontal":
                    return "Horizontal gap on sheet (" + WpfLengthInputUnit(false) + ")";
                case "Views_Gap_Vertical":
                    return "Vertical gap on sheet (" + WpfLengthInputUnit(false) + ")";
                case "Legend_View_Name": return "View";
                case "Legend_View_Location": return "Position";
                case "Sheet_Use": return "Sheet Use";
                case "Sheet_RoomPacking": return "Rooms per sheet";
                case "Sheet_Category": return "Sheet Category";
            }
            // The last name segment is the label, so "Sheet_Margin_Top" gives "Top".
            if (control.Name.StartsWith("Sheet_Margin_") || control.Name.StartsWith("Paper_Margin_")) return control.Name.Substring(control.Name.LastIndexOf('_') + 1);
            if (control.Name.StartsWith("Sheet_Numbering_") || control.Name.StartsWith("Sheet_Naming_"))
            {
                if (control.Name.EndsWith("Combo_Parameter")) return "Parameter";
                if (control.Name.EndsWith("Prefix")) return "Prefix";
                if (control.Name.EndsWith("Suffix")) return "Suffix";
                if (control.Name.EndsWith("StartNr")) return "Start number";
            }
            if (control.Name.StartsWith("CT_"))
            {
                if (control.Name.EndsWith("_View_Type")) return "Documentation type";
                if (control.Name.EndsWith("_View_Template")) return "View template";
                if (control.Name.EndsWith("_ViewNameParameter")) return "Name parameter";
                if (control.Name.EndsWith("_ViewNameText")) return "Additional name text";
            }
            // The padding boxes reach this check because none of the suffix tests above match
            // "Padding".
            if (control.Name == "Sheet_Naming_Padding" || control.Name == "Sheet_Numbering_Padding") return "Padding (e.g. 000)";
            if (control.Name.StartsWith("Rooms_Filter_Param")) return "Filter by parameter";
            if (control.Name.StartsWith("Rooms_Filter_Value")) return "Filter text (contains)";
            // Candidates are labels with text that end no more than 10 px past the control's left
            // edge, with tops within 18 px. Vertical distance is weighted four times, so a label 5
            // px higher ending 20 px to the left scores 5*4+20 = 40.
            var label = control.Parent.Controls.OfType<Label>()
                .Where(x => x.Text.Length > 0 && x.Right <= control.Left + 10 && Math.Abs(x.Top - control.Top) < 18)
                .OrderBy(x => Math.Abs(x.Top - control.Top) * 4 + Math.Abs(control.Left - x.Right)).FirstOrDefault();
            // Without a label, underscores become spaces and lowercase-uppercase pairs are split,
            // so "Dimensions_HorizontalPosition" becomes "Dimensions Horizontal Position".
            return label?.Text ?? Regex.Replace(control.Name.Replace('_', ' '), "([a-z])([A-Z])", "$1 $2");
        }
        internal string WpfSheetInputUnit { get { return WpfLengthInputUnit(false); } }

        /// <summary>
        /// Only metres, centimetres and millimetres count as metric and give "cm" for both uses.
        /// Any other project length unit gives "ft" for the minimum wall width and "in" for sheet
        /// gaps.
        /// </summary>
        private string WpfLengthInputUnit(bool minimumWidth)
        {
            var options = doc.GetUnits().GetFormatOptions(SpecTypeId.Length);
            if (options.GetUnitTypeId() == UnitTypeId.Meters || options.GetUnitTypeId() == UnitTypeId.Centimeters ||
                options.GetUnitTypeId() == UnitTypeId.Millimeters) return "cm";
            return minimumWidth ? "ft" : "in";
        }
        internal List<string> LoadWpfPreset(string path)
        {
            var preset = RoomDocsPresets.Load(path);
            missingPresetChoices = RoomDocsPresets.Apply(preset, documentationPage, sheetsPage);
            // Presets of format 2 or later always turn the separate Room 3D option off.
            if (preset.FormatVersion >= 2) room3DEnabled.Checked = false;
            // Returns the same list instance now stored in the field.
            return missingPresetChoices;
        }
        internal void SaveWpfPreset(string path)
        {
            // Captures the current state of the controls on both pages.
            RoomDocsPresets.Save(path, RoomDocsPresets.Capture(documentationPage, sheetsPage));
        }
        internal bool WpfPaddingValid()
        {
            // A padding is valid only if every character is '0', so "000" passes and "00a" fails.
            // Empty text also passes, because All on an empty string is true.
            return new[] { Sheet_Naming_Padding, Sheet_Numbering_Padding }.All(c => c.Text.All(x => x == '0'));
        }
        internal string[] WpfUnmappedResources()
        {
            // Applies the same test as ValidateRoomDocsInputs but returns every blocking entry in
            // full; entries whose combo no longer exists are dropped.
            return missingPresetChoices.Where(m =>
            {
                string controlName = m.Substring(0, m.IndexOf(':'));
                var control = RoomDocsPresets.Descendants(this).OfType<ComboBox>().FirstOrDefault(c => c.Name == controlName);
                return control != null && control.SelectedIndex < 0 && WpfResourceRequired(controlName);
            }).ToArray();
        }
        internal bool AcceptWpfInputs()
        {
            // Ticked rooms hidden by the room filter are put back into the visible list so that
            // generation sees them.
            foreach (var item in allRoomsItems.Where(x => x.Checked)) if (!Rooms_list.Items.Contains(item)) Rooms_list.Items.Add(item);
            Generate_button_Click(this, EventArgs.Empty);
            // True only when DialogResult is OK after the Generate handler has run.
            return DialogResult == DialogResult.OK;
        }
        /// <summary>
        /// Returns null when nothing is needed or the move succeeded, and returns a message when
        /// all six rows are ticked.
        /// </summary>
        internal string MigrateWpfLegacy3D()
        {
            if (!room3DEnabled.Checked) return null;
            string[] rows = Enumerable.Range(1, 6).Select(i => "CT_" + i).ToArray();
            // If a ticked row is already Room_3D, the separate option is simply turned off.
            if (rows.Any(p => ((CheckBox)WpfControl(p)).Checked && Convert.ToString(((ComboBox)WpfControl(p + "_View_Type")).SelectedItem) == "Room_3D")) { room3DEnabled.Checked = false; return null; }
            // Takes the last unticked row; for example, with rows 1–4 ticked it picks CT_6.
            string row = rows.LastOrDefault(p => !((CheckBox)WpfControl(p)).Checked);
            if (row == null) return "Older settings include six documentation rows plus an extra 3D view. Change one row to Room 3D before generating or saving a new preset.";
            ((ComboBox)WpfControl(row + "_View_Type")).SelectedItem = "Room_3D";
            var rowTemplate = (ComboBox)WpfControl(row + "_View_Template");
            rowTemplate.SelectedItem = room3DTemplate.SelectedItem;
            // When no 3D template was chosen, the row's template is cleared explicitly rather than
            // keeping an earlier selection.
            if (room3DTemplate.SelectedIndex < 0) rowTemplate.SelectedIndex = -1;
            var nameParameter = (ComboBox)WpfControl(row + "_ViewNameParameter");
            // "Number" is set only if the row's parameter list offers it.
            if (nameParameter.Items.Contains("Number")) nameParameter.SelectedItem = "Number";
            WpfControl(row + "_ViewNameText").Text = room3DPrefix.Text;
            ((CheckBox)WpfControl(row + "_New_line")).Checked = room3DNewRow.Checked;
            ((CheckBox)WpfControl(row)).Checked = true;
            // A pending missing 3D template entry is renamed to the chosen row's template combo,
            // for example "Room3DTemplate:…" becomes "CT_6_View_Template:…", so validation still
            // checks it.
            missingPresetChoices = missingPresetChoices.Select(m => m.StartsWith("Room3DTemplate:") ? row + "_View_Template:" + m.Substring("Room3DTemplate:".Length) : m).ToList();
            room3DEnabled.Checked = false;
            return null;
        }

        /// <summary>
        /// The top line at Top 86 holds default type, position and inset controls. The six drawing
        /// rows below it reuse the same columns and start at Top 120.
        /// </summary>
        private void InitializeDimensionControls(TabControl tabs)
        {
            var page = new TabPage("Dimensions");
            tabs.TabPages.Add(page);
            // Left edges of the type, horizontal position, vertical position and inset columns.
            int[] columns = { 214, 356, 512, 668 };
            WpfDimensionsEnabled = new CheckBox { Name = "Dimensions_Enabled", Text = "Automatically dimension selected drawings", AutoSize = true, Left = 10, Top = 10 };
            // The checkbox at index i belongs to documentation row CT_(i+1) and heads that drawing's
            // row; the rows start at Top 120 and are 30 apart.
            WpfDimensionDrawings = Enumerable.Range(1, 6).Select(i => new CheckBox { Name = "Dimensions_CT_" + i, Text = i.ToString(), AutoSize = true, Left = 10, Top = 90 + i * 30, Checked = true }).ToArray();
            page.Controls.AddRange(WpfDimensionDrawings);
            WpfDimensionHorizontal = new CheckBox { Name = "Dimensions_Horizontal", Text = "Horizontal — internal room width", AutoSize = true, Left = 10, Top = 36, Checked = true };
            WpfDimensionVertical = new CheckBox { Name = "Dimensions_Vertical", Text = "Vertical — internal room length", AutoSize = true, Left = 260, Top = 36, Checked = true };
            // Inset is in millimetres, limited to 50–2000, with a default of 200.
            WpfDimensionInset = new NumericUpDown { Name = "Dimensions_Inset", Minimum = 50, Maximum = 2000, Value = 200, Left = columns[3], Top = 86, Width = 60 };
            dimensionTypes = RoomDocsDimensions.Types(doc);
            WpfDimensionType = new ComboBox { Name = "Dimensions_Type", DropDownStyle = ComboBoxStyle.DropDownList, Left = columns[0], Top = 86, Width = 136 };
            foreach (var type in dimensionTypes) WpfDimensionType.Items.Add(type.Name);
            // With no dimension types the combo stays blank at -1, which
            // WpfDimensionDrawingOptions maps to InvalidElementId.
            WpfDimensionType.SelectedIndex = dimensionTypes.Count > 0 ? 0 : -1;
            WpfDimensionHorizontalPosition = new ComboBox { Name = "Dimensions_HorizontalPosition", DropDownStyle = ComboBoxStyle.DropDownList, Left = columns[1], Top = 86, Width = 150 };
            WpfDimensionHorizontalPosition.Items.AddRange(RoomDocsDimensions.HorizontalPositionNames);
            WpfDimensionHorizontalPosition.SelectedIndex = 3;
            WpfDimensionVerticalPosition = new ComboBox { Name = "Dimensions_VerticalPosition", DropDownStyle = ComboBoxStyle.DropDownList, Left = columns[2], Top = 86, Width = 150 };
            WpfDimensionVerticalPosition.Items.AddRange(RoomDocsDimensions.VerticalPositionNames);
            WpfDimensionVerticalPosition.SelectedIndex = 4;
            page.Controls.AddRange(new Control[] { WpfDimensionsEnabled, WpfDimensionHorizontal, WpfDimensionVertical, WpfDimensionType, WpfDimensionInset, WpfDimensionHorizontalPosition, WpfDimensionVerticalPosition });
            // Headings of the type, position and inset columns, shared by the line above and the rows.
            page.Controls.AddRange(new[] { "Type", "Horizontal position", "Vertical position", "Inset (mm)" }.Select((text, column) => new Label { Text = text, AutoSize = true, Left = columns[column], Top = 66 }).ToArray());
            // Each row takes its Top from its drawing checkbox, so WpfDimensionDrawings must be
            // built first.
            WpfDimensionRows = Enumerable.Range(1, 6).Select(i =>
            {
                string prefix = "Dimensions_Row" + i + "_";
                int top = WpfDimensionDrawings[i - 1].Top;
                var row = new DimensionRow
                {
                    Horizontal = new CheckBox { Name = prefix + "Horizontal", Text = "Horizontal", AutoSize = true, Left = 48, Top = top, Checked = true },
                    Vertical = new CheckBox { Name = prefix + "Vertical", Text = "Vertical", AutoSize = true, Left = 138, Top = top, Checked = true },
                    Type = new ComboBox { Name = prefix + "Type", DropDownStyle = ComboBoxStyle.DropDownList, Left = columns[0], Top = top, Width = 136 },
                    HorizontalPosition = new ComboBox { Name = prefix + "HorizontalPosition", DropDownStyle = ComboBoxStyle.DropDownList, Left = columns[1], Top = top, Width = 150 },
                    VerticalPosition = new ComboBox { Name = prefix + "VerticalPosition", DropDownStyle = ComboBoxStyle.DropDownList, Left = columns[2], Top = top, Width = 150 },
                    Inset = new NumericUpDown { Name = prefix + "Inset", Minimum = 50, Maximum = 2000, Value = 200, Left = columns[3], Top = top, Width = 60 }
                };
                foreach (var type in dimensionTypes) row.Type.Items.Add(type.Name);
                row.Type.SelectedIndex = dimensionTypes.Count > 0 ? 0 : -1;
                row.HorizontalPosition.Items.AddRange(RoomDocsDimensions.HorizontalPositionNames);
                row.HorizontalPosition.SelectedIndex = 3;
                row.VerticalPosition.Items.AddRange(RoomDocsDimensions.VerticalPositionNames);
                row.VerticalPosition.SelectedIndex = 4;
                page.Controls.AddRange(new Control[] { row.Horizontal, row.Vertical, row.Type, row.HorizontalPosition, row.VerticalPosition, row.Inset });
                return row;
            }).ToArray();
        }

        /// <summary>
        /// The index runs 0–5 for drawings 1–6. Enabled needs both the master switch and that
        /// drawing's checkbox, and the type index maps into dimensionTypes.
        /// </summary>
        internal RoomDocsDimensionOptions WpfDimensionDrawingOptions(int index)
        {
            var row = WpfDimensionRows[index];
            return new RoomDocsDimensionOptions
            {
                Enabled = WpfDimensionsEnabled.Checked && WpfDimensionDrawings[index].Checked,
                Horizontal = row.Horizontal.Checked,
                Vertical = row.Vertical.Checked,
                InsetMm = (double)row.Inset.Value,
                TypeId = row.Type.SelectedIndex >= 0 ? dimensionTypes[row.Type.SelectedIndex].Id : ElementId.InvalidElementId,
                HorizontalPosition = row.HorizontalPosition.SelectedIndex,
                VerticalPosition = row.VerticalPosition.SelectedIndex
            };
        }

        internal RoomDocsDimensionOptions WpfDimensionOptions()
        {
            // A drawing qualifies when its documentation row is ticked, its type is a floor plan
            // or an elevation, and its dimension checkbox is ticked.
            var enabledRows = Enumerable.Range(0, 6)
                .Where(i => ((CheckBox)WpfControl("CT_" + (i + 1))).Checked &&
                    new[] { "Floor_Plan", "Elevation_by_marker", "Elevation_by_wall" }.Contains(Convert.ToString(((ComboBox)WpfControl("CT_" + (i + 1) + "_View_Type")).SelectedItem)) &&
                    WpfDimensionDrawings[i].Checked)
                .ToList();
            // Every qualifying drawing is validated, and any error message is prefixed with the
            // drawing number.
            foreach (int index in enabledRows)
            {
                try { RoomDocsDimensions.Validate(doc, WpfDimensionDrawingOptions(index)); }
                catch (InvalidOperationException ex) { throw new InvalidOperationException("Drawing " + (index + 1) + ": " + ex.Message); }
            }
            // Only the first qualifying drawing's options are returned; for example, if drawings 2
            // and 5 qualify, both are validated but drawing 2's options are used. With none, only
            // Enabled is set, copied from the master switch.
            return enabledRows.Count > 0 ? WpfDimensionDrawingOptions(enabledRows[0]) : new RoomDocsDimensionOptions { Enabled = WpfDimensionsEnabled.Checked };
        }

        /// <summary>
        /// Adds one row per tag category, 38 px apart starting at Top 36; for example, the third
        /// category sits at 36+2*38 = 112.
        /// </summary>
        private void InitializeTagControls(TabControl tabs)
        {
            var page = new TabPage("Tags"); page.AutoScroll = true; tabs.TabPages.Add(page);
            WpfTagsEnabled = new CheckBox { Name = "Tags_Enabled", Text = "Automatically tag generated 2D views", AutoSize = true };
            page.Controls.Add(WpfTagsEnabled);
            int row = 0;
            // Left edges of the row's columns, in the order the row's controls are added below.
            int[] columns = { 10, 188, 316, 372, 444, 536, 608, 692 };
            foreach (var category in RoomDocsTagging.Categories)
            {
                string prefix = "Tags_" + category.Key + "_";
                var tag = new TagRow { Category = category, Symbols = RoomDocsTagging.Types(doc, category) };
                tag.Use = new CheckBox { Name = prefix + "Use", Text = category.Name, AutoSize = true };
                tag.Type = new ComboBox { Name = prefix + "Type", DropDownStyle = ComboBoxStyle.DropDownList, Width = 124 };
                // The entries follow the order of Symbols, so Type.SelectedIndex indexes
                // tag.Symbols in WpfTagOptions.
                foreach (var symbol in tag.Symbols) tag.Type.Items.Add(symbol.Family.Name + " : " + symbol.Name);
                tag.Type.SelectedIndex = tag.Symbols.Count > 0 ? 0 : -1;
                tag.FP = new CheckBox { Name = prefix + "FP", Text = "Plan", AutoSize = true, Checked = true };
                // Ceiling is ticked by default only for the ceiling-mounted categories listed
                // here.
                tag.RCP = new CheckBox { Name = prefix + "RCP", Text = "Ceiling", AutoSize = true, Checked = category.Key == "Lighting" || category.Key == "AirTerminals" || category.Key == "LightingDevices" || category.Key == "Sprinklers" || category.Key == "FireAlarm" };
                tag.Elevations = new CheckBox { Name = prefix + "EL", Text = "Elevations", AutoSize = true, Checked = false };
                tag.Leader = new CheckBox { Name = prefix + "Leader", Text = "Leader", AutoSize = true, Checked = false };
                tag.Orientation = new ComboBox { Name = prefix + "Orientation", DropDownStyle = ComboBoxStyle.DropDownList, Width = 80 }; tag.Orientation.Items.AddRange(new object[] { "Horizontal", "Vertical" }); tag.Orientation.SelectedIndex = 0;
                tag.Position = new ComboBox { Name = prefix + "Position", DropDownStyle = ComboBoxStyle.DropDownList, Width = 60 }; tag.Position.Items.AddRange(RoomDocsTagging.PositionNames); tag.Position.SelectedIndex = 0;
                int column = 0;
                // The order of this array matches columns, so Use sits at 10, Type at 188, and so
                // on.
                foreach (var control in new Control[] { tag.Use, tag.Type, tag.FP, tag.RCP, tag.Elevations, tag.Leader, tag.Orientation, tag.Position })
                { control.Top = 36 + row * 38; control.Left = columns[column++]; page.Controls.Add(control); }
                WpfTagRows.Add(tag); row++;
            }
        }
    }
}
