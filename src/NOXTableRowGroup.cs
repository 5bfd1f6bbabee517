using System;

namespace CalbeVik
{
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
            mHandler.mDoc = IntPtr.Zero;
            mHandler.mType = 0;
            mHandler.mCursor = 0;
            mHandler.mError = 0;
        }

        public NOXTableRowGroup(DravoTia.NOXHandler pHandler)
        {
            this.mHandler = pHandler;
        }

        /// <summary>
        /// This conversion is what NOXTable.getTableRowGroupStructure relies on.
        /// </summary>
        public static implicit operator NOXTableRowGroup(DravoTia.NOXHandler lHandler)
        {
            return new CalbeVik.NOXTableRowGroup(lHandler);
        }

        /** Access TableRows container-element */

        public NOXTableRow getTableRowStructure(uint pIndex)
        {
            // The return relies on that type's implicit conversion from the native
            // handler.
            return DravoTia.NAXTableRowGroup_getTableRowStructure(ref this.mHandler, pIndex);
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
            return DravoTia.NAXTableRowGroup_createTableRowStructure(ref this.mHandler, pIndex);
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
}
