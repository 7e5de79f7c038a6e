using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Mechanical;
using System.Windows;
using Autodesk.Revit.DB.Electrical;
using System.Diagnostics.Contracts;
using View = Autodesk.Revit.DB.View;
namespace Interior_View_Generator
{
    public partial class Interior_View_Generator_Form : System.Windows.Forms.Form
    {
        /// <summary>
        /// Converts an input string to a double in feet, supporting various formats.
        /// </summary>
        /// <param name="input">The input string to convert.</param>
        /// <returns>The converted value in feet as a double.</returns>
        /// <exception cref="FormatException">Thrown when the input format is invalid.</exception>
        private static double ConvertToFeetOffset(string input)
        {
            // Trim the input to remove leading/trailing whitespaces
            input = input.Trim();

            // Check if the input is in mixed number format (e.g., "3 1/2")
            if (input.Contains(" "))
            {
                // Exactly one space may separate the parts. "3  1/2" splits into three parts and
                // throws. The fraction takes the whole part's sign, so "-3 1/2" gives -3.5.
                string[] parts = input.Split(' ');

                if (parts.Length == 2)
                {
                    double wholePart = 0;
                    double fractionDecimal = 0;

                    // Parse the whole number part
                    if (double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out wholePart))
                    {
                        // Nothing in this method divides by 12. "3 1/2" returns 3.5 and "12"
                        // returns 12.
                        fractionDecimal = ConvertFractionToFeet(parts[1]);
                        // Add the whole number and fraction parts
                        return parts[0].StartsWith("-") ? wholePart - fractionDecimal : wholePart + fractionDecimal;
                    }
                    else
                    {
                        throw new FormatException("Invalid whole number format in mixed input.");
                    }
                }
                else
                {
                    throw new FormatException("Invalid mixed number format. Expected format like '3 1/2'.");
                }
            }
            // Check if the input is a fraction (e.g., "1/2")
            else if (input.Contains("/"))
            {
                return ConvertFractionToFeet(input);
            }
            // Check if the input contains a decimal point (e.g., "12.5")
            else if (input.Contains("."))
            {
                double result;
                if (double.TryParse(input, NumberStyles.Float, CultureInfo.InvariantCulture, out result))
                {
                    return result;
                }
                else
                {
                    throw new FormatException("Invalid decimal format. Ensure you're using a dot '.' as the decimal separator.");
                }
            }
            // Otherwise, assume it's an integer (e.g., "12")
            else
            {
                double result;
                // NumberStyles.Integer accepts a leading sign but no separators. "-4" parses,
                // while "1,000" and an empty string throw FormatException.
                if (double.TryParse(input, NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
                {
                    return result;
                }
                else
                {
                    throw new FormatException("Invalid input format. Expected an integer, decimal, or fraction.");
                }
            }
        }
        /// <summary>
        /// Same parsing rules as ConvertToFeet, but the number is taken as feet already and never
        /// divided by 12.
        /// </summary>
        private double ParseViewsMinElevationWidth(string input)
        {
            // Stripping runs before Trim because removing unit marks and letters can leave
            // trailing spaces: "12 in" becomes "12 ", then "12". Commas become dots afterwards, so
            // "3,5" reads as 3.5.
            input = RemoveNonNumericCharacters(input);
            input = input.Trim(); // Remove leading/trailing whitespaces
            input = input.Replace(',', '.'); // Always treat commas as decimal points

            // After stripping, feet-inch text such as 3' 6" reduces to "3 6". Its second part has
            // no slash, so ConvertFractionToDecimal throws.
            if (input.Contains(" ")) // Mixed number (e.g., "3 1/2")
            {
                string[] parts = input.Split(' ');

                if (parts.Length == 2)
                {
                    // Parse the whole number part
                    if (double.TryParse(parts[0], NumberStyles.Any, CultureInfo.InvariantCulture, out double wholePart))
                    {
                        double fractionDecimal = ConvertFractionToDecimal(parts[1]);
                        // "2 1/2" returns 2.5 as is.
                        return wholePart + fractionDecimal; // Return the value in decimal feet
                    }
                    else
                    {
                        throw new FormatException("Invalid whole number format.");
                    }
                }
                else
                {
                    throw new FormatException("Invalid mixed number format.");
                }
            }
            else if (input.Contains("/")) // Handle standalone fractions (e.g., "1/2")
            {
                return ConvertFractionToDecimal(input); // Return fraction in decimal feet
            }
            else // Handle standalone decimal numbers (e.g., "3.5")
            {
                // Commas were already turned into dots, so "1,5" means 1.5 and "1,000" becomes
                // "1.000", which parses as 1.
                if (double.TryParse(input, NumberStyles.Any, CultureInfo.InvariantCulture, out double result))
                {
                    return result; // Return directly as decimal feet
                }
                else
                {
                    throw new FormatException("Invalid input format.");
                }
            }
        }
        /// <summary>
        /// Input is in inches and the result is in feet. "6 1/2" gives 6.5 / 12 ≈ 0.5417, "3/4"
        /// gives 0.0625 and "18" gives 1.5.
        /// </summary>
        private double ConvertToFeet(string input)
        {
            input = RemoveNonNumericCharacters(input);
            input = input.Trim(); // Remove leading/trailing whitespaces
            input = input.Replace(',', '.'); // Always treat commas as decimal points

            // Check if the input is a mixed number (e.g., "3 1/2")
            if (input.Contains(" "))
            {
                string[] parts = input.Split(' ');

                if (parts.Length == 2)
                {
                    // Parse the whole number part
                    if (double.TryParse(parts[0], NumberStyles.Any, CultureInfo.InvariantCulture, out double wholePart))
                    {
                        // Parse the fractional part (numerator/denominator)
                        double fractionDecimal = ConvertFractionToDecimal(parts[1]);
                        double totalInches = wholePart + fractionDecimal;
                        return ConvertInchesToFeet(totalInches); // Convert the sum of whole part and fraction to feet
                    }
                    else
                    {
                        throw new FormatException("Invalid whole number format.");
                    }
                }
                else
                {
                    throw new FormatException("Invalid mixed number format.");
                }
            }
            // Handle standalone fractions (e.g., "1/2")
            else if (input.Contains("/"))
            {
                double fractionDecimal = ConvertFractionToDecimal(input);
                return ConvertInchesToFeet(fractionDecimal); // Convert the fraction to inches, then to feet
            }
            // Handle standalone decimal numbers (e.g., "3.5")
            else
            {
                if (double.TryParse(input, NumberStyles.Any, CultureInfo.InvariantCulture, out double result))
                {
                    return ConvertInchesToFeet(result); // Convert the decimal inches directly to feet
                }
                else
                {
                    throw new FormatException("Invalid input format.");
                }
            }
        }
        /// <summary>
        /// A zero denominator is rejected instead of yielding infinity. "1/2/3" splits into three
        /// parts. Both throw FormatException. The comma replacement lets "1,5/2" read as 0.75.
        /// </summary>
        private double ConvertFractionToDecimal(string fraction)
        {
            // Replace commas with dots for consistency in parsing fractions
            fraction = fraction.Replace(',', '.');

            string[] parts = fraction.Split('/');

            // Parse the numerator and denominator
            if (parts.Length == 2 &&
                double.TryParse(parts[0], NumberStyles.Any, CultureInfo.InvariantCulture, out double numerator) &&
                double.TryParse(parts[1], NumberStyles.Any, CultureInfo.InvariantCulture, out double denominator) &&
                denominator != 0)
            {
                return numerator / denominator; // Return fractional part as a decimal inch
            }
            else
            {
                throw new FormatException("Invalid fraction format.");
            }
        }

        /// <summary>
        /// 30 inches gives 2.5 feet.
        /// </summary>
        private double ConvertInchesToFeet(double inches)
        {
            // Conversion factor: 1 inch = 1 / 12 feet
            double conversionFactor = 1.0 / 12.0;

            // Convert the inches to feet
            return inches * conversionFactor;
        }
        /// <summary>
        /// Only digits, '.', ',', '/', space and '-' are kept, so quote marks and unit letters
        /// never reach the parser. The hyphen stays for negative values, which means "3-1/2"
        /// survives unchanged and then fails to parse.
        /// </summary>
        private string RemoveNonNumericCharacters(string input)
        {            // Create a StringBuilder to build the cleaned string
            var cleanedString = new System.Text.StringBuilder();

            // Iterate through each character in the input string
            foreach (char c in input)
            {
                // Check if the character is a digit, a period (.), a comma (,),
                // a forward slash (/), a space, or a hyphen
                if (char.IsDigit(c) || c == '.' || c == ',' || c == '/' || c == ' ' || c == '-')
                {
                    cleanedString.Append(c); // Append the valid character to the result
                }
                // Otherwise, the character is ignored (omitted from the output)
            }

            // Return the cleaned string
            return cleanedString.ToString();
        }
        /// <summary>
        /// Converts a fraction (as a string in the form of "numerator/denominator") to inches.
        /// </summary>
        /// <param name="fraction">The fraction to convert.</param>
        /// <returns>The fraction value as a double, equivalent to inches.</returns>
        /// <exception cref="FormatException">Thrown if the fraction format is invalid.</exception>
        private static double ConvertFractionToFeet(string fraction)
        {
            // The quotient is returned unscaled: "1/2" gives 0.5. Commas are not replaced here, so
            // "1,5/2" throws.
            string[] parts = fraction.Split('/');

            if (parts.Length == 2 &&
                double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out double numerator) &&
                double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out double denominator) &&
                denominator != 0)
            {
                return numerator / denominator;  // Return the fraction value in inches
            }
            else
            {
                throw new FormatException("Invalid fraction format. Expected format like '1/2'.");
            }
        }
        /// <summary>
        /// Converts a fraction (as a string in the form of "numerator/denominator") to inches.
        /// </summary>
        /// <param name="fraction">The fraction to convert.</param>
        /// <returns>The fraction value as a double.</returns>
        /// <exception cref="FormatException">Thrown if the fraction format is invalid.</exception>
        private double ConvertFractionToInches(string fraction)
        {
            // These TryParse calls use the current culture, unlike the other fraction helpers.
            // Whether "1.5/2" or "1,5/2" parses depends on the user's regional settings.
            string[] parts = fraction.Split('/');

            if (parts.Length == 2 &&
                double.TryParse(parts[0], out double numerator) &&
                double.TryParse(parts[1], out double denominator) &&
                denominator != 0)
            {
                return numerator / denominator; // This returns the fraction as a decimal inches value
            }
            else
            {
                throw new FormatException("Invalid fraction format.");
            }
        }


