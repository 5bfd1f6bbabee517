/*
 * Wraps a table node behind a handler and forwards each call to a static DravoTia function,
 * passing the handler by reference. Its indexed children are row groups, returned as
 * NOXTableRowGroup wrappers. intialize needs no value beyond the handler.
 */
using System;

namespace CalbeVik
{
    // --------------------------------- Table
    public class NOXTable : DravoTia
    {
        /// <summary>
        /// Passed by ref to every call, so writes by the called function stay here.
        /// </summary>
        private DravoTia.NOXHandler mHandler;

        public NOXTable()
        {
            // Fields stay zeroed until a handler is supplied.
            mHandler.mDoc = IntPtr.Zero;
            mHandler.mType = 0;
            mHandler.mCursor = 0;
            mHandler.mError = 0;
        }

        public NOXTable(DravoTia.NOXHandler pHandler)
        {
            this.mHandler = pHandler;
        }

        public static implicit operator NOXTable(DravoTia.NOXHandler lHandler)
        {
            // Lets the bare handlers returned by the section and story-fragment getTableStructure
            // methods be assigned to a NOXTable.
            return new CalbeVik.NOXTable(lHandler);
        }

        /** Access RowGroups container-element */

        public NOXTableRowGroup getTableRowGroupStructure(uint pIndex)
        {
            // pIndex passes through unchanged; check it against getNumTableRowGroupStructure.
            return DravoTia.NAXTable_getTableRowGroupStructure(ref this.mHandler, pIndex);
        }

        /** Get count RowGroups container-element */

        public uint getNumTableRowGroupStructure()
        {
            return DravoTia.NAXTable_getNumTableRowGroupStructure(ref this.mHandler);
        }

        /** Create new RowGroups container-element */

        public NOXTableRowGroup createTableRowGroupStructure(uint pIndex)
        {
            return DravoTia.NAXTable_createTableRowGroupStructure(ref this.mHandler, pIndex);
        }

        /** Deletes an existing RowGroups container-element */

        public uint deleteTableRowGroupStructure(uint pIndex)
        {
            // Returns the called function's uint result unchanged.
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
            // Bare handler; assign it to the matching wrapper.
            return DravoTia.NAXTable_getChild(ref this.mHandler, pIndex);
        }

        public uint getNumChilds()
        {
            return DravoTia.NAXTable_getNumChilds(ref this.mHandler);
        }
    }
}
