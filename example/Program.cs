// Plays the hosts' part: Revit opens a document in millimetres, then a Dynamo graph builds
// geometry and calls the library.
using System;
using System.Linq;
using Autodesk.DesignScript.Geometry;
using Autodesk.Revit.DB;
using DynamoCoreExtensionsTeltaLia;
using RevitServices.Persistence;

// Acts as the host opening a document in millimetres; the Converter results printed below depend
// on this unit being set first.
var units = new Units();
units.SetFormatOptions(SpecTypeId.Length, new FormatOptions(UnitTypeId.Millimeters));
DocumentManager.Instance.CurrentDBDocument = new Document(units);

var outline = Rectangle(0, 0, 4000, 3000);
// A 4000 by 3000 slab with a 1000 by 500 opening: TrimWithEdgeLoops takes the first loop as the
// boundary and the next as an opening, so the area is 12,000,000 − 500,000 = 11,500,000.
var slab = Surface.ByPatch(outline).TrimWithEdgeLoops(new[] { outline, Rectangle(1000, 1000, 2000, 1500) });
var helper = slab.SuppsDynCore();
var point = Point.ByCoordinates(1, 2, 3);
var line = Line.ByStartPointEndPoint(point, Point.ByCoordinates(4, 5, 6));

// With millimetres as the unit, 1 ft prints 304.8, and 1524 mm prints 1524 / 304.8 = 5 ft.
Console.WriteLine($"1 ft = {Converter.FromRevit(1)} mm; 1524 mm = {Converter.ToRevit(1524)} ft");
Console.WriteLine($"Has openings: {helper.HasOpenings}");
Console.WriteLine($"Outer loops: {helper.GetOuterPolyCurves().Count}; inner loops: {helper.GetInnerPolyCurves().Sum(face => face.Count)}");
Console.WriteLine($"Outer surface area: {helper.GetOuterSurface().Area}; outer surfaces: {helper.GetOuterSurfaces().Count}");
Console.WriteLine($"Opening surface areas: {string.Join(", ", helper.GetInnerSurfaces().Select(s => s.Area))}");
Console.WriteLine($"Point equal: {point.SuppsDynCore().IsEqual(Point.ByCoordinates(1, 2, 3))}, to another: {point.SuppsDynCore().IsEqual(Point.ByCoordinates(1, 2, 4))}");
Console.WriteLine($"Curve equal: {line.SuppsDynCore().IsEqual(Line.ByStartPointEndPoint(point, Point.ByCoordinates(4, 5, 6)))}, to another: {line.SuppsDynCore().IsEqual(Line.ByStartPointEndPoint(point, Point.ByCoordinates(4, 5, 7)))}");
// The bare outline lacks the opening, so its area is 12,000,000 instead of 11,500,000 and the
// second comparison prints False.
Console.WriteLine($"Surface equal: {helper.IsEqual(slab)}, to its outline: {helper.IsEqual(Surface.ByPatch(outline))}");

static PolyCurve Rectangle(double x0, double y0, double x1, double y1)
{
    var corners = new[] { Point.ByCoordinates(x0, y0, 0), Point.ByCoordinates(x1, y0, 0), Point.ByCoordinates(x1, y1, 0), Point.ByCoordinates(x0, y1, 0) };
    // The (i + 1) % 4 links the last corner back to the first, so the joined chain has five points
    // whose ends match, which Surface.ByPatch needs before it accepts the loop as closed.
    return PolyCurve.ByJoinedCurves(corners.Select((c, i) => (Curve)Line.ByStartPointEndPoint(c, corners[(i + 1) % 4])), 0.001, false);
}
