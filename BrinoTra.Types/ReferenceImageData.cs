using System;
using System.Drawing;
using BrinoTra.Types.ImageProcessing;
using System.Xml.Serialization;

namespace BrinoTra.Types
{
  /// <summary>
  /// This class defines a reference image
  /// </summary>
  public class ReferenceImageData : IDisposable
  {
    private readonly PointF traceImageLevelPoint;
    private readonly double traceImageReferenceDistance;
    private Image compositeImage;
    private readonly PointF[] regionPoints;
    private bool isDisposed;

    /// <summary>
    /// The image passed in is owned by this object and disposed with it; regionPoints is kept as
    /// the same array, so later edits by the caller show through RegionPoints.
    /// </summary>
    public ReferenceImageData(PointF traceImageLevelPoint, double traceImageReferenceDistance, Image compositeImage, PointF[] regionPoints, ImageType imageType)
    {
      this.traceImageLevelPoint = traceImageLevelPoint;
      this.traceImageReferenceDistance = traceImageReferenceDistance;
      this.compositeImage = compositeImage;
      this.regionPoints = regionPoints;
      ImageType = imageType;
    }

    // ---------------------------------------

    public PointF[] RegionPoints
    {
      get {
        return regionPoints; 
      }
    }

    // ---------------------------------------

    public Image CompositeImage
    {
      get { return compositeImage; }
    }

    // ---------------------------------------

    /// <summary>
    /// The level of the house in the full resolution image
    /// </summary>
    public PointF TraceImageLevelPoint
    {
      get { return traceImageLevelPoint; }
    }

    /// <summary>
    /// The distance between the 2 corner points in the full resolution image
    /// </summary>
    public double TraceImageReferenceDistance
    {
      get { return traceImageReferenceDistance; }
    }

    /// <summary>
    /// Type of Image: Gray or color
    /// </summary>
    public ImageType ImageType { get; set; }

    /// <summary>
    /// IDisposable dispose method
    /// </summary>
    public void Dispose()
    {
      // The finalizer still runs after an explicit Dispose, because SuppressFinalize is only
      // called inside the finalizer.
      Dispose(true);
    }

    /// <summary>
    /// IDisposable dispose method
    /// </summary>
    /// <param name="isDisposing"></param>
    private void Dispose(bool isDisposing)
    {
      // Repeated calls do nothing, so Dispose may be called more than once.
      if (isDisposed)
        return;
      // After disposal CompositeImage returns null, so callers must not cache the image past the
      // owner's lifetime.
      if (isDisposing && compositeImage != null)
      {
        compositeImage.Dispose();
        compositeImage = null;
      }
      isDisposed = true;
    }

    /// <summary>
    /// IDisposable dispose method
    /// </summary>
    ~ReferenceImageData()
    {
      // Only a true argument releases the image, so a finalizer run leaves compositeImage
      // undisposed and just marks the object disposed.
      Dispose(false);
      GC.SuppressFinalize(this);
    }
  }
}
