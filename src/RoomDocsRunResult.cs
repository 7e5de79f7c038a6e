/*
 * Holds the outcome of one generation run: the ids of views and sheets the run created, collected
 * notification messages, whether tagging and dimensioning were enabled, and the tag and dimension
 * results.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Interior_View_Generator
{
    // Result of one headless (or UI) generation run — returned by the RoomDocsRunner.
    internal sealed class RoomDocsRunResult
    {
        public List<ElementId> CreatedSheetIds = new List<ElementId>();
        public List<ElementId> CreatedViewIds = new List<ElementId>();
        public List<string> Messages = new List<string>();
        public bool TaggingEnabled;
        public bool DimensionsEnabled;
        public RoomDocsTagResult TagResult = new RoomDocsTagResult();
        public RoomDocsDimensionResult DimensionResult = new RoomDocsDimensionResult();
    }
}
