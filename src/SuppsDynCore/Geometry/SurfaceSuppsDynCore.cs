/*
 * Wraps a Dynamo surface so it can be compared with another surface and so its faces can be split
 * into outer and inner boundary loops, which are rebuilt as surfaces on demand. The loops are
 * built once, lazily, by the first accessor that finds them unbuilt, using a join tolerance fixed
 * in the constructor; later calls reuse those cached lists. A failure while building leaves both
 * lists empty rather than null, so building is not retried and the accessors return empty results
 * or null.
 */
using Autodesk.DesignScript.Geometry;
using RevitExtensionsTeltaLia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DynamoCoreExtensionsTeltaLia.SuppsDynCore.Geometry
{
    public class SurfaceSuppsDynCore : GeometrySuppsDynCore<Surface>
    {
        public SurfaceSuppsDynCore(Surface surface, bool performHostUnitConversion = true) : base(surface)
        {
            _innerPerimeterCurves = null;
            _outerPerimeterCurves = null;
            // When converting, the tolerance is stored in the document's length unit, otherwise in
            // Revit internal units; for example, 0.001 ft internally becomes 0.3048 mm for a
            // millimetre document.
            _joinTolerance = performHostUnitConversion
                ? Converter.FromRevit(Converter.RevitJoinTolerance)
                : Converter.RevitJoinTolerance;
        }

        public override bool IsEqual(Surface other)
        {
            if (other is null)
                return false;

            // The single & evaluates all four checks even after one fails; area and perimeter use
            // RoundPrecision, and the bounding-box corners use the point test.
            return Item.Area.AlmostEquals(other.Area, RoundPrecision)
                    & Item.Perimeter.AlmostEquals(other.Perimeter, RoundPrecision)
                    & Item.BoundingBox.MaxPoint.IsAlmostEqualTo(other.BoundingBox.MaxPoint)
                    & Item.BoundingBox.MinPoint.IsAlmostEqualTo(other.BoundingBox.MinPoint);
        }

        public bool HasOpenings
        {
            get
            {
                if (_innerPerimeterCurves is null) InitInnerOuterPerimeterCurves();
                // True if any face has at least one inner loop; an empty cache after a failed
                // build gives false.
                return _innerPerimeterCurves.Any(x => x is not null && x.Count > 0);
            }
        }

        public Surface GetOuterSurface(int index = 0)
        {
            if (_outerPerimeterCurves is null) InitInnerOuterPerimeterCurves();

            Surface sfc = null;
            // An out-of-range index and a failed patch both yield null. The index runs over the
            // external loops of all faces in order, not over the faces themselves.
            if (index > -1 && index < _outerPerimeterCurves.Count && _outerPerimeterCurves[index] is not null)
            {
                try
                {
                    sfc = Surface.ByPatch(_outerPerimeterCurves[index]);
                }
                catch (Exception)
                {
                    sfc = null;
                }
            }

            return sfc;
        }

        public List<Surface> GetOuterSurfaces()
        {
            if (_outerPerimeterCurves is null) InitInnerOuterPerimeterCurves();

            var surfaces = new List<Surface>();

            try
            {
                foreach (var loop in _outerPerimeterCurves)
                {
                    if (loop is null) continue;

                    var sfc = Surface.ByPatch(loop);
                    if (sfc is not null) surfaces.Add(sfc);
                } 
            }
            catch (Exception)
            {
                // All or nothing: one failed patch discards the surfaces already built.
                surfaces.Clear();
            }

            return surfaces;
        }

        public List<Surface> GetInnerSurfaces(int index = 0)
        {
            if (_innerPerimeterCurves is null) InitInnerOuterPerimeterCurves();

            var surfaces = new List<Surface>();

            // Here the index selects a face, counting only non-null faces, and each of that face's
            // inner loops is patched separately.
            if (index > -1 && index < _innerPerimeterCurves.Count
                && _innerPerimeterCurves[index] is not null
                && _innerPerimeterCurves[index].Count > 0)
            {
                try
                {
                    surfaces.AddRange(_innerPerimeterCurves[index].Select(Surface.ByPatch));
                }
                catch (Exception)
                {
                    surfaces.Clear();
                }
            }

            return surfaces;
        }

        public IReadOnlyList<PolyCurve> GetOuterPolyCurves()
        {
            if (_outerPerimeterCurves is null) InitInnerOuterPerimeterCurves();
            // Returns the cached list itself, so callers share the same PolyCurve instances.
            return _outerPerimeterCurves;
        }

        public IReadOnlyList<List<PolyCurve>> GetInnerPolyCurves()
        {
            if (_innerPerimeterCurves is null) InitInnerOuterPerimeterCurves();
            return _innerPerimeterCurves;
        }

        /// <summary>
        /// Fills both caches: outer loops go into one flat list across all faces, while inner loops
        /// get one list per non-null face, empty when the face has none, so inner indexes line up
        /// with faces.
        /// </summary>
        private void InitInnerOuterPerimeterCurves()
        {
            _innerPerimeterCurves = new List<List<PolyCurve>>();
            _outerPerimeterCurves = new List<PolyCurve>();

            try
            {
                foreach (var face in Item.Faces)
                {
                    if (face is null) continue;

                    var curveLoops = new List<PolyCurve>();
                    foreach (var loop in face.Loops)
                    {
                        // Joins the loop's edge curves with the stored tolerance; the last
                        // argument is left false. The edge curves are temporary and disposed once joined.
                        var edgeCurves = loop.CoEdges.Select(x => x.Edge.CurveGeometry).ToArray();
                        PolyCurve curve;
                        try
                        {
                            curve = PolyCurve.ByJoinedCurves(edgeCurves, _joinTolerance, false);
                        }
                        finally
                        {
                            // Disposing in finally frees the edge curves even when joining throws.
                            foreach (var edgeCurve in edgeCurves) edgeCurve.Dispose();
                        }

                        // A null join result is skipped, so that loop gets no entry and later
                        // outer indexes shift.
                        if (curve is null) continue;

                        if (loop.IsExternal) _outerPerimeterCurves.Add(curve);
                        else curveLoops.Add(curve);
                    }

                    _innerPerimeterCurves.Add(curveLoops);
                }
            }
            catch (Exception)
            {
                // Partial results are discarded so the caches never hold only some of the faces.
                _innerPerimeterCurves.Clear();
                _outerPerimeterCurves.Clear();
            }
        }

        #region fields

        private List<List<PolyCurve>> _innerPerimeterCurves;
        private List<PolyCurve> _outerPerimeterCurves;
        private double _joinTolerance;

        #endregion fields
    }
}
