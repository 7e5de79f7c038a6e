/*
 * Rebuilds the designer-laid form into a three-step tabbed workflow (Rooms, Documentation, Sheets)
 * by moving each original control into a tab page chosen from its designer position, then shifting
 * it so it sits near that page's top-left corner. It also adds per-row view-name prefix boxes, a
 * Room 3D settings page, a preset toolbar at the top and a footer holding the generate and cancel
 * buttons. Room 3D settings travel both ways through IVG_Parameters.Room3D: LoadRoom3DControls
 * fills the controls from it, and BindRoom3DControls rebuilds it from the controls. Presets
 * capture and apply the documentation and sheet pages through RoomDocsPresets. Every image, icon
 * and image list created during setup is kept in a list and disposed with the form.
 */
#pragma warning disable CA1416 // This is a Revit add-in targeting Windows unconditionally.

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Structure;
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using Form = System.Windows.Forms.Form;
using Control = System.Windows.Forms.Control;
using Point = System.Drawing.Point;

namespace Interior_View_Generator
{
    public partial class Interior_View_Generator_Form : Form
    {
        /// <summary>
        /// Holds each bitmap, icon and image list made during setup; the form's Disposed handler
        /// disposes every entry, so any new image created here should be added too.
        /// </summary>
        private List<IDisposable> roomDocsImages = new List<IDisposable>();
        private Label presetStatus;
        /// <summary>
        /// One radio button per compass direction, filled by BuildRoom3DControls;
        /// LoadRoom3DControls looks up the saved direction here and BindRoom3DControls scans for
        /// the checked one.
        /// </summary>
        private Dictionary<Room3DDirection, RadioButton> room3DDirections = new Dictionary<Room3DDirection, RadioButton>();
        private NumericUpDown room3DFrontCut;
        private NumericUpDown room3DTopCut;
        private NumericUpDown room3DMargin;
        private NumericUpDown room3DBottom;
        private NumericUpDown room3DElevation;
        private NumericUpDown room3DScale;
        private CheckBox room3DCutWalls;
        private CheckBox room3DAutoCut;
        /// <summary>
        /// Set by the first LoadRoom3DControls call so the saved XML settings are read once per
        /// form; later calls show IVG_Parameters.Room3D as it stands.
        /// </summary>
        private bool room3DPreferencesLoaded;

