using System.Linq;
using Autodesk.Revit.DB;
using Interior_View_Generator;
using Xunit;

public class GenerationTests
{
    [Fact]
    public void FloorPlansAreCroppedToEachRoomAndPlacedOnNumberedSheets()
    {
        var doc = Sample.Open();
        Sample.Configure(doc, new[] { Sample.Room(doc, "101"), Sample.Room(doc, "103") }, Sample.Row(IVG_ViewType.Floor_Plan, Sample.Find<View>(doc, "Interior Plan 1:50"), "Plan"));

        RoomDocsRunResult result = RoomDocsRunner.Run(doc, true);

        var plans = result.CreatedViewIds.Select(doc.GetElement).Cast<ViewPlan>().ToList();
        Assert.Equal(new[] { "101_Plan", "103_Plan" }, plans.Select(v => v.Name));
        Assert.All(plans, p => Assert.Equal(50, p.Scale));
        // The room's 12 ft plus the 20 cm frame offset on each side, in whole centimetres.
        Assert.Equal(12 + 2 * 20 / 30.48, plans[0].CropBox.Max.X - plans[0].CropBox.Min.X, 1);
        var sheet = (ViewSheet)doc.GetElement(result.CreatedSheetIds.Single());
        Assert.Equal("A-001", sheet.SheetNumber);
        Assert.Equal("Interior 001", sheet.Name);
        Assert.Equal(2, Sample.All<Viewport>(doc).Count(v => v.SheetId == sheet.Id));
        Assert.False(doc.IsModifiable);
    }
}
