/*
 * Records the state of named WinForms input controls as a preset of name, kind and text-value
 * entries, and saves and loads presets as XML. Apply first validates every entry against the live
 * controls and throws before changing anything if one fails. It then resets defaults for settings
 * the preset omits and writes the values. Finally it fills per-row dimension settings from the
 * shared ones and applies adjustments for older format versions. The returned list holds choices
 * that no longer match any combo item.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

namespace Interior_View_Generator;

public static class RoomDocsPresets
{
    /// <summary>
    /// Walks depth-first, yielding each parent before its children.
    /// </summary>
    public static IEnumerable<Control> Descendants(Control root)
    {
        foreach (Control child in root.Controls)
        {
            yield return child;
            foreach (var c in Descendants(child)) yield return c;
        }
    }

    public static RoomDocsPreset Capture(params Control[] roots)
    {
        var preset = new RoomDocsPreset();
        foreach (var c in roots.SelectMany(Descendants))
        {
            // Unnamed controls and the four Room3D controls are never captured.
            if (string.IsNullOrEmpty(c.Name) || new[] { "Room3DEnabled", "Room3DTemplate", "Room3DNamePrefix", "Room3DNewRow" }.Contains(c.Name)) continue;
            string? kind = null, value = null;
            // Other control types, such as labels and panels, produce no entry; a combo with no
            // selection stores an empty string.
            if (c is ComboBox combo) { kind = "choice"; value = combo.SelectedItem?.ToString() ?? ""; }
            else if (c is CheckBox check) { kind = "check"; value = check.Checked.ToString(); }
            else if (c is RadioButton radio) { kind = "radio"; value = radio.Checked.ToString(); }
            else if (c is NumericUpDown number) { kind = "number"; value = number.Value.ToString(System.Globalization.CultureInfo.InvariantCulture); }
            else if (c is TextBox text) { kind = "text"; value = text.Text; }
            if (kind != null) preset.Values.Add(new RoomDocsPresetValue { Name = c.Name, Kind = kind, Value = value });
        }
        return preset;
    }

    public static void Save(string path, RoomDocsPreset preset)
    {
        // Serializing into a temporary file first means the target is only overwritten after
        // serialization succeeds; the finally block removes the temporary file in both cases.
        string temp = path + "." + Guid.NewGuid().ToString("N") + ".tmp";
        try { using (var writer = new StreamWriter(temp)) new XmlSerializer(typeof(RoomDocsPreset)).Serialize(writer, preset); File.Copy(temp, path, true); }
        finally { if (File.Exists(temp)) File.Delete(temp); }
    }

    public static RoomDocsPreset Load(string path)
    {
        // DTDs are rejected, external resources are never resolved, and the input is capped at
        // 1,048,576 characters.
        var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null, MaxCharactersInDocument = 1024 * 1024 };
        using var reader = XmlReader.Create(path, settings);
        var preset = (RoomDocsPreset?)new XmlSerializer(typeof(RoomDocsPreset)).Deserialize(reader);
        Validate(preset);
        return preset!;
    }

    private static void Validate(RoomDocsPreset? preset)
    {
        // Only format versions 1, 2 and 3 are accepted.
        if (preset == null || (preset.FormatVersion != 1 && preset.FormatVersion != 2 && preset.FormatVersion != 3) || preset.Values == null)
            throw new InvalidDataException("This preset format is not supported.");
        var names = new HashSet<string>();
        foreach (var item in preset.Values)
        {
            // Names must be non-empty and unique under ordinal, case-sensitive comparison.
            if (item == null || string.IsNullOrEmpty(item.Name) || !names.Add(item.Name))
                throw new InvalidDataException("Preset contains missing or duplicate setting names.");
            if ((item.Kind == "check" || item.Kind == "radio") && !bool.TryParse(item.Value, out _)) throw new InvalidDataException("Invalid preset switch: " + item.Name);
            if (item.Kind == "number" && !decimal.TryParse(item.Value, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out _)) throw new InvalidDataException("Invalid preset number: " + item.Name);
            // A null or unrecognized kind fails here, after the value checks for the known kinds.
            if (!new[] { "choice", "check", "radio", "number", "text" }.Contains(item.Kind)) throw new InvalidDataException("Unknown preset setting type: " + item.Name);
        }
    }

    public static List<string> Apply(RoomDocsPreset preset, params Control[] roots)
    {
        Validate(preset);
        // Duplicate control names across the roots make ToDictionary throw an ArgumentException.
        var controls = roots.SelectMany(Descendants).Where(c => !string.IsNullOrEmpty(c.Name)).ToDictionary(c => c.Name);
        // This pass only checks entries, so a preset that names an unknown control, has a
        // mismatched kind or a number out of range leaves the form untouched.
        foreach (var entry in preset.Values)
        {
            if (!controls.TryGetValue(entry.Name, out var control)) throw new InvalidDataException("Unknown preset setting: " + entry.Name);
            bool compatible = (control is ComboBox && entry.Kind == "choice") || (control is CheckBox && entry.Kind == "check") || (control is RadioButton && entry.Kind == "radio") || (control is NumericUpDown && entry.Kind == "number") || (control is TextBox && entry.Kind == "text");
            if (!compatible) throw new InvalidDataException("Preset setting type does not match: " + entry.Name);
            if (control is NumericUpDown numeric && entry.Kind == "number")
            {
                decimal number = decimal.Parse(entry.Value!, System.Globalization.CultureInfo.InvariantCulture);
                if (number < numeric.Minimum || number > numeric.Maximum) throw new InvalidDataException("Preset value is outside the allowed range: " + entry.Name);
            }
        }
        var warnings = new List<string>();
        // Settings missing from the preset get fixed defaults before the stored values are
        // written: view name prefixes are cleared, the Dimensions_CT_ boxes are checked, the
        // dimension and tag switches are unchecked, and room packing gets its first item.
        foreach (var pair in controls.Where(c => c.Key.StartsWith("CT_") && c.Key.EndsWith("_ViewNamePrefix")))
            if (!preset.Values.Any(e => e.Name == pair.Key)) pair.Value.Text = "";
        foreach (var pair in controls.Where(c => c.Key.StartsWith("Dimensions_CT_")))
            if (!preset.Values.Any(e => e.Name == pair.Key)) ((CheckBox)pair.Value).Checked = true;
        if (controls.TryGetValue("Dimensions_Enabled", out var dimensionsEnabled) && !preset.Values.Any(e => e.Name == "Dimensions_Enabled")) ((CheckBox)dimensionsEnabled).Checked = false;
        if (controls.TryGetValue("Tags_Enabled", out var tagsEnabled) && !preset.Values.Any(e => e.Name == "Tags_Enabled")) ((CheckBox)tagsEnabled).Checked = false;
        if (controls.TryGetValue("Sheet_RoomPacking", out var packing) && !preset.Values.Any(e => e.Name == "Sheet_RoomPacking")) ((ComboBox)packing).SelectedIndex = 0;
        // Radio entries whose value is exactly "True" are written after all other entries; OrderBy
        // is stable, so everything else keeps its file order.
        foreach (var entry in preset.Values.OrderBy(e => e.Kind == "radio" && e.Value == "True" ? 1 : 0))
        {
            if (!controls.TryGetValue(entry.Name, out var control)) throw new InvalidDataException("Unknown preset setting: " + entry.Name);
            if (control is ComboBox combo && entry.Kind == "choice")
            {
                // An exact text match wins; for Dimensions_ position combos, a stored "Top" can
                // also match an item "Top (inside)".
                var item = combo.Items.Cast<object>().FirstOrDefault(x => x.ToString() == entry.Value) ??
                           (combo.Name.StartsWith("Dimensions_") && combo.Name.EndsWith("Position") ? combo.Items.Cast<object>().FirstOrDefault(x => x.ToString() == entry.Value + " (inside)") : null);
                combo.SelectedItem = item;
                if (item == null) combo.SelectedIndex = -1;
                // An unmatched choice clears the selection, and a warning is added only if the
                // stored value was not empty.
                if (item == null && !string.IsNullOrEmpty(entry.Value)) warnings.Add(entry.Name + ": " + entry.Value);
            }
            else if (control is CheckBox check && entry.Kind == "check") check.Checked = bool.Parse(entry.Value!);
            else if (control is RadioButton radio && entry.Kind == "radio") radio.Checked = bool.Parse(entry.Value!);
            else if (control is NumericUpDown number && entry.Kind == "number") number.Value = decimal.Parse(entry.Value!, System.Globalization.CultureInfo.InvariantCulture);
            else if (control is TextBox text && entry.Kind == "text") text.Text = entry.Value ?? "";
            else throw new InvalidDataException("Preset setting type does not match: " + entry.Name);
        }
        // For rows 1 to 6, any row property absent from the preset copies the current value of the
        // shared Dimensions_<property> control, which was already set above; for example, a
        // missing Dimensions_Row2_Inset takes the value of Dimensions_Inset.
        for (int row = 1; row <= 6; row++)
            foreach (string property in new[] { "Horizontal", "Vertical", "Type", "HorizontalPosition", "VerticalPosition", "Inset" })
            {
                string target = "Dimensions_Row" + row + "_" + property;
                if (!preset.Values.Any(e => e.Name == target) && controls.TryGetValue(target, out var destination) && controls.TryGetValue("Dimensions_" + property, out var source))
                {
                    if (destination is ComboBox destinationCombo && source is ComboBox sourceCombo) destinationCombo.SelectedIndex = sourceCombo.SelectedIndex;
                    else if (destination is CheckBox destinationCheck && source is CheckBox sourceCheck) destinationCheck.Checked = sourceCheck.Checked;
                    else if (destination is NumericUpDown destinationNumber && source is NumericUpDown sourceNumber) destinationNumber.Value = sourceNumber.Value;
                    // A warning is added when the copied selection is empty while the preset held
                    // a non-empty value for the shared combo.
                    if (destination is ComboBox combo && combo.SelectedIndex < 0 && preset.Values.Any(e => e.Name == source.Name && !string.IsNullOrEmpty(e.Value)))
                        warnings.Add(target + ": " + preset.Values.First(e => e.Name == source.Name).Value);
                }
            }
        // For presets older than version 3, a position whose selected view type starts with
        // "Elevation_" has its Dimensions_CT_ box unchecked; no selection converts to an empty
        // string, which does not match.
        if (preset.FormatVersion < 3)
            for (int position = 1; position <= 6; position++)
                if (controls.TryGetValue("CT_" + position + "_View_Type", out var viewType) && Convert.ToString(((ComboBox)viewType).SelectedItem)!.StartsWith("Elevation_")
                    && controls.TryGetValue("Dimensions_CT_" + position, out var dimensions)) ((CheckBox)dimensions).Checked = false;
        // Each warning reads "setting name: stored value".
        return warnings;
    }

}
