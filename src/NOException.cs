/*
 * Carries the uint error code of a failed native call, taken from a handler or given directly, for
 * getError to return.
 */
using System;
namespace CalbeVik
{
		public class NOException : Exception
		{
				public NOException(DravoTia.NOHandler pHandler) {
						this.mError = pHandler.mError;
				}

				public NOException(uint pError) {
						this.mError = pError;
				}

				public uint getError() {
						return this.mError;
				}

				private uint mError;
		}
}
