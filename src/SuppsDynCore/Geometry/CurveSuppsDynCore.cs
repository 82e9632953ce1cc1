/*
 * Wraps a Dynamo curve for comparison: a null curve compares false, otherwise the geometry
 * library's almost-equal test decides.
 */
using Autodesk.DesignScript.Geometry;

namespace DynamoCoreExtensionsTeltaLia.SuppsDynCore.Geometry
{
    public class CurveSuppsDynCore : GeometrySuppsDynCore<Curve>
    {
        public CurveSuppsDynCore(Curve curve) : base(curve) { }

        public override bool IsEqual(Curve other) 
        {
            if (other is null)
                return false;

            return Item.IsAlmostEqualTo(other);
        }
    }
}