        private void InitializeRoomDocsWorkflow()
        {
            SuspendLayout();
            // The snapshot is taken before any new container is added, so only designer controls
            // get sorted; ToArray also matters because moving a control into a page removes it
            // from Controls during the loop.
            var original = Controls.Cast<Control>().ToArray();

            var workflow = new TabControl { Dock = DockStyle.Fill, Name = "RoomDocsWorkflow" };
            var roomsPage = new TabPage("1  Rooms") { AutoScroll = true };
            documentationPage = new TabPage("2  Documentation");
            sheetsPage = new TabPage("3  Sheets") { AutoScroll = true };
            workflow.TabPages.AddRange(new[] { roomsPage, documentationPage, sheetsPage });

            var documentation = new TabControl { Dock = DockStyle.Fill };
            var viewsPage = new TabPage("Views") { AutoScroll = true };
            var advancedPage = new TabPage("Advanced") { AutoScroll = true };
            var room3DPage = new TabPage("Room 3D") { AutoScroll = true };
            var namingPage = new TabPage("View naming") { AutoScroll = true };
            documentation.TabPages.AddRange(new[] { viewsPage, namingPage, advancedPage, room3DPage });
            // The nested tab control fills this page and its own pages scroll, so the outer page
            // does not.
            sheetsPage.AutoScroll = false;
            var sheets = new TabControl { Dock = DockStyle.Fill };
            var layoutPage = new TabPage("Layout") { AutoScroll = true };
            var sheetNamingPage = new TabPage("Naming") { AutoScroll = true };
            sheets.TabPages.AddRange(new[] { layoutPage, sheetNamingPage });
            // Lives on the Layout page at designer coordinates; index 0 means several rooms may
            // share a sheet, index 1 gives each room its own sheets.
            sheetRoomPacking = new ComboBox
            {
                Name = "Sheet_RoomPacking",
                DropDownStyle = ComboBoxStyle.DropDownList,
                Location = new Point(20, 310),
                Width = 260
            };
            sheetRoomPacking.Items.AddRange(new object[] { "Fit multiple rooms", "Separate sheets per room" });
            sheetRoomPacking.SelectedIndex = 0;
            layoutPage.Controls.Add(sheetRoomPacking);
            sheetsPage.Controls.Add(sheets);
            documentationPage.Controls.Add(documentation);
            InitializeTagControls(documentation);
            InitializeDimensionControls(documentation);

            var checks = original.OfType<CheckBox>();
            for (int i = 1; i <= 6; i++)
            {
                // Single throws unless exactly one original checkbox reads "1" through "6", the
                // designer's texts of the row checkboxes CT_1 to CT_6. Renaming or duplicating one
                // of those checkboxes breaks form setup.
                var rowCheck = checks.Single(c => c.Text == i.ToString());
                // The name pattern CT_n_ViewNamePrefix is what the placement loop below uses to
                // find the matching CT_n_ViewNameText suffix box; the box is only editable while
                // its row checkbox is ticked.
                var prefixText = new TextBox
                {
                    Name = "CT_" + i + "_ViewNamePrefix",
                    Text = string.Empty,
                    Enabled = rowCheck.Checked
                };
                rowCheck.CheckedChanged += (s, e) => prefixText.Enabled = rowCheck.Checked;
                namingPage.Controls.Add(prefixText);
            }

            // Each control goes to one page by its designer position, checking the largest Left
            // thresholds first. Example: Left 1310 goes to Rooms with Left 3; Left 500, Top 470
            // goes to View naming at (82, 20); Left 200, Top 360 goes to sheet Naming with Top 20.
            foreach (Control c in original)
            {
                if (c == Generate_button) continue;

                // Since && binds tighter than ||, this hides any label at most two pixels high
                // plus the three named labels; hidden controls stay on the form itself rather than
                // moving to a page.
                bool unusedHeader = c is Label && c.Height <= 2 ||
                                    c.Name == "label36" || c.Name == "label40" || c.Name == "label65";
                if (unusedHeader) { c.Visible = false; continue; }

                if (c.Left >= 1300)
                {
                    roomsPage.Controls.Add(c);
                    c.Left -= 1307;
                }
                else if (c.Left >= 943)
                {
                    advancedPage.Controls.Add(c);
                    c.Left -= 950;
                }
                else if (c.Left >= 418)
                {
                    if (c.Top >= 450)
                    {
                        namingPage.Controls.Add(c);
                        c.Top -= 450;
                    }
                    else
                    {
                        viewsPage.Controls.Add(c);
                        if (c.Top >= 160) c.Top -= 48; // close header/row gap
                    }
                    c.Left -= 418;
                }
                else if (c.Top >= 340)
                {
                    sheetNamingPage.Controls.Add(c);
                    c.Top -= 340;
                }
                else
                {
                    // Layout page controls keep their designer coordinates unchanged.
                    layoutPage.Controls.Add(c);
                }
            }

            // Each prefix box stands on its naming row, right of that row's suffix box, under a
            // heading beside the designer's "Suffix" one.
            foreach (var prefix in namingPage.Controls.OfType<TextBox>().Where(t => t.Name.EndsWith("_ViewNamePrefix")).ToList())
            {
                // Replace turns CT_3_ViewNamePrefix into CT_3_ViewNameText, so each suffix box
                // must already sit on the naming page, meaning its designer Left was 418 to 942
                // and its Top was at least 450.
                var suffix = namingPage.Controls[prefix.Name.Replace("Prefix", "Text")];
                prefix.Location = new Point(suffix.Right + 8, suffix.Top);
            }
            // The heading's left edge follows the first prefix box and its top follows label64, so
            // it tracks any move of either.
            namingPage.Controls.Add(new Label { Text = "Prefix", AutoSize = true, Location = new Point(namingPage.Controls["CT_1_ViewNamePrefix"].Left, label64.Top) });

            // These sizes and the fixed positions below are overridden for size by the Resize
            // handler once the tab has its real size.
            Rooms_list.Width = 700;
            Rooms_list.Height = 360;
            Rooms_list.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top | AnchorStyles.Bottom;
            label15.Location = new Point(20, 12);
            roomsPage.Controls.Add(new Label { Text = "Filter by parameter", AutoSize = true, Location = new Point(20, 44) });
            roomsPage.Controls.Add(new Label { Name = "RoomFilterTextLabel", Text = "Filter text (contains)", AutoSize = true, Location = new Point(205, 44) });
            Rooms_Filter_Param1.Location = new Point(20, 64);
            Rooms_Filter_Param1.Width = 170;
            Rooms_Filter_Value1.Location = new Point(205, 64);
            Rooms_Filter_Value1.Width = 260;
            Rooms_Filter_Param2.Location = new Point(20, 94);
            Rooms_Filter_Param2.Width = 170;
            Rooms_Filter_Value2.Location = new Point(205, 94);
            Rooms_Filter_Value2.Width = 260;
            Rooms_list.Location = new Point(20, 132);
            // Column widths of 440 plus 160 fit inside the initial 700-pixel list width.
            Rooms_list.Columns[0].Width = 440;
            Rooms_list.Columns[1].Width = 160;

            label15.Text = "Select rooms for the documentation package";
            label8.Text = "Documentation views";
            label1.Text = "Sheets";
            // Right-to-left flow puts the first added control, Generate, at the far right with
            // Cancel to its left.
            var footer = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 48, Padding = new Padding(8), FlowDirection = FlowDirection.RightToLeft };
            Generate_button.Text = "Generate sheets";
            Generate_button.Size = new Size(160, 30);
            footer.Controls.Add(Generate_button);
            var cancel = new Button { Text = "Cancel", Size = new Size(90, 30), DialogResult = DialogResult.Cancel };
            footer.Controls.Add(cancel);
            // Pressing Esc clicks this button, closing the form with DialogResult.Cancel.
            CancelButton = cancel;
            var presets = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 46, Padding = new Padding(8) };
            var savePreset = new Button { Text = "Save preset…", Width = 115, Height = 28 };
            var loadPreset = new Button { Text = "Load preset…", Width = 115, Height = 28 };
            savePreset.Image = RoomDocsIcons.CreateBitmap("presets", 16);
            loadPreset.Image = RoomDocsIcons.CreateBitmap("presets", 16);
            savePreset.ImageAlign = loadPreset.ImageAlign = ContentAlignment.MiddleLeft;
            // Both preset images are new bitmaps, so both are tracked for disposal.
            roomDocsImages.Add(savePreset.Image); roomDocsImages.Add(loadPreset.Image);
            presetStatus = new Label { Text = "Documentation and sheet presets", AutoSize = true, Padding = new Padding(6) };
            savePreset.Click += (s, e) => SaveRoomDocsPreset();
            loadPreset.Click += (s, e) => LoadRoomDocsPreset();
            presets.Controls.Add(new Label { Text = "RoomDocs", AutoSize = true, Font = new Font("Segoe UI", 11F, FontStyle.Bold), Margin = new Padding(4, 6, 16, 0) });
            presets.Controls.AddRange(new Control[] { savePreset, loadPreset, presetStatus });

