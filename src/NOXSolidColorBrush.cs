/*
 * Wraps an NOXHandler for a solid color brush and exposes its Opacity and Color attributes through
 * get, has, remove and set calls, with a default for Opacity and an intialize call taking the
 * color. Opacity is read into a Double that starts at 0; Color is read into the caller's NOString
 * and set from a raw handle.
 */
using System;

namespace CalbeVik
{
    public class NOXSolidColorBrush : DravoTia
    {
        private NOXHandler mHandler;
        public NOXSolidColorBrush()
        {
            this.mHandler.mDoc = IntPtr.Zero;
            this.mHandler.mType = 0;
            this.mHandler.mCursor = 0;
            this.mHandler.mError = 0;
        }
        public NOXSolidColorBrush(NOXHandler pHandler)
        {
            this.mHandler = pHandler;
        }
        public static implicit operator NOXSolidColorBrush(NOXHandler lHandler)
        {
            return new NOXSolidColorBrush(lHandler);
        }
        public Double getOpacity() { Double lValue = 0; NAXSolidColorBrush_getOpacity(ref mHandler, ref lValue); return lValue; }
        public UInt32 hasOpacity() { return NAXSolidColorBrush_hasOpacity(ref mHandler); }
        public UInt32 removeOpacity() { return NAXSolidColorBrush_removeOpacity(ref mHandler); }
        public void setOpacity(Double pObject) { NAXSolidColorBrush_setOpacity(ref mHandler, pObject); }
        /// <summary>
        /// Takes no handler, so the default is the same for every brush; use it when hasOpacity
        /// reports the attribute absent.
        /// </summary>
        public Double getDefaultOpacity() { return NAXSolidColorBrush_getDefaultOpacity(); }
        public void getColor(NOString pString) { NOVoidHandler lStringHandle = pString.getHandler(); NAXSolidColorBrush_getColor(ref mHandler, ref lStringHandle); }
        public UInt32 hasColor() { return NAXSolidColorBrush_hasColor(ref mHandler); }
        public UInt32 removeColor() { return NAXSolidColorBrush_removeColor(ref mHandler); }
        public void setColor(NOVoidHandler pObject) { NAXSolidColorBrush_setColor(ref mHandler, pObject); }
        /// <summary>
        /// The color goes as a raw handle, the same form setColor takes.
        /// </summary>
        public void intialize(NOVoidHandler pColor) { NAXSolidColorBrush_intialize(ref mHandler, pColor); }
    }
}
