using System;

namespace CalbeVik
{
    // --------------------------------- Table Cell
    public class NOXTableCell : DravoTia
    {
        /// <summary>
        /// Holds this wrapper's own copy of the native handle. Every native call passes it by ref,
        /// so changes the library makes to the cursor or error fields land in this copy only, not
        /// in copies held by other wrappers for the same element.
        /// </summary>
        private DravoTia.NOXHandler mHandler;

        public NOXTableCell()
        {
            // A handler with a zero document pointer is not bound to any document. Calls made
            // before a real handler is supplied go to the native library with this empty state.
            mHandler.mDoc = IntPtr.Zero;
            mHandler.mType = 0;
            mHandler.mCursor = 0;
            mHandler.mError = 0;
        }

        /// <summary>
        /// The handler struct is copied in here. Later native updates to it are not seen by the
        /// caller's variable or by any other wrapper built from the same value.
        /// </summary>
        public NOXTableCell(DravoTia.NOXHandler pHandler)
        {
            this.mHandler = pHandler;
        }

        /// <summary>
        /// This conversion lets a caller convert a raw native handle to this
        /// wrapper. Each conversion builds a new object holding its own copy of the handle.
        /// </summary>
        public static implicit operator NOXTableCell(DravoTia.NOXHandler lHandler)
        {
            return new CalbeVik.NOXTableCell(lHandler);
        }

        /** Access Paragraphs container-element */

        public NOXParagraph getParagraphStructure(uint pIndex)
        {
            // The native call returns a bare handler, and the return wraps it through the implicit
            // operator. The index is passed through unchecked, so any range rule is the native
            // library's.
            return DravoTia.NAXTableCell_getParagraphStructure(ref this.mHandler, pIndex);
        }

        /** Get count Paragraphs container-element */

        public uint getNumParagraphStructure()
        {
            // This count is the bound to use with getParagraphStructure and
            // deleteParagraphStructure. A cell with no paragraphs returns 0.
            return DravoTia.NAXTableCell_getNumParagraphStructure(ref this.mHandler);
        }

        /** Create new Paragraphs container-element */

        public NOXParagraph createParagraphStructure(uint pIndex)
        {
            // The index tells the library where to insert the new paragraph. The returned wrapper
            // holds a copy of the new element's handle.
            return DravoTia.NAXTableCell_createParagraphStructure(ref this.mHandler, pIndex);
        }

        /** Deletes an existing Paragraphs container-element */

        public uint deleteParagraphStructure(uint pIndex)
        {
            // The uint result comes straight from the native library and is not checked or turned
            // into an exception here. Counts and indexes of later paragraphs may change after a
            // delete.
            return DravoTia.NAXTableCell_deleteParagraphStructure(ref this.mHandler, pIndex);
        }

        /** Access List container-element */

        public NOXHandler getListStructure(uint pIndex)
        {
            // Lists come back as a raw handler; convert it to NOXList for typed access.
            return DravoTia.NAXTableCell_getListStructure(ref this.mHandler, pIndex);
        }

        /** Get count List container-element */

        public uint getNumListStructure()
        {
            return DravoTia.NAXTableCell_getNumListStructure(ref this.mHandler);
        }

        /** Create new List container-element */

        public NOXHandler createListStructure(uint pIndex)
        {
            return DravoTia.NAXTableCell_createListStructure(ref this.mHandler, pIndex);
        }

        /** Deletes an existing List container-element */

        public uint deleteListStructure(uint pIndex)
        {
            return DravoTia.NAXTableCell_deleteListStructure(ref this.mHandler, pIndex);
        }

        /** Access NestedTable container-element */

        public NOXHandler getTableStructure(uint pIndex)
        {
            // Nested tables also come back as a raw handler. Convert it to NOXTable to reach row
            // groups.
            return DravoTia.NAXTableCell_getTableStructure(ref this.mHandler, pIndex);
        }

        /** Get count NestedTable container-element */

        public uint getNumTableStructure()
        {
            return DravoTia.NAXTableCell_getNumTableStructure(ref this.mHandler);
        }

        /** Create new NestedTable container-element */

        public NOXHandler createTableStructure(uint pIndex)
        {
            return DravoTia.NAXTableCell_createTableStructure(ref this.mHandler, pIndex);
        }

        /** Deletes an existing NestedTable container-element */

