namespace BrinoTra.Types.ReportWriter
{
    /// <summary>
    /// A named region of a GraphicsReport page (title, data, image, footer ...) whose bounds later
    /// layout reads and grows.
    /// </summary>
    public class ReportSection
    {
        public ReportSection(string name)
        {
            this.Name = name;
            this.Bounds = new SectionBounds();
        }

        public string Name { get; private set; }

        public SectionBounds Bounds { get; private set; }
    }

    /// <summary>
    /// A rectangle that can be changed in place. Setting Bottom or Right keeps the top-left corner
    /// and resizes.
    /// </summary>
    public class SectionBounds
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }

        public double Top
        {
            get { return this.Y; }
            set { this.Y = value; }
        }

        public double Bottom
        {
            get { return this.Y + this.Height; }
            set { this.Height = value - this.Y; }
        }

        public double Right
        {
            get { return this.X + this.Width; }
            set { this.Width = value - this.X; }
        }

        public void Clear()
        {
            this.X = this.Y = this.Width = this.Height = 0;
        }
    }
}
