/*
 * Checks that the help command, when its installed help file is absent, writes one line to the
 * console and returns Cancelled. The file is moved aside and the console redirected for the call,
 * and both are put back in finally even if the assertion throws.
 */
using System;
using System.IO;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Interior_View_Generator;
using Xunit;

public class CommandTests
{
    [Fact]
    public void HelpWithoutItsInstalledFileSaysSoAndIsCancelled()
    {
        string help = RoomDocsHelp.HelpPath, aside = help + ".aside";
        var output = new StringWriter();
        TextWriter console = Console.Out;
        // The runner may shadow-copy the add-in to a folder without its help.
        bool installed = File.Exists(help);
        // Moved only when present, so finally restores only a file it actually moved.
        if (installed) File.Move(help, aside);
        try
        {
            Console.SetOut(output);
            string message = "";
            // commandData is null, so the missing-file path must return before it uses it.
            Assert.Equal(Result.Cancelled, new RoomDocsHelp().Execute(null, ref message, new ElementSet()));
        }
        finally
        {
            Console.SetOut(console);
            if (installed) File.Move(aside, help);
        }
        // Checked after the console is restored; the whole captured output must be this one line.
        Assert.Equal("RoomDocs help: The installed help file is missing. Repair or reinstall RoomDocs." + Environment.NewLine, output.ToString());
    }
}