        /// <summary>
        /// Throws InvalidOperationException when no view type is chosen, before the document is
        /// queried.
        /// </summary>
        private IVG_CREATION_TYPE CreateCreationType(ComboBox viewTypeComboBox, ComboBox viewTemplateComboBox, CheckBox newLineCheckBox, string viewNameParameter, string viewNameText)
        {
            if (viewTypeComboBox.SelectedItem == null)
            {
                throw new InvalidOperationException("Select a documentation view type.");
            }

            // The combo text must be an exact, case-sensitive IVG_ViewType member name, or
            // Enum.Parse throws. LoadViewTypes fills the combos with those names.
            IVG_ViewType viewType = (IVG_ViewType)Enum.Parse(typeof(IVG_ViewType), viewTypeComboBox.SelectedItem.ToString());

            // Names are compared ignoring case, and the first match wins. With no selection, or
            // with the "(none)" entry, no template normally matches and viewTemplate is null.
            View viewTemplate = new FilteredElementCollector(doc)
                .OfClass(typeof(View))
                .Cast<View>()
                .FirstOrDefault(v => v.IsTemplate && v.Name.Equals(viewTemplateComboBox.SelectedItem?.ToString(), StringComparison.OrdinalIgnoreCase));

            string viewTypeControlName = viewTypeComboBox.Name;
            string settingsPrefix = viewTypeControlName.Replace("_View_Type", "");

            // The control name drives this block. For a combo named CT_3_View_Type, the prefix
            // text box is CT_3_ViewNamePrefix and the checkbox is Dimensions_CT_3. Split('_')[1]
            // gives "3", so the dimension options come from index 2. A name without an integer
            // second segment makes int.Parse throw.
            return new IVG_CREATION_TYPE(viewType, viewTemplate, newLineCheckBox.Checked, viewNameParameter, viewNameText)
            {
                ViewNamePrefix = WpfControl(viewTypeControlName.Replace("_View_Type", "_ViewNamePrefix")).Text,
                DimensionSelected = ((CheckBox)WpfControl("Dimensions_" + settingsPrefix)).Checked,
                DimensionOptions = WpfDimensionDrawingOptions(int.Parse(viewTypeControlName.Split('_')[1]) - 1),
            };
        }
        /// <summary>
        /// The list is replaced on every call, so rooms unchecked since the last call drop out.
        /// Checked items whose Tag is not a Room are skipped.
        /// </summary>
        private void CollectSelectedRooms()
        {
            IVG_Parameters.Selected_Rooms = new List<Room>();

            foreach (ListViewItem item in Rooms_list.Items)
            {
                if (item.Checked) // Ensure the item is checked
                {
                    Room room = item.Tag as Room;
                    if (room != null)
                    {
                        IVG_Parameters.Selected_Rooms.Add(room);
                    }
                }
            }
        }

