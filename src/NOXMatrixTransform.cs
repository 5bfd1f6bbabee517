/*
 * Wraps a native matrix-transform node addressed by an NOXHandler, with get, has, remove, set and
 * initialize calls that pass the handler by reference and return native results without checking
 * mError.
 */
using System;

namespace CalbeVik
{
	public class NOXMatrixTransform : DravoTia
    {
        private NOXHandler mHandler;

		public NOXMatrixTransform()
		{
			this.mHandler.mDoc = IntPtr.Zero;
			this.mHandler.mType = 0U;
			this.mHandler.mCursor = 0U;
			this.mHandler.mError = 0U;
		}

		public NOXMatrixTransform(NOXHandler pHandler)
		{
			this.mHandler = pHandler;
		}

		/// <summary>
		/// Lets an NOXHandler be assigned directly to a NOXMatrixTransform variable.
		/// </summary>
		public static implicit operator NOXMatrixTransform(NOXHandler lHandler)
		{
			return new NOXMatrixTransform(lHandler);
		}			
		
		public void getMatrix(NOString pString) {
			// getHandler returns a struct copy, but that copy holds the same native string pointer
			// as pString.
			NOVoidHandler lStringHandle = pString.getHandler();
			NAXMatrixTransform_getMatrix(ref this.mHandler, ref lStringHandle);
		}
		
		public uint hasMatrix() {
			return NAXMatrixTransform_hasMatrix(ref this.mHandler);
		}
		
		public uint removeMatrix() {
			return NAXMatrixTransform_removeMatrix(ref this.mHandler);
		}
			
		public void setMatrix(NOVoidHandler pObject) {
			NAXMatrixTransform_setMatrix(ref this.mHandler, pObject);
		}
		
		public void intialize(NOVoidHandler pMatrix) {
			NAXMatrixTransform_intialize(ref this.mHandler, pMatrix);
		}
		
	}
}
