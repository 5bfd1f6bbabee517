/*
 * Wraps one arc-segment node through a copy of its native handler. Each attribute has get, has,
 * remove and set methods that pass the handler by reference to the matching NAXArcSegment_
 * function, so the wrapper keeps no state of its own beyond this handler copy. Point and Size are
 * read by handing over an NOString's handler for the native call to fill, while numeric attributes
 * come back through a ref local.
 */
using System;

namespace CalbeVik
{
    public class NOXArcSegment : DravoTia
    {
        /// <summary>
        /// A struct held by value: each wrapper owns its own copy, and field changes the native
        /// calls make through ref reach only this copy.
        /// </summary>
        private NOXHandler mHandler;

        /// <summary>
        /// Empty wrapper: zero document pointer, type 0 (the xUnknown value), cursor 0 and no
        /// error.
        /// </summary>
        public NOXArcSegment()
        {
            mHandler.mDoc = System.IntPtr.Zero;
            mHandler.mType = 0;
            mHandler.mCursor = 0;
            mHandler.mError = 0;
        }

        public NOXArcSegment(NOXHandler pHandler)
        {
            mHandler = pHandler;
        }

        /// <summary>
        /// Lets a NOXHandler be returned or assigned where an NOXArcSegment is expected.
        /// </summary>
        public static implicit operator NOXArcSegment(NOXHandler lHandler)
        {
            return new NOXArcSegment(lHandler);
        }

        /// <summary>
        /// Writes the Point value into pString instead of returning it; getSize works the same way.
        /// </summary>
        public void getPoint(NOString pString)
        {
            NOVoidHandler lStringHandle = pString.getHandler();
            NAXArcSegment_getPoint(ref mHandler, ref lStringHandle);
        }

        /// <summary>
        /// The has and remove methods return the native uint unchanged; nothing in this class reads
        /// mHandler.mError.
        /// </summary>
        public uint hasPoint()
        {
            return NAXArcSegment_hasPoint(ref mHandler);
        }

        public uint removePoint()
        {
            return NAXArcSegment_removePoint(ref mHandler);
        }

        public void setPoint(NOVoidHandler pObject)
        {
            NAXArcSegment_setPoint(ref mHandler, pObject);
        }

        public void getSize(NOString pString)
        {
            NOVoidHandler lStringHandle = pString.getHandler();
            NAXArcSegment_getSize(ref mHandler, ref lStringHandle);
        }

        public uint hasSize()
        {
            return NAXArcSegment_hasSize(ref mHandler);
        }

        public uint removeSize()
        {
            return NAXArcSegment_removeSize(ref mHandler);
        }

        public void setSize(NOVoidHandler pObject)
        {
            NAXArcSegment_setSize(ref mHandler, pObject);
        }

        /// <summary>
        /// The local starts at 0, so 0 comes back if the native call leaves the ref value
        /// unwritten.
        /// </summary>
        public double getRotationAngle()
        {
            double lValue = 0;
            NAXArcSegment_getRotationAngle(ref mHandler, ref lValue);
            return lValue;
        }

        public uint hasRotationAngle()
        {
            return NAXArcSegment_hasRotationAngle(ref mHandler);
        }

        public uint removeRotationAngle()
        {
            return NAXArcSegment_removeRotationAngle(ref mHandler);
        }

        public void setRotationAngle(double pObject)
        {
            NAXArcSegment_setRotationAngle(ref mHandler, pObject);
        }

        public uint getIsLargeArc()
        {
            uint lValue = 0;
            NAXArcSegment_getIsLargeArc(ref mHandler, ref lValue);
            return lValue;
        }

        public uint hasIsLargeArc()
        {
            return NAXArcSegment_hasIsLargeArc(ref mHandler);
        }

        public uint removeIsLargeArc()
        {
            return NAXArcSegment_removeIsLargeArc(ref mHandler);
        }

        public void setIsLargeArc(uint pObject)
        {
            NAXArcSegment_setIsLargeArc(ref mHandler, pObject);
        }

        /// <summary>
        /// The sweep direction travels as an int; NOXSweepDirectionType gives Clockwise as 0 and
        /// Counterclockwise as 1.
        /// </summary>
        public int getSweepDirection()
        {
            int lValue = 0;
            NAXArcSegment_getSweepDirection(ref mHandler, ref lValue);
            return lValue;
        }

        public uint hasSweepDirection()
        {
            return NAXArcSegment_hasSweepDirection(ref mHandler);
        }

        public uint removeSweepDirection()
        {
            return NAXArcSegment_removeSweepDirection(ref mHandler);
        }

        public void setSweepDirection(int pObject)
        {
            NAXArcSegment_setSweepDirection(ref mHandler, pObject);
        }

        public uint getIsStroked()
        {
            uint lValue = 0;
            NAXArcSegment_getIsStroked(ref mHandler, ref lValue);
            return lValue;
        }

        public uint hasIsStroked()
        {
            return NAXArcSegment_hasIsStroked(ref mHandler);
        }

        public uint removeIsStroked()
        {
            return NAXArcSegment_removeIsStroked(ref mHandler);
        }

        public void setIsStroked(uint pObject)
        {
            NAXArcSegment_setIsStroked(ref mHandler, pObject);
        }

        /// <summary>
        /// Static native lookup that ignores this wrapper's handler, so every instance gets the
        /// same answer.
        /// </summary>
        public uint getDefaultIsStroked()
        {
            return NAXArcSegment_getDefaultIsStroked();
        }

        /// <summary>
        /// Sets Point, Size, RotationAngle, IsLargeArc and SweepDirection in one native call;
        /// IsStroked is not among its arguments.
        /// </summary>
        public void intialize(NOVoidHandler pPoint, NOVoidHandler pSize, double pRotationAngle, uint pIsLargeArc, int pSweepDirection)
        {
            NAXArcSegment_intialize(ref mHandler, pPoint, pSize, pRotationAngle, pIsLargeArc, pSweepDirection);
        }
    }
}