        private void LoadViewTypeDropdowns()
        {
            string[] elevationTypes = IVG_ViewCreationUtils.GetViewTypes(doc, ViewFamily.Elevation)
                                                               .Select(t => t.Name)
                                                               .ToArray();
            EV_ViewType_Drop.Items.Clear();
            EV_ViewType_Drop.Items.AddRange(elevationTypes);
            // The saved name is resolved against the document first. When that type no longer
            // exists, null is passed to SelectComboOrFirst.
            SelectComboOrFirst(EV_ViewType_Drop, IVG_ViewCreationUtils.FindViewTypeByName(doc, ViewFamily.Elevation, Properties.Settings.Default.EV_ViewType)?.Name);
            // ---------- Floor Plan (FP) ----------
            // Pull all ViewFamilyType names for Floor Plans
            string[] floorPlanTypes = IVG_ViewCreationUtils.GetViewTypes(doc, ViewFamily.FloorPlan)
                                                           .Select(t => t.Name)
                                                           .ToArray();

            FP_ViewType_Drop.Items.Clear();
            FP_ViewType_Drop.Items.AddRange(floorPlanTypes);
            SelectComboOrFirst(FP_ViewType_Drop, IVG_ViewCreationUtils.FindViewTypeByName(doc, ViewFamily.FloorPlan, Properties.Settings.Default.FP_ViewType)?.Name);
            // Pull all ceiling-plan ViewFamilyTypes
            string[] ceilingTypes = IVG_ViewCreationUtils.GetViewTypes(doc, ViewFamily.CeilingPlan)
                                                         .Select(t => t.Name)
                                                         .ToArray();
            CP_ViewType_Drop.Items.Clear();
            CP_ViewType_Drop.Items.AddRange(ceilingTypes);
            SelectComboOrFirst(CP_ViewType_Drop, IVG_ViewCreationUtils.FindViewTypeByName(doc, ViewFamily.CeilingPlan, Properties.Settings.Default.CP_ViewType)?.Name);
        }
        private void LoadRooms()
        {
            Rooms_list.Items.Clear();
            allRoomsItems.Clear();

            // Use the _doc field to collect rooms.
            FilteredElementCollector collector = new FilteredElementCollector(_doc)
                .OfCategory(BuiltInCategory.OST_Rooms)
                .WhereElementIsNotElementType();

            foreach (Room room in collector)
            {
                // Unplaced or unenclosed rooms report zero area and are left out.
                if (room.Area <= 0) continue;

                ListViewItem item = new ListViewItem(room.get_Parameter(BuiltInParameter.ROOM_NAME).AsString())
                {
                    Checked = false
                };
                item.SubItems.Add(room.get_Parameter(BuiltInParameter.ROOM_NUMBER).AsString());
                // The Room rides on the item so CollectSelectedRooms can read it back without
                // another lookup.
                item.Tag = room;

                allRoomsItems.Add(item);
                Rooms_list.Items.Add(item);
            }
        }
        private string GetParameterValueAsString(Element element, string paramName)
        {
            Parameter param = element.LookupParameter(paramName);
            if (param == null)
                return null;

            // Convert each storage type to its string form
            switch (param.StorageType)
            {
                case StorageType.String:
                    return param.AsString();

                // AsDouble returns Revit internal units (feet for lengths). It is formatted with
                // the invariant culture so the separator is always a dot.
                case StorageType.Double:
                    return param.AsDouble().ToString(System.Globalization.CultureInfo.InvariantCulture);

                case StorageType.Integer:
                    return param.AsInteger().ToString();

                // An id that resolves to no element falls back to the raw numeric id. For example,
                // an unset reference gives "-1".
                case StorageType.ElementId:
                    ElementId eId = param.AsElementId();
                    // Lookup the element in the doc
                    Element referencedElem = element.Document.GetElement(eId);
                    if (referencedElem == null)
                    {
                        // fallback to raw ID value
                        return eId.Value.ToString();
                    }
                    return referencedElem.Name;

                default:
                    return null;
            }
        }
        private void LoadData()
        {
            // LOAD TITLEBLOCKS
            FilteredElementCollector sheetCollector = new FilteredElementCollector(_doc)
                .OfCategory(BuiltInCategory.OST_TitleBlocks)
                .WhereElementIsElementType();
            var sheetSizes = new List<string>();
            foreach (FamilySymbol sheet in sheetCollector)
            {
                sheetSizes.Add(TitleBlockDisplayName(sheet));
            }
            sheetSizes.Sort();
            Sheet_titleblock.Items.AddRange(sheetSizes.ToArray());
            if (Sheet_titleblock.Items.Count > 0)
            {
                Sheet_titleblock.SelectedIndex = 0;
            }

            // LOAD LEGEND TYPES AND VIEW TEMPLATES
            FilteredElementCollector viewCollector = new FilteredElementCollector(_doc)
                .OfClass(typeof(View));

            // LOAD LEGEND VIEWS
            var legendNames = new List<string>();
            foreach (View v in viewCollector.Cast<View>())
            {
                if (v.ViewType == ViewType.Legend)
                {
                    legendNames.Add(v.Name);
                }
            }
            legendNames.Sort();
            Legend_View_Name.Items.AddRange(legendNames.ToArray());
            if (Legend_View_Name.Items.Count > 0)
            {
                Legend_View_Name.SelectedIndex = 0;
            }

            // LOAD VIEW TEMPLATES
            var allTemplateNames = new List<string>();
            foreach (View v in viewCollector.Cast<View>())
            {
                if (v.IsTemplate)
                {
                    allTemplateNames.Add(v.Name);
                }
            }
            allTemplateNames.Sort();
            // "(none)" is inserted after sorting so it stays first. Because of it, the count check
            // below always passes and every template combo starts on "(none)". The list holds
            // templates of every view family.
            allTemplateNames.Insert(0, "(none)");

            CT_1_View_Template.Items.AddRange(allTemplateNames.ToArray());
            CT_2_View_Template.Items.AddRange(allTemplateNames.ToArray());
            CT_3_View_Template.Items.AddRange(allTemplateNames.ToArray());
            CT_4_View_Template.Items.AddRange(allTemplateNames.ToArray());
            CT_5_View_Template.Items.AddRange(allTemplateNames.ToArray());
            CT_6_View_Template.Items.AddRange(allTemplateNames.ToArray());

            if (CT_1_View_Template.Items.Count > 0)
            {
                CT_1_View_Template.SelectedIndex = 0;
                CT_2_View_Template.SelectedIndex = 0;
                CT_3_View_Template.SelectedIndex = 0;
                CT_4_View_Template.SelectedIndex = 0;
                CT_5_View_Template.SelectedIndex = 0;
                CT_6_View_Template.SelectedIndex = 0;
            }

            // LOAD VIEW TYPES
            LoadViewTypes();

            // LOAD LEGEND LOCATIONS
            LoadLegendLocations();

            // LOAD PARAMETERS
            LoadRoomParameters();

            // LOAD SAVED SETTINGS
            PreloadSettings();
        }
        /// <summary>
        /// Loads the list of view types into the 6 dropdowns.
        /// </summary>
        private void LoadViewTypes()
        {
            // Items are appended without clearing, so a second call duplicates each name. These
            // strings are what CreateCreationType parses back with Enum.Parse.
            foreach (var val in Enum.GetValues(typeof(IVG_ViewType)))
            {
                CT_1_View_Type.Items.Add(val.ToString());
                CT_2_View_Type.Items.Add(val.ToString());
                CT_3_View_Type.Items.Add(val.ToString());
                CT_4_View_Type.Items.Add(val.ToString());
                CT_5_View_Type.Items.Add(val.ToString());
                CT_6_View_Type.Items.Add(val.ToString());
            }
        }
        private void LoadViewportTypes()
        {
            Viewport_type.Items.Clear();

            // Collect all ElementTypes whose FamilyName == "Viewport"
            var viewportTypes = new FilteredElementCollector(doc)
                .OfClass(typeof(ElementType))
                .Cast<ElementType>()
                .Where(q => q.FamilyName == "Viewport")
                .ToList();

            // The family name is matched exactly and case-sensitively. This list keeps collector
            // order; it is not sorted like the others.
            foreach (var vpType in viewportTypes)
            {
                Viewport_type.Items.Add(vpType.Name);
            }

            if (Viewport_type.Items.Count > 0)
            {
                Viewport_type.SelectedIndex = 0;
            }

        }
        private void LoadLegendLocations()
        {
            foreach (var val in Enum.GetValues(typeof(IVG_LegendLocation)))
            {
                // The boxed enum values themselves are added, so SelectedItem is an
                // IVG_LegendLocation, not a string.
                Legend_View_Location.Items.Add(val);
            }
            if (Legend_View_Location.Items.Count > 0)
            {
                Legend_View_Location.SelectedIndex = 0;
            }
        }
        private void LoadRoomParametersForFiltering()
        {
            Rooms_Filter_Param1.Items.Clear();
            Rooms_Filter_Param2.Items.Clear();

            // Collect rooms using _doc.
            Room sampleRoom = new FilteredElementCollector(_doc)
                .OfCategory(BuiltInCategory.OST_Rooms)
                .WhereElementIsNotElementType()
                .Cast<Room>()
                .FirstOrDefault();

            // With no rooms in the model, both combos stay empty and nothing is selected.
            if (sampleRoom != null)
            {
                List<string> paramNames = new List<string>();
                foreach (Parameter param in sampleRoom.Parameters)
                {
                    string pName = param.Definition.Name;
                    // Several parameters on one room can share a display name, and only the first
                    // is kept. The check is case-sensitive.
                    if (!paramNames.Contains(pName))
                    {
                        paramNames.Add(pName);
                    }
                }
                paramNames.Sort();

                Rooms_Filter_Param1.Items.AddRange(paramNames.ToArray());
                Rooms_Filter_Param2.Items.AddRange(paramNames.ToArray());

                // Try loading saved selections
                string savedParam1 = Properties.Settings.Default.Rooms_Filter_Param1;
                string savedParam2 = Properties.Settings.Default.Rooms_Filter_Param2;

                if (!string.IsNullOrEmpty(savedParam1) && Rooms_Filter_Param1.Items.Contains(savedParam1))
                {
                    Rooms_Filter_Param1.SelectedItem = savedParam1;
                }
                else if (Rooms_Filter_Param1.Items.Count > 0)
                {
                    // Without a usable saved value, "Name" is preferred, then the first entry. The
                    // second list prefers "Number" the same way.
                    Rooms_Filter_Param1.SelectedItem = Rooms_Filter_Param1.Items.Contains("Name") ? "Name" : Rooms_Filter_Param1.Items[0];
                }

                if (!string.IsNullOrEmpty(savedParam2) && Rooms_Filter_Param2.Items.Contains(savedParam2))
                {
                    Rooms_Filter_Param2.SelectedItem = savedParam2;
                }
                else if (Rooms_Filter_Param2.Items.Count > 0)
                {
                    Rooms_Filter_Param2.SelectedItem = Rooms_Filter_Param2.Items.Contains("Number") ? "Number" : Rooms_Filter_Param2.Items[0];
                }
            }
        }

