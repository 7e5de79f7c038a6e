/*
 * Revit external command that opens Help/index.html from the loaded assembly's folder with the
 * shell's default handler. A missing file gives a dialog and Cancelled; a shell failure goes back
 * to Revit through message with Failed, and ReadOnly mode suits a command that changes nothing.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Interior_View_Generator;

/// <summary>Opens the installed help from the add-in directory.</summary>
[Transaction(TransactionMode.ReadOnly)]
public class RoomDocsHelp : IExternalCommand
{
    public static string HelpPath
    {
        get { return Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Help", "index.html"); }
    }

    public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
    {
        if (!File.Exists(HelpPath))
        {
            TaskDialog.Show("RoomDocs help", "The installed help file is missing. Repair or reinstall RoomDocs.");
            return Result.Cancelled;
        }
        try
        {
            Process.Start(new ProcessStartInfo(HelpPath) { UseShellExecute = true });
            return Result.Succeeded;
        }
        catch (Exception ex)
        {
            message = "Unable to open RoomDocs help: " + ex.Message;
            return Result.Failed;
        }
    }
}
