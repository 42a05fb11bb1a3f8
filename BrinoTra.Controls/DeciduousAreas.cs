/*
 * Draws the deciduous-tree shading layer onto a Graphics surface, using the host to turn stored
 * offset points into screen coordinates within the given bounds. PaintToGraphics first draws the
 * trace being entered: an ellipse at the first input point, a curve through all input points, and
 * a line from the last point to CurrentMousePoint. It then clips drawing to the host's obstruction
 * outline, fills each finished area and outlines the selected one. All shading data is read from
 * one ShadeAreaInfo held at index 0 of a one-element array.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Reflection;
using BrinoTra.Types.ImageProcessing;
using BrinoTra.Types.Serialization;

namespace BrinoTra.Controls
{
    public class DeciduousAreas
    {
        /// <summary>
        /// Texture brush built from the embedded tree image; PaintToGraphics fills areas with it
        /// instead of the yellow brush when ApplyDeciduousBrushMask is true.
        /// </summary>
        private Brush deciduousBrushMask;
        private Brush deciduousBrush = new SolidBrush(Color.FromArgb(DefaultRegionOpacity, Color.Yellow));
        private Pen selectedPen = new Pen(Color.FromArgb(DefaultRegionOpacity, Color.White), 4f);
        private Pen dataPointPen = new Pen(Color.FromArgb(DefaultOpacity, Color.Red), DefaultDataPointWidth);
        private Pen deciduousPen;
        private ShadeAreaInfo[] otherShadeArea = {new ShadeAreaInfo(ShadeType.DeciduousTree)};

        /// <summary>
        /// A tension of zero makes DrawCurve and AddCurve join the points with straight segments
        /// rather than smoothed curves.
        /// </summary>
        private const float LineTension = 0.0f;

        /// <summary>
        /// Alpha values on the 0–255 scale; the region alpha of 130 (about 51%) is lower, so filled
        /// areas let the picture beneath show through.
        /// </summary>
        private const int DefaultOpacity = 180;
        private const int DefaultRegionOpacity = 130;

        private const int DefaultTraceWidth = 2;
        private const int DefaultDataPointWidth = 2;

        public bool ApplyDeciduousBrushMask;

        public DeciduousAreas(IDeciduousAreasHost host)
        {
            Host = host;
            var assembly = typeof (DiagramTracer).Assembly;
            // Reads the tree texture from the manifest resources of the assembly that defines
            // DiagramTracer.
            using (var s = assembly.GetManifestResourceStream("BrinoTra.Controls.Resources.deciduousTree.gif"))
            {
                Debug.Assert(s != null);
                var image = Image.FromStream(s);
                deciduousBrushMask = new TextureBrush(image);
            }

            deciduousPen = new Pen(Color.Salmon, DefaultTraceWidth);

            CurrentMousePoint = new Point(0,0);
        }

        public ShadeAreaInfo ShadeAreaInfo
        {
            get { return otherShadeArea[0]; }
            set { otherShadeArea[0] = value; }
        }

        public IDeciduousAreasHost Host { get; set; }

        public bool DisplayAreas { get; set; }

        public Point CurrentMousePoint { get; set; }

        public void PaintToGraphics(Graphics graphics, RectangleF bounds)
        {
            //Paint lines connecting from mouse cursor to last point
            var dataPoint = otherShadeArea[0].InputArea;
            // Only the first input point is drawn as an ellipse, so a single point still shows its
            // marker and the line to the mouse.
            if (dataPoint.Count >= 1)
            {
                var tempOffsetFactor = dataPoint[0];
                var rectangle = Host.GetHitRectangle(Host.GetDataPointScaled(tempOffsetFactor, bounds), bounds);
                if (Host.IsSelected(tempOffsetFactor))
                {
                    // Grows the hit rectangle by 5 on every side for the selection ring, then
                    // shrinks it back so the normal ellipse uses the original size.
                    rectangle.Inflate(5f, 5f);
                    graphics.DrawEllipse(selectedPen, rectangle);
                    rectangle.Inflate(-5f, -5f);
                }
                graphics.DrawEllipse(dataPointPen, rectangle);

                // DrawCurve needs at least two points, so the curve is skipped while only one
                // point exists.
                if (otherShadeArea[0].InputArea.Count > 1)
                {
                    var points = dataPoint.Select(os => Host.GetDataPointScaled(os, bounds)).ToList();
                    graphics.DrawCurve(deciduousPen, points.ToArray(), LineTension);
                }
                // ConvertToPoint rounds both coordinates up to match the integer mouse point; for
                // example (10.2, 4.0) becomes (11, 4).
                var point = ConvertToPoint(Host.GetDataPointScaled(otherShadeArea[0].InputArea[otherShadeArea[0].InputArea.Count - 1], bounds));
                var currentPoint = CurrentMousePoint;
                graphics.DrawLine(deciduousPen, point, currentPoint);
            }

            var points2 = Host.GetPointsDefiningObstructionRegion(bounds);
            // The obstruction outline is built only from more than four points; with four or
            // fewer, no area is clipped, filled or outlined.
            if (points2.Length > 4)
            {
                using (var graphicsPath = new GraphicsPath())
                {
                    graphicsPath.AddCurve(points2, LineTension);
                    using (var diagramRegion = new Region(graphicsPath))
                    {
                        // Intersects with the current clip, so fills stay inside the obstruction
                        // outline; the clip is not reset afterwards.
                        graphics.SetClip(diagramRegion, CombineMode.Intersect);

                        foreach (var area in otherShadeArea[0].Areas)
                        {
                            // GetRegion returns null for areas with fewer than two points; those
                            // are skipped, and the using statement accepts null.
                            using (var region = GetRegion(area, bounds))
                                if (region != null)
                                    graphics.FillRegion(ApplyDeciduousBrushMask ? deciduousBrushMask : deciduousBrush, region);
                        }

                        // SelectedArea is an index into Areas, and -1 means no area is selected.
                        if (otherShadeArea[0].SelectedArea != -1)
                        {
                            var area = otherShadeArea[0].Areas[otherShadeArea[0].SelectedArea];
                            var areaPoints = area.Select(os => Host.GetDataPointScaled(os, bounds)).ToList();
                            graphics.DrawPolygon(deciduousPen, areaPoints.ToArray());
                        }
                    }
                }
            }
        }

        private static Point ConvertToPoint(PointF pointF)
        {
            return new Point((int) Math.Ceiling(pointF.X), (int) Math.Ceiling(pointF.Y));
        }

        /// <summary>
        /// Builds a region from the area's scaled points joined into a path; the caller disposes
        /// the returned Region. Returns null for zero or one point.
        /// </summary>
        private Region GetRegion(List<ShadeDataPoint> area, RectangleF bounds)
        {
            if (area.Count > 1)
            {
                var graphicsPath = new GraphicsPath();
                var points = area.Select(os => Host.GetDataPointScaled(os, bounds)).ToList();

                graphicsPath.AddCurve(points.ToArray(), LineTension);
                return new Region(graphicsPath);
            }
            return null;
        }
    }
}
