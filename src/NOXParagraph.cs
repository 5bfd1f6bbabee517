using System;

namespace CalbeVik
{
    // --------------------------------- Paragraph
    public class NOXParagraph : DravoTia
    {
        /// <summary>
        /// This is a per-wrapper copy of the native handle for this paragraph.
        /// </summary>
        private DravoTia.NOXHandler mHandler;

        public NOXParagraph()
        {
            // A zero document pointer means the paragraph is not bound to any document.
            mHandler.mDoc = IntPtr.Zero;
            mHandler.mType = 0;
            mHandler.mCursor = 0;
            mHandler.mError = 0;
        }

        public NOXParagraph(DravoTia.NOXHandler pHandler)
        {
            this.mHandler = pHandler;
        }

        /// <summary>
        /// This conversion is used by the NOXSection and NOXTableCell paragraph accessors.
        /// </summary>
        public static implicit operator NOXParagraph(DravoTia.NOXHandler lHandler)
        {
            return new CalbeVik.NOXParagraph(lHandler);
        }

        /** Access NamedElement container-element */

        public NOXNamedElement getNamedElement(uint pIndex)
        {
            // The return relies on NOXNamedElement having an implicit conversion from the native
            // handler.
            return DravoTia.NAXParagraph_getNamedElement(ref this.mHandler, pIndex);
        }

        /** Get count NamedElement container-element */

        public uint getNumNamedElement()
        {
            // This is the bound for named-element indexes. It is 0 for an empty paragraph.
            return DravoTia.NAXParagraph_getNumNamedElement(ref this.mHandler);
        }

        /** Create new NamedElement container-element */

        public NOXNamedElement createNamedElement(uint pIndex)
        {
            return DravoTia.NAXParagraph_createNamedElement(ref this.mHandler, pIndex);
        }

        /** Deletes an existing NamedElement container-element */

        public uint deleteNamedElement(uint pIndex)
        {
            // The native result is returned as is, and later indexes may shift.
            return DravoTia.NAXParagraph_deleteNamedElement(ref this.mHandler, pIndex);
        }

        // ############ Access Inherited functionality ##################
        // (Same for all objects)

        public void intialize()
        {
            DravoTia.NAXParagraph_intialize(ref this.mHandler);
        }

        public NOXHandler getChild(uint pIndex)
        {
            return DravoTia.NAXParagraph_getChild(ref this.mHandler, pIndex);
        }

        public uint getNumChilds()
        {
            return DravoTia.NAXParagraph_getNumChilds(ref this.mHandler);
        }
    }
}
