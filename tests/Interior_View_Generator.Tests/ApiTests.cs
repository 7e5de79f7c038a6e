/*
 * Calls RoomDocsApi's three entry points and reads each JSON reply as an XElement tree through
 * Sample.Json. Capabilities must publish its version, a calling hint and enumerations that match
 * the add-in's own lists. InspectRooms must report every room with its selectability, area and
 * level, plus the project's loaded tag types, dimension styles, title blocks and templates.
 * Generate must answer a bad or unrunnable request with ok false and exactly one error, and must
 * leave the element count unchanged.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB;
using Interior_View_Generator;
using Xunit;

// RoomDocsApi as other add-ins call it, on the sample project.
public class ApiTests
{
    /// <summary>
    /// Returns the text of every child of the named element in document order; a missing key makes
    /// Element return null and the call throws, so an absent key fails the test instead of
    /// comparing as empty.
    /// </summary>
    private static string[] Items(System.Xml.Linq.XElement json, string key) => json.Element(key).Elements().Select(e => e.Value).ToArray();

    [Fact]
    public void CapabilitiesDescribeTheApi()
    {
        var json = Sample.Json(RoomDocsApi.Capabilities());

        Assert.Equal("1.1", json.Element("apiVersion").Value);
        Assert.Contains("RoomDocs.dll", json.Element("howToCall").Value);
        // Compared in order against RoomDocsTagging.Categories, so reordering the category list or
        // the reply fails this line.
        Assert.Equal(RoomDocsTagging.Categories.Select(c => c.Key), json.Element("tagCategories").Elements().Select(e => e.Element("key").Value));
        Assert.Equal(new[] { "Auto", "Centre", "Above", "Below", "Left", "Right" }, Items(json, "tagPositions"));
        // Read from RoomDocsDimensions.VerticalPositionNames rather than a literal, so the reply
        // must follow that list whatever it holds.
        Assert.Equal(RoomDocsDimensions.VerticalPositionNames, Items(json, "dimensionVerticalPositions"));
        Assert.Equal(new[] { "Floor_Plan", "Ceiling_Plan", "Elevation_by_marker", "Elevation_by_wall", "Room_3D" }, Items(json, "documentationTypes"));
    }

    [Fact]
    public void InspectRoomsListsRoomsAndTheProjectsResources()
    {
        var json = Sample.Json(RoomDocsApi.InspectRooms(Sample.Open()));

        var rooms = json.Element("rooms").Elements().ToList();
        Assert.Equal(new[] { "101", "102", "103", "104" }, rooms.Select(r => r.Element("number").Value));
        // Room 104 is still listed although it is not selectable, so InspectRooms reports rooms
        // without filtering them.
        Assert.Equal(new[] { "true", "true", "true", "false" }, rooms.Select(r => r.Element("selectable").Value));
        // The area comes back as text with two decimals, so the comparison is on the string.
        Assert.Equal("11.15", rooms[0].Element("areaM2").Value);
        Assert.Equal("Level 1", rooms[0].Element("level").Value);
        // Only the Doors entry's loaded tag types are checked; the other categories may hold
        // anything.
        Assert.Equal(new[] { "Door Tag : Standard" }, json.Element("tagCategories").Elements().Single(c => c.Element("key").Value == "Doors").Element("loadedTagTypes").Elements().Select(e => e.Value));
        Assert.Equal(new[] { "Linear - 2.5mm Arial" }, Items(json, "dimensionStyles"));
        Assert.Equal(new[] { "A1 metric : A1", "A3 metric : A3" }, Items(json, "titleBlocks"));
        Assert.Contains("ThreeD : Interior 3D 1:50", Items(json, "viewTemplates"));
        // A null document throws here, whereas Generate with no document returns an error reply
        // instead.
        Assert.Throws<ArgumentNullException>(() => RoomDocsApi.InspectRooms(null));
    }

    [Theory]
    [InlineData("sample", "{not json", "Request is not valid JSON for RoomDocs: ")]
    [InlineData("none", "{\"roomNumbers\":[\"101\"]}", "No Revit document.")]
    [InlineData("family=\"true\"", "{\"roomNumbers\":[\"101\"]}", "RoomDocs works in project documents, not families.")]
    [InlineData("readOnly=\"true\"", "{\"roomNumbers\":[\"101\"]}", "The document is read-only.")]
    [InlineData("sample", "{\"roomNumbers\":[]}", "Select rooms with roomUniqueIds and/or roomNumbers (see InspectRooms).")]
    public void GenerateRefusesABadRequestWithoutTouchingTheModel(string project, string request, string error)
    {
        // "none" passes null, "sample" opens the plain sample, and any other value is attribute
        // text handed to OpenVariant, for example family="true".
        Document doc = project == "none" ? null : project == "sample" ? Sample.Open() : Sample.OpenVariant(project);
        // With no document there is nothing to count, so 0 is used and the check after the call is
        // skipped.
        int before = doc == null ? 0 : new FilteredElementCollector(doc).Count();

        var json = Sample.Json(RoomDocsApi.Generate(doc, request));

        Assert.Equal("false", json.Element("ok").Value);
        // StartsWith because the invalid-JSON message goes on after the colon with further text.
        Assert.StartsWith(error, json.Element("errors").Elements().Single().Value);
        if (doc != null) Assert.Equal(before, new FilteredElementCollector(doc).Count());
    }

    [Fact]
    public void GenerateRefusesAnOpenTransactionAndMoreThan2000Rooms()
    {
        Document doc = Sample.Open();
        // Numbers "1" to "2001" are one over the limit; the limit error is the only error
        // reported, even though most of these numbers name no room.
        string many = "{\"roomNumbers\":[" + string.Join(",", Enumerable.Range(1, 2001).Select(i => "\"" + i + "\"")) + "]}";
        Assert.Equal("Too many rooms in one request (limit 2000).", Sample.Json(RoomDocsApi.Generate(doc, many)).Element("errors").Elements().Single().Value);

        // The transaction is never committed, so disposing it at the end of the block rolls it
        // back.
        using (var transaction = new Transaction(doc, "open"))
        {
            transaction.Start();
            var json = Sample.Json(RoomDocsApi.Generate(doc, "{\"roomNumbers\":[\"101\"]}"));
            Assert.Equal("false", json.Element("ok").Value);
            Assert.StartsWith("A transaction is already open.", json.Element("errors").Elements().Single().Value);
        }
    }
}
