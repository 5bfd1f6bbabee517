/*
 * Wraps a section node behind a handler and forwards every call to a static DravoTia function,
 * passing the handler by reference. A section holds four kinds of block children. Paragraphs and
 * figures come back as NOXParagraph and NOXFigure wrappers, while lists and tables come back as
 * bare handlers. Each kind has its own get, count, create and delete. getChild and getNumChilds
 * give generic, untyped child access.
 */
using System;

namespace CalbeVik
{
    // --------------------------------- Section
    public class NOXSection : DravoTia
    {
        /// <summary>
        /// Every call passes it by ref, so any write by the called function stays in this wrapper.
        /// </summary>
        private DravoTia.NOXHandler mHandler;

        public NOXSection()
        {
            // Fields stay zeroed until a handler comes in through the other constructor or the
            // conversion.
            mHandler.mDoc = IntPtr.Zero;
            mHandler.mType = 0;
            mHandler.mCursor = 0;
            mHandler.mError = 0;
        }

        public NOXSection(DravoTia.NOXHandler pHandler)
        {
            // Stored as given; its type is not checked.
            this.mHandler = pHandler;
        }

        public static implicit operator NOXSection(DravoTia.NOXHandler lHandler)
        {
            // Used whenever a bare handler, such as getChild's result, is assigned to a
            // NOXSection.
            return new CalbeVik.NOXSection(lHandler);
        }

        /** Access Paragraphs container-element */

        public NOXParagraph getParagraphStructure(uint pIndex)
        {
            // pIndex passes through unchanged; check it against getNumParagraphStructure.
            return DravoTia.NAXSection_getParagraphStructure(ref this.mHandler, pIndex);
        }

        /** Get count Paragraphs container-element */

        public uint getNumParagraphStructure()
        {
            return DravoTia.NAXSection_getNumParagraphStructure(ref this.mHandler);
        }

        /** Create new Paragraphs container-element */

        public NOXParagraph createParagraphStructure(uint pIndex)
        {
            return DravoTia.NAXSection_createParagraphStructure(ref this.mHandler, pIndex);
        }

        /** Deletes an existing Paragraphs container-element */

        public uint deleteParagraphStructure(uint pIndex)
        {
            return DravoTia.NAXSection_deleteParagraphStructure(ref this.mHandler, pIndex);
        }

        /** Access List container-element */

        public NOXHandler getListStructure(uint pIndex)
        {
            // Unlike paragraphs and figures, lists come back as a bare NOXHandler.
            return DravoTia.NAXSection_getListStructure(ref this.mHandler, pIndex);
        }

        /** Get count List container-element */

        public uint getNumListStructure()
        {
            return DravoTia.NAXSection_getNumListStructure(ref this.mHandler);
        }

        /** Create new List container-element */

        public NOXHandler createListStructure(uint pIndex)
        {
            return DravoTia.NAXSection_createListStructure(ref this.mHandler, pIndex);
        }

        /** Deletes an existing List container-element */

        public uint deleteListStructure(uint pIndex)
        {
            // Returns the called function's uint result unchanged.
            return DravoTia.NAXSection_deleteListStructure(ref this.mHandler, pIndex);
        }

        /** Access Table container-element */

        public NOXHandler getTableStructure(uint pIndex)
        {
            // Tables also come back bare; assigning the result to NOXTable wraps it through its
            // implicit conversion.
            return DravoTia.NAXSection_getTableStructure(ref this.mHandler, pIndex);
        }

        /** Get count Table container-element */

        public uint getNumTableStructure()
        {
            return DravoTia.NAXSection_getNumTableStructure(ref this.mHandler);
        }

        /** Create new Table container-element */

        public NOXHandler createTableStructure(uint pIndex)
        {
            return DravoTia.NAXSection_createTableStructure(ref this.mHandler, pIndex);
        }

        /** Deletes an existing Table container-element */

        public uint deleteTableStructure(uint pIndex)
        {
            return DravoTia.NAXSection_deleteTableStructure(ref this.mHandler, pIndex);
        }

        /** Access Floater container-element */

        public NOXFigure getFigureStructure(uint pIndex)
        {
            // The comments call these Floater elements, but the wrapper type is NOXFigure.
            return DravoTia.NAXSection_getFigureStructure(ref this.mHandler, pIndex);
        }

        /** Get count Floater container-element */

        public uint getNumFigureStructure()
        {
            return DravoTia.NAXSection_getNumFigureStructure(ref this.mHandler);
        }

        /** Create new Floater container-element */

        public NOXFigure createFigureStructure(uint pIndex)
        {
            return DravoTia.NAXSection_createFigureStructure(ref this.mHandler, pIndex);
        }

        /** Deletes an existing Floater container-element */

        public uint deleteFigureStructure(uint pIndex)
        {
            return DravoTia.NAXSection_deleteFigureStructure(ref this.mHandler, pIndex);
        }

        // ############ Access Inherited functionality ##################
        // (Same for all objects)

        public void intialize()
        {
            // Needs no value beyond the handler.
            DravoTia.NAXSection_intialize(ref this.mHandler);
        }

        public NOXHandler getChild(uint pIndex)
        {
            // Bare handler; convert it to the matching wrapper.
            return DravoTia.NAXSection_getChild(ref this.mHandler, pIndex);
        }

        public uint getNumChilds()
        {
            return DravoTia.NAXSection_getNumChilds(ref this.mHandler);
        }
    }
}
