/*
 * Base for the part wrappers: it holds the NOHandler naming a part by package pointer, ID and
 * type, and offers the checks and name lookup shared by all parts.
 */
using System;
using System.Runtime.CompilerServices;

namespace CalbeVik
{
		public class NOPartBased : DravoTia
		{
				public NOPartBased() {
						this.mHandler.mPackage = IntPtr.Zero;
						this.mHandler.mID = 0U;
						this.mHandler.mType = 0U;
						this.mHandler.mError = 0U;
				}

				public NOPartBased(NOHandler pHandler) {
						this.mHandler = pHandler;
				}

				/// <summary>
				/// Only the package pointer is copied from pPackage; the type comes from a native
				/// lookup by ID and the error is reset to 0.
				/// </summary>
				public NOPartBased(ref NOPackage pPackage, uint pID) {
						this.mHandler.mPackage = pPackage.mHandler.mPackage;
						this.mHandler.mID = pID;
						this.mHandler.mType = DravoTia.NOPackage_getTypeForID(ref pPackage.mHandler, pID);
						this.mHandler.mError = 0U;
				}

				~NOPartBased() {
				}

				/// <summary>
				/// Returns 1 for a default-constructed part, whose package pointer is IntPtr.Zero,
				/// and 0 otherwise.
				/// </summary>
				public uint isEmpty() {
						if (this.mHandler.mPackage == IntPtr.Zero) {
								return 1U;
						}
						return 0U;
				}

				public uint isInMemory() {
						return NOHandler_isInMemory(ref this.mHandler);
				}

				public uint getPartID() {
						return this.mHandler.mID;
				}

				public string getPartName() {
						NOString lString = new NOString();
						NOHandler_getPartName(ref this.mHandler, ref lString.mHandler);
						if (this.mHandler.mError != 0U) {
								throw new NOException(this.mHandler);
						}
						return lString.getUTF8String();
				}

				private NCommon.Part.Type getType() {
						return (NCommon.Part.Type)this.mHandler.mType;
				}


				public NOHandler mHandler;
		}
}
