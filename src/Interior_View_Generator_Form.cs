/*
 * Windows Forms dialog for a Revit add-in that collects room, sheet, margin and view-creation
 * settings and copies them into IVG_Parameters. The constructor attaches keystroke filters to the
 * margin and padding text boxes, keeps the Revit document and application, and collects the
 * document's rooms into projectRooms before the room workflow setup runs. Room filter and view
 * type combo box events feed shared helpers such as ApplyRoomFilters and UpdateElevationControls.
 * PopulateViewNameParameters fills six view-name combo boxes from the first room's parameters and
 * saved settings. BindUIInputsToIVGParameters reads every input, converts the lengths, and either
 * returns false with a message or, when headless, throws if a length fails to parse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Color = System.Drawing.Color;
using Document = Autodesk.Revit.DB.Document;
using ImageType = Autodesk.Revit.DB.ImageType;
using Form = System.Windows.Forms.Form;


namespace Interior_View_Generator;

public partial class Interior_View_Generator_Form : Form
{
    
    List<ListViewItem> allRoomsItems = new List<ListViewItem>();

    
    /// <summary>
    /// Set once in the constructor from doc1; the room collector below reads it.
    /// </summary>
    Document? _doc;  
    private Autodesk.Revit.ApplicationServices.Application app;
    /// <summary>
    /// A snapshot of the rooms category taken at construction, so rooms added later are not in it;
    /// PopulateViewNameParameters reads parameter names from its first entry only.
    /// </summary>
    private List<Room> projectRooms;
    
    
    /// <summary>
    /// The eight margin boxes share one keystroke filter, and the two padding boxes get both a key
    /// filter and a text-change filter so that pasted text is also cleaned.
    /// </summary>
    public Interior_View_Generator_Form(Autodesk.Revit.DB.Document doc1, Autodesk.Revit.ApplicationServices.Application app1)
    {
        InitializeComponent();
        Sheet_Margin_Top.KeyPress += OffsetTextBox_KeyPress;
        Sheet_Margin_Bottom.KeyPress += OffsetTextBox_KeyPress;
        Sheet_Margin_Left.KeyPress += OffsetTextBox_KeyPress;
        Sheet_Margin_Right.KeyPress += OffsetTextBox_KeyPress;

        Paper_Margin_Top.KeyPress += OffsetTextBox_KeyPress;
        Paper_Margin_Bottom.KeyPress += OffsetTextBox_KeyPress;
        Paper_Margin_Left.KeyPress += OffsetTextBox_KeyPress;
        Paper_Margin_Right.KeyPress += OffsetTextBox_KeyPress;

        Sheet_Numbering_Padding.KeyPress += Sheet_Padding_KeyPress;
        Sheet_Naming_Padding.KeyPress += Sheet_Padding_KeyPress;

        Sheet_Numbering_Padding.TextChanged += Sheet_Padding_TextChanged;
        Sheet_Naming_Padding.TextChanged += Sheet_Padding_TextChanged;

        app = app1;
        _doc = doc1;
        doc = doc1;

        // Cast<Room> assumes each element in the rooms category is a Room instance.
        projectRooms = new FilteredElementCollector(_doc).OfCategory(BuiltInCategory.OST_Rooms).Cast<Room>().ToList();
        // Kept last so that app, doc, _doc and projectRooms are assigned before it runs.
        InitializeRoomDocsWorkflow();
    }

    
    /// <summary>
    /// Lets through digits, control keys, space, one dot and one slash, so entries like '7 1/2' or
    /// '7.5' can be typed; any other key is swallowed by setting Handled. The dot and slash checks
    /// look at the text already in the box, so typing '1.2.' blocks the second dot. Only keystrokes
    /// are checked, so pasted text is not filtered here and bad values surface as parse errors in
    /// BindUIInputsToIVGParameters.
    /// </summary>
    private void OffsetTextBox_KeyPress(object? sender, KeyPressEventArgs e)
    {
        if (!char.IsControl(e.KeyChar) &&
            !char.IsDigit(e.KeyChar) &&
            e.KeyChar != '/' &&
            e.KeyChar != ' ' &&
            e.KeyChar != '.')
        {
            e.Handled = true; 
        }

        // The cast assumes every control wired to this handler is a TextBox.
        if (e.KeyChar == '.' && ((TextBox)sender).Text.IndexOf('.') > -1)
        {
            e.Handled = true; 
            
        }
        if (e.KeyChar == '/' && ((TextBox)sender).Text.IndexOf('/') > -1)
        {
            e.Handled = true; 
            
        }
    }

  

    /// <summary>
    /// Only '0' and control keys such as backspace get through, so padding text can only be a run
    /// of zeros.
    /// </summary>
    private void Sheet_Padding_KeyPress(object? sender, KeyPressEventArgs e)
    {        
        // Allow control characters such as backspace  
        if (char.IsControl(e.KeyChar))
            return;  
        
        // If the character is not '0', mark the event as handled to block it  
        if (e.KeyChar != '0')
            e.Handled = true; // Block the input 
    }

    /// <summary>
    /// Covers pasted or programmatic text that the key filter never sees by keeping only the '0'
    /// characters; for example 'a0b0' becomes '00'. Assigning Text raises TextChanged again, but on
    /// that pass the text already matches the filtered text, so it stops.
    /// </summary>
    private void Sheet_Padding_TextChanged(object? sender, EventArgs e)
    {
        if (sender is not TextBox textBox)
            return;  

        // Get the current text from the TextBox  
        string filteredText = new string(textBox.Text.Where(c => c == '0').ToArray());  

        // If the filtered text is different from the original, update the TextBox  
        if (textBox.Text != filteredText)
        {
            // The caret is clamped to the shorter text: a caret at 4 in 'a0b0' ends at 2 after
            // filtering to '00'.
            int cursorPosition = textBox.SelectionStart; // Save the cursor position  
            textBox.Text = filteredText;               // Update the TextBox with valid characters  
            textBox.SelectionStart = Math.Min(cursorPosition, textBox.Text.Length); // Restore the cursor position  
        }  
    }
    
    /// <summary>
    /// Changing either the filter parameter or the filter text reruns the same room filter.
    /// </summary>
    private void Rooms_Filter_Param_SelectedIndexChanged(object sender, EventArgs e)
    {
        ApplyRoomFilters();
    }

    private void Rooms_Filter_Value_TextChanged(object sender, EventArgs e)
    {
        ApplyRoomFilters();
    }
    

    /// <summary>
    /// Enables the minimum elevation width box and its label when any of the six creation-type
    /// combo boxes holds either elevation option. With SelectedItem?.ToString(), an empty selection
    /// compares as null and counts as not selected.
    /// </summary>
    private void UpdateElevationControls()
    {
        bool isElevationSelected = CT_1_View_Type.SelectedItem?.ToString() == "Elevation_by_wall" ||
                      CT_2_View_Type.SelectedItem?.ToString() == "Elevation_by_wall" ||
                      CT_3_View_Type.SelectedItem?.ToString() == "Elevation_by_wall" ||
                      CT_4_View_Type.SelectedItem?.ToString() == "Elevation_by_wall" ||
                      CT_5_View_Type.SelectedItem?.ToString() == "Elevation_by_wall" ||
                      CT_6_View_Type.SelectedItem?.ToString() == "Elevation_by_wall" ||
                      CT_1_View_Type.SelectedItem?.ToString() == "Elevation_by_marker" ||
                      CT_2_View_Type.SelectedItem?.ToString() == "Elevation_by_marker" ||
                      CT_3_View_Type.SelectedItem?.ToString() == "Elevation_by_marker" ||
                      CT_4_View_Type.SelectedItem?.ToString() == "Elevation_by_marker" ||
                      CT_5_View_Type.SelectedItem?.ToString() == "Elevation_by_marker" ||
                      CT_6_View_Type.SelectedItem?.ToString() == "Elevation_by_marker"; 

        label21.Enabled = isElevationSelected;
        Views_Min_Elevation_Width.Enabled = isElevationSelected;
    }

    private void InitializeComboBoxEvents()
    {
        // The handlers are lambdas, so they cannot later be removed by reference.
        CT_1_View_Type.SelectedIndexChanged += (s, e) => UpdateElevationControls();
        CT_2_View_Type.SelectedIndexChanged += (s, e) => UpdateElevationControls();
        CT_3_View_Type.SelectedIndexChanged += (s, e) => UpdateElevationControls();
        CT_4_View_Type.SelectedIndexChanged += (s, e) => UpdateElevationControls();
        CT_5_View_Type.SelectedIndexChanged += (s, e) => UpdateElevationControls();
        CT_6_View_Type.SelectedIndexChanged += (s, e) => UpdateElevationControls();
    }

    /// <summary>
    /// Starts at -1 so the first click on any column counts as a new column and sorts ascending.
    /// </summary>
    private int _sortColumn = -1;
    private SortOrder _sortOrder = SortOrder.Ascending;
    /// <summary>
    /// Clicking the same column again flips the order, while a different column resets to
    /// ascending. Assigning a new comparer to ListViewItemSorter makes the ListView sort again.
    /// </summary>
    private void Rooms_list_ColumnClick(object sender, ColumnClickEventArgs e)
    {
        // Toggle sorting order if the same column is clicked again
        if (e.Column == _sortColumn)
        {
            _sortOrder = _sortOrder == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending;
        }
        else
        {
            _sortColumn = e.Column;
            _sortOrder = SortOrder.Ascending;
        }

        // Set the ListViewItemSorter to a custom comparer
        Rooms_list.ListViewItemSorter = new ListViewItemComparer(e.Column, _sortOrder);
    }
    
    /// <summary>
    /// Builds the view-name choices from the first collected room's parameters only, dropping empty
    /// and repeated names and then sorting alphabetically. With no rooms it returns early and the
    /// six combo boxes keep whatever items they already held.
    /// </summary>
    private void PopulateViewNameParameters()
    {
        Room? firstRoom = projectRooms.FirstOrDefault();
        if (firstRoom == null)
            return;

        List<string> parameterNames = new List<string>();

        foreach (Parameter param in firstRoom.Parameters)
        {
            string name = param.Definition.Name;
            if (!string.IsNullOrEmpty(name) && !parameterNames.Contains(name))
            {
                parameterNames.Add(name);
            }
        }

        // Sort the parameter names alphabetically
        parameterNames.Sort();

        // Populate and set default for each ComboBox
        PopulateComboBox(CT_1_ViewNameParameter, parameterNames, "CT_1_ViewNameParameter");
        PopulateComboBox(CT_2_ViewNameParameter, parameterNames, "CT_2_ViewNameParameter");
        PopulateComboBox(CT_3_ViewNameParameter, parameterNames, "CT_3_ViewNameParameter");
        PopulateComboBox(CT_4_ViewNameParameter, parameterNames, "CT_4_ViewNameParameter");
        PopulateComboBox(CT_5_ViewNameParameter, parameterNames, "CT_5_ViewNameParameter");
        PopulateComboBox(CT_6_ViewNameParameter, parameterNames, "CT_6_ViewNameParameter");
    }
    
    /// <summary>
    /// Replaces the items, then selects the saved setting if it is among them, else 'Number' if
    /// present, else the first item; with no items nothing is selected.
    /// </summary>
    private void PopulateComboBox(ComboBox comboBox, List<string> items, string settingName)
    {
        comboBox.Items.Clear();
        comboBox.Items.AddRange(items.ToArray());

        // Set the default selection based on saved settings
        string? savedParam = GetSavedViewNameParameter(settingName);
        if (!string.IsNullOrEmpty(savedParam) && comboBox.Items.Contains(savedParam))
        {
            comboBox.SelectedItem = savedParam;
        }
        else
        {
            // Default to "Number" or the first item if "Number" is not available
            if (comboBox.Items.Count > 0)
            {
                comboBox.SelectedItem = comboBox.Items.Contains("Number") ? "Number" : comboBox.Items[0];
            }
        }
    }
    
    /// <summary>
    /// Maps a combo box name to its saved setting. An unknown name returns an empty string, which
    /// PopulateComboBox treats as having no saved value.
    /// </summary>
    private string GetSavedViewNameParameter(string settingName)
    {
        switch (settingName)
        {
            case "CT_1_ViewNameParameter": return Properties.Settings.Default.CT_1_ViewNameParameter;
            case "CT_2_ViewNameParameter": return Properties.Settings.Default.CT_2_ViewNameParameter;
            case "CT_3_ViewNameParameter": return Properties.Settings.Default.CT_3_ViewNameParameter;
            case "CT_4_ViewNameParameter": return Properties.Settings.Default.CT_4_ViewNameParameter;
            case "CT_5_ViewNameParameter": return Properties.Settings.Default.CT_5_ViewNameParameter;
            case "CT_6_ViewNameParameter": return Properties.Settings.Default.CT_6_ViewNameParameter;
            default: return string.Empty;
        }
    }
    
    /// <summary>
    /// Fills IVG_Parameters in this order: title block, legend, minimum elevation width, spacing
    /// and margins, row alignment, then creation types. A parse failure returns false after a
    /// message box, or throws InvalidOperationException when RoomDocsUi.Headless is set. In either
    /// case, fields assigned before the failure keep their new values.
    /// </summary>
    private bool BindUIInputsToIVGParameters()
    {
        // TitleBlock
        string? selectedTitleBlock = Sheet_titleblock.SelectedItem?.ToString();
        // Cleared first so that a blank selection, or one that matches no title block, leaves null
        // rather than an earlier value.
        IVG_Parameters.TitleBlock_Family = null;
        if (!string.IsNullOrEmpty(selectedTitleBlock))
        {
            // Matches on TitleBlockDisplayName ignoring case and takes the first hit when several
            // names match.
            IVG_Parameters.TitleBlock_Family = new FilteredElementCollector(doc)
                .OfClass(typeof(FamilySymbol))
                .OfCategory(BuiltInCategory.OST_TitleBlocks)
                .Cast<FamilySymbol>()
                .FirstOrDefault(tb => TitleBlockDisplayName(tb).Equals(selectedTitleBlock, StringComparison.OrdinalIgnoreCase));
        }

        // Legend, Spacing, Offsets
        IVG_Parameters.LegendView = Legend_View.Checked;
        IVG_Parameters.LegendName = Legend_View_Name.SelectedItem?.ToString();
        // The selected item's text must equal an IVG_LegendLocation member name for the parse to
        // succeed.
        IVG_Parameters.Legend_Location = (IVG_LegendLocation)Enum.Parse(typeof(IVG_LegendLocation), Legend_View_Location.SelectedItem.ToString());

        try
        {
            IVG_Parameters.Views_Min_Elevation_Width = ParseViewsMinElevationWidth(Views_Min_Elevation_Width.Text);
        }
        catch (FormatException ex)
        {
            if (RoomDocsUi.Headless)
                throw new InvalidOperationException("Invalid minimum elevation width: " + ex.Message);
            MessageBox.Show(
                "Invalid input for minimum elevation width. Please enter a valid numeric or fractional value (e.g., '7 1/2', '7.5', '7', or '7,5').\n" + ex.Message, 
                "Input Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
        }

        try
        {
            // All ten lengths share one try block, so the first bad entry stops the remaining
            // conversions, and the message does not say which box failed.
            IVG_Parameters.Spacing_Horizontal = ConvertToFeet(Views_Gap_Horizontal.Text);
            IVG_Parameters.Spacing_Vertical = ConvertToFeet(Views_Gap_Vertical.Text);

            IVG_Parameters.Offset_Top = ConvertToFeet(Sheet_Margin_Top.Text);
            IVG_Parameters.Offset_Bottom = ConvertToFeet(Sheet_Margin_Bottom.Text);
            IVG_Parameters.Offset_Left = ConvertToFeet(Sheet_Margin_Left.Text);
            IVG_Parameters.Offset_Right = ConvertToFeet(Sheet_Margin_Right.Text);

            IVG_Parameters.Paper_Offset_Top = ConvertToFeet(Paper_Margin_Top.Text);
            IVG_Parameters.Paper_Offset_Bottom = ConvertToFeet(Paper_Margin_Bottom.Text);
            IVG_Parameters.Paper_Offset_Left = ConvertToFeet(Paper_Margin_Left.Text);
            IVG_Parameters.Paper_Offset_Right = ConvertToFeet(Paper_Margin_Right.Text);
        }
        catch (FormatException ex)
        {
            if (RoomDocsUi.Headless)
                throw new InvalidOperationException("Invalid sheet offsets: " + ex.Message);
            MessageBox.Show(
                "Invalid input for offsets. Please enter valid numeric values.\n" + ex.Message, 
                "Input Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
        }

        // Always set to Bottom whatever the form shows.
        IVG_Parameters.Row_Alignment = IVG_RowAlignmentType.Bottom;

        // Only checked slots are added, in slot order 1 to 6, and each reads the SelectedItem of
        // its own view-name combo box.
        List<IVG_CREATION_TYPE> types = new List<IVG_CREATION_TYPE>();
        if (CT_1.Checked) types.Add(CreateCreationType(CT_1_View_Type, CT_1_View_Template, CT_1_New_line, CT_1_ViewNameParameter.SelectedItem.ToString(), CT_1_ViewNameText.Text));
        if (CT_2.Checked) types.Add(CreateCreationType(CT_2_View_Type, CT_2_View_Template, CT_2_New_line, CT_2_ViewNameParameter.SelectedItem.ToString(), CT_2_ViewNameText.Text));
        if (CT_3.Checked) types.Add(CreateCreationType(CT_3_View_Type, CT_3_View_Template, CT_3_New_line, CT_3_ViewNameParameter.SelectedItem.ToString(), CT_3_ViewNameText.Text));
        if (CT_4.Checked) types.Add(CreateCreationType(CT_4_View_Type, CT_4_View_Template, CT_4_New_line, CT_4_ViewNameParameter.SelectedItem.ToString(), CT_4_ViewNameText.Text));
        if (CT_5.Checked) types.Add(CreateCreationType(CT_5_View_Type, CT_5_View_Template, CT_5_New_line, CT_5_ViewNameParameter.SelectedItem.ToString(), CT_5_ViewNameText.Text));
        if (CT_6.Checked) types.Add(CreateCreationType(CT_6_View_Type, CT_6_View_Template, CT_6_New_line, CT_6_ViewNameParameter.SelectedItem.ToString(), CT_6_ViewNameText.Text));
        // Replaces any earlier list; if no slot is checked the list is empty and the method still
        // returns true.
        IVG_Parameters.Creation_Types = types;
        return true;
    }
}
