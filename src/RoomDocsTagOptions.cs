/*
 * RoomDocsTagRule holds one tag choice: a category key, a tag type id, the view kinds it serves,
 * and leader, orientation and position settings. RoomDocsTagOptions groups the rules with an
 * on/off flag, and its list starts empty rather than null.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Interior_View_Generator
{
    /// <summary>A category/tag-family selection made in cybeNex RoomDocs.</summary>
    public sealed class RoomDocsTagRule
    {
        public string CategoryKey { get; set; }
        public ElementId TypeId { get; set; }
        public bool FloorPlan { get; set; }
        public bool CeilingPlan { get; set; }
        public bool Elevations { get; set; }
        public bool Leader { get; set; }
        public bool Vertical { get; set; }
        public int Position { get; set; }

        /// <summary>
        /// Only floor plans, ceiling plans and elevations can match; sections, 3D and every other
        /// view type return false.
        /// </summary>
        public bool Applies(View v)
        {
            switch (v.ViewType)
            {
                case ViewType.FloorPlan: return FloorPlan;
                case ViewType.CeilingPlan: return CeilingPlan;
                case ViewType.Elevation: return Elevations;
                default: return false;
            }
        }
    }

    /// <summary>The transactional tag settings for one generation request.</summary>
    public sealed class RoomDocsTagOptions
    {
        public bool Enabled { get; set; }
        public List<RoomDocsTagRule> Rules { get; set; } = new List<RoomDocsTagRule>();
    }
}
