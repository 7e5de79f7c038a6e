/*
 * Holds the dimensioning settings for a room view and the counts returned after dimensions are
 * generated. The positions index RoomDocsDimensions' position name arrays; the defaults 3 and 4
 * mean below and right of the room, outside it. The inset is in millimetres.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Interior_View_Generator;

public sealed class RoomDocsDimensionOptions
{
    public bool Enabled { get; set; }
    public ElementId TypeId { get; set; }
    public bool Horizontal { get; set; } = true;
    public bool Vertical { get; set; } = true;
    public double InsetMm { get; set; } = 200d;
    public int HorizontalPosition { get; set; } = 3;
    public int VerticalPosition { get; set; } = 4;
}

public sealed class RoomDocsDimensionResult
{
    public int Created { get; set; }
    public int Retained { get; set; }
    public List<string> Review { get; } = new();
    /// <summary>
    /// Only the first 12 review entries are listed, however many were collected.
    /// </summary>
    public string Summary => $"Created {Created} room dimensions; {Retained} existing dimensions retained.\n"
        + "Review dimension text and witness lines before issuing drawings."
        + (Review.Count == 0 ? "" : "\n" + string.Join("\n", Review.Take(12)));
}
