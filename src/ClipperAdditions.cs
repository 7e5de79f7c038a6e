using System;
using Autodesk.Revit.DB;
using ClipperLib;

namespace Interior_View_Generator
{
    /// <summary>
    /// Converts plan points to Clipper integers and back. One unit is one centimetre, so offsets
    /// given to Clipper must be in centimetres too. The height of the last point converted is kept
    /// for the points converted back.
    /// </summary>
    public class ClipperAdditions
    {
        internal const double CentimetresPerFoot = 30.48;
        private double z;

        public IntPoint GetIntPoint(XYZ point)
        {
            z = point.Z;
            return new IntPoint((long)Math.Round(point.X * CentimetresPerFoot), (long)Math.Round(point.Y * CentimetresPerFoot));
        }

        public XYZ GetXyzPoint(IntPoint point)
        {
            return new XYZ(point.X / CentimetresPerFoot, point.Y / CentimetresPerFoot, z);
        }
    }
}