            // The fill tab control is added before the top and bottom bars so the bars claim their
            // edges first and the tabs fill only what remains.
            Controls.Add(workflow);
            Controls.Add(footer);
            Controls.Add(presets);
            Text = "cybeNex RoomDocs — Revit 2024";
            Icon = RoomDocsIcons.CreateWindowIcon();
            roomDocsImages.Add(Icon);
            var tabIcons = new ImageList { ImageSize = new Size(20, 20), ColorDepth = ColorDepth.Depth32Bit };
            // Each bitmap goes both to the image list and to the disposal list.
            foreach (string icon in new[] { "rooms", "roomdocs", "sheets" }) { var bitmap = RoomDocsIcons.CreateBitmap(icon, 20); roomDocsImages.Add(bitmap); tabIcons.Images.Add(bitmap); }
            workflow.ImageList = tabIcons;
            // Image indices follow tab order, so the icons rooms, roomdocs and sheets match the
            // Rooms, Documentation and Sheets tabs one to one.
            for (int i = 0; i < workflow.TabPages.Count; i++) workflow.TabPages[i].ImageIndex = i;
            roomDocsImages.Add(tabIcons);
            Disposed += (s, e) => { foreach (var image in roomDocsImages) image.Dispose(); };
            ClientSize = new Size(760, 640);
            MinimumSize = new Size(740, 600);
            FormBorderStyle = FormBorderStyle.Sizable;
            MaximizeBox = true;
            StartPosition = FormStartPosition.CenterScreen;
            BuildRoom3DControls(room3DPage);

            new RoomDocsTheme().Apply(this);

            // Flow the room list with the tab, horizontally and vertically.
            roomsPage.Resize += (s, e) =>
            {
                // Leaves 20 pixels on each side of the list at x = 20, and 16 below it, since 148
                // is its top of 132 plus 16. Example: a 740 by 500 client area gives a 700 by 352
                // list; very small tabs clamp it at 200 by 120.
                Rooms_list.Size = new Size(Math.Max(200, roomsPage.ClientSize.Width - 40),
                                           Math.Max(120, roomsPage.ClientSize.Height - 148));
            };

