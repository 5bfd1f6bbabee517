/*
 * Wraps an image part. Each accessor calls the native function with this part's handler by
 * reference, then throws NOException if mError came back nonzero, so a failed call never returns a
 * value. The handler comes either from an existing NOHandler or from NOImage_new2 with a package
 * and a 16-bit ID. The private getters cast the native uint result straight to NCommon enum types.
 */
using System.Runtime.CompilerServices;
using System.Text;

namespace CalbeVik
{
	public class NOImage : NOPartBased
	{
		public NOImage(NOHandler pHandler) : base(pHandler)
		{
		}

		public NOImage(ref NOPackage pPackage, ushort pID) {
				// The package handler goes by reference, so the native call can write to the
				// package's fields as well.
				this.mHandler = NOImage_new2(ref pPackage.mHandler, pID);
		}

		~NOImage() {
		}

		public string getFileName() {
				NOString lString = new NOString();
				NOImage_getFileName(ref this.mHandler, ref lString.mHandler);
				// The filled string is read only after the error check, so a failure throws before
				// any bytes are copied out.
				if (this.mHandler.mError != 0U) {
						throw new NOException(this.mHandler);
				}
				return lString.getUTF8String();
		}

		private NCommon.Image.Format getFormat() {
				// The cast is unchecked: a native value with no matching enum member still becomes
				// that number typed as Format.
				NCommon.Image.Format result = (NCommon.Image.Format)NOImage_getFormat(ref this.mHandler);
				if (this.mHandler.mError != 0U) {
						throw new NOException(this.mHandler);
				}
				return result;
		}

		public void writeImageToFile(string destinationPath) {
				NOImage_writeImageToFile(ref this.mHandler, Encoding.UTF8.GetBytes(destinationPath));
				if (this.mHandler.mError != 0U) {
						throw new NOException(this.mHandler);
				}
		}

		/// <summary>
		/// The buffer and its stated size go to the native call together; the returned count is
		/// passed back unchanged after the error check.
		/// </summary>
		public uint getImageData(byte[] pBuffer, uint pSize) {
				uint result = NOImage_getImageData(ref this.mHandler, pBuffer, pSize);
				if (this.mHandler.mError != 0U) {
						throw new NOException(this.mHandler);
				}
				return result;
		}

		public uint getImageSize() {
				uint result = NOImage_getImageSize(ref this.mHandler);
				if (this.mHandler.mError != 0U) {
						throw new NOException(this.mHandler);
				}
				return result;
		}

		public uint getWidthInPixels() {
				uint result = NOImage_getWidthInPixels(ref this.mHandler);
				if (this.mHandler.mError != 0U) {
						throw new NOException(this.mHandler);
				}
				return result;
		}

		public uint getHeightInPixels() {
				uint result = NOImage_getHeightInPixels(ref this.mHandler);
				if (this.mHandler.mError != 0U) {
						throw new NOException(this.mHandler);
				}
				return result;
		}

		public double getXResolution() {
				double result = NOImage_getXResolution(ref this.mHandler);
				if (this.mHandler.mError != 0U) {
						throw new NOException(this.mHandler);
				}
				return result;
		}

		public double getYResolution() {
				double result = NOImage_getYResolution(ref this.mHandler);
				if (this.mHandler.mError != 0U) {
						throw new NOException(this.mHandler);
				}
				return result;
		}

		private NCommon.Image.ColorType getColorType() {
				NCommon.Image.ColorType result = (NCommon.Image.ColorType)NOImage_getColorType(ref this.mHandler);
				if (this.mHandler.mError != 0U) {
						throw new NOException(this.mHandler);
				}
				return result;
		}

		private NCommon.Image.BitDepth getBitDepth() {
				NCommon.Image.BitDepth result = (NCommon.Image.BitDepth)NOImage_getBitDepth(ref this.mHandler);
				if (this.mHandler.mError != 0U) {
						throw new NOException(this.mHandler);
				}
				return result;
		}
	}
}
