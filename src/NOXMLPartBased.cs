/*
 * Adds raw access to an XML part's content stream: reading its length, copying it into a caller
 * buffer, or replacing it, with NOException thrown whenever the native call leaves mError nonzero.
 */
using System.Runtime.CompilerServices;

namespace CalbeVik
{
		public class NOXMLPartBased : NOPartBased
		{
			#region Constructor
				public NOXMLPartBased()
				{
				}

				public NOXMLPartBased(NOHandler pHandler)
					: base(pHandler)
				{
				}

				~NOXMLPartBased()
				{
				}
			#endregion

			#region Member Functions

			private NOContentStreamNavigator getContentStreamNavigator()
			{
				// The navigator constructor hands this part's handler to the native side by
				// reference, so it can write into this part's fields.
				return new NOContentStreamNavigator(this);
			}


			public void getContentStream(byte[] pBuffer, uint pSize)
			{
				NOXMLPartBased_getContentStream(ref this.mHandler, pBuffer, pSize);
				if (this.mHandler.mError != 0U)
				{
					throw new NOException(this.mHandler);
				}
			}

			public uint getContentStreamLength()
			{
				uint result = NOXMLPartBased_getContentStreamLength(ref this.mHandler);
				if (this.mHandler.mError != 0U)
				{
					throw new NOException(this.mHandler);
				}
				return result;
			}

			/// <summary>
			/// pBuffer and pLen go to the native call together.
			/// </summary>
			public void replaceContentStream(byte[] pBuffer, uint pLen)
			{
				NOXMLPartBased_replaceContentStream(ref this.mHandler, pBuffer, pLen);
				if (this.mHandler.mError != 0U)
				{
					throw new NOException(this.mHandler);
				}
			}

			#endregion
		}
}