            ResumeLayout(true);
            // Set only once the tab has its real client size, else fixed.
            Rooms_list.Size = new Size(Math.Max(200, roomsPage.ClientSize.Width - 40),
                                       Math.Max(120, roomsPage.ClientSize.Height - 148));
        }

        /// <summary>
        /// Builds the Room 3D page: an enable checkbox, a 3 by 3 compass of eight push-style radio
        /// buttons around a central ROOM label, cut and margin inputs in a right-hand column, a
        /// template list and a name prefix box. Called once from InitializeRoomDocsWorkflow; a
        /// second call would throw when adding duplicate direction keys.
        /// </summary>
        private void BuildRoom3DControls(TabPage page)
        {
            room3DEnabled = new CheckBox { Name = "Room3DEnabled", Text = "Include one 3D view per room", AutoSize = true, Location = new Point(20, 18) };
            page.Controls.Add(room3DEnabled);

            page.Controls.Add(new Label { Text = "Camera direction relative to the room", AutoSize = true, Location = new Point(20, 54) });
            var compass = new TableLayoutPanel
            {
                Location = new Point(20, 84), Size = new Size(280, 150),
                ColumnCount = 3, RowCount = 3
            };
            for (int i = 0; i < 3; i++) { compass.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33f)); compass.RowStyles.Add(new RowStyle(SizeType.Percent, 33.33f)); }
            // Each pair is {column, row} for direction value i, and each arrow in labels points
            // toward the central ROOM cell. Example: i = 0 lands at column 2, row 1 (east, middle)
            // and i = 2 at column 1, row 0 (north, top).
            int[][] cells = { new[]{2,1},new[]{2,0},new[]{1,0},new[]{0,0},new[]{0,1},new[]{0,2},new[]{1,2},new[]{2,2} };
            string[] labels = { "E  ←", "NE  ↙", "N  ↓", "NW  ↘", "W  →", "SW  ↗", "S  ↑", "SE  ↖" };
            for (int i = 0; i < 8; i++)
            {
                // The cast expects Room3DDirection values 0 to 7 in the same order as cells and
                // labels.
                var direction = (Room3DDirection)i;
                var radio = new RadioButton
                {
                    Name = "Room3DDirection" + direction, Text = labels[i], Dock = DockStyle.Fill,
                    Appearance = Appearance.Button, TextAlign = ContentAlignment.MiddleCenter
                };
                // This overload places the radio in the given column and row; radios sharing this
                // panel are mutually exclusive.
                compass.Controls.Add(radio, cells[i][0], cells[i][1]);
                room3DDirections.Add(direction, radio);
            }
            compass.Controls.Add(new Label { Text = "ROOM", Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter }, 1, 1);
            page.Controls.Add(compass);
            // Arguments after the label are the row's y, then minimum, maximum and default; front
            // cut runs 0 to 10000 with 100 as default.
            room3DFrontCut = AddNumber(page, "Room3DFrontCut", "Front cut (mm)", 122, 0, 10000, 100);
            room3DCutWalls = new CheckBox { Name = "Room3DCutWalls", Text = "Cut walls facing the camera", Checked = true, AutoSize = true, Location = new Point(20, 344) };
            page.Controls.Add(room3DCutWalls);

            room3DTopCut = AddNumber(page, "Room3DTopCut", "Top cut (mm)", 84, 0, 20000, 200);
            room3DMargin = AddNumber(page, "Room3DMargin", "Room margin (mm)", 160, 0, 10000, 150);
            room3DBottom = AddNumber(page, "Room3DBottom", "Bottom margin (mm)", 198, 0, 10000, 50);
            // Elevation is limited to 5 to 85 degrees and shown with three decimals so the
            // fractional default is kept as entered.
            room3DElevation = AddNumber(page, "Room3DElevation", "Camera elevation (°)", 236, 5, 85, 35.264M);
            room3DElevation.DecimalPlaces = 3;
            room3DScale = AddNumber(page, "Room3DScale", "Scale 1 :", 274, 1, 1000, 50);

            page.Controls.Add(new Label { Text = "3D view template", AutoSize = true, Location = new Point(325, 324) });
            room3DTemplate = new ComboBox { Name = "Room3DTemplate", DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(325, 346), Width = 365 };
            // "(none)" stays at index 0; templates are added after it, and BindRoom3DControls
            // treats index 0 as no template.
            room3DTemplate.Items.Add("(none)");
            page.Controls.Add(room3DTemplate);
            page.Controls.Add(new Label { Text = "View name prefix", AutoSize = true, Location = new Point(325, 389) });
            room3DPrefix = new TextBox { Name = "Room3DNamePrefix", Location = new Point(325, 411), Width = 220, Text = "3D" };
            page.Controls.Add(room3DPrefix);

            room3DNewRow = new CheckBox { Name = "Room3DNewRow", Text = "Start 3D on a new row on the sheet", AutoSize = true, Location = new Point(20, 306), Checked = true };
            page.Controls.Add(room3DNewRow);
            room3DAutoCut = new CheckBox { Name = "Room3DAutoCut", Text = "Automatically cut below the ceiling or slab", Checked = true, AutoSize = true, Location = new Point(20, 268) };
            page.Controls.Add(room3DAutoCut);
            page.Controls.Add(new Label { Text = "Side view: one front wall cut.\nCorner view: two front walls cut.\nFront cut is inside the room boundary.\nLinked / sloped ceilings may need\na larger top cut.", AutoSize = true, Location = new Point(20, 366) });
        }
        /// <summary>
        /// Puts a label at x = 325, 3 pixels lower than its input at x = 535 so the two line up.
        /// Minimum and Maximum are set before Value in the initializer, which matters because
        /// NumericUpDown throws if Value falls outside its range.
        /// </summary>
        private static NumericUpDown AddNumber(Control page, string name, string label, int y, decimal min, decimal max, decimal value)
        {
            page.Controls.Add(new Label { Text = label, AutoSize = true, Location = new Point(325, y + 3) });
            var input = new NumericUpDown { Name = name, Location = new Point(535, y), Width = 120, Minimum = min, Maximum = max, Value = value };
            page.Controls.Add(input);
            return input;
        }
        private static string TitleBlockDisplayName(FamilySymbol symbol)
        {
            // Gives a "Family : Type" display text for a title block symbol.
            return symbol.FamilyName + " : " + symbol.Name;
        }
        /// <summary>
        /// Fills the Room 3D controls from IVG_Parameters.Room3D, first replacing it with the saved
        /// XML settings on the first call; if those fail to parse, defaults are used and the status
        /// label says so.
        /// </summary>
        private void LoadRoom3DControls()
        {
            if (!room3DPreferencesLoaded)
            {
                string saved = Interior_View_Generator.Properties.Settings.Default.Room3DOptionsXml;
                if (!string.IsNullOrWhiteSpace(saved))
                {
                    try { IVG_Parameters.Room3D = Room3DOptions.FromXml(saved); }
                    catch { presetStatus.Text = "Saved 3D settings could not be loaded; defaults restored"; IVG_Parameters.Room3D = new Room3DOptions(); }
                }
                room3DPreferencesLoaded = true;
            }
            // Templates are appended after "(none)", so index 0 always means no template; a later
            // call adds only names not listed yet.
            foreach (View3D template in new FilteredElementCollector(doc).OfClass(typeof(View3D)).Cast<View3D>().Where(v => v.IsTemplate).OrderBy(v => v.Name))
                if (!room3DTemplate.Items.Contains(template.Name)) room3DTemplate.Items.Add(template.Name);
            var options = IVG_Parameters.Room3D;
            room3DEnabled.Checked = options.Enabled;
            // Checking this radio unchecks the others in the compass, so exactly one direction is
            // selected afterwards.
            room3DDirections[options.Direction].Checked = true;
            // Each stored value must lie within its control's range set in BuildRoom3DControls,
            // such as 0 to 20000 for top cut, or the Value setter throws.
            room3DTopCut.Value = (decimal)options.TopCutMillimetres;
            room3DMargin.Value = (decimal)options.MarginMillimetres;
            room3DBottom.Value = (decimal)options.BottomMarginMillimetres;
            room3DElevation.Value = (decimal)options.CameraElevationDegrees;
            room3DScale.Value = options.Scale;
            room3DPrefix.Text = options.NamePrefix;
            room3DNewRow.Checked = options.NewRow;
            room3DAutoCut.Checked = options.AutoCutBelowCeiling;
            room3DCutWalls.Checked = options.CutCameraSideWalls;
            room3DFrontCut.Value = (decimal)options.FrontCutMillimetres;
            // A saved template name missing from this project falls back to "(none)".
            room3DTemplate.SelectedItem = room3DTemplate.Items.Contains(options.TemplateName) ? options.TemplateName : "(none)";
        }
        /// <summary>
        /// Replaces IVG_Parameters.Room3D with a fresh options object built from the current
        /// controls; LoadRoom3DControls must have run first so one direction radio is checked.
        /// </summary>
        private void BindRoom3DControls()
        {
            IVG_Parameters.Room3D = new Room3DOptions
            {
                Enabled = room3DEnabled.Checked,
                Direction = room3DDirections.First(pair => pair.Value.Checked).Key,
                TopCutMillimetres = (double)room3DTopCut.Value,
                MarginMillimetres = (double)room3DMargin.Value,
                BottomMarginMillimetres = (double)room3DBottom.Value,
                CameraElevationDegrees = (double)room3DElevation.Value,
                Scale = (int)room3DScale.Value,
                NamePrefix = room3DPrefix.Text.Trim(),
                NewRow = room3DNewRow.Checked,
                AutoCutBelowCeiling = room3DAutoCut.Checked,
                CutCameraSideWalls = room3DCutWalls.Checked,
                FrontCutMillimetres = (double)room3DFrontCut.Value,
                TemplateName = room3DTemplate.SelectedIndex > 0 ? room3DTemplate.SelectedItem.ToString() : ""
            };
            IVG_Parameters.Room3D.Validate();
        }
        /// <summary>
        /// Fills only blank boxes: margins, minimum elevation width and offsets become "0", and
        /// gaps and start numbers become "1"; any box that already has text keeps it.
        /// </summary>
        private void ApplyRoomDocsDefaults()
        {
            foreach (TextBox box in new[] { Sheet_Margin_Top, Sheet_Margin_Bottom, Sheet_Margin_Left, Sheet_Margin_Right, Paper_Margin_Top, Paper_Margin_Bottom, Paper_Margin_Left, Paper_Margin_Right, Views_Min_Elevation_Width, EV_Offset_Text, FP_Offset_Text, CP_Offset_Text })
                if (string.IsNullOrWhiteSpace(box.Text)) box.Text = "0";
            foreach (TextBox box in new[] { Views_Gap_Horizontal, Views_Gap_Vertical })
                if (string.IsNullOrWhiteSpace(box.Text)) box.Text = "1";
            foreach (TextBox box in new[] { Sheet_Naming_StartNr, Sheet_Numbering_StartNr })
                if (string.IsNullOrWhiteSpace(box.Text)) box.Text = "1";
        }
        private void SaveRoomDocsPreset()
        {
            // The filter and default extension use the double extension .roomdocs.xml, and the
            // proposed file name already carries it.
            using (var dialog = new SaveFileDialog { Filter = "RoomDocs preset (*.roomdocs.xml)|*.roomdocs.xml", DefaultExt = "roomdocs.xml", FileName = "Office.roomdocs.xml", AddExtension = true })
            {
                if (dialog.ShowDialog(this) != DialogResult.OK) return;
                // Only the documentation and sheet pages are captured, so room selection and
                // filters are not part of a preset.
                try { RoomDocsPresets.Save(dialog.FileName, RoomDocsPresets.Capture(documentationPage, sheetsPage)); presetStatus.Text = "Preset saved"; }
                catch (Exception ex) { MessageBox.Show(this, ex.Message, "Could not save preset", MessageBoxButtons.OK, MessageBoxIcon.Error); }
            }
        }

        private void LoadRoomDocsPreset()
        {
            using (var dialog = new OpenFileDialog { Filter = "RoomDocs preset (*.roomdocs.xml)|*.roomdocs.xml" })
            {
                if (dialog.ShowDialog(this) != DialogResult.OK) return;
                try
                {
                    // Apply returns the preset resources this project lacks; a non-empty list
                    // changes the status text and lists them in a message so replacements can be
                    // chosen before generating.
                    missingPresetChoices = RoomDocsPresets.Apply(RoomDocsPresets.Load(dialog.FileName), documentationPage, sheetsPage);
                    presetStatus.Text = missingPresetChoices.Count == 0 ? "Preset loaded" : "Choose replacements for missing project resources";
                    if (missingPresetChoices.Count > 0) MessageBox.Show(this, "These resources are missing in this project. Select replacements before generating:\n\n" + string.Join("\n", missingPresetChoices), "Map preset resources", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                catch (Exception ex) { MessageBox.Show(this, ex.Message, "Could not load preset", MessageBoxButtons.OK, MessageBoxIcon.Error); }
            }
        }
    }
}
