/*
 * Wraps one poly-quadratic-Bezier segment behind a handler and forwards each call to a matching
 * DravoTia function, passing the handler by reference. The segment carries a Points string
 * attribute, read into an NOString, and an IsStroked flag with a default. Instances can come from
 * NOXPathFigure's get and create methods.
 */
using System;

namespace CalbeVik
{
    public class NOXPolyQuadraticBezierSegment : DravoTia
    {
        private NOXHandler mHandler;

        public NOXPolyQuadraticBezierSegment()
        {
            // Handler fields start at zero.
            mHandler.mDoc = System.IntPtr.Zero;
            mHandler.mType = 0;
            mHandler.mCursor = 0;
            mHandler.mError = 0;
        }

        public NOXPolyQuadraticBezierSegment(NOXHandler pHandler)
        {
            mHandler = pHandler;
        }

        public static implicit operator NOXPolyQuadraticBezierSegment(NOXHandler lHandler)
        {
            return new NOXPolyQuadraticBezierSegment(lHandler);
        }

        public void getPoints(NOString pString)
        {
            NOVoidHandler lStringHandle = pString.getHandler();
            // Nothing is returned, so the points reach the caller only through the string object
            // behind pString.
            NAXPolyQuadraticBezierSegment_getPoints(ref mHandler, ref lStringHandle);
        }

        public uint hasPoints()
        {
            return NAXPolyQuadraticBezierSegment_hasPoints(ref mHandler);
        }

        public uint removePoints()
        {
            return NAXPolyQuadraticBezierSegment_removePoints(ref mHandler);
        }

        public void setPoints(NOVoidHandler pObject)
        {
            NAXPolyQuadraticBezierSegment_setPoints(ref mHandler, pObject);
        }

        public uint getIsStroked()
        {
            // Starts at 0 and is returned unchanged if the call writes nothing.
            uint lValue = 0;
            NAXPolyQuadraticBezierSegment_getIsStroked(ref mHandler, ref lValue);
            return lValue;
        }

        public uint hasIsStroked()
        {
            return NAXPolyQuadraticBezierSegment_hasIsStroked(ref mHandler);
        }

        public uint removeIsStroked()
        {
            return NAXPolyQuadraticBezierSegment_removeIsStroked(ref mHandler);
        }

        public void setIsStroked(uint pObject)
        {
            NAXPolyQuadraticBezierSegment_setIsStroked(ref mHandler, pObject);
        }

        public uint getDefaultIsStroked()
        {
            // No handler is passed, so the default is independent of this segment.
            return NAXPolyQuadraticBezierSegment_getDefaultIsStroked();
        }

        public void intialize(NOVoidHandler pPoints)
        {
            // Points is the one required value.
            NAXPolyQuadraticBezierSegment_intialize(ref mHandler, pPoints);
        }
    }
}
