/*
 * Thin wrapper over a native outline handle whose methods forward straight to DravoTia's
 * NAXDocumentOutline functions, which it can call unqualified because it derives from DravoTia.
 * None of these calls reads mError or throws, so native results come back unchecked. Entries are
 * reached by index through get, count, create and delete calls.
 */
using System;

namespace CalbeVik
{
    public class NOXDocumentOutline : CalbeVik.DravoTia
    {
        private NOXHandler mHandler;

        /// <summary>
        /// Zeroes each handle field, leaving a null document pointer and zero type, cursor and
        /// error.
        /// </summary>
        public NOXDocumentOutline()
        {
            this.mHandler.mDoc = IntPtr.Zero;
            this.mHandler.mType = 0;
            this.mHandler.mCursor = 0;
            this.mHandler.mError = 0;
        }

        public NOXDocumentOutline(NOXHandler pHandler)
        {
            this.mHandler = pHandler;
        }

        /// <summary>
        /// Lets a raw NOXHandler from native code be used where a NOXDocumentOutline is expected,
        /// building a new wrapper each time.
        /// </summary>
        public static implicit operator CalbeVik.NOXDocumentOutline(CalbeVik.DravoTia.NOXHandler lHandler)
        {
            return new NOXDocumentOutline(lHandler);
        }

	    public CalbeVik.NOXOutlineEntry getOutlineEntry(uint pIndex) {
            return NAXDocumentOutline_getOutlineEntry(ref this.mHandler, pIndex);
	    }

	    public uint getNumOutlineEntry() {
            return NAXDocumentOutline_getNumOutlineEntry(ref this.mHandler);
	    }

	    public CalbeVik.NOXOutlineEntry createOutlineEntry(uint pIndex) {
            return NAXDocumentOutline_createOutlineEntry(ref this.mHandler, pIndex);
	    }

	    public uint deleteOutlineEntry(uint pIndex) {
            return NAXDocumentOutline_deleteOutlineEntry(ref this.mHandler, pIndex);
	    }

	    public void intialize() {
            NAXDocumentOutline_intialize(ref this.mHandler);
	    }

        public NOXHandler getChild(uint pIndex)
        {
            return NAXDocumentOutline_getChild(ref this.mHandler, pIndex);
        }

	    public uint getNumChilds() {
            return NAXDocumentOutline_getNumChilds(ref this.mHandler);
	    }
    }
}
