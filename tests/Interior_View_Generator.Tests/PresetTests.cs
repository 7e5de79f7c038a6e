/*
 * Builds a small control tree shaped like the window and tests RoomDocsPresets end to end. The
 * tree holds a combo, check boxes, a text box, and two radios plus a bounded number inside a
 * nested panel. One test captures the tree, saves and reloads it, then applies it to controls that
 * were reset. The other tests hand-write preset XML through Preset and Value to check what Load
 * rejects, or build RoomDocsPreset objects directly to check Apply's errors and warnings. xUnit
 * makes a new instance for each test, so every test starts from the tree the constructor builds.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Interior_View_Generator;
using Xunit;

// Save preset / Load preset of the window, on named controls like the window's.
public class PresetTests
{
    /// <summary>
    /// The Name strings are what preset entries refer to, as the expected warnings and error
    /// messages show, so they must match the entries the tests write.
    /// </summary>
    private readonly ComboBox type = new ComboBox { Name = "CT_1_View_Type" };
    private readonly CheckBox use = new CheckBox { Name = "CT_1" };
    private readonly RadioButton byNumber = new RadioButton { Name = "Sheet_Naming_Radio_Number" };
    private readonly RadioButton byParameter = new RadioButton { Name = "Sheet_Naming_Radio_Parameter" };
    /// <summary>
    /// The 1 to 500 range is what makes the entry "501" fail with the out-of-range error.
    /// </summary>
    private readonly NumericUpDown scale = new NumericUpDown { Name = "Room3DScale", Minimum = 1, Maximum = 500 };
    private readonly TextBox prefix = new TextBox { Name = "Sheet_Naming_Prefix" };
    /// <summary>
    /// The round-trip test expects Capture to leave this name out, and Apply to leave the control
    /// untouched.
    /// </summary>
    private readonly CheckBox room3DEnabled = new CheckBox { Name = "Room3DEnabled" };
    private readonly Panel root = new Panel { Name = "root" };

    public PresetTests()
    {
        // Only these items can be selected by name, so "Section" is absent on purpose and produces
        // a warning.
        type.Items.AddRange(new object[] { "Floor_Plan", "Ceiling_Plan", "Elevation_by_marker" });
        var nested = new Panel { Name = "nested" };
        // Nesting makes Capture and Apply reach below direct children. The two radios share a
        // parent, so checking one unchecks the other.
        nested.Controls.AddRange(new Control[] { byNumber, byParameter, scale });
        root.Controls.AddRange(new Control[] { type, use, prefix, room3DEnabled, nested });
    }

    private static string Write(string xml)
    {
        // GetTempFileName creates the file, and the tests never delete it.
        string path = Path.GetTempFileName();
        File.WriteAllText(path, xml);
        return path;
    }

    private static string Preset(int version, params string[] values)
    {
        return "<?xml version=\"1.0\"?><RoomDocsPreset><FormatVersion>" + version + "</FormatVersion><Values>"
            + string.Concat(values.Select(v => "<RoomDocsPresetValue>" + v + "</RoomDocsPresetValue>")) + "</Values></RoomDocsPreset>";
    }

    /// <summary>
    /// Parts are concatenated without escaping, so test inputs must not contain XML special
    /// characters.
    /// </summary>
    private static string Value(string name, string kind, string value) { return "<Name>" + name + "</Name><Kind>" + kind + "</Kind><Value>" + value + "</Value>"; }

    [Fact]
    public void CaptureSaveLoadApplyRoundTripsEveryKindAndSkipsRoom3DNames()
    {
        // Every control is moved away from its default so the captured values are distinguishable.
        type.SelectedItem = "Elevation_by_marker"; use.Checked = true; byParameter.Checked = true; scale.Value = 75; prefix.Text = "A-"; room3DEnabled.Checked = true;
        string path = Path.GetTempFileName();
        RoomDocsPresets.Save(path, RoomDocsPresets.Capture(root));
        var loaded = RoomDocsPresets.Load(path);

        Assert.Equal(3, loaded.FormatVersion);
        Assert.DoesNotContain(loaded.Values, v => v.Name == "Room3DEnabled");
        // The order follows the tree: root children first (type, use, prefix, with Room3DEnabled
        // skipped), then the nested panel's byNumber, byParameter and scale.
        Assert.Equal("choice check text radio radio number", string.Join(" ", loaded.Values.Select(v => v.Kind)));

        // The controls get different values before Apply, so the later asserts prove that the
        // values came from the preset.
        type.SelectedIndex = 0; use.Checked = false; byNumber.Checked = true; scale.Value = 1; prefix.Text = ""; room3DEnabled.Checked = false;
        Assert.Empty(RoomDocsPresets.Apply(loaded, root));
        Assert.Equal("Elevation_by_marker", type.SelectedItem);
        Assert.True(use.Checked);
        Assert.True(byParameter.Checked);
        Assert.False(byNumber.Checked);
        Assert.Equal(75, scale.Value);
        Assert.Equal("A-", prefix.Text);
        Assert.False(room3DEnabled.Checked);
    }

    /// <summary>
    /// Each row breaks one rule: version 4 instead of the 3 that Capture writes, an empty name,
    /// "yes" for a check, "ten" for a number, and an unknown kind.
    /// </summary>
    [Theory]
    [InlineData(4, "CT_1", "check", "True")]
    [InlineData(3, "", "check", "True")]
    [InlineData(3, "CT_1", "check", "yes")]
    [InlineData(3, "Room3DScale", "number", "ten")]
    [InlineData(3, "CT_1", "colour", "red")]
    public void LoadRefusesAMalformedPreset(int version, string name, string kind, string value)
    {
        Assert.Throws<InvalidDataException>(() => RoomDocsPresets.Load(Write(Preset(version, Value(name, kind, value)))));
    }

    [Fact]
    public void LoadRefusesADuplicateName()
    {
        // Each entry is valid alone; only the repeated name is refused.
        string path = Write(Preset(3, Value("CT_1", "check", "True"), Value("CT_1", "check", "False")));
        Assert.Throws<InvalidDataException>(() => RoomDocsPresets.Load(path));
    }

    /// <summary>
    /// The rows cover a name missing from the tree, a radio given as a check, and 501 above the
    /// Maximum of 500.
    /// </summary>
    [Theory]
    [InlineData("Unknown_Setting", "text", "x", "Unknown preset setting: Unknown_Setting")]
    [InlineData("Sheet_Naming_Radio_Number", "check", "True", "Preset setting type does not match: Sheet_Naming_Radio_Number")]
    [InlineData("Room3DScale", "number", "501", "Preset value is outside the allowed range: Room3DScale")]
    public void ApplyRefusesABadEntryAndChangesNoControl(string name, string kind, string value, string message)
    {
        // The first two preset entries are valid and would change these controls, so unchanged
        // values show Apply checks every entry before changing any control.
        prefix.Text = "kept"; use.Checked = false;
        var preset = new RoomDocsPreset();
        preset.Values.Add(new RoomDocsPresetValue { Name = "Sheet_Naming_Prefix", Kind = "text", Value = "changed" });
        preset.Values.Add(new RoomDocsPresetValue { Name = "CT_1", Kind = "check", Value = "True" });
        preset.Values.Add(new RoomDocsPresetValue { Name = name, Kind = kind, Value = value });

        var error = Assert.Throws<InvalidDataException>(() => RoomDocsPresets.Apply(preset, root));
        Assert.Equal(message, error.Message);
        Assert.Equal("kept", prefix.Text);
        Assert.False(use.Checked);
    }

    [Fact]
    public void AMissingChoiceIsReportedAndACheckedRadioWinsWhateverTheOrder()
    {
        // Starting at index 0 makes the expected -1 show that Apply cleared the selection.
        type.SelectedIndex = 0;
        var preset = new RoomDocsPreset();
        preset.Values.Add(new RoomDocsPresetValue { Name = "CT_1_View_Type", Kind = "choice", Value = "Section" });
        preset.Values.Add(new RoomDocsPresetValue { Name = "Sheet_Naming_Radio_Parameter", Kind = "radio", Value = "True" });
        // The False radio comes after the True one, yet the Parameter radio must still end up
        // checked.
        preset.Values.Add(new RoomDocsPresetValue { Name = "Sheet_Naming_Radio_Number", Kind = "radio", Value = "False" });

        List<string> warnings = RoomDocsPresets.Apply(preset, root);

        Assert.Equal(new[] { "CT_1_View_Type: Section" }, warnings);
        Assert.Equal(-1, type.SelectedIndex);
        Assert.True(byParameter.Checked);
        Assert.False(byNumber.Checked);
    }
}
