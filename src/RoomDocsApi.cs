/*
 * Exposes a Revit project through a static, JSON-in/JSON-out interface. Capabilities describes the
 * interface, InspectRooms lists rooms and project resources, and Generate runs room documentation.
 * Generate first checks the document state and the room selection. It then drives a headless form
 * to load an optional preset, select rooms and commit settings. Next it layers request-level tag
 * and dimension overrides onto the shared IVG_Parameters state, and finally either stops at a dry
 * run or hands off to RoomDocsRunner.Run. All payloads are DataContract classes serialized by
 * Write and deserialized by Read, so member names are the wire format.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using RevitView = Autodesk.Revit.DB.View;
using WinForms = System.Windows.Forms;

namespace Interior_View_Generator
{
    /// <summary>
    /// JSON API for other Revit add-ins and AI tools.
    ///
    /// Capabilities() and InspectRooms(doc) read the model. Generate(doc, requestJson) documents rooms
    /// using the overall RoomDocs workflow: drawings, templates, naming and sheet layout are taken from
    /// the project's .roomdocs.xml preset (presetPath). The request can additionally enable, replace or
    /// extend tags and dimensions, so the same call serves "room plan with tags and dimensions" and a
    /// preset that already includes tags and dimensions.
    ///
    /// Conventions: Document parameters are named "doc" (first for Generate). Generate must be called
    /// outside any Revit transaction; each successful run is one Revit undo step
    /// titled "Interior View Generation". A headless form instance is used and always disposed.
    /// DataContract DTO property names are API contract names: keep serialized names stable.
    /// </summary>
    public static class RoomDocsApi
    {
        /// <summary>
        /// Echoed in every Capabilities, InspectRooms and Generate response, so callers can check
        /// which contract they are talking to.
        /// </summary>
        public const string ApiVersion = "1.1";

        #region Request / response DTOs

        /// <summary>
        /// Incoming Generate request. Any member missing from the JSON keeps its default: null for
        /// lists and nested objects, false for DryRun.
        /// </summary>
        [DataContract]
        public sealed class GenerateRequestDto
        {
            /// <summary>
            /// Only used when non-blank; a blank or missing path skips preset loading.
            /// </summary>
            [DataMember(Name = "presetPath")]
            public string PresetPath { get; set; }
            /// <summary>
            /// Matched case-insensitively against Room.UniqueId and combined with RoomNumbers as a
            /// union: a room is picked if it matches either set.
            /// </summary>
            [DataMember(Name = "roomUniqueIds")]
            public List<string> RoomUniqueIds { get; set; }
            [DataMember(Name = "roomNumbers")]
            public List<string> RoomNumbers { get; set; }
            /// <summary>
            /// When true, Generate stops after validation and overrides and never calls
            /// RoomDocsRunner.Run.
            /// </summary>
            [DataMember(Name = "dryRun")]
            public bool DryRun { get; set; }
            /// <summary>
            /// Null leaves tagging untouched; a non-null object replaces IVG_Parameters.Tagging
            /// entirely, even when Enabled is false.
            /// </summary>
            [DataMember(Name = "tags")]
            public TagRequestDto Tags { get; set; }
            [DataMember(Name = "dimensions")]
            public DimensionRequestDto Dimensions { get; set; }
        }

        /// <summary>
        /// Tag override block; Rules are only read when Enabled is true.
        /// </summary>
        [DataContract]
        public sealed class TagRequestDto
        {
            [DataMember(Name = "enabled")]
            public bool Enabled { get; set; }
            [DataMember(Name = "rules")]
            public List<TagRuleDto> Rules { get; set; }
        }

        /// <summary>
        /// One tag rule. The nullable flags let ApplyOverrides tell an omitted field from an
        /// explicit false.
        /// </summary>
        [DataContract]
        public sealed class TagRuleDto
        {
            [DataMember(Name = "category")]
            public string Category { get; set; }
            [DataMember(Name = "tagType")]
            public string TagType { get; set; }
            /// <summary>
            /// Defaults to true when omitted, while CeilingPlan and Elevations default to false.
            /// </summary>
            [DataMember(Name = "floorPlan")]
            public bool? FloorPlan { get; set; }
            [DataMember(Name = "ceilingPlan")]
            public bool? CeilingPlan { get; set; }
            [DataMember(Name = "elevations")]
            public bool? Elevations { get; set; }
            /// <summary>
            /// Plain bools, so an omitted leader or vertical flag reads as false.
            /// </summary>
            [DataMember(Name = "leader")]
            public bool Leader { get; set; }
            [DataMember(Name = "vertical")]
            public bool Vertical { get; set; }
            /// <summary>
            /// A name from RoomDocsTagging.PositionNames or its index, resolved by Choice; blank
            /// means index 0.
            /// </summary>
            [DataMember(Name = "position")]
            public string Position { get; set; }
        }

        /// <summary>
        /// Dimension override block. When non-null it always replaces IVG_Parameters.Dimensions and
        /// the per-view dimension settings.
        /// </summary>
        [DataContract]
        public sealed class DimensionRequestDto
        {
            [DataMember(Name = "enabled")]
            public bool Enabled { get; set; }
            [DataMember(Name = "horizontal")]
            public bool? Horizontal { get; set; }
            [DataMember(Name = "vertical")]
            public bool? Vertical { get; set; }
            [DataMember(Name = "horizontalPosition")]
            public string HorizontalPosition { get; set; }
            [DataMember(Name = "verticalPosition")]
            public string VerticalPosition { get; set; }
            [DataMember(Name = "style")]
            public string Style { get; set; }
            /// <summary>
            /// Copied into RoomDocsDimensionOptions.InsetMm, defaulting to 200 when omitted.
            /// </summary>
            [DataMember(Name = "offsetMm")]
            public double? OffsetMm { get; set; }
        }

        /// <summary>
        /// Generate's result envelope. Order pins the JSON member sequence, and the list members
        /// start empty, so they serialize as arrays even on early errors.
        /// </summary>
        [DataContract]
        public sealed class GenerateResponseDto
        {
            [DataMember(Name = "ok", Order = 0)]
            public bool Ok { get; set; }
            [DataMember(Name = "apiVersion", Order = 1)]
            public string ApiVersion { get; set; }
            [DataMember(Name = "dryRun", Order = 2)]
            public bool DryRun { get; set; }
            [DataMember(Name = "message", Order = 3)]
            public string Message { get; set; }
            /// <summary>
            /// Filled by the early checks in Generate and by any exception caught around the run.
            /// </summary>
            [DataMember(Name = "errors", Order = 4)]
            public List<string> Errors { get; set; } = new List<string>();
            [DataMember(Name = "warnings", Order = 5)]
            public List<string> Warnings { get; set; } = new List<string>();
            [DataMember(Name = "missingPresetResources", Order = 6)]
            public List<string> MissingPresetResources { get; set; } = new List<string>();
            [DataMember(Name = "selectedRooms", Order = 7)]
            public List<string> SelectedRooms { get; set; } = new List<string>();
            [DataMember(Name = "documentationTypes", Order = 8)]
            public List<string> DocumentationTypes { get; set; } = new List<string>();
            [DataMember(Name = "createdSheets", Order = 9)]
            public List<ElementDto> CreatedSheets { get; set; } = new List<ElementDto>();
            [DataMember(Name = "createdViews", Order = 10)]
            public List<ElementDto> CreatedViews { get; set; } = new List<ElementDto>();
            /// <summary>
            /// Left null, and serialized as null, unless a non-dry run completes.
            /// </summary>
            [DataMember(Name = "tags", Order = 11)]
            public TagSummaryDto Tags { get; set; }
            [DataMember(Name = "dimensions", Order = 12)]
            public DimensionSummaryDto Dimensions { get; set; }
        }

        /// <summary>
        /// Summary of a created sheet or view, with the element id rendered as a string.
        /// </summary>
        [DataContract]
        public sealed class ElementDto
        {
            [DataMember(Name = "id")]
            public string Id { get; set; }
            [DataMember(Name = "uniqueId")]
            public string UniqueId { get; set; }
            [DataMember(Name = "kind")]
            public string Kind { get; set; }
            /// <summary>
            /// Omitted from JSON when null, which is the case for views since only sheets set it.
            /// </summary>
            [DataMember(Name = "number", EmitDefaultValue = false)]
            public string Number { get; set; }
            [DataMember(Name = "name")]
            public string Name { get; set; }
        }

        /// <summary>
        /// Copied from the runner's tag result, with Review capped at 200 entries.
        /// </summary>
        [DataContract]
        public sealed class TagSummaryDto
        {
            [DataMember(Name = "enabled")]
            public bool Enabled { get; set; }
            [DataMember(Name = "created")]
            public int Created { get; set; }
            [DataMember(Name = "alreadyTagged")]
            public int AlreadyTagged { get; set; }
            [DataMember(Name = "skippedEdgeOn")]
            public int SkippedEdgeOn { get; set; }
            [DataMember(Name = "review")]
            public List<string> Review { get; set; }
        }

        /// <summary>
        /// Copied from the runner's dimension result, with Review capped at 200 entries.
        /// </summary>
        [DataContract]
        public sealed class DimensionSummaryDto
        {
            [DataMember(Name = "enabled")]
            public bool Enabled { get; set; }
            [DataMember(Name = "created")]
            public int Created { get; set; }
            [DataMember(Name = "retained")]
            public int Retained { get; set; }
            [DataMember(Name = "review")]
            public List<string> Review { get; set; }
        }

        /// <summary>
        /// Key/display-name pair used for the tag category list in Capabilities.
        /// </summary>
        [DataContract]
        public sealed class NameDto
        {
            [DataMember(Name = "key")]
            public string Key { get; set; }
            [DataMember(Name = "name")]
            public string Name { get; set; }
        }

        /// <summary>
        /// Static description returned by Capabilities. Members sharing Order 3 are written
        /// alphabetically among themselves, after Order 2 and before Order 4.
        /// </summary>
        [DataContract]
        public sealed class CapabilitiesDto
        {
            [DataMember(Name = "apiVersion", Order = 0)]
            public string ApiVersion { get; set; }
            [DataMember(Name = "product", Order = 1)]
            public string Product { get; set; }
            [DataMember(Name = "productVersion", Order = 2)]
            public string ProductVersion { get; set; }
            [DataMember(Name = "description", Order = 3)]
            public string Description { get; set; }
            /// <summary>
            /// Shows reflection-based calls so a caller needs no compile-time reference to this
            /// assembly.
            /// </summary>
            [DataMember(Name = "howToCall", Order = 3)]
            public string HowToCall { get; set; }
            [DataMember(Name = "recommendedWorkflow", Order = 3)]
            public List<string> RecommendedWorkflow { get; set; }
            [DataMember(Name = "entryPoints", Order = 3)]
            public List<string> EntryPoints { get; set; }
            [DataMember(Name = "requestExample", Order = 4)]
            public string RequestExample { get; set; }
            [DataMember(Name = "requestNotes", Order = 5)]
            public List<string> RequestNotes { get; set; }
            [DataMember(Name = "tagCategories", Order = 6)]
            public List<NameDto> TagCategories { get; set; }
            [DataMember(Name = "tagPositions", Order = 7)]
            public List<string> TagPositions { get; set; }
            [DataMember(Name = "dimensionHorizontalPositions", Order = 8)]
            public List<string> DimensionHorizontalPositions { get; set; }
            [DataMember(Name = "dimensionVerticalPositions", Order = 9)]
            public List<string> DimensionVerticalPositions { get; set; }
            [DataMember(Name = "documentationTypes", Order = 10)]
            public List<string> DocumentationTypes { get; set; }
            [DataMember(Name = "resultFields", Order = 11)]
            public List<string> ResultFields { get; set; }
        }

        /// <summary>
        /// Room listing entry from InspectRooms; Number and UniqueId are the values Generate
        /// accepts for selection.
        /// </summary>
        [DataContract]
        public sealed class RoomDto
        {
            [DataMember(Name = "uniqueId")]
            public string UniqueId { get; set; }
            [DataMember(Name = "id")]
            public string Id { get; set; }
            [DataMember(Name = "number")]
            public string Number { get; set; }
            [DataMember(Name = "name")]
            public string Name { get; set; }
            [DataMember(Name = "level")]
            public string Level { get; set; }
            /// <summary>
            /// Room.Area is in Revit's internal square feet; multiplying by 0.09290304 gives square
            /// metres, rounded to two decimals, so 100 ft² becomes 9.29.
            /// </summary>
            [DataMember(Name = "areaM2")]
            public double AreaM2 { get; set; }
            /// <summary>
            /// True only for rooms that have a location and a positive area.
            /// </summary>
            [DataMember(Name = "selectable")]
            public bool Selectable { get; set; }
        }

        /// <summary>
        /// Tag category with the loaded tag types labelled "Family : Type", the same form
        /// TagRuleDto.TagType is matched against.
        /// </summary>
        [DataContract]
        public sealed class TagCategoryDto
        {
            [DataMember(Name = "key")]
            public string Key { get; set; }
            [DataMember(Name = "name")]
            public string Name { get; set; }
            [DataMember(Name = "loadedTagTypes")]
            public List<string> LoadedTagTypes { get; set; }
        }

        /// <summary>
        /// InspectRooms result; the lists start empty, so categories with nothing loaded still
        /// serialize as arrays.
        /// </summary>
        [DataContract]
        public sealed class InspectDto
        {
            [DataMember(Name = "apiVersion", Order = 0)]
            public string ApiVersion { get; set; }
            [DataMember(Name = "documentTitle", Order = 1)]
            public string DocumentTitle { get; set; }
            [DataMember(Name = "documentPath", Order = 2)]
            public string DocumentPath { get; set; }
            /// <summary>
            /// Ordered by room number as a string, so "1.10" comes before "1.2".
            /// </summary>
            [DataMember(Name = "rooms", Order = 3)]
            public List<RoomDto> Rooms { get; set; } = new List<RoomDto>();
            [DataMember(Name = "tagCategories", Order = 4)]
            public List<TagCategoryDto> TagCategories { get; set; } = new List<TagCategoryDto>();
            [DataMember(Name = "dimensionStyles", Order = 5)]
            public List<string> DimensionStyles { get; set; } = new List<string>();
            [DataMember(Name = "titleBlocks", Order = 6)]
            public List<string> TitleBlocks { get; set; } = new List<string>();
            [DataMember(Name = "viewTemplates", Order = 7)]
            public List<string> ViewTemplates { get; set; } = new List<string>();
        }

        #endregion

        #region Capabilities

        /// <summary>Function orientation for assistants. No document is needed.</summary>
        public static string Capabilities()
        {
            // Built fresh on each call. ProductVersion is read from the assembly version, and the
            // tag, position and documentation-type lists come from the same tables Generate
            // validates against, so the description cannot drift from what is accepted.
            return Write(new CapabilitiesDto
            {
                ApiVersion = ApiVersion,
                Product = "cybeNex RoomDocs",
                ProductVersion = typeof(RoomDocsApi).Assembly.GetName().Version.ToString(),
                Description = "RoomDocs turns selected Revit rooms into documentation: floor plans, reflected "
                    + "ceiling plans, interior elevations and room 3D views, optional tags and room dimensions, "
                    + "placed on new sheets with the project's titleblocks, view templates and naming. "
                    + "Use it instead of writing your own view/sheet code when asked to document, draw or "
                    + "sheet rooms.",
                HowToCall =
                    "C# inside Revit's API context (no open transaction): "
                    + "var api = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(\"Interior_View_Generator.RoomDocsApi\", false)).First(t => t != null); "
                    + "string caps = (string)api.GetMethod(\"Capabilities\").Invoke(null, null); "
                    + "string rooms = (string)api.GetMethod(\"InspectRooms\").Invoke(null, new object[] { doc }); "
                    + "string result = (string)api.GetMethod(\"Generate\").Invoke(null, new object[] { doc, requestJson }); "
                    + "The add-in file is RoomDocs.dll; the .NET assembly name is Interior_View_Generator.",
                RecommendedWorkflow = new List<string>
                {
                    "1. InspectRooms(doc): read room numbers/UniqueIds and the project's tag types, "
                        + "dimension styles, titleblocks and view templates.",
                    "2. Pick a preset: ask the user for their .roomdocs.xml preset (saved from the RoomDocs "
                        + "window with Save preset). Recommended for every call.",
                    "3. Generate with \"dryRun\": true first; fix every entry in errors and missingPresetResources.",
                    "4. Generate with \"dryRun\": false. Report createdSheets, and the tags.review / "
                        + "dimensions.review lists to the user.",
                    "5. To undo, the user presses Undo once ('Interior View Generation'). Each run creates "
                        + "a new set; existing sheets are not updated."
                },
                EntryPoints = new List<string>
                {
                    "Capabilities() -> JSON (this description; no document needed)",
                    "InspectRooms(Document doc) -> JSON: rooms, tag families, dimension styles, title blocks, view templates",
                    "Generate(Document doc, string requestJson) -> JSON: created sheets/views, tag and dimension review"
                },
                RequestExample = "{\"presetPath\":\"C:\\\\Office\\\\Interiors.roomdocs.xml\",\"roomNumbers\":[\"1.01\",\"1.02\"],\"dryRun\":true,\"tags\":{\"enabled\":true,\"rules\":[{\"category\":\"Rooms\",\"floorPlan\":true},{\"category\":\"Doors\",\"floorPlan\":true,\"elevations\":true},{\"category\":\"Windows\",\"floorPlan\":true,\"elevations\":true,\"position\":\"Above\"}]},\"dimensions\":{\"enabled\":true,\"horizontal\":true,\"vertical\":true,\"offsetMm\":250}}",
                RequestNotes = new List<string>
                {
                    "presetPath: strongly recommended. It defines which drawings (plan, ceiling plan, "
                        + "elevations, 3D), templates, names and sheet layout to use. Without it the user's "
                        + "last RoomDocs window settings are used, which may have no drawing type enabled "
                        + "(error: 'Enable at least one documentation view').",
                    "Select rooms by roomUniqueIds and/or roomNumbers (from InspectRooms). Unplaced or "
                        + "zero-area rooms are not selectable.",
                    "dryRun=true binds and validates everything (preset resources, tag/dimension rules, "
                        + "sheet settings) without opening a transaction.",
                    "Generate is one Revit transaction: the user can undo it in one step "
                        + "('Interior View Generation').",
                    "Optional 'tags' {enabled, rules:[{category, tagType, floorPlan, ceilingPlan, "
                        + "elevations, leader, vertical, position}]} and 'dimensions' {enabled, horizontal, "
                        + "vertical, horizontalPosition, verticalPosition, style, offsetMm} replace the "
                        + "preset's tag/dimension settings for this call. Positions accept the names below "
                        + "or their index.",
                    "tagType is 'Family : Type' as listed by InspectRooms; omit it to use the first loaded "
                        + "tag type of that category. style is a dimension type name from InspectRooms."
                },
                ResultFields = new List<string>
                {
                    "ok: true when the run (or dry run) succeeded; on false nothing was changed in the model.",
                    "errors / warnings: messages to fix or report. missingPresetResources: preset items not found in this project.",
                    "selectedRooms, createdSheets, createdViews: what was created (ids, names, sheet numbers).",
                    "tags {created, alreadyTagged, skippedEdgeOn, review} and dimensions "
                        + "{created, retained, review}: review lists items a person should check, e.g. an "
                        + "outside dimension placed inside because the crop was too tight."
                },
                TagCategories = RoomDocsTagging.Categories.Select(x => new NameDto { Key = x.Key, Name = x.Name }).ToList(),
                TagPositions = RoomDocsTagging.PositionNames.ToList(),
                DimensionHorizontalPositions = RoomDocsDimensions.HorizontalPositionNames.ToList(),
                DimensionVerticalPositions = RoomDocsDimensions.VerticalPositionNames.ToList(),
                DocumentationTypes = Enum.GetNames(typeof(IVG_ViewType)).ToList()
            });
        }

        #endregion

        #region Inspect

        /// <summary>Rooms, tag types, dimension styles, title blocks and view templates of a project document.</summary>
        public static string InspectRooms(Document doc)
        {
            // Unlike Generate, which reports problems in JSON, this method throws on a null
            // document.
            if (doc == null)
            {
                throw new ArgumentNullException("doc");
            }

            var result = new InspectDto
            {
                ApiVersion = ApiVersion,
                DocumentTitle = doc.Title,
                DocumentPath = doc.PathName
            };

            // Collects every room instance, including unplaced and zero-area ones. These are
            // reported with Selectable false rather than filtered out.
            var rooms = new FilteredElementCollector(doc)
                .OfCategory(BuiltInCategory.OST_Rooms)
                .WhereElementIsNotElementType()
                .OfType<Room>()
                .OrderBy(x => x.Number)
                .ToList();
            foreach (var room in rooms)
            {
                // The level name falls back to an empty string when the level element cannot be
                // resolved.
                var level = doc.GetElement(room.LevelId) as Level;
                // The room name is read from the ROOM_NAME parameter and becomes an empty string
                // when the parameter or its value is missing.
                result.Rooms.Add(new RoomDto
                {
                    UniqueId = room.UniqueId,
                    Id = RoomDocsIds.Value(room.Id).ToString(),
                    Number = room.Number,
                    Name = room.get_Parameter(BuiltInParameter.ROOM_NAME)?.AsString() ?? "",
                    Level = level?.Name ?? "",
                    AreaM2 = System.Math.Round(room.Area * 0.09290304, 2),
                    Selectable = room.Location != null && room.Area > 0
                });
            }

            // One entry per known tag category, even when no tag type of that category is loaded;
            // LoadedTagTypes is then empty.
            foreach (var category in RoomDocsTagging.Categories)
            {
                result.TagCategories.Add(new TagCategoryDto
                {
                    Key = category.Key,
                    Name = category.Name,
                    LoadedTagTypes = RoomDocsTagging.Types(doc, category).Select(t => t.Family.Name + " : " + t.Name).ToList()
                });
            }

            // Dimension style names come from RoomDocsDimensions.Types, the same source
            // ApplyOverrides matches DimensionRequestDto.Style against.
            result.DimensionStyles = RoomDocsDimensions.Types(doc).Select(t => t.Name).ToList();
            // Title block types are labelled "Family : Type" and sorted alphabetically.
            result.TitleBlocks = new FilteredElementCollector(doc)
                .OfCategory(BuiltInCategory.OST_TitleBlocks).OfClass(typeof(FamilySymbol))
                .Cast<FamilySymbol>().Select(t => t.FamilyName + " : " + t.Name).OrderBy(x => x).ToList();
            // Only views flagged as templates are listed, labelled by view type and name.
            result.ViewTemplates = new FilteredElementCollector(doc).OfClass(typeof(RevitView))
                .Cast<RevitView>().Where(v => v.IsTemplate).Select(v => v.ViewType.ToString() + " : " + v.Name)
                .OrderBy(x => x).ToList();

            // Serialized with the shared Write helper.
            return Write(result);
        }

        #endregion

        #region Generate

        /// <summary>JSON result. Always returns JSON; envelope detail lives in the response DTO.</summary>
        public static string Generate(Document doc, string requestJson)
        {
            // Ok stays false until a dry run or run succeeds, so every early return reports
            // failure.
            var response = new GenerateResponseDto { ApiVersion = ApiVersion };

            GenerateRequestDto request;
            try
            {
                // A null request body is treated as an empty object, which then fails the
                // room-selection check below.
                request = Read<GenerateRequestDto>(requestJson ?? "{}");
            }
            catch (Exception ex)
            {
                response.Errors.Add("Request is not valid JSON for RoomDocs: " + ex.Message);
                return Write(response);
            }

            // Each early check returns before the form is built or the settings are touched, so
            // nothing is reset or reloaded for these failures.
            if (doc == null)
            {
                response.Errors.Add("No Revit document.");
                return Write(response);
            }
            if (doc.IsFamilyDocument)
            {
                response.Errors.Add("RoomDocs works in project documents, not families.");
                return Write(response);
            }
            // IsModifiable is true while a transaction is open. RoomDocsRunner.Run opens its own,
            // so calling from inside one is refused.
            if (doc.IsModifiable)
            {
                response.Errors.Add("A transaction is already open. Call RoomDocsApi.Generate outside any "
                    + "transaction; RoomDocs opens its own.");
                return Write(response);
            }
            if (doc.IsReadOnly)
            {
                response.Errors.Add("The document is read-only.");
                return Write(response);
            }

            // Both sets ignore case and drop duplicates; missing lists become empty sets.
            var ids = new HashSet<string>(request.RoomUniqueIds ?? new List<string>(), StringComparer.OrdinalIgnoreCase);
            var numbers = new HashSet<string>(request.RoomNumbers ?? new List<string>(), StringComparer.OrdinalIgnoreCase);
            if (ids.Count == 0 && numbers.Count == 0)
            {
                response.Errors.Add("Select rooms with roomUniqueIds and/or roomNumbers (see InspectRooms).");
                return Write(response);
            }
            // The limit counts distinct entries across both sets, so 1500 ids plus 600 numbers
            // (2100) is rejected even if they name the same rooms.
            if (ids.Count + numbers.Count > 2000)
            {
                response.Errors.Add("Too many rooms in one request (limit 2000).");
                return Write(response);
            }

            try
            {
                // Both usings dispose the headless scope and the form whether the block returns
                // normally, returns at the dry run or throws.
                using (RoomDocsUi.BeginHeadless())
                using (var form = new Interior_View_Generator_Form(doc, doc.Application))
                {
                    // Builds the form's model before any preset load or room selection is applied
                    // to it.
                    form.InitializeWpfModel();

                    if (!string.IsNullOrWhiteSpace(request.PresetPath))
                    {
                        // A missing file becomes an exception, so it lands in Errors through the
                        // catch below and the shared state is cleared.
                        if (!File.Exists(request.PresetPath))
                        {
                            throw new InvalidOperationException("Preset not found: " + request.PresetPath);
                        }

                        form.LoadWpfPreset(request.PresetPath);
                        // Names of preset items with no counterpart in this project. They are
                        // returned in MissingPresetResources and also abort the call.
                        var missing = form.WpfUnmappedResources();
                        if (missing.Length > 0)
                        {
                            response.MissingPresetResources.AddRange(missing);
                            throw new InvalidOperationException("The preset refers to resources that are not in "
                                + "this project. Load them, or open RoomDocs, map replacements and save a new preset.");
                        }
                    }

                    // A non-null return is an error message and aborts the call.
                    var migrationError = form.MigrateWpfLegacy3D();
                    if (migrationError != null)
                    {
                        throw new InvalidOperationException(migrationError);
                    }

                    // A room is selected when its UniqueId or its number is in the requested sets.
                    // The return value is the count of rooms actually selected.
                    int selected = form.WpfSelectRooms(room =>
                        ids.Contains(room.UniqueId) || numbers.Contains(room.Number ?? ""));
                    // Builds the room list from the form's Tag values. Each requested id and
                    // number without a match in it becomes a warning rather than an error.
                    var found = form.WpfAllRooms.Select(x => x.Tag as Room).Where(x => x != null).ToList();
                    foreach (var missingId in ids.Where(id => !found.Any(x => string.Equals(x.UniqueId, id, StringComparison.OrdinalIgnoreCase))))
                    {
                        response.Warnings.Add("Room not found or not selectable: " + missingId);
                    }
                    foreach (var missingNumber in numbers.Where(n => !found.Any(x => string.Equals(x.Number, n, StringComparison.OrdinalIgnoreCase))))
                    {
                        response.Warnings.Add("Room number not found or not selectable: " + missingNumber);
                    }
                    // Aborts only when nothing at all was selected; partial matches continue with
                    // warnings.
                    if (selected == 0)
                    {
                        throw new InvalidOperationException("None of the requested rooms can be documented "
                            + "(placed rooms with area > 0 only).");
                    }

                    // Commits the form's inputs; a false result aborts the call.
                    if (!form.CommitInputs(false))
                    {
                        throw new InvalidOperationException("RoomDocs settings are not valid.");
                    }

                    // Runs after the form's inputs are committed, so the request's tag and
                    // dimension settings are written to IVG_Parameters last. It throws on unknown
                    // categories, tag types, styles or positions.
                    ApplyOverrides(doc, request, response.Warnings);

                    // Read back from the shared parameters, so the response reflects what the run
                    // will use.
                    response.SelectedRooms = IVG_Parameters.Selected_Rooms.Select(x => x.Number).ToList();
                    response.DocumentationTypes = (IVG_Parameters.Creation_Types ?? new List<IVG_CREATION_TYPE>())
                        .Select(t => t.ViewType.ToString()).ToList();

                    // A dry run resets the shared selection state before returning, leaving the
                    // next call to start empty.
                    if (request.DryRun)
                    {
                        response.Ok = true;
                        response.DryRun = true;
                        response.Message = "Valid: " + selected + " room(s) would be documented. No changes were made.";
                        ClearParameters();
                        return Write(response);
                    }

                    // Performs the actual model changes. Only the ids it reports are turned into
                    // response entries.
                    var actual = RoomDocsRunner.Run(doc, true);

                    // Ids that no longer resolve to a sheet are silently skipped.
                    foreach (var id in actual.CreatedSheetIds)
                    {
                        if (doc.GetElement(id) is ViewSheet sheet)
                        {
                            response.CreatedSheets.Add(new ElementDto
                            {
                                Id = RoomDocsIds.Value(id).ToString(), UniqueId = sheet.UniqueId,
                                Name = sheet.Name, Number = sheet.SheetNumber, Kind = "Sheet"
                            });
                        }
                    }
                    foreach (var id in actual.CreatedViewIds)
                    {
                        // Schedules are left out of CreatedViews even though they are views.
                        if (doc.GetElement(id) is RevitView view && !(view is ViewSchedule))
                        {
                            response.CreatedViews.Add(new ElementDto
                            {
                                Id = RoomDocsIds.Value(id).ToString(), UniqueId = view.UniqueId,
                                Name = view.Name, Kind = view.ViewType.ToString()
                            });
                        }
                    }

                    // Review lists are capped at 200 entries, as are the runner messages below, to
                    // keep the response bounded.
                    response.Tags = new TagSummaryDto
                    {
                        Enabled = actual.TaggingEnabled,
                        Created = actual.TagResult.Created,
                        AlreadyTagged = actual.TagResult.AlreadyTagged,
                        SkippedEdgeOn = actual.TagResult.SkippedEdgeOn,
                        Review = actual.TagResult.Review.Take(200).ToList()
                    };
                    response.Dimensions = new DimensionSummaryDto
                    {
                        Enabled = actual.DimensionsEnabled,
                        Created = actual.DimensionResult.Created,
                        Retained = actual.DimensionResult.Retained,
                        Review = actual.DimensionResult.Review.Take(200).ToList()
                    };
                    // Runner messages are surfaced as warnings, not errors, since the run itself
                    // succeeded.
                    response.Warnings.AddRange(actual.Messages.Take(200));
                    response.Ok = true;
                    response.Message = "Created " + response.CreatedSheets.Count + " sheet(s) and "
                        + response.CreatedViews.Count + " view(s) for " + selected + " room(s). "
                        + "One Undo step: 'Interior View Generation'.";
                }
            }
            catch (Exception ex)
            {
                // Any failure, including validation thrown on purpose above, resets the shared
                // state and is reported in Errors with Ok false. The full exception is written to
                // the log.
                ClearParameters();
                response.Ok = false;
                response.Errors.Add(ex.Message);
                Logger.Log("RoomDocsApi.Generate: " + ex);
            }
            finally
            {
                try
                {
                    // Reloads the saved settings after every call that reached the form,
                    // discarding in-memory changes made by the headless form or a preset. Failures
                    // here are ignored.
                    Properties.Settings.Default.Reload();
                }
                catch (Exception)
                {
                }
            }

            return Write(response);
        }

        /// <summary>
        /// Resolves a position value to an index into names. Blank returns fallback. Otherwise it
        /// tries an in-range integer, then an exact name, then the first name starting with the
        /// value. Anything else throws, with the exception message listing the valid names.
        /// </summary>
        static int Choice(string value, string[] names, int fallback, string what)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return fallback;
            }
            int numeric;
            // int.TryParse accepts surrounding spaces, so " 2 " with four names returns 2. A value
            // like "7" or "-1" is out of range and falls through to the name checks.
            if (int.TryParse(value, out numeric) && numeric >= 0 && numeric < names.Length)
            {
                return numeric;
            }
            for (int i = 0; i < names.Length; i++)
            {
                if (string.Equals(names[i], value.Trim(), StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            // The prefix match takes the first name in array order, so an ambiguous prefix
            // resolves to the earlier entry.
            for (int i = 0; i < names.Length; i++)
            {
                if (names[i].StartsWith(value.Trim(), StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            // Reaches the caller's catch in Generate, so the message ends up in the response's
            // Errors.
            throw new InvalidOperationException(what + ": unknown value '" + value + "'. Use one of: " + string.Join(", ", names) + ".");
        }

        /// <summary>
        /// Translates the request's optional tags and dimensions blocks into option objects. Each
        /// block is validated and then stored in IVG_Parameters, replacing what the committed form
        /// or preset set up. A null block leaves that part of the settings as it was.
        /// </summary>
        static void ApplyOverrides(Document doc, GenerateRequestDto request, List<string> warnings)
        {
            if (request.Tags != null)
            {
                var tagging = new RoomDocsTagOptions { Enabled = request.Tags.Enabled };
                if (tagging.Enabled)
                {
                    foreach (var rule in request.Tags.Rules ?? new List<TagRuleDto>())
                    {
                        // A category matches by key or display name, ignoring case.
                        var category = RoomDocsTagging.Categories.FirstOrDefault(
                            c => string.Equals(c.Key, rule.Category, StringComparison.OrdinalIgnoreCase)
                                || string.Equals(c.Name, rule.Category, StringComparison.OrdinalIgnoreCase));
                        if (category == null)
                        {
                            throw new InvalidOperationException("Tags: unknown category '" + rule.Category + "'. See Capabilities().tagCategories.");
                        }

                        // A category with no loaded tag types only adds a warning and skips the
                        // rule, while an unknown category aborts.
                        var types = RoomDocsTagging.Types(doc, category);
                        if (types.Count == 0)
                        {
                            warnings.Add("Tags: no tag family loaded for " + category.Name + "; rule skipped.");
                            continue;
                        }
                        Func<FamilySymbol, string> label = t => t.Family.Name + " : " + t.Name;
                        FamilySymbol type;
                        // An explicit tagType is matched exactly against "Family : Type" first,
                        // then as a case-insensitive substring, taking the first hit in list
                        // order.
                        if (!string.IsNullOrWhiteSpace(rule.TagType))
                        {
                            type = types.FirstOrDefault(t => string.Equals(label(t), rule.TagType, StringComparison.OrdinalIgnoreCase))
                                ?? types.FirstOrDefault(t => label(t).IndexOf(rule.TagType, StringComparison.OrdinalIgnoreCase) >= 0);
                        }
                        else
                        {
                            // Without a tagType, the first loaded type of the category is used.
                            type = types[0];
                        }
                        if (type == null)
                        {
                            throw new InvalidOperationException("Tags: no loaded tag type matching '" + rule.TagType
                                + "' for " + category.Name + ". Loaded: " + string.Join("; ", types.Select(label)));
                        }

                        // Rules for the Rooms category never tag elevations, whatever the request
                        // says.
                        bool isRoomCategory = category.Key == "Rooms";
                        // Omitted flags default to floor plan on, ceiling plan off and elevations
                        // off. An unparseable position throws through Choice.
                        tagging.Rules.Add(new RoomDocsTagRule
                        {
                            CategoryKey = category.Key,
                            TypeId = type.Id,
                            FloorPlan = rule.FloorPlan ?? true,
                            CeilingPlan = rule.CeilingPlan ?? false,
                            Elevations = !isRoomCategory && (rule.Elevations ?? false),
                            Leader = rule.Leader,
                            Vertical = rule.Vertical,
                            Position = Choice(rule.Position, RoomDocsTagging.PositionNames, 0, "Tags " + category.Name + " position")
                        });
                    }
                }
                // An enabled block whose rules were all skipped is turned off, so validation and
                // the runner see tagging disabled rather than enabled with no rules.
                if (tagging.Enabled && tagging.Rules.Count == 0)
                {
                    tagging.Enabled = false;
                }
                // Validation runs before the options are stored, so an invalid set never reaches
                // IVG_Parameters.
                RoomDocsTagging.Validate(doc, tagging);
                IVG_Parameters.Tagging = tagging;
            }

            if (request.Dimensions != null)
            {
                var requestDimensions = request.Dimensions;
                var styles = RoomDocsDimensions.Types(doc);
                // A missing style is fatal only when dimensions are enabled. A disabled block
                // still replaces the settings, with TypeId left null when there is nothing to
                // pick.
                if (requestDimensions.Enabled && styles.Count == 0)
                {
                    throw new InvalidOperationException("Dimensions: no linear dimension style is loaded.");
                }
                DimensionType style;
                // Style lookup mirrors tag types: exact name, then substring, and the first style
                // when none is requested.
                if (!string.IsNullOrWhiteSpace(requestDimensions.Style) && styles.Count != 0)
                {
                    style = styles.FirstOrDefault(t => string.Equals(t.Name, requestDimensions.Style, StringComparison.OrdinalIgnoreCase))
                        ?? styles.FirstOrDefault(t => t.Name.IndexOf(requestDimensions.Style, StringComparison.OrdinalIgnoreCase) >= 0);
                }
                else
                {
                    style = styles.FirstOrDefault();
                }
                // An unmatched style name throws only when enabled; otherwise style stays null and
                // TypeId is stored as null.
                if (requestDimensions.Enabled && style == null)
                {
                    throw new InvalidOperationException("Dimensions: no linear style matching '" + requestDimensions.Style
                        + "'. Loaded: " + string.Join("; ", styles.Select(t => t.Name)));
                }

                // Omitted directions default to on. Blank positions fall back to index 3 for
                // horizontal and index 4 for vertical in their name lists.
                var dimensions = new RoomDocsDimensionOptions
                {
                    Enabled = requestDimensions.Enabled,
                    Horizontal = requestDimensions.Horizontal ?? true,
                    Vertical = requestDimensions.Vertical ?? true,
                    TypeId = style?.Id,
                    InsetMm = requestDimensions.OffsetMm ?? 200,
                    HorizontalPosition = Choice(requestDimensions.HorizontalPosition,
                        RoomDocsDimensions.HorizontalPositionNames, 3, "Dimensions horizontalPosition"),
                    VerticalPosition = Choice(requestDimensions.VerticalPosition,
                        RoomDocsDimensions.VerticalPositionNames, 4, "Dimensions verticalPosition")
                };
                RoomDocsDimensions.Validate(doc, dimensions);
                IVG_Parameters.Dimensions = dimensions;
                // Edits each documentation type already present in IVG_Parameters.Creation_Types.
                // Floor plans and both elevation kinds get the new options; every other type has
                // its dimension options cleared.
                foreach (var type in IVG_Parameters.Creation_Types ?? new List<IVG_CREATION_TYPE>())
                {
                    bool takesDimensions = type.ViewType == IVG_ViewType.Floor_Plan
                        || type.ViewType == IVG_ViewType.Elevation_by_marker
                        || type.ViewType == IVG_ViewType.Elevation_by_wall;
                    // Dimensioning is switched on only when the view kind takes dimensions and the
                    // request enabled them.
                    type.DimensionSelected = takesDimensions && requestDimensions.Enabled;
                    type.DimensionOptions = takesDimensions ? dimensions : null;
                }
            }
        }

        /// <summary>
        /// Empties the shared sheet, view and room selections and the active sheet between calls.
        /// Exceptions are swallowed so a failure during cleanup cannot replace the error being
        /// reported.
        /// </summary>
        static void ClearParameters()
        {
            try
            {
                IVG_Parameters.iVG_SHEETs.Clear();
                IVG_Parameters.IVG_Views.Clear();
                IVG_Parameters.Selected_Rooms.Clear();
                IVG_Parameters.Active_Sheet = null;
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region JSON

        /// <summary>
        /// Serializes any DataContract object to a UTF-8 JSON string. The writer settings are
        /// created fresh for every call.
        /// </summary>
        static string Write<T>(T value)
        {
            // Simple dictionary format writes dictionaries as plain JSON objects instead of
            // key/value arrays.
            var serializer = new DataContractJsonSerializer(typeof(T), new DataContractJsonSerializerSettings
            {
                UseSimpleDictionaryFormat = true
            });
            using (var stream = new MemoryStream())
            {
                serializer.WriteObject(stream, value);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        /// <summary>
        /// Deserializes JSON into T with default serializer settings. Malformed JSON throws, and
        /// Generate turns that into a response error.
        /// </summary>
        static T Read<T>(string json)
        {
            var serializer = new DataContractJsonSerializer(typeof(T));
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(json)))
            {
                return (T)serializer.ReadObject(stream);
            }
        }

        #endregion
    }
}
