/*
 * Reads and writes one core property of a part, picked by a CoreProperty.Type value cast to
 * UInt32. Both methods pass the part's handler by reference so the call can set mError, then turn
 * a nonzero mError into an NOException.
 */
using System;
using System.Text;
using NCommon;
using CoreProperty = NCommon.CoreProperty;

namespace CalbeVik
{
    public class NOCoreProperties : NOXMLPartBased
    {
        public NOCoreProperties(NOHandler pHandler) : base(pHandler) { }

        ~NOCoreProperties()
        {
        }

        public String getProperty(CoreProperty.Type pType)
        {
            // The value arrives through this temporary string's handler and is returned as UTF-8
            // text.
            NOString lProperty = new NOString();
            NOCoreProperties_getProperty(ref mHandler, (UInt32)pType, ref lProperty.mHandler);
            if (mHandler.mError != 0) { throw new NOException(this.mHandler); }
            return lProperty.getUTF8String();
        }

        public void setProperty(CoreProperty.Type pType, String pString)
        {
            NOCoreProperties_setProperty(ref mHandler, (UInt32)pType, System.Text.Encoding.UTF8.GetBytes(pString));
            if (mHandler.mError != 0) { throw new NOException(this.mHandler); }
        }
    }
}
