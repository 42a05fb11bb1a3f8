using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using BrinoTra.Types.Serialization;

namespace BrinoTra.Types
{
    /// <summary>
    /// Folders, culture switching, geometry and image helpers shared by the program's parts.
    /// </summary>
    public static class GeneralHelpers
    {
        private static readonly string DataDirectory = Path.Combine("BrinoTra", "5.0");

        /// <summary>
        /// The point (0,0); offsets measured from it are origin based.
        /// </summary>
        public static readonly PointF OriginF = new PointF(0, 0);

        /// <summary>
        /// Returns false to stop DoForEach early.
        /// </summary>
        public delegate bool DoForEachDelegate<T>(T item);

        [ThreadStatic] private static CultureInfo savedCurrentCulture;
        [ThreadStatic] private static CultureInfo savedCurrentUICulture;
        /// <summary>
        /// Nesting depth of SetUSCulture calls that switched (or found switched) the culture on this thread.
        /// </summary>
        [ThreadStatic] private static int savedCount;

        #region Folders

        public static string GetApplicationDataDirectory()
        {
            string retval = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), DataDirectory);
            if (!Directory.Exists(retval))
            {
                Directory.CreateDirectory(retval);
            }
            return retval;
        }

        public static string GetMachineWideAppDataDirectory()
        {
            string retval = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), DataDirectory);
            if (!Directory.Exists(retval))
            {
                Directory.CreateDirectory(retval);
            }
            return retval;
        }

        public static string GetMachineWideWeatherDataDirectory()
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WeatherData");
        }

        public static string GetPluginDirectory()
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Tools");
        }

        /// <summary>
        /// The HTML help shipped beside the program; topics are files in the same folder.
        /// </summary>
        public static string HelpFile
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Help", "index.html"); }
        }

        /// <summary>
        /// Opens the printable manual shipped beside the program with the system's viewer.
        /// </summary>
        public static void OpenManual()
        {
            Process.Start(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Help", "Manual.html"));
        }

        #endregion

        #region Culture

        /// <summary>
        /// Switches the current thread to en-US. Returns true when the caller must pair it with
        /// SetDefaultCulture(); false when the thread already used en-US and nothing was changed.
        /// </summary>
        public static bool SetUSCulture()
        {
            if (savedCount == 0)
            {
                if (Thread.CurrentThread.CurrentCulture.Name == "en-US" && Thread.CurrentThread.CurrentUICulture.Name == "en-US")
                {
                    return false;
                }
                savedCurrentCulture = Thread.CurrentThread.CurrentCulture;
                savedCurrentUICulture = Thread.CurrentThread.CurrentUICulture;
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture;
            }

            savedCount++;
            return true;
        }

        /// <summary>
        /// Undoes a SetUSCulture() that returned true; the outermost call puts back the saved cultures.
        /// </summary>
        public static void SetDefaultCulture()
        {
            if (savedCount == 1)
            {
                Thread.CurrentThread.CurrentCulture = savedCurrentCulture;
                Thread.CurrentThread.CurrentUICulture = savedCurrentUICulture;
                savedCurrentCulture = null;
                savedCurrentUICulture = null;
            }

            if (--savedCount < 0)
            {
                savedCount = 0;
                throw new InvalidOperationException("Unmatched SetUSCulture()/SetDefaultCulture() calls");
            }
        }

        #endregion

        #region Geometry

        public static double DistanceBetweenPoints(PointF point1, PointF point2)
        {
            double dx = point2.X - point1.X;
            double dy = point2.Y - point1.Y;
            return Math.Sqrt(dx * dx + dy * dy);
        }

        /// <summary>
        /// The point the given fraction of the way from one point to another (0 = from, 1 = to).
        /// </summary>
        public static PointF GetPointAlongLine(this PointF from, PointF to, double fraction)
        {
            return new PointF((float)(from.X + (to.X - from.X) * fraction), (float)(from.Y + (to.Y - from.Y) * fraction));
        }

        /// <summary>
        /// The factor to divide the source size by so that it fits inside the target, keeping its
        /// aspect ratio.
        /// </summary>
        public static float GetScaleFactor(RectangleF target, RectangleF source)
        {
            return Math.Max(source.Width / target.Width, source.Height / target.Height);
        }

        public static bool WithinTolerance(double value1, double value2, double tolerance)
        {
            return Math.Abs(value1 - value2) <= tolerance;
        }

        /// <summary>
        /// A width x height rectangle whose center is the given point.
        /// </summary>
        public static RectangleF CenterAroundPoint(this PointF center, float width, float height)
        {
            return new RectangleF(center.X - width / 2, center.Y - height / 2, width, height);
        }

        public static PointF GetCenterOfRectangle(RectangleF rectangle)
        {
            return new PointF(rectangle.X + rectangle.Width / 2, rectangle.Y + rectangle.Height / 2);
        }

        /// <summary>
        /// The angle in radians of the line from one point to another, measured from the given axis
        /// direction (image coordinates, Y grows downward). PositiveY: 0 when the line points down,
        /// pi/2 when it points right (the point is from + r * (sin a, cos a)); NegativeY is the same
        /// turned half way round (to = from - r * (sin a, cos a)); PositiveX: 0 when the line points
        /// right, pi/2 when it points up; NegativeX the same turned half way round.
        /// </summary>
        public static double AngleForLine(PointF from, PointF to, Axis reference)
        {
            double dx = to.X - from.X;
            double dy = to.Y - from.Y;
            switch (reference)
            {
                case Axis.PositiveX:
                    return Math.Atan2(-dy, dx);
                case Axis.NegativeX:
                    return Math.Atan2(dy, -dx);
                case Axis.NegativeY:
                    return Math.Atan2(-dx, -dy);
                default:
                    return Math.Atan2(dx, dy);
            }
        }

        /// <summary>
        /// The distance between two offsets once both are placed around the given origin at the given
        /// reference distance.
        /// </summary>
        public static double DistanceBetweenOffsets(OffsetFactor offset1, OffsetFactor offset2, PointF origin, double referenceDistance)
        {
            return DistanceBetweenPoints(offset1.FisheyePoint(origin, referenceDistance), offset2.FisheyePoint(origin, referenceDistance));
        }

        /// <summary>
        /// The perpendicular distance from the point to the segment, or double.MaxValue when the
        /// perpendicular does not meet the segment between its end points.
        /// </summary>
        public static double NormalDistanceToLineSegment(PointF point, PointF lineStart, PointF lineEnd)
        {
            double t;
            double distance = NormalDistanceToLine(point, lineStart, lineEnd, out t);
            return (t < 0 || t > 1) ? double.MaxValue : distance;
        }

        /// <summary>
        /// The perpendicular distance from the point to the segment, or the distance to the nearer
        /// end point when the perpendicular does not meet the segment.
        /// </summary>
        public static double NormalDistanceToLineSegmentOrEndPoint(PointF point, PointF lineStart, PointF lineEnd)
        {
            double t;
            double distance = NormalDistanceToLine(point, lineStart, lineEnd, out t);
            if (t < 0)
            {
                return DistanceBetweenPoints(point, lineStart);
            }
            if (t > 1)
            {
                return DistanceBetweenPoints(point, lineEnd);
            }
            return distance;
        }

        /// <summary>
        /// Distance to the infinite line through both points; t is where the perpendicular meets it
        /// (0 = lineStart, 1 = lineEnd). A zero-length line measures to its start point.
        /// </summary>
        private static double NormalDistanceToLine(PointF point, PointF lineStart, PointF lineEnd, out double t)
        {
            double dx = lineEnd.X - lineStart.X;
            double dy = lineEnd.Y - lineStart.Y;
            double lengthSquared = dx * dx + dy * dy;
            if (lengthSquared == 0)
            {
                t = 0;
                return DistanceBetweenPoints(point, lineStart);
            }
            t = ((point.X - lineStart.X) * dx + (point.Y - lineStart.Y) * dy) / lengthSquared;
            return Math.Abs((point.X - lineStart.X) * dy - (point.Y - lineStart.Y) * dx) / Math.Sqrt(lengthSquared);
        }

        /// <summary>
        /// The inner angles (radians) of the triangle a, b, c by the law of cosines; NaN when a side
        /// has zero length.
        /// </summary>
        public static AnglesOfTriangle DetermineAnglesOfTriangle(PointF a, PointF b, PointF c)
        {
            double ab = DistanceBetweenPoints(a, b);
            double bc = DistanceBetweenPoints(b, c);
            double ca = DistanceBetweenPoints(c, a);
            double angleAtA = AngleBetweenSides(ab, ca, bc);
            double angleAtB = AngleBetweenSides(ab, bc, ca);
            double angleAtC = AngleBetweenSides(ca, bc, ab);
            return new AnglesOfTriangle(angleAtC, angleAtA, angleAtB);
        }

        private static double AngleBetweenSides(double side1, double side2, double opposite)
        {
            if (side1 == 0 || side2 == 0)
            {
                return double.NaN;
            }
            double cosine = (side1 * side1 + side2 * side2 - opposite * opposite) / (2 * side1 * side2);
            return Math.Acos(Math.Max(-1.0, Math.Min(1.0, cosine)));
        }

        #endregion

        /// <summary>
        /// Calls the action for each item that is a T, in order, until the action returns false.
        /// </summary>
        public static void DoForEach<T, TBase>(IEnumerable<TBase> items, DoForEachDelegate<T> action)
        {
            foreach (TBase item in items)
            {
                if (item is T typed && !action(typed))
                {
                    break;
                }
            }
        }

        #region Images

        /// <summary>
        /// Loads the picture embedded in the assembly whose resource name ends with the given name;
        /// null when there is none.
        /// </summary>
        public static Image GetImage(Assembly assembly, string resourceName)
        {
            foreach (string name in assembly.GetManifestResourceNames())
            {
                if (name.EndsWith(resourceName, StringComparison.OrdinalIgnoreCase))
                {
                    using (Stream stream = assembly.GetManifestResourceStream(name))
                    using (Image image = Image.FromStream(stream))
                    {
                        return new Bitmap(image);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Loads a picture without keeping the file open or locked; null when the file cannot be
        /// read as a picture.
        /// </summary>
        public static Image ImageFromFile(string fileName)
        {
            try
            {
                MemoryStream stream = new MemoryStream(File.ReadAllBytes(fileName));
                return Image.FromStream(stream);
            }
            catch (Exception ex) when (ex is ArgumentException || ex is OutOfMemoryException || ex is IOException)
            {
                return null;
            }
        }

        #endregion
    }
}