        private void LoadRoomParameters()
        {
            Element sampleRoom = new FilteredElementCollector(_doc)
                .OfCategory(BuiltInCategory.OST_Rooms)
                .WhereElementIsNotElementType()
                .FirstOrDefault();

            if (sampleRoom != null)
            {
                List<string> paramNames = new List<string>();
                // Unlike the filter lists, names are not deduplicated and the combos are not
                // cleared first. Repeated names or repeated calls give repeated entries.
                foreach (Parameter param in sampleRoom.Parameters)
                {
                    paramNames.Add(param.Definition.Name);
                }
                paramNames.Sort();

                foreach (string name in paramNames)
                {
                    Sheet_Numbering_Combo_Parameter.Items.Add(name);
                    Sheet_Naming_Combo_Parameter.Items.Add(name);
                }
            }

            // Load saved sheet numbering parameter
            if (Sheet_Numbering_Combo_Parameter.Items.Count > 0)
            {
                // The saved name must match an entry exactly, case included. Otherwise the first
                // entry is selected.
                string savedNumbering = Properties.Settings.Default.Sheet_Numbering_Combo_Parameter;
                if (!string.IsNullOrEmpty(savedNumbering) && Sheet_Numbering_Combo_Parameter.Items.Contains(savedNumbering))
                {
                    Sheet_Numbering_Combo_Parameter.SelectedItem = savedNumbering;
                }
                else
                {
                    Sheet_Numbering_Combo_Parameter.SelectedIndex = 0; // Default to first item if no saved value
                }
            }

            // Load saved sheet naming parameter
            if (Sheet_Naming_Combo_Parameter.Items.Count > 0)
            {
                string savedNaming = Properties.Settings.Default.Sheet_Naming_Combo_Parameter;
                if (!string.IsNullOrEmpty(savedNaming) && Sheet_Naming_Combo_Parameter.Items.Contains(savedNaming))
                {
                    Sheet_Naming_Combo_Parameter.SelectedItem = savedNaming;
                }
                else
                {
                    Sheet_Naming_Combo_Parameter.SelectedIndex = 0; // Default to first item if no saved value
                }
            }
        }

