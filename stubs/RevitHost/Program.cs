// Stand-in for Revit itself (the host program): it does Revit's part and no more. It opens a model
// file of the Revit stand-in as the active document, reads an add-in's .addin manifest, loads the
// add-in from the path the manifest gives and runs one of its commands, or calls RoomDocsApi by
// reflection as that API's HowToCall text says. It prints the result and what the project holds.
//
//   RevitHost <model.xml> <manifest.addin> <command name or class>
//   RevitHost <model.xml> <manifest.addin> Capabilities | InspectRooms | Generate <request.json>
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.UI;
using Application = Autodesk.Revit.ApplicationServices.Application;

internal static class Program
{
    private static int Main(string[] args)
    {
        if (args.Length < 3 || (args[2] == "Generate" && args.Length < 4))
        {
            Console.Error.WriteLine("usage: RevitHost <model.xml> <manifest.addin> <command> | Capabilities | InspectRooms | Generate <request.json>");
            return 2;
        }
        var ui = new UIApplication(new Application());
        Document doc = ui.OpenAndActivateDocument(Path.GetFullPath(args[0])).Document;
        string manifest = Path.GetFullPath(args[1]);
        var addIns = XDocument.Load(manifest).Root.Elements("AddIn").ToList();
        // Revit resolves the assembly path relative to the manifest.
        foreach (string file in addIns.Select(a => (string)a.Element("Assembly")).Distinct())
            Assembly.LoadFrom(Path.Combine(Path.GetDirectoryName(manifest), file));

        if (args[2] == "Capabilities" || args[2] == "InspectRooms" || args[2] == "Generate")
        {
            Type api = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType("Interior_View_Generator.RoomDocsApi", false)).First(t => t != null);
            object[] arguments = args[2] == "Capabilities" ? null : args[2] == "InspectRooms" ? new object[] { doc } : new object[] { doc, File.ReadAllText(args[3]) };
            Console.WriteLine((string)api.GetMethod(args[2]).Invoke(null, arguments));
            if (args[2] == "Generate") PrintProject(doc);
            return 0;
        }

        XElement addIn = addIns.FirstOrDefault(a => (string)a.Element("Name") == args[2] || (string)a.Element("FullClassName") == args[2]);
        if (addIn == null)
        {
            Console.Error.WriteLine("The manifest names no command " + args[2] + ".");
            return 2;
        }
        Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType((string)addIn.Element("FullClassName"), false)).First(t => t != null);
        string message = "";
        Result result;
        try
        {
            var command = (IExternalCommand)Activator.CreateInstance(type);
            result = command.Execute(new ExternalCommandData(ui), ref message, new ElementSet());
        }
        catch (Exception ex)
        {
            // Revit reports a command's exception as a failure.
            result = Result.Failed;
            message = ex.Message;
        }
        Console.WriteLine((string)addIn.Element("Name") + ": " + result + (string.IsNullOrEmpty(message) ? "" : " - " + message));
        PrintProject(doc);
        return result == Result.Failed ? 1 : 0;
    }

    private static void PrintProject(Document doc)
    {
        var all = new FilteredElementCollector(doc).ToElements();
        string ViewName(ElementId id) => doc.GetElement(id)?.Name ?? "?";
        Console.WriteLine("Sheets:");
        foreach (ViewSheet sheet in all.OfType<ViewSheet>())
        {
            Console.WriteLine("  " + sheet.SheetNumber + "  " + sheet.Name);
            foreach (Viewport viewport in all.OfType<Viewport>().Where(v => v.SheetId == sheet.Id))
                Console.WriteLine(string.Format("    {0} at ({1:0.000}, {2:0.000})", ViewName(viewport.ViewId), viewport.GetBoxCenter().X, viewport.GetBoxCenter().Y));
        }
        Console.WriteLine("Views:");
        foreach (View view in all.OfType<View>().Where(v => !v.IsTemplate && !(v is ViewSheet)))
            Console.WriteLine("  " + view.ViewType + "  " + view.Name + "  1:" + view.Scale);
        Console.WriteLine("Tags:");
        foreach (var group in all.Where(e => e is IndependentTag || e is RoomTag).GroupBy(e => e.OwnerViewId))
            Console.WriteLine("  " + ViewName(group.Key) + ": " + group.Count());
        Console.WriteLine("Dimensions:");
        foreach (Dimension dimension in all.OfType<Dimension>())
            Console.WriteLine(string.Format("  {0}: {1:0.###} ft", ViewName(dimension.OwnerViewId), dimension.Value));
        Console.WriteLine("Filled regions:");
        foreach (var group in all.OfType<FilledRegion>().GroupBy(e => e.OwnerViewId))
            Console.WriteLine("  " + ViewName(group.Key) + ": " + group.Count());
    }
}
