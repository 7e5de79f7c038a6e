/*
 * Test helpers that open the sample model, or a copy with extra attributes on its Model element,
 * and look up rooms and elements by number or name. Configure fills Settings.Default and the
 * IVG_Parameters statics with fixed values, including a title block looked up in the given
 * document. Call it after opening that document. It writes shared static state, so each call
 * overwrites whatever an earlier test left there.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Interior_View_Generator;
using Settings = Interior_View_Generator.Properties.Settings;

// The sample project and the inputs the window's CommitInputs would leave for a run.
internal static class Sample
{
    /// <summary>
    /// The path is resolved from the test binaries' folder, not the working directory.
    /// </summary>
    internal static string ModelPath(string name) => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "models", name);

    /// <summary>
    /// Each call creates a new Application before opening the file.
    /// </summary>
    internal static Document Open(string name = "sample.xml") => new Application().OpenDocumentFile(ModelPath(name));

    /// <summary>The sample with extra attributes on its root, e.g. family="true".</summary>
    internal static Document OpenVariant(string attributes)
    {
        // A GUID in "N" format (32 hex digits) keeps parallel variants apart. The copy is never
        // deleted.
        string path = Path.Combine(Path.GetTempPath(), "roomdocs-" + Guid.NewGuid().ToString("N") + ".xml");
        // Every occurrence of "<Model " gets the attributes. For example, family="true" turns
        // "<Model x" into "<Model family="true" x". The attributes must be well-formed XML.
        File.WriteAllText(path, File.ReadAllText(ModelPath("sample.xml")).Replace("<Model ", "<Model " + attributes + " "));
        return new Application().OpenDocumentFile(path);
    }

    /// <summary>Reads JSON with the framework's own reader, as XML elements named after the keys.</summary>
    internal static System.Xml.Linq.XElement Json(string json)
    {
        // Quotas are set to Max so large JSON is not cut off by reader limits.
        using (var reader = System.Runtime.Serialization.Json.JsonReaderWriterFactory.CreateJsonReader(System.Text.Encoding.UTF8.GetBytes(json), System.Xml.XmlDictionaryReaderQuotas.Max))
            return System.Xml.Linq.XElement.Load(reader);
    }

    /// <summary>
    /// Single throws when no room has the number, or when several do.
    /// </summary>
    internal static Room Room(Document doc, string number) => new FilteredElementCollector(doc).OfCategory(BuiltInCategory.OST_Rooms).Cast<Room>().Single(r => r.Number == number);

    /// <summary>
    /// First throws when no element has the name; with duplicate names it returns the first one
    /// found.
    /// </summary>
    internal static T Find<T>(Document doc, string name) where T : Element => new FilteredElementCollector(doc).OfClass(typeof(T)).Cast<T>().First(e => e.Name == name);

    internal static IVG_CREATION_TYPE Row(IVG_ViewType type, View template = null, string suffix = "", bool newLine = true)
        => new IVG_CREATION_TYPE(type, template, newLine, "Number", suffix) { ViewNamePrefix = "" };

    /// <summary>Binds the rows and rooms with the window's defaults: an A1 sheet, no margins, 1" gaps.</summary>
    internal static void Configure(Document doc, IEnumerable<Room> rooms, params IVG_CREATION_TYPE[] rows)
    {
        Settings s = Settings.Default;
        s.Viewport_type = "Title w Line";
        s.FP_Masking = s.CP_Masking = s.EV_Masking = false;
        s.FP_Offset = s.CP_Offset = s.EV_Offset = "0";
        s.FP_ViewType = s.CP_ViewType = s.EV_ViewType = s.FilledRegionTypeName = "";
        s.Sheet_Numbering_Radio_Number = s.Sheet_Naming_Radio_Number = true;
        s.Sheet_Numbering_Prefix = "A-"; s.Sheet_Numbering_Padding = "000"; s.Sheet_Numbering_StartNr = "1"; s.Sheet_Numbering_Suffix = "";
        s.Sheet_Naming_Prefix = "Interior "; s.Sheet_Naming_StartNr = "1"; s.Sheet_Naming_Suffix = "";
        s.Sheet_Use = s.Sheet_Category = "";

        // Throws if the document has no FamilySymbol named A1.
        IVG_Parameters.TitleBlock_Family = Find<FamilySymbol>(doc, "A1");
        IVG_Parameters.LegendView = false;
        IVG_Parameters.LegendName = null;
        IVG_Parameters.Legend_Location = IVG_LegendLocation.Top_Right;
        IVG_Parameters.LegendViewElement = null;
        IVG_Parameters.Views_Min_Elevation_Width = 1;
        // Lengths are in feet, so 1/12 is the 1" gap.
        IVG_Parameters.Spacing_Horizontal = IVG_Parameters.Spacing_Vertical = 1 / 12.0;
        IVG_Parameters.Offset_Top = IVG_Parameters.Offset_Bottom = IVG_Parameters.Offset_Left = IVG_Parameters.Offset_Right = 0;
        IVG_Parameters.Paper_Offset_Top = IVG_Parameters.Paper_Offset_Bottom = IVG_Parameters.Paper_Offset_Left = IVG_Parameters.Paper_Offset_Right = 0;
        IVG_Parameters.Rotate_Plans_No = true;
        IVG_Parameters.SeparateRoomSheets = false;
        IVG_Parameters.Tagging = null;
        IVG_Parameters.Dimensions = null;
        IVG_Parameters.Room3D = new Room3DOptions();
        // Both lists are copied, so later changes to the arguments do not reach the parameters.
        IVG_Parameters.Creation_Types = rows.ToList();
        IVG_Parameters.Selected_Rooms = rooms.ToList();
    }

    internal static List<T> All<T>(Document doc) where T : Element => new FilteredElementCollector(doc).OfClass(typeof(T)).Cast<T>().ToList();
}