        private IEnumerable<GraphicsStyle> GetAllDetailLineStyles(Document document)
        {
            // Built-in Lines category
            Category linesCat = document.Settings.Categories
                                        .get_Item(BuiltInCategory.OST_Lines);

            // Each subcategory is a line style (thin, medium, heavy, custom, etc.)
            foreach (Category subCat in linesCat.SubCategories)
            {
                GraphicsStyle gs = subCat.GetGraphicsStyle(GraphicsStyleType.Projection);

                // Only projection styles are yielded. Iteration is deferred, so this body runs
                // only when the result is enumerated.
                if (gs != null)
                {
                    yield return gs;
                }
            }
        }

        private GraphicsStyle GetLineStyleByName(Document document, string name)
        {
            // Blank names return null without scanning. Otherwise the first case-insensitive match
            // wins, or null if none matches.
            if (string.IsNullOrWhiteSpace(name))
                return null;

            // first exact / case-insensitive match
            return GetAllDetailLineStyles(document)
                   .FirstOrDefault(x =>
                       x.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
        }

        private string[] GetAllDetailLineStyleNames(Document doc)
        {
            if (doc == null) return Array.Empty<string>();

            // Preferred method: read Lines category subcategories.
            var names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            Category linesCat = doc.Settings.Categories.get_Item(BuiltInCategory.OST_Lines);
            if (linesCat != null)
            {
                foreach (Category sub in linesCat.SubCategories)
                {
                    // The set ignores case, so names that differ only in case collapse to the
                    // first spelling seen.
                    var gs = sub?.GetGraphicsStyle(GraphicsStyleType.Projection);
                    if (gs != null && !string.IsNullOrWhiteSpace(gs.Name))
                        names.Add(gs.Name);
                }
            }

            // Fallback: brute-force scan for GraphicsStyles parented to Lines
            // (catches any weird docs where subcategories aren't populated)
            if (names.Count == 0)
            {
                // This scan runs only when the subcategory pass found no names.
                var linesCatId = linesCat?.Id;
                foreach (var gs in new FilteredElementCollector(doc)
                                   .OfClass(typeof(GraphicsStyle))
                                   .Cast<GraphicsStyle>()
                                   .Where(gs => gs.GraphicsStyleCategory != null &&
                                                gs.GraphicsStyleCategory.Parent != null &&
                                                gs.GraphicsStyleCategory.Parent.Id == linesCatId))
                {
                    if (!string.IsNullOrWhiteSpace(gs.Name))
                        names.Add(gs.Name);
                }
            }

            return names.OrderBy(n => n).ToArray();
        }
        private void PopulateLineStyleCombo(ComboBox combo, List<string> names, string savedName)
        {
            // BeginUpdate stops redraws while the list is rebuilt. EndUpdate must still run for
            // the combo to repaint.
            combo.BeginUpdate();
            combo.Items.Clear();

            // “<None>” is always the first entry
            combo.Items.Add(new LineStyleItem { Name = "<None>" });

            foreach (string name in names)
                combo.Items.Add(new LineStyleItem { Name = name });

            //pick saved value if present
            var toSelect = combo.Items.OfType<LineStyleItem>()
                                 .FirstOrDefault(i => string.Equals(
                                                        i.Name, savedName,
                                                        StringComparison.OrdinalIgnoreCase));

            // A null or unknown savedName falls back to the "<None>" placeholder. A real style
            // named "<None>" would match the placeholder first.
            combo.SelectedItem = toSelect ?? combo.Items[0]; // default <None>
            combo.EndUpdate();
        }

        /// <summary>
        /// The placeholder yields the string "&lt;None&gt;", not null. Null comes back only when
        /// nothing is selected or the item is not a LineStyleItem.
        /// </summary>
        private static string GetSelectedLineStyleName(ComboBox combo)
            => (combo.SelectedItem as LineStyleItem)?.Name;

        private void LoadEvMaskingUi()
        {
            // checkbox state
            EV_Masking_Bool.Checked = Properties.Settings.Default.EV_Masking;

            // combo-box contents + current selection
            LoadLineStyleDropdowns();
        }
        private void LoadFilledRegionTypes()
        {
            // grab all FilledRegionType elements, sort by name
            var regionTypes = new FilteredElementCollector(_doc)
                                .OfClass(typeof(FilledRegionType))
                                .Cast<FilledRegionType>()
                                .OrderBy(t => t.Name)
                                .ToList();

            FilledRegionType_Drop.Items.Clear();
            FilledRegionType_Drop.Items.AddRange(
                regionTypes.Select(r => r.Name).ToArray()
            );

            // keep previously–saved selection if it still exists
            string savedType = Properties.Settings.Default.FilledRegionTypeName;
            // Items.Contains compares strings exactly, so a saved name differing only in case is
            // ignored and the first sorted type is chosen. With no filled region types, nothing is
            // selected.
            if (!string.IsNullOrWhiteSpace(savedType) &&
                FilledRegionType_Drop.Items.Contains(savedType))
            {
                FilledRegionType_Drop.SelectedItem = savedType;
            }
            else if (FilledRegionType_Drop.Items.Count > 0)
            {
                FilledRegionType_Drop.SelectedIndex = 0;   // default first entry
            }
        }
    }
}
