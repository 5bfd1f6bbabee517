/*
 * Wraps an NOXHandler for a document reference and reaches its source attribute through get, has,
 * remove and set calls, plus an intialize call taking the source. The implicit conversion from
 * NOXHandler is what lets NOXFixedDocumentSequence return references directly.
 */
using System;

namespace CalbeVik
{
    public class NOXDocumentReference : DravoTia
    {
        NOXHandler mHandler;
        public NOXDocumentReference()
        {
            this.mHandler.mDoc = IntPtr.Zero;
            this.mHandler.mType = 0;
            this.mHandler.mCursor = 0;
            this.mHandler.mError = 0;
        }
        public NOXDocumentReference(NOXHandler pHandler)
        {
            this.mHandler = pHandler;
        }
        public static implicit operator NOXDocumentReference(NOXHandler lHandler)
        {
            return new NOXDocumentReference(lHandler);
        }
        /// <summary>
        /// pString's handle is copied into a local passed by reference, so a handle the call
        /// replaces is not stored back into pString.
        /// </summary>
        public void getSource(NOString pString) { NOVoidHandler lStringHandle = pString.getHandler(); NAXDocumentReference_getSource(ref mHandler, ref lStringHandle); }
        public UInt32 hasSource() { return NAXDocumentReference_hasSource(ref mHandler); }
        public UInt32 removeSource() { return NAXDocumentReference_removeSource(ref mHandler); }
        public void setSource(NOVoidHandler pObject) { NAXDocumentReference_setSource(ref mHandler, pObject); }

        public void intialize(NOVoidHandler pSource) { NAXDocumentReference_intialize(ref mHandler, pSource); }
    }
}
