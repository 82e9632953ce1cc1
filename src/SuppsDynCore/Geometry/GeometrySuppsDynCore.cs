/*
 * Base for wrappers that hold Dynamo geometry and compare it with another value of the same type,
 * with a shared rounding precision.
 */
namespace DynamoCoreExtensionsTeltaLia.SuppsDynCore.Geometry
{
    public abstract class GeometrySuppsDynCore<T> : BaseSuppsDynCore<T> where T : Autodesk.DesignScript.Geometry.Geometry
    {
        public const int RoundPrecision = 5;

        protected GeometrySuppsDynCore(T geometry) : base(geometry)
        {
        }

        public abstract bool IsEqual(T other);
    }
}
