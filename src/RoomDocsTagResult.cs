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