        public uint deleteTableStructure(uint pIndex)
        {
            return DravoTia.NAXTableCell_deleteTableStructure(ref this.mHandler, pIndex);
        }

        /** Access Floater container-element */

        public NOXFigure getFigureStructure(uint pIndex)
        {
            // Floater elements are exposed through the NOXFigure wrapper.
            return DravoTia.NAXTableCell_getFigureStructure(ref this.mHandler, pIndex);
        }

        /** Get count Floater container-element */

        public uint getNumFigureStructure()
        {
            return DravoTia.NAXTableCell_getNumFigureStructure(ref this.mHandler);
        }

        /** Create new Floater container-element */

        public NOXFigure createFigureStructure(uint pIndex)
        {
            return DravoTia.NAXTableCell_createFigureStructure(ref this.mHandler, pIndex);
        }

        /** Deletes an existing Floater container-element */

        public uint deleteFigureStructure(uint pIndex)
        {
            return DravoTia.NAXTableCell_deleteFigureStructure(ref this.mHandler, pIndex);
        }

        /** Get value of attribute RowSpan */

        public int getRowSpan()
        {
            // The value starts at zero and is returned as it stands after the call. The native
            // call has no return value to say whether it wrote anything.
            int lValue = 0;
            DravoTia.NAXTableCell_getRowSpan(ref this.mHandler, ref lValue);
            return lValue;
        }

        /** Check existence of optional attribute RowSpan */

        public uint hasRowSpan()
        {
            // The uint result is passed through as the library reports it. getRowSpan does not
            // consult it, so call this first to tell a stored value from an absent one.
            return DravoTia.NAXTableCell_hasRowSpan(ref mHandler);
        }

        /** Remove optional attribute RowSpan (Attribute will be defined as default) */

        public uint removeRowSpan()
        {
            // After removal, the attribute is treated as the schema default given by
            // getDefaultRowSpan.
            return DravoTia.NAXTableCell_removeRowSpan(ref mHandler);
        }

        /** Set value of Attribute RowSpan */

        public void setRowSpan(int pObject)
        {
            DravoTia.NAXTableCell_setRowSpan(ref mHandler, pObject);
        }

        /** Get value of Attribute RowSpan set by schema as default */

        public int getDefaultRowSpan()
        {
            // No handler is passed, so the default is the same for every cell and does not depend
            // on the document.
            return DravoTia.NAXTableCell_getDefaultRowSpan();
        }

        /** Get value of attribute ColumnSpan */

        public int getColumnSpan()
        {
            // As with getRowSpan, the zero start value is returned if nothing is written into it.
            int lValue = 0;
            DravoTia.NAXTableCell_getColumnSpan(ref this.mHandler, ref lValue);
            return lValue;
        }

        /** Check existence of optional attribute ColumnSpan */

        public uint hasColumnSpan()
        {
            return DravoTia.NAXTableCell_hasColumnSpan(ref mHandler);
        }

        /** Remove optional attribute ColumnSpan (Attribute will be defined as default) */

        public uint removeColumnSpan()
        {
            return DravoTia.NAXTableCell_removeColumnSpan(ref mHandler);
        }

        /** Set value of Attribute ColumnSpan */

        public void setColumnSpan(int pObject)
        {
            DravoTia.NAXTableCell_setColumnSpan(ref mHandler, pObject);
        }

        /** Get value of Attribute ColumnSpan set by schema as default */

        public int getDefaultColumnSpan()
        {
            // This value is shared by all cells because the native call takes no handler.
            return DravoTia.NAXTableCell_getDefaultColumnSpan();
        }

        // ############ Access Inherited functionality ##################
        // (Same for all objects)

        public void intialize()
        {
            // This works only on this wrapper's handler copy. The method name is spelled as the
            // native entry point.
            DravoTia.NAXTableCell_intialize(ref this.mHandler);
        }

        public NOXHandler getChild(uint pIndex)
        {
            // This gives untyped access to children in document order. The result is a raw handler
            // that the caller must convert to the right wrapper.
            return DravoTia.NAXTableCell_getChild(ref this.mHandler, pIndex);
        }

        public uint getNumChilds()
        {
            // This counts all children of every kind, so it can differ from any single
            // getNum…Structure count.
            return DravoTia.NAXTableCell_getNumChilds(ref this.mHandler);
        }
    }
}
