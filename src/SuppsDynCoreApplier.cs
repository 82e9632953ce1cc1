/*
 * Extension methods that wrap a point, curve or surface in its comparison wrapper; each call
 * creates a new wrapper, so a surface's cached loops are not shared between calls.
 */
using Autodesk.DesignScript.Geometry;
using DynamoCoreExtensionsTeltaLia.SuppsDynCore.Geometry;

namespace DynamoCoreExtensionsTeltaLia
{
    public static class SuppsDynCoreApplier
    {
        public static PointSuppsDynCore SuppsDynCore(this Point point) => new(point);
        public static CurveSuppsDynCore SuppsDynCore(this Curve curve) => new(curve);
        public static SurfaceSuppsDynCore SuppsDynCore(this Surface surface, bool performHostUnitConversion = true) => new(surface, performHostUnitConversion);
    }
}
