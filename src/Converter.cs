/*
 * Converts lengths between Revit's internal units and the length unit set in the current Revit
 * document, and derives a join tolerance from the application's vertex tolerance. The unit id is
 * cached in static fields that are seeded when the type first initialises and refreshed lazily
 * whenever the current document's hash code changes.
 */
using Autodesk.Revit.DB;

namespace DynamoCoreExtensionsTeltaLia
{
    [Autodesk.DesignScript.Runtime.IsVisibleInDynamoLibrary(false)]
    public static class Converter
    {
        private static int documentHashCode = RevitServices.Persistence.DocumentManager.Instance.CurrentDBDocument.GetHashCode();
        private static ForgeTypeId lengthUnitTypeId = RevitServices.Persistence.DocumentManager.Instance.CurrentDBDocument.GetUnits().GetFormatOptions(SpecTypeId.Length).GetUnitTypeId();

        public static double FromRevit(double value) => UnitUtils.ConvertFromInternalUnits(value, LengthUnitTypeId);
        /// <summary>
        /// Stays in internal units and is a tenth of the vertex tolerance, so 0.001 becomes 0.0001.
        /// </summary>
        public static double RevitJoinTolerance => RevitServices.Persistence.DocumentManager.Instance.CurrentDBDocument.Application.VertexTolerance / 10;
        public static ForgeTypeId LengthUnitTypeId
        {
            get
            {
                // If documents have changed between conversions, update the cache.
                var thisCode = RevitServices.Persistence.DocumentManager.Instance.CurrentDBDocument.GetHashCode();
                if (documentHashCode == thisCode)
                    return lengthUnitTypeId;

                documentHashCode = thisCode;
                lengthUnitTypeId = RevitServices.Persistence.DocumentManager.Instance.CurrentDBDocument.GetUnits().GetFormatOptions(SpecTypeId.Length).GetUnitTypeId();
                return lengthUnitTypeId;
            }
            // A value set here lasts only until a getter sees a different document hash code.
            set => lengthUnitTypeId = value;
        }
        public static double ToRevit(double value) => UnitUtils.ConvertToInternalUnits(value, LengthUnitTypeId);
    }
}
