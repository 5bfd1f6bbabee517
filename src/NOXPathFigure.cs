/*
 * Wraps one path-figure node of a document behind a handler and forwards every call to a matching
 * DravoTia function, passing that handler by reference. There are four segment kinds: poly-line,
 * poly-Bezier, arc and poly-quadratic-Bezier. Each kind gets an indexed get, a count, a create and
 * a delete. The IsClosed and IsFilled flags and the StartPoint string each get get, has, remove
 * and set functions, and the two flags also get a default. The only members that take a handler
 * are the second constructor and the implicit conversion, so a default-built wrapper holds only
 * zeroed fields until one of those is used.
 */
using System;

namespace CalbeVik
{
    public class NOXPathFigure : DravoTia
    {
        /// <summary>
        /// Handle to the figure. Every call below passes it by ref, so whatever the called function
        /// writes into it stays in this wrapper and is seen by the next call.
        /// </summary>
        private NOXHandler mHandler;

        public NOXPathFigure()
        {
            // All four handler fields start at zero, including the document pointer.
            mHandler.mDoc = System.IntPtr.Zero;
            mHandler.mType = 0;
            mHandler.mCursor = 0;
            mHandler.mError = 0;
        }

        public NOXPathFigure(NOXHandler pHandler)
        {
            // Keeps the given handler as is; nothing here checks its type or document pointer, so
            // a handler for any node kind is accepted.
            mHandler = pHandler;
        }

        /// <summary>
        /// Lets a bare NOXHandler, such as the one getChild returns, be assigned straight to a
        /// NOXPathFigure variable; each assignment builds a new wrapper.
        /// </summary>
        public static implicit operator NOXPathFigure(NOXHandler lHandler)
        {
            return new NOXPathFigure(lHandler);
        }

        public NOXPolyLineSegment getPolyLineSegment(uint pIndex)
        {
            // pIndex is forwarded unchanged; which indexes are valid, and what an out-of-range one
            // gives, is decided by the called function, so check it against getNumPolyLineSegment
            // first.
            return NAXPathFigure_getPolyLineSegment(ref mHandler, pIndex);
        }

        public uint getNumPolyLineSegment()
        {
            return NAXPathFigure_getNumPolyLineSegment(ref mHandler);
        }

        public NOXPolyLineSegment createPolyLineSegment(uint pIndex)
        {
            return NAXPathFigure_createPolyLineSegment(ref mHandler, pIndex);
        }

        public uint deletePolyLineSegment(uint pIndex)
        {
            // Returns the called function's uint result unchanged.
            return NAXPathFigure_deletePolyLineSegment(ref mHandler, pIndex);
        }

        public NOXPolyBezierSegment getPolyBezierSegment(uint pIndex)
        {
            // Same get, count, create and delete pattern as the poly-line segments; each segment
            // kind has its own count function.
            return NAXPathFigure_getPolyBezierSegment(ref mHandler, pIndex);
        }

        public uint getNumPolyBezierSegment()
        {
            return NAXPathFigure_getNumPolyBezierSegment(ref mHandler);
        }

        public NOXPolyBezierSegment createPolyBezierSegment(uint pIndex)
        {
            return NAXPathFigure_createPolyBezierSegment(ref mHandler, pIndex);
        }

        public uint deletePolyBezierSegment(uint pIndex)
        {
            return NAXPathFigure_deletePolyBezierSegment(ref mHandler, pIndex);
        }

        public NOXArcSegment getArcSegment(uint pIndex)
        {
            // Arc segments follow the same pattern, with their own count.
            return NAXPathFigure_getArcSegment(ref mHandler, pIndex);
        }

        public uint getNumArcSegment()
        {
            return NAXPathFigure_getNumArcSegment(ref mHandler);
        }

        public NOXArcSegment createArcSegment(uint pIndex)
        {
            return NAXPathFigure_createArcSegment(ref mHandler, pIndex);
        }

        public uint deleteArcSegment(uint pIndex)
        {
            return NAXPathFigure_deleteArcSegment(ref mHandler, pIndex);
        }

