/*
 * Wraps an NOXHandler for a break element. The parameterless constructor zeroes the document
 * pointer, type, cursor and error, and the implicit conversion lets a returned NOXHandler be
 * assigned straight to an NOXBreak.
 */
using System;

namespace CalbeVik
{
    public class NOXBreak : DravoTia
    {
        NOXHandler mHandler;
        public NOXBreak()
        {
            this.mHandler.mDoc = IntPtr.Zero;
            this.mHandler.mType = 0;
            this.mHandler.mCursor = 0;
            this.mHandler.mError = 0;
        }
        public NOXBreak(NOXHandler pHandler)
        {
            this.mHandler = pHandler;
        }
        public static implicit operator NOXBreak(NOXHandler lHandler)
        {
            return new NOXBreak(lHandler);
        }

        public void intialize() { NAXBreak_intialize(ref mHandler); }
    }
}
