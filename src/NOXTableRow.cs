using System;

namespace CalbeVik
{
    /// <summary>
    /// This is the managed implementation of NOXTableRow
    /// </summary>
    public class NOXTableRow : DravoTia
    {
        #region Local data

        private NOXHandler mHandler;

        #endregion

        #region Constructor(s)
        /// <summary>
        /// ctor
        /// </summary>
        public NOXTableRow() 
        {
            this.mHandler.mDoc = IntPtr.Zero;
            this.mHandler.mType = 0U;
            this.mHandler.mCursor = 0U;
            this.mHandler.mError = 0U;
        }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="pHandler">NOXHandler</param>
        public NOXTableRow(NOXHandler pHandler) {
            this.mHandler = pHandler;
        }

        /// <summary>
        /// Conversion
        /// </summary>
        /// <param name="lHandler">NOXHandler</param>
        /// <returns>NOXTableRow</returns>
        public static implicit operator NOXTableRow(NOXHandler lHandler)
        {
                        return new NOXTableRow(lHandler);
        }

        #endregion

        #region Member functions

        /// <summary>
        /// Function of NAXTableRow_getTableCellStructure
        /// </summary>
        /// <param name="pIndex">index</param>
        /// <returns>NOXTableCell</returns>
        public NOXTableCell getTableCellStructure(uint pIndex) {
            // No error field is checked, so a failed lookup still yields a cell wrapping whatever
            // handler came back.
            return new NOXTableCell(DravoTia.NAXTableRow_getTableCellStructure(ref this.mHandler, pIndex));
        }

        /// <summary>
        /// Function of NAXTableRow_getNumTableCellStructure
        /// </summary>
        /// <returns>uint</returns>
        public uint getNumTableCellStructure()
        {
            return DravoTia.NAXTableRow_getNumTableCellStructure(ref this.mHandler);
        }

        /// <summary>
        /// Function of NAXTableRow_createTableCellStructure
        /// </summary>
        /// <param name="pIndex">index</param>
        /// <returns>NOXTableCell</returns>
        public NOXTableCell createTableCellStructure(uint pIndex) {
            // Creates a new cell at pIndex in the native row and wraps the handler it returns.
            return new NOXTableCell(DravoTia.NAXTableRow_createTableCellStructure(ref this.mHandler, pIndex));
        }

        /// <summary>
        /// Function of NAXTableRow_deleteTableCellStructure
        /// </summary>
        /// <param name="pIndex">index</param>
        /// <returns>uint</returns>
        public uint deleteTableCellStructure(uint pIndex) {
            // Returns the native status as is; no exception is raised.
            return DravoTia.NAXTableRow_deleteTableCellStructure(ref this.mHandler, pIndex);
        }

        /// <summary>
        /// Function of NAXTableRow_intialize
        /// </summary>
        public void intialize() {
            DravoTia.NAXTableRow_intialize(ref this.mHandler);
        }
        
        /// <summary>
        /// Function of NAXTableRow_getChild
        /// </summary>
        /// <param name="pIndex">index</param>
        /// <returns>NOXHandler</returns>
        public NOXHandler getChild(uint pIndex) { 
                // Returns the raw handler so the caller can convert it to the matching wrapper
                // through its implicit operator.
                return DravoTia.NAXTableRow_getChild(ref this.mHandler, pIndex);
        }

        /// <summary>
        /// Function of NAXTableRow_getNumChilds
        /// </summary>
        /// <returns>uint</returns>
        public uint getNumChilds() {
                // Counts child nodes of any kind, unlike getNumTableCellStructure, which counts
                // only table cells.
                return DravoTia.NAXTableRow_getNumChilds(ref this.mHandler);
        }

        #endregion
    }
}
