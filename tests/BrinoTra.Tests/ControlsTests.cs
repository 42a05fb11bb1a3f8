using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BrinoTra.Controls;
using BrinoTra.Types;
using BrinoTra.Types.ImageProcessing;
using BrinoTra.Types.Serialization;
using Xunit;

namespace BrinoTra.Tests
{
    /// <summary>The trace wizard's pages, driven with the mouse and keys as the user drives them.</summary>
    public class ControlsTests
    {
        // Control and picture have the same size, so control pixels are picture pixels.
        private static void Mouse(Control control, string action, float x, float y, MouseButtons button = MouseButtons.Left)
        {
            typeof(Control).GetMethod("OnMouse" + action, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(control, new object[] { new MouseEventArgs(button, 1, (int)x, (int)y, 0) });
        }

        private static void Click(Control control, float x, float y, MouseButtons button = MouseButtons.Left)
        {
            Mouse(control, "Down", x, y, button);
            Mouse(control, "Up", x, y, button);
        }

        private static void Drag(Control control, float x0, float y0, float x1, float y1)
        {
            Mouse(control, "Down", x0, y0);
            Mouse(control, "Move", x1, y1);
            Mouse(control, "Up", x1, y1);
        }

        private static void AssertNear(PointF expected, PointF actual, float tolerance = 0.5f)
        {
            Assert.True(Math.Abs(expected.X - actual.X) <= tolerance && Math.Abs(expected.Y - actual.Y) <= tolerance,
                "expected " + expected + ", got " + actual);
        }

        private static void AssertNear(RectangleF expected, RectangleF actual)
        {
            AssertNear(expected.Location, actual.Location);
            AssertNear(new PointF(expected.Width, expected.Height), new PointF(actual.Width, actual.Height));
        }

        [Fact]
        public void PanelConfigurationAddsMovesAndDeletesLayoutPointsWithEvents()
        {
            using (var picture = new Bitmap(400, 400))
            using (var panel = new PanelConfigurationControl { Size = new Size(400, 400) })
            {
                panel.SetImage(picture, 1, true);
                var added = new List<LayoutDataPointEventArgs>();
                var removed = new List<LayoutDataPoint>();
                bool allowRemoval = false;
                panel.PointAdded += (s, e) => added.Add(e);
                panel.BeforePointRemoved += (object s, LayoutDataPointEventArgs e, out bool allow) => allow = allowRemoval;
                panel.PointRemoved += (s, e) => removed.Add(e.Point);

                Click(panel, 100, 100);
                Assert.Single(added);
                Assert.Same(panel.LayoutDataPoints[0], added[0].Point);
                AssertNear(new PointF(100, 100), added[0].Location);
                AssertNear(new PointF(100, 100), panel.GetDataPoint(panel.LayoutDataPoints[0]));

                // grabbed 5 pixels beside its centre, the point keeps that offset while dragged
                Drag(panel, 105, 104, 205, 154);
                Assert.Single(panel.LayoutDataPoints);
                AssertNear(new PointF(200, 150), panel.GetDataPoint(panel.LayoutDataPoints[0]));

                Click(panel, 200, 150, MouseButtons.Right);
                Assert.Single(panel.LayoutDataPoints);
                Assert.Empty(removed);

                allowRemoval = true;
                LayoutDataPoint point = panel.LayoutDataPoints[0];
                Click(panel, 200, 150, MouseButtons.Right);
                Assert.Empty(panel.LayoutDataPoints);
                Assert.NotEmpty(removed);
                Assert.All(removed, p => Assert.Same(point, p));

                // the report editor's fixed layouts let points move but not be added
                panel.EditingOptions = PanelEditingOptions.CanMove;
                Click(panel, 300, 300);
                Assert.Empty(panel.LayoutDataPoints);
                Assert.Single(added);
            }
        }

        [Fact]
        public void CropMarksBoundTheCroppedImageAndTheCalibrationPage()
        {
            // blue border around a red 300 x 350 area that starts at (100, 50)
            using (var photo = new Bitmap(400, 400))
            using (var cropping = new CroppingControl { Size = new Size(400, 400) })
            using (var calibration = new ImageResizer { Size = new Size(400, 400) })
            {
                using (Graphics g = Graphics.FromImage(photo))
                {
                    g.Clear(Color.Blue);
                    g.FillRectangle(Brushes.Red, 100, 50, 300, 350);
                }
                int changes = 0;
                cropping.OnCropChanged += (s, e) => changes++;
                cropping.SetImage(photo, 1, true);
                // no level is found on this photo, so the marks start on the picture's edges
                AssertNear(new RectangleF(0, 0, 400, 400), cropping.GetCropMarkRectangle());

                // the left handle sits beside its mark; dragged 100 pixels to the right
                Drag(cropping, 5, 200, 105, 200);
                // the top handle, now centred on the new box, dragged 50 pixels down
                Drag(cropping, 250, 5, 250, 55);
                Assert.Equal(2, changes);
                AssertNear(new RectangleF(100, 50, 300, 350), cropping.GetCropMarkRectangle());

                using (var cropped = (Bitmap)cropping.GetCroppedImage())
                {
                    Assert.Equal(new Size(300, 350), cropped.Size);
                    foreach (var p in new[] { new Point(1, 1), new Point(298, 1), new Point(1, 348), new Point(298, 348) })
                        Assert.Equal(Color.Red.ToArgb(), cropped.GetPixel(p.X, p.Y).ToArgb());
                }

                // the Calibrate page takes the squared crop as its clip and starts the level in its middle
                RectangleF square = cropping.GetSkewAdjustedCropMarkRectangle();
                Assert.Equal(square.Width, square.Height, 3);
                calibration.SetImage(cropping.Image, square, cropping.LevelCenter);
                Assert.Equal(square, calibration.ClippingRectangle);
                AssertNear(new PointF(square.X + square.Width / 2, square.Y + square.Height / 2), calibration.GetLevelPoint());
                Assert.Equal(square.Height, calibration.GetReferenceDistance(), 1);
                Assert.Equal(0, calibration.GetLevelLocationErrorPercent());
                // the compass starts straight below the new level, 0.45 of the clip away
                PointF level = calibration.GetLevelPoint();
                AssertNear(new PointF(level.X, level.Y + 0.45f * square.Width), calibration.GetCompassPoint());
            }
        }

        [Fact]
        public void TracedOutlineBecomesTheObstructionRegionOfTheReportImage()
        {
            using (var photo = new Bitmap(400, 400))
            using (var calibration = new ImageResizer { Size = new Size(400, 400) })
            using (var tracer = new DiagramTracer { Size = new Size(400, 400), ReferencePointOptions = ReferencePointOptions.CompassMoveable })
            using (var templatePicture = new Bitmap(800, 800))
            {
                // the Calibrate page hands its image, clip and reference points to the Tracer page
                calibration.SetImage(photo, new RectangleF(0, 0, 400, 400), PointF.Empty);
                tracer.SetImage(calibration.Image, 1.0f, true);
                tracer.LevelOffset = calibration.LevelOffset;
                tracer.CompassOffset = calibration.CompassOffset;
                tracer.SetReferenceDistance((float)calibration.GetReferenceDistance());
                tracer.ClippingRectangle = calibration.ClippingRectangle;
                int added = 0;
                tracer.PointAdded += (s, e) => added++;

                Click(tracer, 150, 150);
                Click(tracer, 200, 120);
                Click(tracer, 250, 150);
                // outside the dome's circle nothing is traced
                Click(tracer, 3, 3);
                Assert.Equal(3, added);
                Assert.Equal(3, tracer.DataPointCount);

                // a sun-path template twice the size, its level in the middle
                var template = new TemplateReference(new TemplateInfo(TemplateIdentity.None, Hemisphere.Northern, Purpose.SolarIndustry), templatePicture)
                {
                    LevelOffset = new OffsetFactor(GeneralHelpers.OriginF, new PointF(400, 400), 800),
                    ReferenceDistance = 800
                };
                using (ReferenceImageData data = tracer.GetReferenceImageData(template, AngleEstimationScheme.Default, Hemisphere.Northern, Color.Yellow))
                {
                    Assert.NotNull(data.CompositeImage);
                    AssertNear(new PointF(400, 400), data.TraceImageLevelPoint);
                    PointF[] region = data.RegionPoints;
                    Assert.Equal(7, region.Length);
                    // the outline, scaled about the level onto the template, closed along the top edge
                    AssertNear(new PointF(0, 0), region[0]);
                    AssertNear(new PointF(0, 300), region[1]);
                    AssertNear(new PointF(300, 300), region[2]);
                    AssertNear(new PointF(400, 240), region[3]);
                    AssertNear(new PointF(500, 300), region[4]);
                    AssertNear(new PointF(799, 300), region[5]);
                    AssertNear(new PointF(800, 0), region[6]);
                }
            }
        }

        [Fact]
        public void DistanceAdjustorMovesTheSurveyAndReportsACollision()
        {
            // a rectilinear panorama at latitude 40: 5 pixels per degree, azimuth -130 at the left edge
            using (var panorama = new Bitmap(1300, 450))
            using (var tracer = new DiagramTracer { Size = new Size(1300, 450) })
            using (var adjustor = new DiagramTracerAdjustor { Size = new Size(1300, 450), DistanceUnits = "m" })
            {
                Rectilinear.SetRectilinearDimensions(panorama, 40);
                tracer.InitRectilinearData(new RectilinearData { SavedRectilinearImage = new ImageInfo(panorama) });
                // a roofline 20 degrees high from azimuth -40 to +40
                foreach (float x in new[] { 450f, 550f, 640f, 760f, 850f })
                    Click(tracer, x, 350);
                ShadeDataPoint ahead = tracer.ShadeDataPoints[2];
                Assert.Equal(-2, ahead.Azimuth, 3);
                Assert.Equal(20, ahead.Elevation, 3);

                // the Distance page: the roofline is marked as one obstruction 10 m away
                adjustor.Initializer(tracer);
                Drag(adjustor, 452, 350, 848, 350);
                TextBox distanceBox = adjustor.Controls.OfType<TextBox>().Single();
                distanceBox.Text = "10";
                typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(distanceBox, new object[] { new KeyEventArgs(Keys.Return) });
                DistanceObstructionRegion obstruction = adjustor.ShadeDistanceInfo.DistanceObstructionRegions.Single(r => r.Distance > 0);
                Assert.Equal(10, obstruction.Distance);

                // 4 m toward it: the point straight ahead rises, its distance shrinks
                Assert.Equal(MoveSurveyStatus.OK, adjustor.MoveSurvey(0, 4, 0));
                Assert.True(ahead.Distance < 6.1 && ahead.Distance > 5.9, "distance " + ahead.Distance);
                Assert.True(ahead.Elevation > 30, "elevation " + ahead.Elevation);
                Assert.Equal(4, adjustor.ShadeDistanceInfo.ForwardBackward);

                // 7 m more would walk through the obstruction
                Assert.Equal(MoveSurveyStatus.CollisionForward, adjustor.MoveSurvey(0, 7, 0));
            }
        }
    }
}
