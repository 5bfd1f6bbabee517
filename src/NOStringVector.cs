/*
 * Wraps a string vector that the constructor creates and the finalizer deletes. Callers read its
 * size, fetch an element by index as a new NOString, clear it, or hand its handle to calls that
 * fill it, such as NOUtility.getCSVFileColumnNames.
 */
using System;

namespace CalbeVik
{
    public class NOStringVector : DravoTia 
    {
        public NOVoidHandler mHandler;
        
        public NOStringVector()
        {
            mHandler = NOStringVector_new();
        }

        ~NOStringVector()
        {
            NOStringVector_delete(ref mHandler);
        }

        public NOString getString(UInt32 pIndex)
        {
            NOString lString = new NOString();
            NOStringVector_getString(ref mHandler, pIndex, ref lString.mHandler);
            return lString;
        }

        public UInt32 getSize()
        {
            return NOStringVector_getSize(ref mHandler);
        }

        public NOVoidHandler getHandler()
        {
            return mHandler;
        }

        public void clear()
        {
            NOStringVector_clear(ref mHandler);
        }
    }
}
