/*
 * Wraps a Dynamo point for comparison: a null point compares false, otherwise the geometry
 * library's almost-equal test decides.
 */
using Autodesk.DesignScript.Geometry;

namespace DynamoCoreExtensionsTeltaLia.SuppsDynCore.Geometry
{
    public class PointSuppsDynCore : GeometrySuppsDynCore<Point>
    {
        public PointSuppsDynCore(Point point) : base(point) { }

        public override bool IsEqual(Point other)
        {
            if (other is null)
                return false;

            return Item.IsAlmostEqualTo(other);
        }
    }
}
