using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml.Serialization;

namespace BrinoTra.Types.Serialization
{
	[Serializable]
	[XmlType(TypeName = "BaseTemplateReferenceType", Namespace = "http://schemas.brinotra.com/templateReference/1.2")]
	[XmlInclude(typeof(AngleEstimatorTemplateReference)), XmlInclude(typeof(TemplateReference))]
	public abstract class BaseTemplateReference : IDisposable
	{
		protected ImageInfo _imageInfo;
		private bool _alreadyDisposed;

		/// <summary>
		/// XmlSerializer needs a parameterless constructor to create subclass instances.
		/// </summary>
		protected BaseTemplateReference()
		{
		}

		protected BaseTemplateReference(Image image)
		{
			// Assign image info
			if (_imageInfo != null)
			{
				_imageInfo.Dispose();
			}
			_imageInfo = new ImageInfo(image);
		}

		/// <summary>
		/// Gets the offsets the data would have to move by to align with the image.
		/// </summary>
		/// <param name="levelPosition">The position of the level relative to this image.</param>
		/// <param name="referenceDistance">The distance the returned offsets are based on.</param>
		/// <returns>The list of offsets the data would have to move by to align.</returns>
		public abstract List<OffsetFactor> ConvertDataOffsets(PointF levelPosition, double referenceDistance);

		public OffsetFactor LevelOffset { get; set; }
		/// <summary>The distance that is assumed to match the image.</summary>
		public int ReferenceDistance { get; set; }
		public ImageInfo ImageInfo { get { return _imageInfo; } set { _imageInfo = value; } }

		~BaseTemplateReference()
		{
			Dispose(false);
		}

		public void Dispose()
		{
			Dispose(true);
			// Cleanup is already done, so the finalizer need not run.
			GC.SuppressFinalize(this);
		}

		private void Dispose(bool isDisposing)
		{
			if (_alreadyDisposed)
			{
				return;
			}
			// Only an explicit Dispose releases the image info; from the finalizer, other managed
			// objects may already be finalized, so they are left alone.
			if (isDisposing && _imageInfo != null)
			{
				_imageInfo.Dispose();
				_imageInfo = null;
			}
			_alreadyDisposed = true;
		}
	}
}
