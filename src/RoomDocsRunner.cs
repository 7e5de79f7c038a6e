/*
 * Runs one view-and-sheet generation pass over the selected rooms inside a single Revit
 * transaction, then reports which views and sheets appeared. For each room, floor plans are
 * created first so that elevation, ceiling and 3D views can be given the room's first plan.
 * Per-type view lists are gathered into rows, stamped with their type's dimension policy and
 * appended to the shared IVG_Parameters.IVG_Views. Dimensions, tags and viewport footprints are
 * then computed over all collected views before views are assigned to sheets and sheets are
 * created. The shared static state in IVG_Parameters is reset in a finally block whether the run
 * returns or throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;

namespace Interior_View_Generator
{
    // UI-free view/sheet generation run shared by the dialog and the headless path. When headless,
    // notifications are collected into the result instead of being shown.
    internal static class RoomDocsRunner {
        // Scale map for generated floor plan views (element id value -> scale), cleared at the start of each run.
        internal static readonly Dictionary<long, int> FloorPlanScales = new Dictionary<long, int>();

        /// <summary>
        /// Reads rooms, creation types, title block and settings from IVG_Parameters, which must be
        /// filled before the call; the finally block clears views, sheets, selected rooms and the
        /// active sheet, so each fill-then-run pair is used once. A failed commit throws instead of
        /// returning a result.
        /// </summary>
        internal static RoomDocsRunResult Run(Document doc, bool headless) {
            if (doc == null) { throw new ArgumentNullException("doc"); }
            // Flags are taken at the start of the run; a null settings object counts as disabled.
            var result = new RoomDocsRunResult {
                TaggingEnabled   = IVG_Parameters.Tagging != null && IVG_Parameters.Tagging.Enabled,
                DimensionsEnabled = IVG_Parameters.Dimensions != null && IVG_Parameters.Dimensions.Enabled
            };

            // View/sheet ids present before generation starts, so the result reports what THIS run created.
            var preRun = new HashSet<long>(new FilteredElementCollector(doc).OfClass(typeof(View)).ToElementIds().Select(RoomDocsIds.Value));
            // Row alignment is forced to bottom on every run, replacing whatever value was set
            // before.
            IVG_Parameters.Row_Alignment = IVG_RowAlignmentType.Bottom;
            FloorPlanScales.Clear();                                      //  per-run scale map for FLOOR PLAN views
            // While headless, every RoomDocsUi.Show during the run is stored in a list instead of
            // opening a dialog; the scope is disposed in finally, so the previous mode returns
            // even after an exception.
            IDisposable headlessScope = headless ? RoomDocsUi.BeginHeadless() : null;

            try {
                using (Transaction transaction = new Transaction(doc, "Interior View Generation")) {
                    // Called after the transaction object is created but before Start, so this
                    // adjustment runs outside the open transaction.
                    IVG_ViewCreationUtils.AdjustParametersForMetricUnits(doc);

                    transaction.Start();

                    // Calculates optimal sheet space for the config
                    IVG_ViewCreationUtils.CalculateSheetSpace(IVG_Parameters.TitleBlock_Family);
                    // Runs after CalculateSheetSpace, in that order, so it works on the sheet
                    // space just calculated for the title block.
                    IVG_ViewCreationUtils.AdjustSheetSpaceForLegend(doc);

                    // Each room gets its own rowViews list with one slot per creation type, all
                    // null at first; slot i holds the views of Creation_Types[i] and stays null
                    // when that type produced nothing.
                    foreach (Room room in IVG_Parameters.Selected_Rooms) {
                        // Prepare list to contain row's lists of views
                        var rowViews = new List<List<IVG_VIEW>>(new List<IVG_VIEW>[IVG_Parameters.Creation_Types.Count]);
                        // Collects only floor plan views; its first entry is the host handed to
                        // elevation and 3D creation in the second pass, or null when no plan was
                        // made.
                        var rowHostViews = new List<IVG_VIEW>();

                        // Pass 1: create all floor plan views and apply masking
                        for (int i = 0; i < IVG_Parameters.Creation_Types.Count; i++) {
                            var type = IVG_Parameters.Creation_Types[i];
                            if (type.ViewType == IVG_ViewType.Floor_Plan) {
                                var ivg_views = IVG_ViewCreationUtils.Create_Views_Plans(doc, room, type);
                                if (ivg_views != null && ivg_views.Count > 0) {
                                    // Only the first view of a type's list carries that type's
                                    // NewLine flag, marking where a layout row begins.
                                    ivg_views[0].New_Row = type.NewLine;
                                    rowHostViews.AddRange(ivg_views);
                                    rowViews[i] = ivg_views;
                                }

                                // Masking draws a filled region around the room at
                                // MASK_FRAME_OFFSET_CM in each created plan. A missing line style
                                // skips masking for this type with one message; a failure in one
                                // view is reported and the next view is still tried.
                                if (global::Interior_View_Generator.Properties.Settings.Default.FP_Masking && ivg_views != null && ivg_views.Count > 0) {
                                    var style = IVG_ViewCreationUtils.GetLineStyleByName(doc, global::Interior_View_Generator.Properties.Settings.Default.FP_LINE);
                                    if (style == null) {
                                        RoomDocsUi.Show("IVG", "Line style '" + global::Interior_View_Generator.Properties.Settings.Default.FP_LINE + "' was not found. Skipping FP masking.");
                                    } else {
                                        double offset = IVG_ViewCreationUtils.MASK_FRAME_OFFSET_CM;
                                        foreach (var ivg in ivg_views) {
                                            var fpView = ivg.Revit_View as ViewPlan; if (fpView == null) { continue; }
                                            try {
                                                var fr = IVG_ViewCreationUtils.CreateFilledRegionAroundRoom(doc, fpView, room, offset, true, null);
                                                IVG_ViewCreationUtils.SetSketchLineStyles(doc, fr, style, null, null, null, null);
                                            } catch (Exception ex) { RoomDocsUi.Show("IVG", "FP masking failed in '" + fpView.Name + "': " + ex.Message); }
                                        }
                                    }
                                    // Regenerates once after masking; the regeneration that
                                    // follows runs for every floor plan type whether or not
                                    // masking happened.
                                    doc.Regenerate();
                                }

                                doc.Regenerate();
                            }
                        }

                        // Pass 2: create elevation, ceiling and 3D views that depend on floor plans
                        for (int i = 0; i < IVG_Parameters.Creation_Types.Count; i++) {
                            var type = IVG_Parameters.Creation_Types[i];
                            // Floor plan slots were filled in the first pass and are left
                            // unchanged here.
                            if (type.ViewType == IVG_ViewType.Floor_Plan) { continue; }
                            List<IVG_VIEW> ivg_views = null;
                            if (type.ViewType == IVG_ViewType.Ceiling_Plan) {
                                ivg_views = IVG_ViewCreationUtils.Create_Views_Plans(doc, room, type);
                                // Ceiling plans follow the same masking steps as floor plans but
                                // use the CP settings and line style.
                                if (global::Interior_View_Generator.Properties.Settings.Default.CP_Masking && ivg_views != null && ivg_views.Count > 0) {
                                    var style = IVG_ViewCreationUtils.GetLineStyleByName(doc, global::Interior_View_Generator.Properties.Settings.Default.CP_LINE);
                                    if (style == null) {
                                        RoomDocsUi.Show("IVG", "Line style '" + global::Interior_View_Generator.Properties.Settings.Default.CP_LINE + "' was not found. Skipping CP masking.");
                                    } else {
                                        double offset = IVG_ViewCreationUtils.MASK_FRAME_OFFSET_CM;
                                        foreach (var ivg in ivg_views) {
                                            var cpView = ivg.Revit_View as ViewPlan; if (cpView == null) { continue; }
                                            try {
                                                var fr = IVG_ViewCreationUtils.CreateFilledRegionAroundRoom(doc, cpView, room, offset, true, null);
                                                IVG_ViewCreationUtils.SetSketchLineStyles(doc, fr, style, null, null, null, null);
                                            } catch (Exception ex) { RoomDocsUi.Show("IVG", "CP masking failed in '" + cpView.Name + "': " + ex.Message); }
                                        }
                                    }
                                    doc.Regenerate();
                                }
                            } else if (type.ViewType == IVG_ViewType.Room_3D) {
                                // The row's 3D view is built with the room's first floor plan, or
                                // null when no plan exists, and wrapped in a one-element list.
                                ivg_views = new List<IVG_VIEW> { Room3DViewGenerator.CreateForRow(doc, room, IVG_Parameters.Room3D, rowHostViews.FirstOrDefault(), type) };
                            } else if (type.ViewType == IVG_ViewType.Elevation_by_wall) {
                                var fp = rowHostViews.FirstOrDefault();
                                // Both elevation kinds receive the room's first floor plan view,
                                // or null when none exists.
                                ivg_views = IVG_ViewCreationUtils.Create_Views_Elevations_by_Wall(doc, room, type, fp);
                            } else if (type.ViewType == IVG_ViewType.Elevation_by_marker) {
                                var fp = rowHostViews.FirstOrDefault();
                                ivg_views = IVG_ViewCreationUtils.Create_Views_Elevations_by_Marker(doc, room, type, fp);
                            }

                            if (ivg_views != null && ivg_views.Count > 0) {
                                ivg_views[0].New_Row = type.NewLine;
                                rowViews[i] = ivg_views;

                                foreach (var ivg in ivg_views) {
                                    // Elevation masking applies to each view that is a ViewSection
                                    // when EV_Masking is on; the region follows the crop box and
                                    // each side gets its own named style. A style name that is not
                                    // found is passed on as null rather than skipping masking as
                                    // the plan cases do.
                                    var elevView = ivg.Revit_View as ViewSection; if (elevView == null || !global::Interior_View_Generator.Properties.Settings.Default.EV_Masking) { continue; }

                                    var fr = IVG_ViewCreationUtils.CreateFilledRegionFromCropBox(doc, elevView);

                                    var topName   = global::Interior_View_Generator.Properties.Settings.Default.EV_LINE_TOP;
                                    var bottomName= global::Interior_View_Generator.Properties.Settings.Default.EV_LINE_BOTTOM;
                                    var leftName  = global::Interior_View_Generator.Properties.Settings.Default.EV_LINE_LEFT;
                                    var rightName = global::Interior_View_Generator.Properties.Settings.Default.EV_LINE_RIGHT;

                                    var topStyle    = IVG_ViewCreationUtils.GetLineStyleByName(doc, topName);
                                    var bottomStyle = IVG_ViewCreationUtils.GetLineStyleByName(doc, bottomName);
                                    var leftStyle   = IVG_ViewCreationUtils.GetLineStyleByName(doc, leftName);
                                    var rightStyle  = IVG_ViewCreationUtils.GetLineStyleByName(doc, rightName);

                                    IVG_ViewCreationUtils.SetSketchLineStyles(doc, fr, null, topStyle, bottomStyle, leftStyle, rightStyle);
                                }
                            }
                        }
                        // Optional 3D view per row when no 3D row type is configured
                        if (IVG_Parameters.Room3D.Enabled) {
                            // When 3D is enabled but no creation type is Room_3D, one extra 3D
                            // view is appended after the per-type slots; with 3 types it lands at
                            // index 3.
                            bool has3dType = IVG_Parameters.Creation_Types.Any(t => t.ViewType == IVG_ViewType.Room_3D);
                            if (!has3dType) {
                                var v = Room3DViewGenerator.Create(doc, room, IVG_Parameters.Room3D, rowHostViews.FirstOrDefault());
                                rowViews.Add(new List<IVG_VIEW> { v });
                            }
                        }
                        // The room's first row with views always starts a new row, whatever its
                        // NewLine setting says.
                        var firstRow = rowViews.FirstOrDefault(r => r != null && r.Count > 0);
                        if (firstRow != null) { firstRow[0].New_Row = true; }
                        // Dimension policy snapshot per created view (from its row type; none for the extra 3D row)
                        for (int vi = 0; vi < rowViews.Count; vi++) {
                            var vl = rowViews[vi];
                            // Null slots are skipped, so a type that produced no views adds
                            // nothing to IVG_Views.
                            if (vl == null) { continue; }
                            foreach (var view in vl) {
                                // Slots below Creation_Types.Count take that type's
                                // DimensionSelected and DimensionOptions; the extra 3D slot at
                                // index Count gets false and null.
                                view.DimensionSelected = vi < IVG_Parameters.Creation_Types.Count && IVG_Parameters.Creation_Types[vi].DimensionSelected;
                                view.DimensionOptions  = vi < IVG_Parameters.Creation_Types.Count ? IVG_Parameters.Creation_Types[vi].DimensionOptions : null;
                            }
                            // Views are appended in creation type order, room after room, and this
                            // is the order sheet assignment later receives.
                            IVG_Parameters.IVG_Views.AddRange(vl);
                        }

                        doc.Regenerate();
                    }

                    // Dimensions and tags are generated before sheet placement.
                    RoomDocsDimensionResult dimResult = RoomDocsDimensions.Generate(doc, IVG_Parameters.IVG_Views, IVG_Parameters.Dimensions);
                    RoomDocsTagResult tagResult = RoomDocsTagging.Generate(doc, IVG_Parameters.IVG_Views, IVG_Parameters.Tagging);
                    // Footprints are measured after dimensions and tags exist in the views, using
                    // the configured viewport type.
                    RoomDocsViewportFootprints.Measure(doc, IVG_Parameters.IVG_Views,
                        global::Interior_View_Generator.Properties.Settings.Default.Viewport_type);

                    // Using generated data assign views to sheets
                    IVG_ViewCreationUtils.Assign_Views_To_Sheets(IVG_Parameters.IVG_Views);
                    // Unique sheet names and numbers are enforced after assignment and before the
                    // sheets are created in Revit.
                    IVG_ViewCreationUtils.EnsureUniqueSheetNamesAndNumbers(doc);

                    IVG_ViewCreationUtils.Create_Sheets_In_Revit(doc);

                    // Any status other than Committed throws, so neither created ids nor tag and
                    // dimension results are returned for a rolled-back run.
                    if (transaction.Commit() != TransactionStatus.Committed) {
                        throw new InvalidOperationException("Revit did not commit the RoomDocs generation. No successful result can be reported.");
                    }
                    result.TagResult = tagResult ?? result.TagResult;                       // reported only after a successful commit
                    result.DimensionResult = dimResult ?? result.DimensionResult;
                }

                // Every view/sheet that exists now but not in the pre-run snapshot is one this run created.
                foreach (View v in from View v in new FilteredElementCollector(doc).OfClass(typeof(View)) where !preRun.Contains(RoomDocsIds.Value(v.Id)) select v) {
                    // The diff runs after the commit; each view whose id value is not in preRun is
                    // counted, with sheets kept apart from other views.
                    if (v is ViewSheet) { result.CreatedSheetIds.Add(v.Id); } else { result.CreatedViewIds.Add(v.Id); }
                }
                // Messages are copied here, before finally disposes the scope and puts the
                // previous list back.
                if (headless) { result.Messages.AddRange(RoomDocsUi.Collected); }   // collected notifications
                return result;
            } finally {
                // Reset generation state so a repeated run recreates (not reuses) the same rooms.
                try { IVG_Parameters.iVG_SHEETs.Clear(); IVG_Parameters.IVG_Views.Clear(); IVG_Parameters.Selected_Rooms.Clear(); IVG_Parameters.Active_Sheet = null; } catch { }
                // Disposed after the reset, whose exceptions are swallowed, so the headless mode
                // is restored even if clearing fails.
                if (headlessScope != null) { headlessScope.Dispose(); }
            }
        }
    }

    // Element-id value; -1 for a null id.
    internal static class RoomDocsIds {
        /// <summary>
        /// Compares ids by their numeric value so they can be stored in a HashSet of longs.
        /// </summary>
        internal static long Value(Autodesk.Revit.DB.ElementId id) { return id == null ? -1L : id.Value; }
    }

    // Separator-aware view-name composition: inserts one ASCII underscore between value and suffix
    // unless the value ends with or the suffix starts with a separator.
    public static class RoomDocsNaming {
        /// <summary>
        /// Besides ASCII characters, the list holds a middle dot and an en dash, which also count
        /// as separators.
        /// </summary>
        static readonly char[] Separators = { ' ', '_', '-', '.', '·', '/', '(', '–' };

        /// <summary>
        /// Null prefix or suffix become empty and a null or empty value becomes "Unknown"; with no
        /// suffix no underscore is added. For example ("A", "101", "West") gives "A101_West", ("",
        /// "101", " West") gives "101 West" and ("", "Room-", "B") gives "Room-B".
        /// </summary>
        public static string Compose(string prefix, string parameterValue, string suffix) {
            prefix = prefix ?? ""; parameterValue = string.IsNullOrEmpty(parameterValue) ? "Unknown" : parameterValue; suffix = suffix ?? "";
            if (suffix.Length == 0) { return prefix + parameterValue; }
            bool sepAfterValue = Array.IndexOf(Separators, suffix[0]) >= 0 || (parameterValue.Length > 0 && Array.IndexOf(Separators, parameterValue[parameterValue.Length - 1]) >= 0);
            return prefix + parameterValue + (sepAfterValue ? "" : "_") + suffix;
        }

        /// <summary>
        /// The number is padded to at least two digits: 3 gives "Name_03", while 123 gives
        /// "Name_123".
        /// </summary>
        public static string WithRunningNumber(string baseName, int runningNumber) { return baseName + "_" + runningNumber.ToString("D2"); }
    }
}
