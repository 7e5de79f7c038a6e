using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using WinForm = System.Windows.Forms;

namespace Interior_View_Generator;

public sealed class RoomDocsTagResult
{
    public int Created { get; set; }
    public int AlreadyTagged { get; set; }
    public int SkippedEdgeOn { get; set; }
    public List<string> Review { get; } = new();

    /// <summary>
    /// Lists only the first 12 review items, so 15 items add "And 3 further review items." The
    /// edge-on clause appears only when its count is nonzero.
    /// </summary>
    public string Summary =>
        $"Created {Created} tags; {AlreadyTagged} already tagged elements retained"
        + (SkippedEdgeOn > 0 ? $"; {SkippedEdgeOn} edge-on doors/windows skipped in elevations" : "")
        + ".\nReview tag positions and leaders before issuing drawings."
        + (Review.Count == 0 ? "" : "\n\n" + string.Join("\n", Review.Take(12)) + (Review.Count > 12 ? $"\nAnd {Review.Count - 12} further review items." : ""));
}

/// <summary>
/// Opens the RoomDocs window on the active project. When it closes with OK the rooms are
/// documented and a summary of what was created is shown; Cancel changes nothing.
/// </summary>
[Transaction(TransactionMode.Manual)]
public class RoomDocsCommand : IExternalCommand
{
    public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
    {
        Document doc = commandData.Application.ActiveUIDocument.Document;
        try
        {
            using (var form = new Interior_View_Generator_Form(doc, commandData.Application.Application))
            {
                if (form.ShowDialog() != WinForm.DialogResult.OK) return Result.Cancelled;
            }
            // A failed run has already rolled its transaction back, so the model is as it was.
            RoomDocsRunResult result = RoomDocsRunner.Run(doc, false);
            string summary = "Created " + result.CreatedSheetIds.Count + " sheet(s) and " + result.CreatedViewIds.Count + " view(s).";
            if (result.TaggingEnabled) summary += "\n\n" + result.TagResult.Summary;
            if (result.DimensionsEnabled) summary += "\n\n" + result.DimensionResult.Summary;
            RoomDocsUi.Show("RoomDocs", summary);
            return Result.Succeeded;
        }
        catch (System.Exception ex)
        {
            message = ex.Message;
            return Result.Failed;
        }
    }
}
