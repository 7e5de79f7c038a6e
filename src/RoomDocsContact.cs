/*
 * Revit command that shows the contact window and returns Succeeded once ShowDialog returns,
 * whatever happened in it; the model is neither read nor changed.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Interior_View_Generator;

/// <summary>Opens the contact window.</summary>
[Transaction(TransactionMode.ReadOnly)]
public class RoomDocsContact : IExternalCommand
{
    public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
    {
        new RoomDocsContactWindow().ShowDialog();
        return Result.Succeeded;
    }
}