        public NOXPolyQuadraticBezierSegment getPolyQuadraticBezierSegment(uint pIndex)
        {
            // Poly-quadratic-Bezier segments follow the same pattern; the result converts to the
            // segment wrapper defined alongside.
            return NAXPathFigure_getPolyQuadraticBezierSegment(ref mHandler, pIndex);
        }

        public uint getNumPolyQuadraticBezierSegment()
        {
            return NAXPathFigure_getNumPolyQuadraticBezierSegment(ref mHandler);
        }

        public NOXPolyQuadraticBezierSegment createPolyQuadraticBezierSegment(uint pIndex)
        {
            return NAXPathFigure_createPolyQuadraticBezierSegment(ref mHandler, pIndex);
        }

        public uint deletePolyQuadraticBezierSegment(uint pIndex)
        {
            return NAXPathFigure_deletePolyQuadraticBezierSegment(ref mHandler, pIndex);
        }

        public uint getIsClosed()
        {
            // Starts at 0 and is passed by ref, so 0 comes back if the call writes nothing; the
            // flag travels as a uint, not a bool.
            uint lValue = 0;
            NAXPathFigure_getIsClosed(ref mHandler, ref lValue);
            return lValue;
        }

        public uint hasIsClosed()
        {
            // Has and remove deal with whether the attribute is present, separately from the value
            // getIsClosed reads.
            return NAXPathFigure_hasIsClosed(ref mHandler);
        }

        public uint removeIsClosed()
        {
            return NAXPathFigure_removeIsClosed(ref mHandler);
        }

        public void setIsClosed(uint pObject)
        {
            NAXPathFigure_setIsClosed(ref mHandler, pObject);
        }

        public uint getDefaultIsClosed()
        {
            // No handler is passed, so the default cannot depend on which figure this wrapper
            // holds.
            return NAXPathFigure_getDefaultIsClosed();
        }

        public void getStartPoint(NOString pString)
        {
            // The string's handler is copied into a local and passed by ref; the method returns
            // nothing, so the start point reaches the caller only through the string object behind
            // pString.
            NOVoidHandler lStringHandle = pString.getHandler();
            NAXPathFigure_getStartPoint(ref mHandler, ref lStringHandle);
        }

        public uint hasStartPoint()
        {
            return NAXPathFigure_hasStartPoint(ref mHandler);
        }

        public uint removeStartPoint()
        {
            return NAXPathFigure_removeStartPoint(ref mHandler);
        }

        public void setStartPoint(NOVoidHandler pObject)
        {
            // Takes a raw handler rather than an NOString; an NOString's getHandler() result fits
            // here.
            NAXPathFigure_setStartPoint(ref mHandler, pObject);
        }

        public uint getIsFilled()
        {
            // Same zero-start pattern as getIsClosed.
            uint lValue = 0;
            NAXPathFigure_getIsFilled(ref mHandler, ref lValue);
            return lValue;
        }

        public uint hasIsFilled()
        {
            return NAXPathFigure_hasIsFilled(ref mHandler);
        }

        public uint removeIsFilled()
        {
            return NAXPathFigure_removeIsFilled(ref mHandler);
        }

        public void setIsFilled(uint pObject)
        {
            NAXPathFigure_setIsFilled(ref mHandler, pObject);
        }

        public uint getDefaultIsFilled()
        {
            return NAXPathFigure_getDefaultIsFilled();
        }

        public void intialize(NOVoidHandler pStartPoint)
        {
            // The start point is the required value, passed along with this figure's handler.
            NAXPathFigure_intialize(ref mHandler, pStartPoint);
        }

        public NOXHandler getChild(uint pIndex)
        {
            // Returns a bare handler; assign it to the matching wrapper type to use it.
            return NAXPathFigure_getChild(ref mHandler, pIndex);
        }

        public uint getNumChilds()
        {
            return NAXPathFigure_getNumChilds(ref mHandler);
        }
    }
}
