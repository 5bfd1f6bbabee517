/*
 * Holds a native selection handle and reads the selected objects by index or ID. Each query passes
 * the handle by reference to a native function, then checks the handle's mError and throws
 * NOException with that code instead of returning. The finalizer hands the handle to
 * NOSelection_delete.
 */
using System;

namespace CalbeVik
{
    public class NOSelection : DravoTia
    {
        public NOSelectionHandler mHandler;

        public NOSelection(NOSelectionHandler pHandler)
        {
            mHandler = pHandler;
        }

        /// <summary>
        /// Starts with a zero pointer instead of a native selection; the finalizer still passes it
        /// to NOSelection_delete.
        /// </summary>
        public NOSelection()
        {
            mHandler.mPtr = System.IntPtr.Zero;
        }

        ~NOSelection()
        {
            NOSelection_delete(ref mHandler);
        }

        public uint getNumberOfSelectedObjects()
        {
            uint lNum = NOSelection_getNumberOfSelectedObjects(ref mHandler);
            if (mHandler.mError != 0)
            {
                throw new NOException(mHandler.mError);
            }
            return lNum;
        }

        public NOBase getSelectedObject(uint pIndex)
        {
            // The native call fills this fresh handler, but the error is read from the selection's
            // handle, not from lHandler.
            NOXHandler lHandler = new NOXHandler();
            NOSelection_getSelectedObject(ref mHandler, pIndex, ref lHandler);
            if (mHandler.mError != 0)
            {
                throw new NOException(mHandler.mError);
            }

            return new NOBase(lHandler);
        }

        public void removeObjectFromSelection(uint pIndex)
        {
            NOSelection_removeObjectFromSelection(ref mHandler, pIndex);
        }

        public uint getSelectedObjectID(uint pIndex)
        {
            uint lRetVal;
            // As in getNumberOfSelectedObjects and getSelectedObject, the value is returned only if
            // mHandler.mError is still 0 after the native call.
            lRetVal = NOSelection_getSelectedObjectID(ref mHandler, pIndex);
            if (mHandler.mError != 0)
            {
                throw new NOException(mHandler.mError);
            }
            return lRetVal;
        }

        /// <summary>
        /// Looks up by object ID rather than by index, and gives back the native uint as is.
        /// </summary>
        public uint hasObject(uint pId)
        {
            uint lRetVal;
            lRetVal = NOSelection_hasObject(ref mHandler, pId);
            if (mHandler.mError != 0)
            {
                throw new NOException(mHandler.mError);
            }
            return lRetVal;
        }

    };
};
