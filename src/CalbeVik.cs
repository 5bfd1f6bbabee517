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
            mHandler.mDoc = (IntPtr)0;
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
        /// This conversion is what lets the typed accessors below cast a raw native handle to this
        /// wrapper. Each conversion builds a new object holding its own copy of the handle.
        /// </summary>
        public static implicit operator NOXTableCell(DravoTia.NOXHandler lHandler)
        {
            return new CalbeVik.NOXTableCell(lHandler);
        }

        /** Access Paragraphs container-element */

        public NOXParagraph getParagraphStructure(uint pIndex)
        {
            // The native call returns a bare handler, and the cast wraps it through the implicit
            // operator. The index is passed through unchecked, so any range rule is the native
            // library's.
            return (NOXParagraph) (DravoTia.NAXTableCell_getParagraphStructure(ref this.mHandler, pIndex));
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
            return (NOXParagraph) (DravoTia.NAXTableCell_createParagraphStructure(ref this.mHandler, pIndex));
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
            // Lists have no typed wrapper here, so the raw handler is returned without conversion.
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
            return (NOXFigure) (DravoTia.NAXTableCell_getFigureStructure(ref this.mHandler, pIndex));
        }

        /** Get count Floater container-element */

        public uint getNumFigureStructure()
        {
            return DravoTia.NAXTableCell_getNumFigureStructure(ref this.mHandler);
        }

        /** Create new Floater container-element */

        public NOXFigure createFigureStructure(uint pIndex)
        {
            return (NOXFigure) (DravoTia.NAXTableCell_createFigureStructure(ref this.mHandler, pIndex));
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
            int value_temporaryProxyVar = (int)0;
            DravoTia.NAXTableCell_getRowSpan(ref this.mHandler, ref value_temporaryProxyVar);
            return value_temporaryProxyVar;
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
            int value_temporaryProxyVar = (int)0;
            DravoTia.NAXTableCell_getColumnSpan(ref this.mHandler, ref value_temporaryProxyVar);
            return value_temporaryProxyVar;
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

    // --------------------------------- Table
    public class NOXTable : DravoTia
    {
        /// <summary>
        /// This is a per-wrapper copy of the native handle, passed by ref so native cursor and
        /// error updates stay with this object.
        /// </summary>
        private DravoTia.NOXHandler mHandler;

        public NOXTable()
        {
            // This leaves an unbound table whose document pointer is zero.
            mHandler.mDoc = (IntPtr)0;
            mHandler.mType = 0;
            mHandler.mCursor = 0;
            mHandler.mError = 0;
        }

        /// <summary>
        /// The handler is copied in. This wrapper and the caller's value diverge after any native
        /// update.
        /// </summary>
        public NOXTable(DravoTia.NOXHandler pHandler)
        {
            this.mHandler = pHandler;
        }

        /// <summary>
        /// This conversion is used by NOXTableCell and NOXSection callers to type the raw handlers
        /// that getTableStructure returns.
        /// </summary>
        public static implicit operator NOXTable(DravoTia.NOXHandler lHandler)
        {
            return new CalbeVik.NOXTable(lHandler);
        }

        /** Access RowGroups container-element */

        public NOXTableRowGroup getTableRowGroupStructure(uint pIndex)
        {
            // A table reaches its rows only through row groups, so this is the first step down to
            // rows and cells.
            return (NOXTableRowGroup) (DravoTia.NAXTable_getTableRowGroupStructure(ref this.mHandler, pIndex));
        }

        /** Get count RowGroups container-element */

        public uint getNumTableRowGroupStructure()
        {
            // Use this as the upper bound for row-group indexes. It is 0 for a table with none.
            return DravoTia.NAXTable_getNumTableRowGroupStructure(ref this.mHandler);
        }

        /** Create new RowGroups container-element */

        public NOXTableRowGroup createTableRowGroupStructure(uint pIndex)
        {
            return (NOXTableRowGroup) (DravoTia.NAXTable_createTableRowGroupStructure(ref this.mHandler, pIndex));
        }

        /** Deletes an existing RowGroups container-element */

        public uint deleteTableRowGroupStructure(uint pIndex)
        {
            // The native result is returned unchecked. Later row groups may shift index after the
            // delete.
            return DravoTia.NAXTable_deleteTableRowGroupStructure(ref this.mHandler, pIndex);
        }

        // ############ Access Inherited functionality ##################
        // (Same for all objects)

        public void intialize()
        {
            DravoTia.NAXTable_intialize(ref this.mHandler);
        }

        public NOXHandler getChild(uint pIndex)
        {
            // This returns a raw child handler with no type conversion.
            return DravoTia.NAXTable_getChild(ref this.mHandler, pIndex);
        }

        public uint getNumChilds()
        {
            return DravoTia.NAXTable_getNumChilds(ref this.mHandler);
        }
    }

    // --------------------------------- Table Row group 
    public class NOXTableRowGroup : DravoTia
    {
        /// <summary>
        /// This is a per-wrapper handle copy. Row and cell access below goes through it by ref.
        /// </summary>
        private DravoTia.NOXHandler mHandler;

        public NOXTableRowGroup()
        {
            // A zero document pointer marks this as not yet bound.
            mHandler.mDoc = (IntPtr)0;
            mHandler.mType = 0;
            mHandler.mCursor = 0;
            mHandler.mError = 0;
        }

        public NOXTableRowGroup(DravoTia.NOXHandler pHandler)
        {
            this.mHandler = pHandler;
        }

        /// <summary>
        /// This conversion is what the cast in NOXTable.getTableRowGroupStructure relies on.
        /// </summary>
        public static implicit operator NOXTableRowGroup(DravoTia.NOXHandler lHandler)
        {
            return new CalbeVik.NOXTableRowGroup(lHandler);
        }

        /** Access TableRows container-element */

        public NOXTableRow getTableRowStructure(uint pIndex)
        {
            // The cast to NOXTableRow relies on that type's implicit conversion from the native
            // handler.
            return (NOXTableRow) (DravoTia.NAXTableRowGroup_getTableRowStructure(ref this.mHandler, pIndex));
        }

        /** Get count TableRows container-element */

        public uint getNumTableRowStructure()
        {
            // This is the bound for row indexes in this group only, not for the whole table.
            return DravoTia.NAXTableRowGroup_getNumTableRowStructure(ref this.mHandler);
        }

        /** Create new TableRows container-element */

        public NOXTableRow createTableRowStructure(uint pIndex)
        {
            return (NOXTableRow) (DravoTia.NAXTableRowGroup_createTableRowStructure(ref this.mHandler, pIndex));
        }

        /** Deletes an existing TableRows container-element */

        public uint deleteTableRowStructure(uint pIndex)
        {
            // The uint result is the library's own and is not checked here.
            return DravoTia.NAXTableRowGroup_deleteTableRowStructure(ref this.mHandler, pIndex);
        }

        // ############ Access Inherited functionality ##################
        // (Same for all objects)

        public void intialize()
        {
            DravoTia.NAXTableRowGroup_intialize(ref this.mHandler);
        }

        public NOXHandler getChild(uint pIndex)
        {
            return DravoTia.NAXTableRowGroup_getChild(ref this.mHandler, pIndex);
        }

        public uint getNumChilds()
        {
            return DravoTia.NAXTableRowGroup_getNumChilds(ref this.mHandler);
        }
    }

    // --------------------------------- Section
    public class NOXSection : DravoTia
    {
        /// <summary>
        /// Section wrappers keep their own handle copy. Native cursor changes are local to this
        /// object.
        /// </summary>
        private DravoTia.NOXHandler mHandler;

        public NOXSection()
        {
            // This gives an unbound section with a zero document pointer.
            mHandler.mDoc = (IntPtr)0;
            mHandler.mType = 0;
            mHandler.mCursor = 0;
            mHandler.mError = 0;
        }

        public NOXSection(DravoTia.NOXHandler pHandler)
        {
            this.mHandler = pHandler;
        }

        /// <summary>
        /// This conversion lets raw handlers be typed as sections.
        /// </summary>
        public static implicit operator NOXSection(DravoTia.NOXHandler lHandler)
        {
            return new CalbeVik.NOXSection(lHandler);
        }

        /** Access Paragraphs container-element */

        public NOXParagraph getParagraphStructure(uint pIndex)
        {
            // The section-level paragraph calls mirror those of NOXTableCell but go to the
            // section's native entry points.
            return (NOXParagraph) (DravoTia.NAXSection_getParagraphStructure(ref this.mHandler, pIndex));
        }

        /** Get count Paragraphs container-element */

        public uint getNumParagraphStructure()
        {
            return DravoTia.NAXSection_getNumParagraphStructure(ref this.mHandler);
        }

        /** Create new Paragraphs container-element */

        public NOXParagraph createParagraphStructure(uint pIndex)
        {
            return (NOXParagraph) (DravoTia.NAXSection_createParagraphStructure(ref this.mHandler, pIndex));
        }

        /** Deletes an existing Paragraphs container-element */

        public uint deleteParagraphStructure(uint pIndex)
        {
            return DravoTia.NAXSection_deleteParagraphStructure(ref this.mHandler, pIndex);
        }

        /** Access List container-element */

        public NOXHandler getListStructure(uint pIndex)
        {
            // Lists come back raw because no list wrapper is used here.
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
            return DravoTia.NAXSection_deleteListStructure(ref this.mHandler, pIndex);
        }

        /** Access Table container-element */

        public NOXHandler getTableStructure(uint pIndex)
        {
            // This returns a raw handler. Convert it to NOXTable for typed row-group access.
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
            // Floater elements are wrapped as NOXFigure, the same as in table cells.
            return (NOXFigure) (DravoTia.NAXSection_getFigureStructure(ref this.mHandler, pIndex));
        }

        /** Get count Floater container-element */

        public uint getNumFigureStructure()
        {
            return DravoTia.NAXSection_getNumFigureStructure(ref this.mHandler);
        }

        /** Create new Floater container-element */

        public NOXFigure createFigureStructure(uint pIndex)
        {
            return (NOXFigure) (DravoTia.NAXSection_createFigureStructure(ref this.mHandler, pIndex));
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
            DravoTia.NAXSection_intialize(ref this.mHandler);
        }

        public NOXHandler getChild(uint pIndex)
        {
            // This is untyped child access. Its count comes from getNumChilds, not from the
            // per-kind counts.
            return DravoTia.NAXSection_getChild(ref this.mHandler, pIndex);
        }

        public uint getNumChilds()
        {
            return DravoTia.NAXSection_getNumChilds(ref this.mHandler);
        }
    }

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
            mHandler.mDoc = (IntPtr)0;
            mHandler.mType = 0;
            mHandler.mCursor = 0;
            mHandler.mError = 0;
        }

        public NOXParagraph(DravoTia.NOXHandler pHandler)
        {
            this.mHandler = pHandler;
        }

        /// <summary>
        /// This conversion is used by the casts in NOXSection and NOXTableCell paragraph accessors.
        /// </summary>
        public static implicit operator NOXParagraph(DravoTia.NOXHandler lHandler)
        {
            return new CalbeVik.NOXParagraph(lHandler);
        }

        /** Access NamedElement container-element */

        public NOXNamedElement getNamedElement(uint pIndex)
        {
            // The cast relies on NOXNamedElement having an implicit conversion from the native
            // handler.
            return (NOXNamedElement) (DravoTia.NAXParagraph_getNamedElement(ref this.mHandler, pIndex));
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
            return (NOXNamedElement) (DravoTia.NAXParagraph_createNamedElement(ref this.mHandler, pIndex));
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

    // --------------------------------- Figure
    public class NOXFigure : DravoTia
    {
        /// <summary>
        /// This is a per-wrapper handle copy for this figure.
        /// </summary>
        private DravoTia.NOXHandler mHandler;

        public NOXFigure()
        {
            // This gives an unbound figure with a zero document pointer.
            mHandler.mDoc = (IntPtr)0;
            mHandler.mType = 0;
            mHandler.mCursor = 0;
            mHandler.mError = 0;
        }

        public NOXFigure(DravoTia.NOXHandler pHandler)
        {
            this.mHandler = pHandler;
        }

        /// <summary>
        /// This conversion lets the cell and section floater accessors return typed figures.
        /// </summary>
        public static implicit operator NOXFigure(DravoTia.NOXHandler lHandler)
        {
            return new CalbeVik.NOXFigure(lHandler);
        }

        /** Access NamedElement container-element */

        public NOXNamedElement getNamedElement(uint pIndex)
        {
            // Figures hold named elements through the same pattern as paragraphs, but via the
            // figure's own native entry points.
            return (NOXNamedElement) (DravoTia.NAXFigure_getNamedElement(ref this.mHandler, pIndex));
        }

        /** Get count NamedElement container-element */

        public uint getNumNamedElement()
        {
            return DravoTia.NAXFigure_getNumNamedElement(ref this.mHandler);
        }

        /** Create new NamedElement container-element */

        public NOXNamedElement createNamedElement(uint pIndex)
        {
            return (NOXNamedElement) (DravoTia.NAXFigure_createNamedElement(ref this.mHandler, pIndex));
        }

        /** Deletes an existing NamedElement container-element */

        public uint deleteNamedElement(uint pIndex)
        {
            return DravoTia.NAXFigure_deleteNamedElement(ref this.mHandler, pIndex);
        }

        // ############ Access Inherited functionality ##################
        // (Same for all objects)

        public void intialize()
        {
            DravoTia.NAXFigure_intialize(ref this.mHandler);
        }

        public NOXHandler getChild(uint pIndex)
        {
            return DravoTia.NAXFigure_getChild(ref this.mHandler, pIndex);
        }

        public uint getNumChilds()
        {
            return DravoTia.NAXFigure_getNumChilds(ref this.mHandler);
        }
    }

    // --------------------------------- Canvas
    public class NOXCanvas : DravoTia
    {
        /// <summary>
        /// A canvas wrapper owns its handle copy. Nested canvases returned below each get a
        /// separate copy.
        /// </summary>
        private DravoTia.NOXHandler mHandler;

        public NOXCanvas()
        {
            // This gives an unbound canvas with a zero document pointer.
            mHandler.mDoc = (IntPtr)0;
            mHandler.mType = 0;
            mHandler.mCursor = 0;
            mHandler.mError = 0;
        }

        public NOXCanvas(DravoTia.NOXHandler pHandler)
        {
            this.mHandler = pHandler;
        }

        public static implicit operator NOXCanvas(DravoTia.NOXHandler lHandler)
        {
            return new CalbeVik.NOXCanvas(lHandler);
        }

        /** Access CanvasResources container-element */

        public NOXCP_Resources getCanvasResources(uint pIndex)
        {
            // Property-element children such as resources, transform, clip and opacity mask are
            // reached through typed wrappers by index, like ordinary children.
            return (NOXCP_Resources) (DravoTia.NAXCanvas_getCanvasResources(ref this.mHandler, pIndex));
        }

        /** Get count CanvasResources container-element */

        public uint getNumCanvasResources()
        {
            return DravoTia.NAXCanvas_getNumCanvasResources(ref this.mHandler);
        }

        /** Create new CanvasResources container-element */

        public NOXCP_Resources createCanvasResources(uint pIndex)
        {
            return (NOXCP_Resources) (DravoTia.NAXCanvas_createCanvasResources(ref this.mHandler, pIndex));
        }

        /** Deletes an existing CanvasResources container-element */

        public uint deleteCanvasResources(uint pIndex)
        {
            return DravoTia.NAXCanvas_deleteCanvasResources(ref this.mHandler, pIndex);
        }

        /** Access CanvasRenderTransform container-element */

        public NOXCP_Transform getCanvasRenderTransform(uint pIndex)
        {
            // The CanvasRenderTransform child is separate from the RenderTransform attribute
            // handled further down.
            return (NOXCP_Transform) (DravoTia.NAXCanvas_getCanvasRenderTransform(ref this.mHandler, pIndex));
        }

        /** Get count CanvasRenderTransform container-element */

        public uint getNumCanvasRenderTransform()
        {
            return DravoTia.NAXCanvas_getNumCanvasRenderTransform(ref this.mHandler);
        }

        /** Create new CanvasRenderTransform container-element */

        public NOXCP_Transform createCanvasRenderTransform(uint pIndex)
        {
            return (NOXCP_Transform) (DravoTia.NAXCanvas_createCanvasRenderTransform(ref this.mHandler, pIndex));
        }

        /** Deletes an existing CanvasRenderTransform container-element */

        public uint deleteCanvasRenderTransform(uint pIndex)
        {
            return DravoTia.NAXCanvas_deleteCanvasRenderTransform(ref this.mHandler, pIndex);
        }

        /** Access CanvasClip container-element */

        public NOXCP_Geometry getCanvasClip(uint pIndex)
        {
            // The CanvasClip child is separate from the Clip attribute string.
            return (NOXCP_Geometry) (DravoTia.NAXCanvas_getCanvasClip(ref this.mHandler, pIndex));
        }

        /** Get count CanvasClip container-element */

        public uint getNumCanvasClip()
        {
            return DravoTia.NAXCanvas_getNumCanvasClip(ref this.mHandler);
        }

        /** Create new CanvasClip container-element */

        public NOXCP_Geometry createCanvasClip(uint pIndex)
        {
            return (NOXCP_Geometry) (DravoTia.NAXCanvas_createCanvasClip(ref this.mHandler, pIndex));
        }

        /** Deletes an existing CanvasClip container-element */

        public uint deleteCanvasClip(uint pIndex)
        {
            return DravoTia.NAXCanvas_deleteCanvasClip(ref this.mHandler, pIndex);
        }

        /** Access CanvasOpacityMask container-element */

        public NOXCP_Brush getCanvasOpacityMask(uint pIndex)
        {
            // The opacity mask child is typed as a brush wrapper, NOXCP_Brush.
            return (NOXCP_Brush) (DravoTia.NAXCanvas_getCanvasOpacityMask(ref this.mHandler, pIndex));
        }

        /** Get count CanvasOpacityMask container-element */

        public uint getNumCanvasOpacityMask()
        {
            return DravoTia.NAXCanvas_getNumCanvasOpacityMask(ref this.mHandler);
        }

        /** Create new CanvasOpacityMask container-element */

        public NOXCP_Brush createCanvasOpacityMask(uint pIndex)
        {
            return (NOXCP_Brush) (DravoTia.NAXCanvas_createCanvasOpacityMask(ref this.mHandler, pIndex));
        }

        /** Deletes an existing CanvasOpacityMask container-element */

        public uint deleteCanvasOpacityMask(uint pIndex)
        {
            return DravoTia.NAXCanvas_deleteCanvasOpacityMask(ref this.mHandler, pIndex);
        }

        /** Access Path container-element */

        public NOXPath getPath(uint pIndex)
        {
            return (NOXPath) (DravoTia.NAXCanvas_getPath(ref this.mHandler, pIndex));
        }

        /** Get count Path container-element */

        public uint getNumPath()
        {
            return DravoTia.NAXCanvas_getNumPath(ref this.mHandler);
        }

        /** Create new Path container-element */

        public NOXPath createPath(uint pIndex)
        {
            return (NOXPath) (DravoTia.NAXCanvas_createPath(ref this.mHandler, pIndex));
        }

        /** Deletes an existing Path container-element */

        public uint deletePath(uint pIndex)
        {
            return DravoTia.NAXCanvas_deletePath(ref this.mHandler, pIndex);
        }

        /** Access Glyphs container-element */

        public NOXGlyphs getGlyphs(uint pIndex)
        {
            return (NOXGlyphs) (DravoTia.NAXCanvas_getGlyphs(ref this.mHandler, pIndex));
        }

        /** Get count Glyphs container-element */

        public uint getNumGlyphs()
        {
            return DravoTia.NAXCanvas_getNumGlyphs(ref this.mHandler);
        }

        /** Create new Glyphs container-element */

        public NOXGlyphs createGlyphs(uint pIndex)
        {
            return (NOXGlyphs) (DravoTia.NAXCanvas_createGlyphs(ref this.mHandler, pIndex));
        }

        /** Deletes an existing Glyphs container-element */

        public uint deleteGlyphs(uint pIndex)
        {
            return DravoTia.NAXCanvas_deleteGlyphs(ref this.mHandler, pIndex);
        }

        /** Access Canvas-Node container-element */

        public NOXCanvas getCanvas(uint pIndex)
        {
            // Canvases nest, so this returns another NOXCP canvas wrapper whose handle copy is
            // independent of this one.
            return (NOXCanvas) (DravoTia.NAXCanvas_getCanvas(ref this.mHandler, pIndex));
        }

        /** Get count Canvas-Node container-element */

        public uint getNumCanvas()
        {
            // This counts only nested canvases, not paths or glyphs.
            return DravoTia.NAXCanvas_getNumCanvas(ref this.mHandler);
        }

        /** Create new Canvas-Node container-element */

        public NOXCanvas createCanvas(uint pIndex)
        {
            return (NOXCanvas) (DravoTia.NAXCanvas_createCanvas(ref this.mHandler, pIndex));
        }

        /** Deletes an existing Canvas-Node container-element */

        public uint deleteCanvas(uint pIndex)
        {
            return DravoTia.NAXCanvas_deleteCanvas(ref this.mHandler, pIndex);
        }

        /** Get value of attribute RenderTransform */

        public void getRenderTransform(NOString pString)
        {
            // The string's handler is copied into a local before the call, and any native change
            // to that copy is not stored back into pString. A null pString throws before the
            // native call is made.
            DravoTia.NOVoidHandler value_temporaryProxyVar = pString.getHandler();
            DravoTia.NAXCanvas_getRenderTransform(ref this.mHandler, ref value_temporaryProxyVar);
        }

        /** Check existence of optional attribute RenderTransform */

        public uint hasRenderTransform()
        {
            // String-valued attributes have no default getter here. Check presence with this
            // before reading.
            return DravoTia.NAXCanvas_hasRenderTransform(ref mHandler);
        }

        /** Remove optional attribute RenderTransform (Attribute will be defined as default) */

        public uint removeRenderTransform()
        {
            // The uint result from the library is passed through unchecked.
            return DravoTia.NAXCanvas_removeRenderTransform(ref mHandler);
        }

        /** Set value of Attribute RenderTransform */

        public void setRenderTransform(DravoTia.NOVoidHandler pObject)
        {
            // The value is passed as a raw void handler rather than an NOString.
            DravoTia.NAXCanvas_setRenderTransform(ref mHandler, pObject);
        }

        /** Get value of attribute Clip */

        public void getClip(NOString pString)
        {
            // The handler is copied into a local the same way as in getRenderTransform. A null
            // pString throws before the native call.
            DravoTia.NOVoidHandler value_temporaryProxyVar = pString.getHandler();
            DravoTia.NAXCanvas_getClip(ref this.mHandler, ref value_temporaryProxyVar);
        }

        /** Check existence of optional attribute Clip */

        public uint hasClip()
        {
            return DravoTia.NAXCanvas_hasClip(ref mHandler);
        }

        /** Remove optional attribute Clip (Attribute will be defined as default) */

        public uint removeClip()
        {
            return DravoTia.NAXCanvas_removeClip(ref mHandler);
        }

        /** Set value of Attribute Clip */

        public void setClip(DravoTia.NOVoidHandler pObject)
        {
            DravoTia.NAXCanvas_setClip(ref mHandler, pObject);
        }

        /** Get value of attribute Opacity */

        public double getOpacity()
        {
            // The value starts at 0.0 and is returned unchanged if nothing is written. Compare
            // with hasOpacity to tell a real value from an absent one.
            double value_temporaryProxyVar = (double)0;
            DravoTia.NAXCanvas_getOpacity(ref this.mHandler, ref value_temporaryProxyVar);
            return value_temporaryProxyVar;
        }

        /** Check existence of optional attribute Opacity */

        public uint hasOpacity()
        {
            return DravoTia.NAXCanvas_hasOpacity(ref mHandler);
        }

        /** Remove optional attribute Opacity (Attribute will be defined as default) */

        public uint removeOpacity()
        {
            return DravoTia.NAXCanvas_removeOpacity(ref mHandler);
        }

        /** Set value of Attribute Opacity */

        public void setOpacity(double pObject)
        {
            DravoTia.NAXCanvas_setOpacity(ref mHandler, pObject);
        }

        /** Get value of Attribute Opacity set by schema as default */

        public double getDefaultOpacity()
        {
            // This is shared by all canvases because no handler is passed.
            return DravoTia.NAXCanvas_getDefaultOpacity();
        }

        /** Get value of attribute OpacityMask */

        public void getOpacityMask(NOString pString)
        {
            // The handler is copied into a local, so pString's own handler is not updated by the
            // call.
            DravoTia.NOVoidHandler value_temporaryProxyVar = pString.getHandler();
            DravoTia.NAXCanvas_getOpacityMask(ref this.mHandler, ref value_temporaryProxyVar);
        }

        /** Check existence of optional attribute OpacityMask */

        public uint hasOpacityMask()
        {
            return DravoTia.NAXCanvas_hasOpacityMask(ref mHandler);
        }

        /** Remove optional attribute OpacityMask (Attribute will be defined as default) */

        public uint removeOpacityMask()
        {
            return DravoTia.NAXCanvas_removeOpacityMask(ref mHandler);
        }

        /** Set value of Attribute OpacityMask */

        public void setOpacityMask(DravoTia.NOVoidHandler pObject)
        {
            DravoTia.NAXCanvas_setOpacityMask(ref mHandler, pObject);
        }

        /** Get value of attribute Name */

        public void getName(NOString pString)
        {
            // The name is read through a copy of pString's handler. A null pString throws first.
            DravoTia.NOVoidHandler value_temporaryProxyVar = pString.getHandler();
            DravoTia.NAXCanvas_getName(ref this.mHandler, ref value_temporaryProxyVar);
        }

        /** Check existence of optional attribute Name */

        public uint hasName()
        {
            return DravoTia.NAXCanvas_hasName(ref mHandler);
        }

        /** Remove optional attribute Name (Attribute will be defined as default) */

        public uint removeName()
        {
            return DravoTia.NAXCanvas_removeName(ref mHandler);
        }

        /** Set value of Attribute Name */

        public void setName(DravoTia.NOVoidHandler pObject)
        {
            DravoTia.NAXCanvas_setName(ref mHandler, pObject);
        }

        /** Get value of attribute RenderOptionsEdgeMode */

        public int getRenderOptionsEdgeMode()
        {
            // This returns zero if the call writes nothing. There is no default getter for this
            // attribute here.
            int value_temporaryProxyVar = (int)0;
            DravoTia.NAXCanvas_getRenderOptionsEdgeMode(ref this.mHandler, ref value_temporaryProxyVar);
            return value_temporaryProxyVar;
        }

        /** Check existence of optional attribute RenderOptionsEdgeMode */

        public uint hasRenderOptionsEdgeMode()
        {
            return DravoTia.NAXCanvas_hasRenderOptionsEdgeMode(ref mHandler);
        }

        /** Remove optional attribute RenderOptionsEdgeMode (Attribute will be defined as default) */

        public uint removeRenderOptionsEdgeMode()
        {
            return DravoTia.NAXCanvas_removeRenderOptionsEdgeMode(ref mHandler);
        }

        /** Set value of Attribute RenderOptionsEdgeMode */

        public void setRenderOptionsEdgeMode(int pObject)
        {
            DravoTia.NAXCanvas_setRenderOptionsEdgeMode(ref mHandler, pObject);
        }

        /** Get value of attribute FixedPage.NavigateUri */

        public void getFixedPageNavigateUri(NOString pString)
        {
            // The handler is copied before the call, as in the other string getters.
            DravoTia.NOVoidHandler value_temporaryProxyVar = pString.getHandler();
            DravoTia.NAXCanvas_getFixedPageNavigateUri(ref this.mHandler, ref value_temporaryProxyVar);
        }

        /** Check existence of optional attribute FixedPage.NavigateUri */

        public uint hasFixedPageNavigateUri()
        {
            return DravoTia.NAXCanvas_hasFixedPageNavigateUri(ref mHandler);
        }

        /** Remove optional attribute FixedPage.NavigateUri (Attribute will be defined as default) */

        public uint removeFixedPageNavigateUri()
        {
            return DravoTia.NAXCanvas_removeFixedPageNavigateUri(ref mHandler);
        }

        /** Set value of Attribute FixedPage.NavigateUri */

        public void setFixedPageNavigateUri(DravoTia.NOVoidHandler pObject)
        {
            DravoTia.NAXCanvas_setFixedPageNavigateUri(ref mHandler, pObject);
        }

        /** Get value of attribute AutomationProperties.Name */

        public void getAutomationPropertiesName(NOString pString)
        {
            // This is the same copy-in pattern. The result reaches pString only through the native
            // library's use of the handler.
            DravoTia.NOVoidHandler value_temporaryProxyVar = pString.getHandler();
            DravoTia.NAXCanvas_getAutomationPropertiesName(ref this.mHandler, ref value_temporaryProxyVar);
        }

        /** Check existence of optional attribute AutomationProperties.Name */

        public uint hasAutomationPropertiesName()
        {
            return DravoTia.NAXCanvas_hasAutomationPropertiesName(ref mHandler);
        }

        /** Remove optional attribute AutomationProperties.Name (Attribute will be defined as default) */

        public uint removeAutomationPropertiesName()
        {
            return DravoTia.NAXCanvas_removeAutomationPropertiesName(ref mHandler);
        }

        /** Set value of Attribute AutomationProperties.Name */

        public void setAutomationPropertiesName(DravoTia.NOVoidHandler pObject)
        {
            DravoTia.NAXCanvas_setAutomationPropertiesName(ref mHandler, pObject);
        }

        /** Get value of attribute AutomationProperties.HelpText */

        public void getAutomationPropertiesHelpText(NOString pString)
        {
            // The handler is copied into a local. A null pString throws before the native call.
            DravoTia.NOVoidHandler value_temporaryProxyVar = pString.getHandler();
            DravoTia.NAXCanvas_getAutomationPropertiesHelpText(ref this.mHandler, ref value_temporaryProxyVar);
        }

        /** Check existence of optional attribute AutomationProperties.HelpText */

        public uint hasAutomationPropertiesHelpText()
        {
            return DravoTia.NAXCanvas_hasAutomationPropertiesHelpText(ref mHandler);
        }

        /** Remove optional attribute AutomationProperties.HelpText (Attribute will be defined as default) */

        public uint removeAutomationPropertiesHelpText()
        {
            return DravoTia.NAXCanvas_removeAutomationPropertiesHelpText(ref mHandler);
        }

        /** Set value of Attribute AutomationProperties.HelpText */

        public void setAutomationPropertiesHelpText(DravoTia.NOVoidHandler pObject)
        {
            DravoTia.NAXCanvas_setAutomationPropertiesHelpText(ref mHandler, pObject);
        }

        // ############ Access Inherited functionality ##################
        // (Same for all objects)

        public void intialize()
        {
            // This works only on this wrapper's handle copy, as in the other classes.
            DravoTia.NAXCanvas_intialize(ref this.mHandler);
        }

        public NOXHandler getChild(uint pIndex)
        {
            return DravoTia.NAXCanvas_getChild(ref this.mHandler, pIndex);
        }

        public uint getNumChilds()
        {
            // This counts all children, including property elements and nested canvases.
            return DravoTia.NAXCanvas_getNumChilds(ref this.mHandler);
        }
    }

    // --------------------------------- Canvas.Resources
    public class NOXCP_Resources : DravoTia
    {
        /// <summary>
        /// This is a per-wrapper handle copy for the canvas resources element.
        /// </summary>
        private DravoTia.NOXHandler mHandler;

        public NOXCP_Resources()
        {
            // A zero document pointer means this wrapper is not bound.
            mHandler.mDoc = (IntPtr)0;
            mHandler.mType = 0;
            mHandler.mCursor = 0;
            mHandler.mError = 0;
        }

        public NOXCP_Resources(DravoTia.NOXHandler pHandler)
        {
            this.mHandler = pHandler;
        }

        /// <summary>
        /// This conversion is used by the casts in NOXCanvas resource accessors.
        /// </summary>
        public static implicit operator NOXCP_Resources(DravoTia.NOXHandler lHandler)
        {
            return new CalbeVik.NOXCP_Resources(lHandler);
        }

        /** Access ResourceDictionary container-element */

        public NOXHandler getResourceDictionary(uint pIndex)
        {
            // Resource dictionaries come back as raw handlers with no typed wrapper.
            return DravoTia.NAXCP_Resources_getResourceDictionary(ref this.mHandler, pIndex);
        }

        /** Get count ResourceDictionary container-element */

        public uint getNumResourceDictionary()
        {
            return DravoTia.NAXCP_Resources_getNumResourceDictionary(ref this.mHandler);
        }

        /** Create new ResourceDictionary container-element */

        public NOXHandler createResourceDictionary(uint pIndex)
        {
            return DravoTia.NAXCP_Resources_createResourceDictionary(ref this.mHandler, pIndex);
        }

        /** Deletes an existing ResourceDictionary container-element */

        public uint deleteResourceDictionary(uint pIndex)
        {
            // The native result is returned unchecked, and later dictionaries may shift index.
            return DravoTia.NAXCP_Resources_deleteResourceDictionary(ref this.mHandler, pIndex);
        }

        // ############ Access Inherited functionality ##################
        // (Same for all objects)

        public void intialize()
        {
            DravoTia.NAXCP_Resources_intialize(ref this.mHandler);
        }

        public NOXHandler getChild(uint pIndex)
        {
            return DravoTia.NAXCP_Resources_getChild(ref this.mHandler, pIndex);
        }

        public uint getNumChilds()
        {
            return DravoTia.NAXCP_Resources_getNumChilds(ref this.mHandler);
        }
    }

    // --------------------------------- Canvas.RenderTransform
    public class NOXCP_Transform : DravoTia
    {
        /// <summary>
        /// This is a per-wrapper handle copy for the canvas render-transform element.
        /// </summary>
        private DravoTia.NOXHandler mHandler;

        public NOXCP_Transform()
        {
            // This gives an unbound wrapper with a zero document pointer.
            mHandler.mDoc = (IntPtr)0;
            mHandler.mType = 0;
            mHandler.mCursor = 0;
            mHandler.mError = 0;
        }

        public NOXCP_Transform(DravoTia.NOXHandler pHandler)
        {
            this.mHandler = pHandler;
        }

        /// <summary>
        /// This conversion is what NOXCanvas.getCanvasRenderTransform relies on.
        /// </summary>
        public static implicit operator NOXCP_Transform(DravoTia.NOXHandler lHandler)
        {
            return new CalbeVik.NOXCP_Transform(lHandler);
        }

        /** Access MatrixTransform container-element */

        public NOXMatrixTransform getMatrixTransform(uint pIndex)
        {
            // The cast relies on NOXMatrixTransform converting implicitly from the native handler.
            return (NOXMatrixTransform) (DravoTia.NAXCP_Transform_getMatrixTransform(ref this.mHandler, pIndex));
        }

        /** Get count MatrixTransform container-element */

        public uint getNumMatrixTransform()
        {
            return DravoTia.NAXCP_Transform_getNumMatrixTransform(ref this.mHandler);
        }

        /** Create new MatrixTransform container-element */

        public NOXMatrixTransform createMatrixTransform(uint pIndex)
        {
            return (NOXMatrixTransform) (DravoTia.NAXCP_Transform_createMatrixTransform(ref this.mHandler, pIndex));
        }

        /** Deletes an existing MatrixTransform container-element */

        public uint deleteMatrixTransform(uint pIndex)
        {
            // The uint result is passed through as the library reports it.
            return DravoTia.NAXCP_Transform_deleteMatrixTransform(ref this.mHandler, pIndex);
        }

        // ############ Access Inherited functionality ##################
        // (Same for all objects)

        public void intialize()
        {
            DravoTia.NAXCP_Transform_intialize(ref this.mHandler);
        }

        public NOXHandler getChild(uint pIndex)
        {
            return DravoTia.NAXCP_Transform_getChild(ref this.mHandler, pIndex);
        }

        public uint getNumChilds()
        {
            return DravoTia.NAXCP_Transform_getNumChilds(ref this.mHandler);
        }
    }

    // --------------------------------- Canvas.Clip
    public class NOXCP_Geometry : DravoTia
    {
        /// <summary>
        /// This is a per-wrapper handle copy for the canvas clip element.
        /// </summary>
        private DravoTia.NOXHandler mHandler;

        public NOXCP_Geometry()
        {
            // A zero document pointer marks this wrapper as unbound.
            mHandler.mDoc = (IntPtr)0;
            mHandler.mType = 0;
            mHandler.mCursor = 0;
            mHandler.mError = 0;
        }

        public NOXCP_Geometry(DravoTia.NOXHandler pHandler)
        {
            this.mHandler = pHandler;
        }

        /// <summary>
        /// This conversion is used by the casts in NOXCanvas clip accessors.
        /// </summary>
        public static implicit operator NOXCP_Geometry(DravoTia.NOXHandler lHandler)
        {
            return new CalbeVik.NOXCP_Geometry(lHandler);
        }

        /** Access PathGeometry container-element */

        public NOXPathGeometry getPathGeometry(uint pIndex)
        {
            // The cast relies on NOXPathGeometry converting implicitly from the native handler.
            return (NOXPathGeometry) (DravoTia.NAXCP_Geometry_getPathGeometry(ref this.mHandler, pIndex));
        }

        /** Get count PathGeometry container-element */

        public uint getNumPathGeometry()
        {
            return DravoTia.NAXCP_Geometry_getNumPathGeometry(ref this.mHandler);
        }

        /** Create new PathGeometry container-element */

        public NOXPathGeometry createPathGeometry(uint pIndex)
        {
            return (NOXPathGeometry) (DravoTia.NAXCP_Geometry_createPathGeometry(ref this.mHandler, pIndex));
        }

        /** Deletes an existing PathGeometry container-element */

        public uint deletePathGeometry(uint pIndex)
        {
            // The native result is returned unchecked. Later geometries may shift index.
            return DravoTia.NAXCP_Geometry_deletePathGeometry(ref this.mHandler, pIndex);
        }

        // ############ Access Inherited functionality ##################
        // (Same for all objects)

        public void intialize()
        {
            DravoTia.NAXCP_Geometry_intialize(ref this.mHandler);
        }

        public NOXHandler getChild(uint pIndex)
        {
            return DravoTia.NAXCP_Geometry_getChild(ref this.mHandler, pIndex);
        }

        public uint getNumChilds()
        {
            return DravoTia.NAXCP_Geometry_getNumChilds(ref this.mHandler);
        }
    }
}
