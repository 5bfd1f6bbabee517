/*
 * Wraps a path-geometry node behind a handler and forwards each call to a matching DravoTia
 * function, passing that handler by reference. Transforms and path figures are indexed children,
 * each with get, count, create and delete. Figures and Transform are string attributes read into
 * an NOString, and FillRule is an int attribute with a default. The figure getters and creators
 * hand back NOXPathFigure wrappers, which lead one level down to a figure's segments and flags.
 */
using System;

namespace CalbeVik
{
    public class NOXPathGeometry : DravoTia
    {
        /// <summary>
        /// Passed by ref to every call, so anything the called function writes into it persists for
        /// later calls.
        /// </summary>
        private NOXHandler mHandler;

        public NOXPathGeometry()
        {
            // All fields start at zero; this constructor attaches no document.
            mHandler.mDoc = System.IntPtr.Zero;
            mHandler.mType = 0;
            mHandler.mCursor = 0;
            mHandler.mError = 0;
        }

        public NOXPathGeometry(NOXHandler pHandler)
        {
            // Stored as given, with no check on its type.
            mHandler = pHandler;
        }

        /// <summary>
        /// Lets getChild's bare handler be assigned to a NOXPathGeometry.
        /// </summary>
        public static implicit operator NOXPathGeometry(NOXHandler lHandler)
        {
            return new NOXPathGeometry(lHandler);
        }

        public NOXCP_Transform getPathGeometryTransform(uint pIndex)
        {
            // Transforms come back as NOXCP_Transform wrappers; pIndex passes through unchanged,
            // so check it against getNumPathGeometryTransform.
            return NAXPathGeometry_getPathGeometryTransform(ref mHandler, pIndex);
        }

        public uint getNumPathGeometryTransform()
        {
            return NAXPathGeometry_getNumPathGeometryTransform(ref mHandler);
        }

        public NOXCP_Transform createPathGeometryTransform(uint pIndex)
        {
            return NAXPathGeometry_createPathGeometryTransform(ref mHandler, pIndex);
        }

        public uint deletePathGeometryTransform(uint pIndex)
        {
            return NAXPathGeometry_deletePathGeometryTransform(ref mHandler, pIndex);
        }

        public NOXPathFigure getPathFigure(uint pIndex)
        {
            // The NOXPathFigure result gives access to that figure's segments, flags and start
            // point.
            return NAXPathGeometry_getPathFigure(ref mHandler, pIndex);
        }

        public uint getNumPathFigure()
        {
            return NAXPathGeometry_getNumPathFigure(ref mHandler);
        }

        public NOXPathFigure createPathFigure(uint pIndex)
        {
            return NAXPathGeometry_createPathFigure(ref mHandler, pIndex);
        }

        public uint deletePathFigure(uint pIndex)
        {
            return NAXPathGeometry_deletePathFigure(ref mHandler, pIndex);
        }

        public void getFigures(NOString pString)
        {
            // The method returns nothing, so the figures text reaches the caller only through the
            // string behind pString's handler.
            NOVoidHandler lStringHandle = pString.getHandler();
            NAXPathGeometry_getFigures(ref mHandler, ref lStringHandle);
        }

        public uint hasFigures()
        {
            return NAXPathGeometry_hasFigures(ref mHandler);
        }

        public uint removeFigures()
        {
            return NAXPathGeometry_removeFigures(ref mHandler);
        }

        public void setFigures(NOVoidHandler pObject)
        {
            NAXPathGeometry_setFigures(ref mHandler, pObject);
        }

        public int getFillRule()
        {
            // Starts at 0, so 0 is returned if the call writes nothing; the value stays a plain
            // int with no mapping here.
            int lValue = 0;
            NAXPathGeometry_getFillRule(ref mHandler, ref lValue);
            return lValue;
        }

        public uint hasFillRule()
        {
            return NAXPathGeometry_hasFillRule(ref mHandler);
        }

        public uint removeFillRule()
        {
            return NAXPathGeometry_removeFillRule(ref mHandler);
        }

        public void setFillRule(int pObject)
        {
            NAXPathGeometry_setFillRule(ref mHandler, pObject);
        }

        public int getDefaultFillRule()
        {
            // Needs no handler, so the default does not depend on which geometry this wrapper
            // holds.
            return NAXPathGeometry_getDefaultFillRule();
        }

        public void getTransform(NOString pString)
        {
            // Same string pattern as getFigures.
            NOVoidHandler lStringHandle = pString.getHandler();
            NAXPathGeometry_getTransform(ref mHandler, ref lStringHandle);
        }

        public uint hasTransform()
        {
            return NAXPathGeometry_hasTransform(ref mHandler);
        }

        public uint removeTransform()
        {
            return NAXPathGeometry_removeTransform(ref mHandler);
        }

        public void setTransform(NOVoidHandler pObject)
        {
            NAXPathGeometry_setTransform(ref mHandler, pObject);
        }

        /// <summary>
        /// Takes no required values, unlike the figure, segment and page wrappers' intialize methods.
        /// </summary>
        public void intialize()
        {
            NAXPathGeometry_intialize(ref mHandler);
        }

        public NOXHandler getChild(uint pIndex)
        {
            // Bare handler; assign it to the matching wrapper type.
            return NAXPathGeometry_getChild(ref mHandler, pIndex);
        }

        public uint getNumChilds()
        {
            return NAXPathGeometry_getNumChilds(ref mHandler);
        }
    }
}
