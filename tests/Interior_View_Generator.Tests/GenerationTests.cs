/*
 * Runs RoomDocsRunner.Run end to end on the sample project after Sample.Configure has chosen rooms
 * and creation rows, with individual tests then setting static IVG_Parameters and Settings values.
 * Results are read through the run's created view and sheet ids, its messages, and its tag and
 * dimension results, together with elements collected from the document. Several tests run more
 * than once on one document, so a later run meets the views, sheets and names the earlier run
 * made.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Interior_View_Generator;
using Xunit;
using Settings = Interior_View_Generator.Properties.Settings;

// RoomDocsRunner.Run on the sample project, with the inputs set as the window's CommitInputs does.
public class GenerationTests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so each test calls Sample.Open afresh.
    /// </summary>
    private readonly Document doc = Sample.Open();

    /// <summary>
    /// Looks each room up by number, configures it with the given rows and runs.
    /// </summary>
    private RoomDocsRunResult Run(string[] rooms, params IVG_CREATION_TYPE[] rows)
    {
        Sample.Configure(doc, rooms.Select(n => Sample.Room(doc, n)), rows);
        return Run();
    }

    /// <summary>
    /// Runs with whatever Configure and the test's own later assignments left in the static
    /// settings.
    /// </summary>
    private RoomDocsRunResult Run() => RoomDocsRunner.Run(doc, true);

    private View Template(string name) => Sample.Find<View>(doc, name);

    /// <summary>
    /// Keeps the created ids in creation order and drops any that are not views of type T.
    /// </summary>
    private List<T> Created<T>(RoomDocsRunResult result) where T : View => result.CreatedViewIds.Select(doc.GetElement).OfType<T>().ToList();

    /// <summary>
    /// Null when the line style is not a GraphicsStyle; callers filter those out.
    /// </summary>
    private static string StyleOf(CurveElement c) => (c.LineStyle as GraphicsStyle)?.Name;

    /// <summary>
    /// A filled region's boundary lines belong to its dependent Sketch elements; every element of
    /// those sketches is cast to CurveElement, so any other kind would throw.
    /// </summary>
    private List<CurveElement> SketchLines(FilledRegion region)
        => region.GetDependentElements(new ElementClassFilter(typeof(Sketch))).SelectMany(s => ((Sketch)doc.GetElement(s)).GetAllElements()).Select(doc.GetElement).Cast<CurveElement>().ToList();

    [Fact]
    public void FloorPlansAreCroppedToEachRoomAndPlacedOnNumberedSheets()
    {
        RoomDocsRunResult result = Run(new[] { "101", "103" }, Sample.Row(IVG_ViewType.Floor_Plan, Template("Interior Plan 1:50"), "Plan"));

        var plans = Created<ViewPlan>(result);
        Assert.Equal(new[] { "101_Plan", "103_Plan" }, plans.Select(v => v.Name));
        Assert.All(plans, p => Assert.Equal(50, p.Scale));
        // The sheet title is the view name itself.
        Assert.Equal("101_Plan", plans[0].LookupParameter("Title on Sheet").AsString());
        // The room's 12 ft plus the 20 cm frame offset on each side, in whole centimetres.
        Assert.Equal(12 + 2 * 20 / 30.48, plans[0].CropBox.Max.X - plans[0].CropBox.Min.X, 1);
        var sheet = (ViewSheet)doc.GetElement(result.CreatedSheetIds.Single());
        Assert.Equal("A-001", sheet.SheetNumber);
        Assert.Equal("Interior 001", sheet.Name);
        Assert.Equal(2, Sample.All<Viewport>(doc).Count(v => v.SheetId == sheet.Id));
        // The run has closed its transaction by the time it returns.
        Assert.False(doc.IsModifiable);
    }

    [Fact]
    public void APlanNameTakenAlreadyGetsANumberAndSheetNumbersSkipTakenOnes()
    {
        // The first run takes 101_Plan and A-001, so the second run gets the " 01" suffix and the
        // next free sheet number.
        Run(new[] { "101" }, Sample.Row(IVG_ViewType.Floor_Plan, null, "Plan"));
        RoomDocsRunResult second = Run(new[] { "101" }, Sample.Row(IVG_ViewType.Floor_Plan, null, "Plan"));

        Assert.Equal("101_Plan 01", Created<ViewPlan>(second).Single().Name);
        Assert.Equal("A-002", ((ViewSheet)doc.GetElement(second.CreatedSheetIds.Single())).SheetNumber);
    }

    [Fact]
    public void CeilingPlansTakeTheFloorPlanScaleAndPlanMaskingUsesTheChosenLineStyle()
    {
        Sample.Configure(doc, new[] { Sample.Room(doc, "101") }, Sample.Row(IVG_ViewType.Floor_Plan, Template("Interior Plan 1:50"), "FP"), Sample.Row(IVG_ViewType.Ceiling_Plan, null, "RCP"));
        // The chained assignment turns masking on for both floor and ceiling plans.
        Settings.Default.FP_Masking = Settings.Default.CP_Masking = true;
        Settings.Default.FP_LINE = "Wide Lines";
        // An unknown style name skips ceiling-plan masking with a message rather than failing,
        // which is why only one filled region exists below.
        Settings.Default.CP_LINE = "Missing Style";

        RoomDocsRunResult result = Run();

        ViewPlan ceiling = Created<ViewPlan>(result).Single(v => v.ViewType == ViewType.CeilingPlan);
        // The ceiling row has no template yet inherits 50 from the floor plan row.
        Assert.Equal(50, ceiling.Scale);
        // Elevation markers are hidden in the ceiling plan.
        Assert.True(ceiling.GetCategoryHidden(new ElementId(BuiltInCategory.OST_Elev)));
        FilledRegion mask = Sample.All<FilledRegion>(doc).Single();
        Assert.Equal(Created<ViewPlan>(result).Single(v => v.ViewType == ViewType.FloorPlan).Id, mask.OwnerViewId);
        Assert.Equal(2, mask.GetBoundaries().Count);
        Assert.All(SketchLines(mask), c => Assert.Equal("Wide Lines", StyleOf(c)));
        Assert.Contains("IVG: Line style 'Missing Style' was not found. Skipping CP masking.", result.Messages);
    }

    [Fact]
    public void ElevationsByMarkerSkipNarrowViewsAndMaskTheCropWithALineStylePerSide()
    {
        Sample.Configure(doc, new[] { Sample.Room(doc, "101") }, Sample.Row(IVG_ViewType.Floor_Plan, null, "FP"), Sample.Row(IVG_ViewType.Elevation_by_marker, Template("Interior Elevation 1:50")));
        // Set between the two widths given below, so only the north- and south-facing views
        // remain, numbered consecutively among those kept.
        IVG_Parameters.Views_Min_Elevation_Width = 12.5;
        Settings s = Settings.Default;
        s.EV_Masking = true;
        // Left and right share a style, so the four sides use three distinct names.
        s.EV_LINE_TOP = "Wide Lines"; s.EV_LINE_BOTTOM = "Thin Lines"; s.EV_LINE_LEFT = s.EV_LINE_RIGHT = "Medium Lines";

        RoomDocsRunResult result = Run();

        // Looking north or south the 12 ft room is 13.3 ft wide with the masking frame; east and west only 11.3.
        var elevations = Created<ViewSection>(result);
        Assert.Equal(new[] { "101_01", "101_02" }, elevations.Select(v => v.Name));
        Assert.All(elevations, e => Assert.Equal(1, System.Math.Abs(e.ViewDirection.Y), 6));
        // The vertical extent is the 8.5 ft height with nothing added on either side.
        Assert.Equal(8.5 + 2 * 0, elevations[0].CropBox.Max.Y - elevations[0].CropBox.Min.Y, 6);
        FilledRegion mask = Sample.All<FilledRegion>(doc).First(r => r.OwnerViewId == elevations[0].Id);
        // Null styles are dropped and the rest sorted by name; one line per side remains.
        var styles = SketchLines(mask).Select(StyleOf).Where(n => n != null).OrderBy(n => n);
        Assert.Equal(new[] { "Medium Lines", "Medium Lines", "Thin Lines", "Wide Lines" }, styles);
    }

    [Fact]
    public void ElevationsByWallLookAtEachLongEnoughWallAndTakeTheInteriorType()
    {
        Sample.Configure(doc, new[] { Sample.Room(doc, "102") }, Sample.Row(IVG_ViewType.Floor_Plan, null, "FP"), Sample.Row(IVG_ViewType.Elevation_by_wall, Template("Interior Elevation 1:50"), "EL"));
        IVG_Parameters.Views_Min_Elevation_Width = 10.5;

        RoomDocsRunResult result = Run();

        // The L-shaped room has walls of 17.5, 22, 10, 12, 7.5 and 10 ft; the three under 10.5 ft get none.
        var elevations = Created<ViewSection>(result);
        Assert.Equal(new[] { "102_EL_01", "102_EL_02", "102_EL_03" }, elevations.Select(e => e.Name));
        // Each crop width equals its wall's length with no margin added.
        Assert.Equal(new[] { 17.5, 22, 12 }, elevations.Select(e => System.Math.Round(e.CropBox.Max.X - e.CropBox.Min.X, 6)));
        // The first faces the south wall from inside the room: it looks south, towards -Y.
        Assert.Equal(1, elevations[0].ViewDirection.Y, 6);
        // Every by-wall elevation uses the view type named "1_Interior Elevation".
        Assert.All(elevations, e => Assert.Equal("1_Interior Elevation", doc.GetElement(e.GetTypeId()).Name));
        Assert.All(elevations, e => Assert.Equal(50, e.Scale));
    }

    [Fact]
    public void ARoom3DRowAndTheExtra3DViewAreCutToTheRoom()
    {
        RoomDocsRunResult result = Run(new[] { "101" }, Sample.Row(IVG_ViewType.Floor_Plan, null, "FP"), Sample.Row(IVG_ViewType.Room_3D, Template("Interior 3D 1:50"), "3D"));
        View3D row = Created<View3D>(result).Single();
        Assert.Equal("101_3D", row.Name);
        Assert.Equal(50, row.Scale);
        Assert.True(row.IsSectionBoxActive);
        // The ceiling at 8.5 ft and the 200 mm top cut bound the box.
        BoundingBoxXYZ box = row.GetSectionBox();
        // The section box is stored in its own coordinates; OfPoint maps its maximum corner to
        // model Z.
        Assert.Equal(8.5 - 200 / 304.8, box.Transform.OfPoint(box.Max).Z, 6);

        // Second run on the same document: room 103 with only a plan row, so the one 3D view it
        // makes comes from the Room3D settings.
        Sample.Configure(doc, new[] { Sample.Room(doc, "103") }, Sample.Row(IVG_ViewType.Floor_Plan, null, "FP"));
        IVG_Parameters.Room3D.Enabled = true;
        IVG_Parameters.Room3D.Scale = 25;
        View3D extra = Created<View3D>(Run()).Single();
        Assert.Equal("3D Bath", extra.Name);
        Assert.Equal(25, extra.Scale);
    }

    [Fact]
    public void TagsAreCreatedOnceSkippingEdgeOnOpeningsInElevations()
    {
        Sample.Configure(doc, new[] { Sample.Room(doc, "101") }, Sample.Row(IVG_ViewType.Floor_Plan, null, "FP"), Sample.Row(IVG_ViewType.Elevation_by_marker, Template("Interior Elevation 1:50")));
        // Rules for rooms tag floor plans only; every other category is also tagged in elevations.
        RoomDocsTagRule Rule(string key, string type) => new RoomDocsTagRule { CategoryKey = key, TypeId = Sample.Find<FamilySymbol>(doc, type).Id, FloorPlan = true, Elevations = key != "Rooms" };
        // The door rule is listed twice to show the second pass finds the first pass's tags.
        IVG_Parameters.Tagging = new RoomDocsTagOptions { Enabled = true, Rules = { Rule("Rooms", "Name and Number"), Rule("Doors", "Standard"), Rule("Doors", "Standard") } };

        RoomDocsRunResult result = Run();

        // The plan: the room and its two doors. Of the four elevations each door faces one and is
        // edge-on in the two beside it. The second door rule finds the tagged ones tagged.
        Assert.Equal(1 + 2 + 2, result.TagResult.Created);
        Assert.Equal(2 + 2, result.TagResult.AlreadyTagged);
        Assert.Equal(2 * 4, result.TagResult.SkippedEdgeOn);
        // One room tag exists in the whole document, so the room is tagged only once.
        Assert.Single(Sample.All<RoomTag>(doc));
        // Tagging activates the chosen family symbol.
        Assert.True(Sample.Find<FamilySymbol>(doc, "Standard").IsActive);
        // 5 is 1 + 2 + 2 created, 4 is the second door rule's already-tagged count and 8 is 2
        // doors × 2 edge-on views × 2 rules.
        Assert.StartsWith("Created 5 tags; 4 already tagged elements retained; 8 edge-on doors/windows skipped in elevations.", result.TagResult.Summary);
    }

    [Fact]
    public void DimensionsMeasureRectangularRoomsRetainExistingOnesAndReviewTheRest()
    {
        Sample.Configure(doc, new[] { Sample.Room(doc, "101"), Sample.Room(doc, "102") }, Sample.Row(IVG_ViewType.Floor_Plan, null, "FP"));
        var options = new RoomDocsDimensionOptions { Enabled = true, TypeId = Sample.Find<DimensionType>(doc, "Linear - 2.5mm Arial").Id };
        IVG_Parameters.Dimensions = options;
        // Every row opts in to dimensioning and shares the same options object.
        foreach (var row in IVG_Parameters.Creation_Types) { row.DimensionSelected = true; row.DimensionOptions = options; }

        RoomDocsRunResult result = Run();

        Assert.Equal(2, result.DimensionResult.Created);
        // Both dimensions come from room 101, one per side; the L-shaped 102 gets none.
        Assert.Equal(new[] { 10.0, 12.0 }, Sample.All<Dimension>(doc).Select(d => d.Value.Value).OrderBy(v => v));
        // The outside positions fall beyond the 20 cm crop margin and move inside.
        Assert.Contains(result.DimensionResult.Review, r => r.StartsWith("101 / 101_FP: outside position is beyond the crop; placed inside instead."));
        Assert.Contains("102 / 102_FP: dimensioning skipped — Nonrectangular room: dimension manually.", result.DimensionResult.Review);

        var plan = (View)doc.GetElement(result.CreatedViewIds.First());
        // Generate is called directly inside a transaction the test never commits, so disposal
        // rolls back anything it made.
        using (var transaction = new Transaction(doc, "again"))
        {
            transaction.Start();
            var again = RoomDocsDimensions.Generate(doc, new[] { new IVG_VIEW(plan, "101", "Kitchen", IVG_ViewType.Floor_Plan, true, Sample.Room(doc, "101").Id) }, options);
            // The run's dimensions on that plan are found and kept, so nothing new is created.
            Assert.Equal(0, again.Created);
            Assert.Equal(2, again.Retained);
        }
    }

    [Fact]
    public void ElevationsAreDimensionedFromWallToWallAndFloorToCeiling()
    {
        Sample.Configure(doc, new[] { Sample.Room(doc, "103") }, Sample.Row(IVG_ViewType.Floor_Plan, null, "FP", true), Sample.Row(IVG_ViewType.Elevation_by_marker, null));
        var options = new RoomDocsDimensionOptions { Enabled = true, TypeId = Sample.Find<DimensionType>(doc, "Linear - 2.5mm Arial").Id, HorizontalPosition = 0, VerticalPosition = 0 };
        IVG_Parameters.Dimensions = options;
        // Only the elevation row is dimensioned, not the plan row.
        IVG_Parameters.Creation_Types[1].DimensionSelected = true;
        IVG_Parameters.Creation_Types[1].DimensionOptions = options;

        RoomDocsRunResult result = Run();

        Assert.Equal(8, result.DimensionResult.Created);
        // Each of the four elevations gets one 8 ft floor-to-ceiling dimension and one width: 11.5
        // ft twice and 19.5 ft twice.
        Assert.Equal(new[] { 8.0, 8.0, 8.0, 8.0, 11.5, 11.5, 19.5, 19.5 }, Sample.All<Dimension>(doc).Select(d => d.Value.Value).OrderBy(v => v));
    }

    [Fact]
    public void RoomsShareSheetsUnlessEachRoomGetsItsOwn()
    {
        RoomDocsRunResult shared = Run(new[] { "101", "102", "103" }, Sample.Row(IVG_ViewType.Floor_Plan, null, "FP"));
        // Without SeparateRoomSheets all three rooms fit one sheet.
        Assert.Single(shared.CreatedSheetIds);

        Sample.Configure(doc, new[] { "101", "102", "103" }.Select(n => Sample.Room(doc, n)), Sample.Row(IVG_ViewType.Floor_Plan, null, "FP"));
        IVG_Parameters.SeparateRoomSheets = true;
        RoomDocsRunResult separate = Run();
        var sheets = separate.CreatedSheetIds.Select(doc.GetElement).Cast<ViewSheet>().ToList();
        // Numbering continues after the A-001 made by the first run in this test.
        Assert.Equal(new[] { "A-002", "A-003", "A-004" }, sheets.Select(s => s.SheetNumber));
        Assert.Equal(3, sheets.Select(s => s.Name).Distinct().Count());

        // No elevation is wide enough, so the plan is each room's first row: it starts a row, though set to join.
        Sample.Configure(doc, new[] { Sample.Room(doc, "101"), Sample.Room(doc, "103") }, Sample.Row(IVG_ViewType.Elevation_by_marker), Sample.Row(IVG_ViewType.Floor_Plan, null, "FP", false));
        // A 100 ft minimum drops every elevation.
        IVG_Parameters.Views_Min_Elevation_Width = 100;
        RoomDocsRunResult rows = Run();
        // Two distinct bottom edges on the one sheet mean the two rooms' plans sit in two rows.
        Assert.Equal(2, Sample.All<Viewport>(doc).Where(v => v.SheetId == rows.CreatedSheetIds.Single()).Select(v => System.Math.Round(v.GetBoxOutline().MinimumPoint.Y, 6)).Distinct().Count());
    }

    [Fact]
    public void ARoomMovedToTheNextSheetLeavesTheFullSheetNamedForTheRoomsOnIt()
    {
        Sample.Configure(doc, new[] { "101", "102", "103" }.Select(n => Sample.Room(doc, n)), Sample.Row(IVG_ViewType.Floor_Plan, null, "FP"), Sample.Row(IVG_ViewType.Elevation_by_marker));
        Settings.Default.Sheet_Naming_Radio_Number = false;
        // Sheets are named from the rooms' Number parameter, giving a range such as 101-102 for
        // several rooms on one sheet.
        Settings.Default.Sheet_Naming_Combo_Parameter = "Number";
        IVG_Parameters.Offset_Bottom = 0.7;

        RoomDocsRunResult result = Run();

        // The Bath's plan fits the first sheet but its elevations don't, so both move on.
        Assert.Equal(new[] { "Interior 101-102", "Interior 103" }, result.CreatedSheetIds.Select(doc.GetElement).Cast<ViewSheet>().Select(s => s.Name));
    }

    [Theory]
    [InlineData(IVG_LegendLocation.Top_Right)]
    [InlineData(IVG_LegendLocation.Top_Left)]
    [InlineData(IVG_LegendLocation.Bottom_Right)]
    [InlineData(IVG_LegendLocation.Bottom_Left)]
    public void ALegendInAnyCornerKeepsTheViewsWithinThePaperMargins(IVG_LegendLocation location)
    {
        Sample.Configure(doc, new[] { Sample.Room(doc, "101") }, Sample.Row(IVG_ViewType.Floor_Plan, null, "FP"));
        IVG_Parameters.LegendView = true;
        IVG_Parameters.LegendName = "Finish Legend";
        IVG_Parameters.Legend_Location = location;
        // A 0.1 margin on every side bounds the sheet space checked below.
        IVG_Parameters.Paper_Offset_Top = IVG_Parameters.Paper_Offset_Bottom = IVG_Parameters.Paper_Offset_Left = IVG_Parameters.Paper_Offset_Right = 0.1;

        RoomDocsRunResult result = Run();

        var viewports = Sample.All<Viewport>(doc).Where(v => v.SheetId == result.CreatedSheetIds.Single()).ToList();
        Viewport legend = viewports.Single(v => doc.GetElement(v.ViewId).Name == "Finish Legend");
        Assert.Equal("No Title", doc.GetElement(legend.GetTypeId()).Name);
        bool right = location.ToString().EndsWith("Right"), top = location.ToString().StartsWith("Top");
        // The legend's centre sits 0.25 in from whichever side it is on, measured against 2.7592
        // on the right, and 0.15 in vertically, measured against 1.9488 at the top.
        Assert.Equal(right ? 2.7592 - 0.25 : 0.25, legend.GetBoxCenter().X, 6);
        Assert.Equal(top ? 1.9488 - 0.15 : 0.15, legend.GetBoxCenter().Y, 6);
        // Whatever corner the legend takes, the space left for views stays inside the paper
        // margins.
        Assert.InRange(IVG_Parameters.Sheet_Space_Start.Y, 0.1, 1.9488 - 0.1);
        Assert.InRange(IVG_Parameters.Sheet_Space_End.Y, 0.1, 1.9488 - 0.1);
        Assert.InRange(IVG_Parameters.Sheet_Space_Start.X, 0.1, 2.7592 - 0.1);
        Assert.InRange(IVG_Parameters.Sheet_Space_End.X, 0.1, 2.7592 - 0.1);
    }

    [Fact]
    public void AMetricProjectReadsTheGapsAsCentimetres()
    {
        // Lays out a plan and a ceiling plan for room 101 side by side with a horizontal spacing
        // of 1, and returns the distance between the facing edges of the two leftmost viewports.
        double Gap(Document project)
        {
            Sample.Configure(project, new[] { Sample.Room(project, "101") }, Sample.Row(IVG_ViewType.Floor_Plan, null, "FP"), Sample.Row(IVG_ViewType.Ceiling_Plan, null, "RCP", false));
            IVG_Parameters.Spacing_Horizontal = 1;
            RoomDocsRunResult result = RoomDocsRunner.Run(project, true);
            var boxes = Sample.All<Viewport>(project).Where(v => v.SheetId == result.CreatedSheetIds.Single()).Select(v => v.GetBoxOutline()).OrderBy(o => o.MinimumPoint.X).ToList();
            return boxes[1].MinimumPoint.X - boxes[0].MaximumPoint.X;
        }

        // The metric project is opened separately, so its run does not share the imperial one's
        // views or sheets.
        double imperial = Gap(doc), metric = Gap(Sample.Open("sample-metric.xml"));
        Assert.True(imperial > 1);
        // The metric gap equals the imperial gap with its spacing term of 1 replaced by 1/2.54.
        Assert.Equal(imperial - 1 + 1 / 2.54, metric, 6);
    }

    [Fact]
    public void ViewsTooLargeForTheTitleBlockLeaveTheProjectAsItWas()
    {
        int before = new FilteredElementCollector(doc).Count();
        Sample.Configure(doc, new[] { Sample.Room(doc, "101") }, Sample.Row(IVG_ViewType.Floor_Plan, null, "FP"), Sample.Row(IVG_ViewType.Elevation_by_wall, null, "EL"));
        // The by-wall elevations of room 101 at their scale do not fit this title block.
        IVG_Parameters.TitleBlock_Family = Sample.Find<FamilySymbol>(doc, "A3");

        // The run throws instead of returning a result.
        var error = Assert.Throws<RoomDocsSheetLayoutException>(() => Run());

        Assert.StartsWith("Some views do not fit the selected sheet at their current scale.", error.Message);
        // Everything the failed run made is undone: the element count is unchanged, no views are
        // left in IVG_Views and no transaction remains open.
        Assert.Equal(before, new FilteredElementCollector(doc).Count());
        Assert.Empty(IVG_Parameters.IVG_Views);
        Assert.False(doc.IsModifiable);
    }
}
