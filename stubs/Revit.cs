// Stand-in for the parts of Revit's API that the library calls: the host holds the document and
// its units. Internal lengths are decimal feet, as in the host.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.ApplicationServices
{
    public class Application
    {
        /// <summary>The host's fixed vertex tolerance, in feet.</summary>
        public double VertexTolerance => 0.0005;
    }
}

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Unlike Revit's ForgeTypeId, this stub does not override equality, so a new ForgeTypeId with
    /// the same TypeId is a different dictionary key; only the static instances match.
    /// </summary>
    public class ForgeTypeId
    {
        public ForgeTypeId(string typeId) => TypeId = typeId;
        public string TypeId { get; }
    }

    public static class SpecTypeId
    {
        public static ForgeTypeId Length { get; } = new("spec:length");
    }

    public static class UnitTypeId
    {
        public static ForgeTypeId Feet { get; } = new("unit:feet");
        public static ForgeTypeId Meters { get; } = new("unit:meters");
        public static ForgeTypeId Millimeters { get; } = new("unit:millimeters");
    }

    public static class UnitUtils
    {
        private static readonly Dictionary<ForgeTypeId, double> Factors = new()
        {
            [UnitTypeId.Feet] = 1, [UnitTypeId.Meters] = 0.3048, [UnitTypeId.Millimeters] = 304.8,
        };

        public static double ConvertFromInternalUnits(double value, ForgeTypeId unitTypeId) => value * UnitsPerFoot(unitTypeId);
        public static double ConvertToInternalUnits(double value, ForgeTypeId unitTypeId) => value / UnitsPerFoot(unitTypeId);

        /// <summary>
        /// Only these three length units convert here, while Revit's UnitUtils also converts other
        /// unit types.
        /// </summary>
        private static double UnitsPerFoot(ForgeTypeId unitTypeId)
            => unitTypeId is not null && Factors.TryGetValue(unitTypeId, out var factor)
                ? factor
                : throw new ArgumentException("Not a length unit.", nameof(unitTypeId));
    }

    public class FormatOptions
    {
        private readonly ForgeTypeId _unitTypeId;
        public FormatOptions(ForgeTypeId unitTypeId) => _unitTypeId = unitTypeId;
        public ForgeTypeId GetUnitTypeId() => _unitTypeId;
    }

    public class Units
    {
        private readonly Dictionary<ForgeTypeId, FormatOptions> _formatOptions = new();
        public FormatOptions GetFormatOptions(ForgeTypeId specTypeId) => _formatOptions[specTypeId];
        public void SetFormatOptions(ForgeTypeId specTypeId, FormatOptions options) => _formatOptions[specTypeId] = options;
    }

    public class Document
    {
        private readonly Units _units;
        public Document(Units units) => _units = units;
        public Units GetUnits() => _units;
        public ApplicationServices.Application Application { get; } = new();
    }
}
