/*
 * Wraps a thumbnail part whose image size and bytes are fetched from the native side, each call
 * throwing NOException when the handler's mError comes back nonzero.
 */
using System.Runtime.CompilerServices;

namespace CalbeVik
{
	public class NOThumbnail : NOPartBased
	{
		public NOThumbnail()
		{
		}

		public NOThumbnail(NOHandler pHandler) : base(pHandler)
		{
		}

		~NOThumbnail() {
		}

		public uint getImageSize() {
			uint result = NOThumbnail_getImageSize(ref this.mHandler);
			if (this.mHandler.mError != 0U) {
					throw new NOException(this.mHandler);
			}
			return result;
		}

		/// <summary>
		/// pSize is passed with pBuffer, and the native count is returned unchanged.
		/// </summary>
		public uint getImageData(byte[] pBuffer, uint pSize) {
			uint result = NOThumbnail_getImageData(ref this.mHandler, pBuffer, pSize);
			if (this.mHandler.mError != 0U) {
					throw new NOException(this.mHandler);
			}
			return result;
		}
	}
}
