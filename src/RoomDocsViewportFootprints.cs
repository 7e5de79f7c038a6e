/*
 * Measures the sheet space each view will take as a viewport and stores it on the IVG_VIEW
 * objects. Measure places the views one at a time on a temporary sheet and unions each viewport
 * box with its title outline. TryMeasureVisualFootprint may tighten that envelope before
 * Width_On_Sheet, Height_On_Sheet and ViewportPlacementOffset are written. All of this needs an
 * open transaction; the tightening step also opens its own SubTransaction. Most tightening
 * problems fall back to the raw envelope with a log entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Interior_View_Generator
{
    /// <summary>
    /// Measures final Viewport bodies inside a temporary probe sheet.
    /// The caller is expected to roll the enclosing transaction back.
    /// </summary>
    public static class RoomDocsViewportFootprints
    {
        public static void Measure(Document doc, IEnumerable<IVG_VIEW> views, string viewportTypeName)
        {
            // The type is matched by family name "Viewport" and the given name; when nothing
            // matches, no element has been created yet.
            ElementType viewportType = new FilteredElementCollector(doc).OfClass(typeof(ElementType)).Cast<ElementType>()
                .FirstOrDefault(x => x.FamilyName == "Viewport" && x.Name == viewportTypeName);
            if (viewportType == null) throw new InvalidOperationException("Select an available viewport type before generating sheets.");
            // InvalidElementId creates the sheet without a titleblock, leaving only the measured
            // viewport on it.
            ViewSheet probe = ViewSheet.Create(doc, ElementId.InvalidElementId);
            try
            {
                foreach (IVG_VIEW view in views)
                {
                    Viewport viewport = Viewport.Create(doc, probe.Id, view.Revit_View.Id, XYZ.Zero);
                    // The finally deletes each viewport before the next view is placed, so the
                    // probe sheet never holds more than one.
                    try
                    {
                        // The chosen type is applied before any outline is read.
                        if (viewport.GetTypeId() != viewportType.Id) viewport.ChangeTypeId(viewportType.Id);
                        // Moves the title by a fixed offset in sheet feet, about 15 mm right and 2
                        // mm down.
                        viewport.LabelOffset += new XYZ(0.0492126, -0.00656168, 0);
                        doc.Regenerate();
                        Outline raw = viewport.GetBoxOutline();
                        Outline title = viewport.GetLabelOutline();
                        XYZ min = raw.MinimumPoint, max = raw.MaximumPoint;
                        if (title != null)
                        {
                            min = new XYZ(Math.Min(min.X, title.MinimumPoint.X), Math.Min(min.Y, title.MinimumPoint.Y), 0);
                            max = new XYZ(Math.Max(max.X, title.MaximumPoint.X), Math.Max(max.Y, title.MaximumPoint.Y), 0);
                        }
                        XYZ originalCenter = null;
                        if (TryMeasureVisualFootprint(doc, viewport, view.Revit_View, min, max, title,
                            out XYZ correctedMin, out XYZ correctedMax, out XYZ measuredCenter))
                        {
                            min = correctedMin;
                            max = correctedMax;
                            originalCenter = measuredCenter;
                        }
                        double width = max.X - min.X;
                        double height = max.Y - min.Y;
                        if (width <= 0 || height <= 0 || double.IsNaN(width) || double.IsNaN(height))
                            throw new InvalidOperationException("Could not measure viewport footprint for " + view.Revit_View.Name);
                        // Max keeps any larger size already stored, so measuring never shrinks a
                        // view.
                        view.Width_On_Sheet = Math.Max(view.Width_On_Sheet, width);
                        view.Height_On_Sheet = Math.Max(view.Height_On_Sheet, height);
                        // This is the offset from footprint centre to box centre. Example: box
                        // centre (1.0, 0.5) with footprint (0.2, 0.1)-(1.6, 0.7), whose centre is
                        // (0.9, 0.4), gives (0.1, 0.1).
                        view.ViewportPlacementOffset = (originalCenter ?? viewport.GetBoxCenter()) - (min + max) * 0.5;
                    }
                    finally { doc.Delete(viewport.Id); }
                }
            }
            finally { doc.Delete(probe.Id); }
        }

        /// <summary>
        /// Projects only currently visible grid/level datums through the exact
        /// projection/projection-to-sheet chain in a discarded scope, then
        /// validates the result before returning an offset which is always
        /// contained in the raw geometry + label footprint envelope. The
        /// caller must roll back the complete measurement transaction.
        /// </summary>
        private static bool TryMeasureVisualFootprint(Document doc, Viewport viewport, View view,
            XYZ rawMin, XYZ rawMax, Outline title, out XYZ min, out XYZ max, out XYZ originalCenter)
        {
            // Outputs start as the raw values, so every false return leaves the caller's envelope
            // untouched.
            min = rawMin; max = rawMax; originalCenter = null;
            if (!(view is ViewPlan) && view.ViewType != ViewType.Elevation) return false;
            // restored stays true until just before the SubTransaction starts, so exceptions
            // thrown before that fall back instead of forcing a rollback.
            bool restored = true;
            try
            {
                // Keeps grids and levels that are hidden neither individually nor through a hidden
                // category in this view.
                List<Element> datums = new FilteredElementCollector(doc, view.Id).WhereElementIsNotElementType()
                    .ToElements().Where(e => (e is Grid || e is Level) && !e.IsHidden(view))
                    .Where(e => !view.GetCategoryHidden(new ElementId(e is Grid ? BuiltInCategory.OST_Grids : BuiltInCategory.OST_Levels))).ToList();
                if (datums.Count == 0) return false;
                // This exception and the others thrown before the SubTransaction are caught below
                // and become a logged fallback.
                if (view.ViewTemplateId != ElementId.InvalidElementId)
                    throw new InvalidOperationException("A view template is assigned; temporary datum visibility overrides are not applied.");
                IList<TransformWithBoundary> chain = view.GetModelToProjectionTransforms();
                if (chain.Count != 1)
                    throw new InvalidOperationException("Split or multiple-projection views are not supported by visual footprint measurement.");

                // Multiply applies model-to-projection first and then projection-to-sheet, taking
                // model points straight to sheet coordinates.
                Transform modelToSheet = viewport.GetProjectionToSheetTransform().Multiply(chain[0].GetModelToProjectionTransform());
                // The box centre is taken while the datums are still shown.
                originalCenter = viewport.GetBoxCenter();
                List<XYZ> corners = new List<XYZ>();
                foreach (Element datum in datums)
                {
                    BoundingBoxXYZ box = datum.get_BoundingBox(view);
                    if (box == null || !Finite(box.Min) || !Finite(box.Max) || box.Min.X > box.Max.X || box.Min.Y > box.Max.Y || box.Min.Z > box.Max.Z)
                        throw new InvalidOperationException("A visible datum has no usable view-specific bounding box.");
                    // All eight box corners are mapped through the box's own transform and then
                    // onto the sheet.
                    for (int x = 0; x < 2; x++) for (int y = 0; y < 2; y++) for (int z = 0; z < 2; z++)
                    {
                        XYZ p = new XYZ(x == 0 ? box.Min.X : box.Max.X, y == 0 ? box.Min.Y : box.Max.Y, z == 0 ? box.Min.Z : box.Max.Z);
                        XYZ projected = modelToSheet.OfPoint(box.Transform.OfPoint(p));
                        if (!Finite(projected))
                            throw new InvalidOperationException("Datum projection produced non-finite coordinates.");
                        corners.Add(projected);
                    }
                }

                List<BuiltInCategory> hiddenCategories = datums.Select(e => e is Grid ? BuiltInCategory.OST_Grids : BuiltInCategory.OST_Levels).Distinct().ToList();
                foreach (BuiltInCategory category in hiddenCategories)
                    if (!view.CanCategoryBeHidden(new ElementId(category)))
                        throw new InvalidOperationException("A visible datum category cannot be temporarily measured.");
                XYZ discardedMin, discardedMax;
                using (SubTransaction measurement = new SubTransaction(doc))
                {
                    // From here until visibility is verified, any failure is rethrown as a demand
                    // to roll back.
                    restored = false;
                    if (measurement.Start() != TransactionStatus.Started)
                        throw new InvalidOperationException("Could not start the discarded datum measurement scope.");
                    try
                    {
                        foreach (BuiltInCategory category in hiddenCategories)
                            view.SetCategoryHidden(new ElementId(category), true);
                        // Regenerating with grids and levels hidden gives the outline of the view
                        // body alone.
                        doc.Regenerate();
                        Outline datumFree = viewport.GetBoxOutline();
                        discardedMin = datumFree.MinimumPoint;
                        discardedMax = datumFree.MaximumPoint;
                    }
                    finally
                    {
                        // The rollback runs even when measuring threw, and the check confirms each
                        // hidden category is shown again; an exception thrown here replaces any
                        // earlier one.
                        if (measurement.RollBack() != TransactionStatus.RolledBack)
                            throw new InvalidOperationException("Datum measurement rollback was not completed.");
                        foreach (BuiltInCategory category in hiddenCategories)
                            if (view.GetCategoryHidden(new ElementId(category))) throw new InvalidOperationException("Datum visibility was not restored after measurement.");
                        restored = true;
                    }
                }
                if (!ValidEnvelope(discardedMin, discardedMax) || !Finite(originalCenter))
                    throw new InvalidOperationException("The measured body footprint is invalid.");

                // The envelope starts from the datum-free body and grows by each projected datum
                // corner plus a 0.01 ft margin, then by the title outline.
                double left = discardedMin.X, bottom = discardedMin.Y;
                double right = discardedMax.X, top = discardedMax.Y;
                foreach (XYZ p in corners)
                {
                    left = Math.Min(left, p.X - 0.01); bottom = Math.Min(bottom, p.Y - 0.01);
                    right = Math.Max(right, p.X + 0.01); top = Math.Max(top, p.Y + 0.01);
                }
                if (title != null && ValidEnvelope(title.MinimumPoint, title.MaximumPoint))
                {
                    left = Math.Min(left, title.MinimumPoint.X); bottom = Math.Min(bottom, title.MinimumPoint.Y);
                    right = Math.Max(right, title.MaximumPoint.X); top = Math.Max(top, title.MaximumPoint.Y);
                }
                XYZ correctedMin = new XYZ(left, bottom, 0), correctedMax = new XYZ(right, top, 0);
                // The tightened envelope must lie inside the raw one within 1e-6 ft; otherwise the
                // fallback keeps the raw envelope.
                if (!ValidEnvelope(rawMin, rawMax) || !ValidEnvelope(correctedMin, correctedMax) ||
                    left < rawMin.X - 1e-6 || bottom < rawMin.Y - 1e-6 ||
                    right > rawMax.X + 1e-6 || top > rawMax.Y + 1e-6)
                    throw new InvalidOperationException("The corrected visual envelope is not safely contained in the raw viewport footprint.");
                min = correctedMin; max = correctedMax;
                return true;
            }
            catch (Autodesk.Revit.Exceptions.RegenerationFailedException)
            {
                // Regeneration failures propagate unchanged rather than falling back.
                throw;
            }
            catch (Exception ex)
            {
                // Visibility may still be altered, so the caller must roll back instead of using
                // the result.
                if (!restored)
                    throw new InvalidOperationException("Could not verify restoration of temporary datum visibility; generation must roll back.", ex);
                Logger.Log("Visual footprint fallback for '" + view.Name + "': " + ex.Message + " Retaining the raw footprint; review datum extents and the selected project template.");
                min = rawMin; max = rawMax; originalCenter = null;
                return false;
            }
        }

        private static bool Finite(XYZ point)
        {
            return point != null && !double.IsNaN(point.X) && !double.IsInfinity(point.X) &&
                !double.IsNaN(point.Y) && !double.IsInfinity(point.Y) && !double.IsNaN(point.Z) && !double.IsInfinity(point.Z);
        }

        private static bool ValidEnvelope(XYZ min, XYZ max)
        {
            // Z is ignored; the X and Y extents must be strictly positive.
            return Finite(min) && Finite(max) && max.X > min.X && max.Y > min.Y;
        }
    }
}
