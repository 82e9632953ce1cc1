/*
 * Checks the length converter and the point, curve and surface helpers, mostly on a 4000 by 3000
 * mm slab with one 1000 by 500 mm opening. xUnit builds a new instance for each test, so the
 * constructor opens a fresh millimetre document and every test starts from that unit, whatever an
 * earlier test set. The expected areas follow from the rectangle sizes: 12,000,000 for the
 * boundary and 500,000 for the opening.
 */
using System.Linq;
using Autodesk.DesignScript.Geometry;
using Autodesk.Revit.DB;
using DynamoCoreExtensionsTeltaLia;
using RevitServices.Persistence;
using Xunit;

// One class, so the tests run one at a time: Converter keeps process-wide state read from the
// current document, and each test opens a document in millimetres before it starts.
public class JobTests
{
    private static readonly PolyCurve Outline = Rectangle(0, 0, 4000, 3000);

    public JobTests() => Open(UnitTypeId.Millimeters);

    [Fact]
    public void ConverterConvertsFeetBothWays()
    {
        Assert.Equal(304.8, Converter.FromRevit(1), 9);
        // 1524 mm divided by 304.8 mm per foot gives 5 ft.
        Assert.Equal(5, Converter.ToRevit(1524), 9);
    }

    [Fact]
    public void ConverterRereadsTheUnitOfANewDocumentOverOneSetByHand()
    {
        Assert.Equal(304.8, Converter.FromRevit(1), 9);
        // A unit set by hand changes the factor to 0.3048 m per foot.
        Converter.LengthUnitTypeId = UnitTypeId.Meters;
        Assert.Equal(0.3048, Converter.FromRevit(1), 9);
        // Opening a new document in feet must take priority over the metres set by hand, which
        // makes the factor 1.
        Open(UnitTypeId.Feet);
        Assert.Equal(1, Converter.FromRevit(1), 9);
    }

    [Fact]
    public void PointsCompare()
    {
        var helper = Point.ByCoordinates(1, 2, 3).SuppsDynCore();
        Assert.True(helper.IsEqual(Point.ByCoordinates(1, 2, 3)));
        Assert.False(helper.IsEqual(Point.ByCoordinates(1, 2, 4)));
    }

    [Fact]
    public void CurvesCompare()
    {
        var helper = Line.ByStartPointEndPoint(Point.ByCoordinates(0, 0, 0), Point.ByCoordinates(1, 1, 1)).SuppsDynCore();
        Assert.True(helper.IsEqual(Line.ByStartPointEndPoint(Point.ByCoordinates(0, 0, 0), Point.ByCoordinates(1, 1, 1))));
        Assert.False(helper.IsEqual(Line.ByStartPointEndPoint(Point.ByCoordinates(0, 0, 0), Point.ByCoordinates(1, 1, 2))));
    }

    [Fact]
    public void SurfacesCompareByAreaPerimeterAndBounds()
    {
        var helper = Slab().SuppsDynCore();
        Assert.True(helper.IsEqual(Slab()));
        // Same bounds as the slab, but without the opening the area is 12,000,000 instead of
        // 11,500,000 and the perimeter is 14,000 instead of 17,000.
        Assert.False(helper.IsEqual(Surface.ByPatch(Outline)));
        // Shifted 1 mm along X, this surface matches the slab's area of 11,500,000 and its
        // perimeter of 17,000, so only the bounding box, with min X 1 instead of 0, tells them
        // apart.
        Assert.False(helper.IsEqual(Surface.ByPatch(Rectangle(1, 0, 4001, 3000)).TrimWithEdgeLoops(new[] { Rectangle(1, 0, 4001, 3000), Rectangle(1000, 1000, 2000, 1500) })));
    }

    [Fact]
    public void IsEqualIsFalseForNull()
    {
        Assert.False(Point.ByCoordinates(1, 2, 3).SuppsDynCore().IsEqual(null));
        Assert.False(Line.ByStartPointEndPoint(Point.ByCoordinates(0, 0, 0), Point.ByCoordinates(1, 1, 1)).SuppsDynCore().IsEqual(null));
        Assert.False(Slab().SuppsDynCore().IsEqual(null));
    }

    [Fact]
    public void SlabHasOpenings() => Assert.True(Slab().SuppsDynCore().HasOpenings);

    [Fact]
    public void SurfaceWithoutOpeningsHasOneEmptyInnerList()
    {
        var helper = Surface.ByPatch(Outline).SuppsDynCore();
        Assert.False(helper.HasOpenings);
        // Even with no openings, the helper returns one inner list per face, and here that list is
        // empty.
        Assert.Empty(Assert.Single(helper.GetInnerPolyCurves()));
    }

    [Fact]
    public void OuterBoundaryIsTakenApart()
    {
        var helper = Slab().SuppsDynCore();
        Assert.Single(helper.GetOuterPolyCurves());
        // The outer surface is the boundary alone, 4000 × 3000 = 12,000,000, without the opening
        // cut out.
        Assert.Equal(12000000, helper.GetOuterSurface(0).Area, 6);
        Assert.Equal(12000000, Assert.Single(helper.GetOuterSurfaces()).Area, 6);
    }

    [Fact]
    public void OpeningsAreTakenApart()
    {
        var helper = Slab().SuppsDynCore();
        Assert.Single(Assert.Single(helper.GetInnerPolyCurves()));
        // The opening becomes a surface of its own, 1000 × 500 = 500,000.
        Assert.Equal(500000, Assert.Single(helper.GetInnerSurfaces(0)).Area, 6);
    }

    [Fact]
    public void IndexesOutOfRangeGiveNothing()
    {
        var helper = Slab().SuppsDynCore();
        // Only index 0 exists on this slab, so index 1 and index −1 both give null instead of
        // throwing.
        Assert.Null(helper.GetOuterSurface(1));
        Assert.Null(helper.GetOuterSurface(-1));
        Assert.Empty(helper.GetInnerSurfaces(1));
    }

    private static void Open(ForgeTypeId lengthUnit)
    {
        var units = new Units();
        units.SetFormatOptions(SpecTypeId.Length, new FormatOptions(lengthUnit));
        DocumentManager.Instance.CurrentDBDocument = new Document(units);
    }

    private static Surface Slab() => Surface.ByPatch(Outline).TrimWithEdgeLoops(new[] { Outline, Rectangle(1000, 1000, 2000, 1500) });

    private static PolyCurve Rectangle(double x0, double y0, double x1, double y1)
    {
        var corners = new[] { Point.ByCoordinates(x0, y0, 0), Point.ByCoordinates(x1, y0, 0), Point.ByCoordinates(x1, y1, 0), Point.ByCoordinates(x0, y1, 0) };
        // The wrap of the last corner back to the first closes the loop, which Surface.ByPatch
        // requires.
        return PolyCurve.ByJoinedCurves(corners.Select((c, i) => (Curve)Line.ByStartPointEndPoint(c, corners[(i + 1) % 4])), 0.001, false);
    }
}
