/*
 * Wraps a native fixed-page handle held in mHandler and forwards each operation to a matching
 * DravoTia static call, passing the handle by reference so changes the callee makes to it persist
 * in this wrapper. Resources, paths, glyphs and canvases each have get, count, create and delete
 * calls keyed by a uint index. Width, height, content box, bleed box and name each have get, has,
 * remove and set calls. The wrapper keeps no state of its own beyond the handle.
 */
using System;

namespace CalbeVik
{
    public class NOXFixedPage : DravoTia
    {
        private NOXHandler mHandler;

        /// <summary>
        /// Zeroes every handle field, so the document pointer is IntPtr.Zero until a handle arrives
        /// through the other constructor or the implicit conversion.
        /// </summary>
        public NOXFixedPage()
        {
            mHandler.mDoc = System.IntPtr.Zero;
            mHandler.mType = 0;
            mHandler.mCursor = 0;
            mHandler.mError = 0;
        }

        public NOXFixedPage(NOXHandler pHandler)
        {
            mHandler = pHandler;
        }

        public static implicit operator NOXFixedPage(NOXHandler lHandler)
        {
            return new NOXFixedPage(lHandler);
        }

        /// <summary>
        /// Resources, paths, glyphs and canvases all follow the same four-call pattern. Get and
        /// create return a typed wrapper for the given index, count returns how many there are, and
        /// delete returns the native call's uint result.
        /// </summary>
        public NOXCP_Resources getFixedPageResources(uint pIndex)
        {
            return NAXFixedPage_getFixedPageResources(ref mHandler, pIndex);
        }

        public uint getNumFixedPageResources()
        {
            return NAXFixedPage_getNumFixedPageResources(ref mHandler);
        }

        public NOXCP_Resources createFixedPageResources(uint pIndex)
        {
            return NAXFixedPage_createFixedPageResources(ref mHandler, pIndex);
        }

        public uint deleteFixedPageResources(uint pIndex)
        {
            return NAXFixedPage_deleteFixedPageResources(ref mHandler, pIndex);
        }

        public NOXPath getPath(uint pIndex)
        {
            return NAXFixedPage_getPath(ref mHandler, pIndex);
        }

        public uint getNumPath()
        {
            return NAXFixedPage_getNumPath(ref mHandler);
        }

        public NOXPath createPath(uint pIndex)
        {
            return NAXFixedPage_createPath(ref mHandler, pIndex);
        }

        public uint deletePath(uint pIndex)
        {
            return NAXFixedPage_deletePath(ref mHandler, pIndex);
        }

        public NOXGlyphs getGlyphs(uint pIndex)
        {
            return NAXFixedPage_getGlyphs(ref mHandler, pIndex);
        }

        public uint getNumGlyphs()
        {
            return NAXFixedPage_getNumGlyphs(ref mHandler);
        }

        public NOXGlyphs createGlyphs(uint pIndex)
        {
            return NAXFixedPage_createGlyphs(ref mHandler, pIndex);
        }

        public uint deleteGlyphs(uint pIndex)
        {
            return NAXFixedPage_deleteGlyphs(ref mHandler, pIndex);
        }

        public NOXCanvas getCanvas(uint pIndex)
        {
            return NAXFixedPage_getCanvas(ref mHandler, pIndex);
        }

        public uint getNumCanvas()
        {
            return NAXFixedPage_getNumCanvas(ref mHandler);
        }

        public NOXCanvas createCanvas(uint pIndex)
        {
            return NAXFixedPage_createCanvas(ref mHandler, pIndex);
        }

        public uint deleteCanvas(uint pIndex)
        {
            return NAXFixedPage_deleteCanvas(ref mHandler, pIndex);
        }

        public double getWidth()
        {
            // lValue starts at 0 and is filled through the ref argument, so 0 comes back if the
            // native call does not write it.
            double lValue = 0;
            NAXFixedPage_getWidth(ref mHandler, ref lValue);
            return lValue;
        }

        public uint hasWidth()
        {
            return NAXFixedPage_hasWidth(ref mHandler);
        }

        public uint removeWidth()
        {
            return NAXFixedPage_removeWidth(ref mHandler);
        }

        public void setWidth(double pObject)
        {
            NAXFixedPage_setWidth(ref mHandler, pObject);
        }

        public double getHeight()
        {
            double lValue = 0;
            NAXFixedPage_getHeight(ref mHandler, ref lValue);
            return lValue;
        }

        public uint hasHeight()
        {
            return NAXFixedPage_hasHeight(ref mHandler);
        }

        public uint removeHeight()
        {
            return NAXFixedPage_removeHeight(ref mHandler);
        }

        public void setHeight(double pObject)
        {
            NAXFixedPage_setHeight(ref mHandler, pObject);
        }

        public void getContentBox(NOString pString)
        {
            // The only way a value reaches the caller is through the handle taken from pString, so
            // the caller reads the result from that same NOString after the call; nothing is
            // returned.
            NOVoidHandler lStringHandle = pString.getHandler();
            NAXFixedPage_getContentBox(ref mHandler, ref lStringHandle);
        }

        public uint hasContentBox()
        {
            return NAXFixedPage_hasContentBox(ref mHandler);
        }

        public uint removeContentBox()
        {
            return NAXFixedPage_removeContentBox(ref mHandler);
        }

        /// <summary>
        /// Unlike the getter, the setter takes a raw NOVoidHandler instead of a NOString, so a
        /// caller holding a NOString passes its getHandler() result.
        /// </summary>
        public void setContentBox(NOVoidHandler pObject)
        {
            NAXFixedPage_setContentBox(ref mHandler, pObject);
        }

        /// <summary>
        /// Bleed box and name follow the content-box pattern. Get writes through the NOString's
        /// handle, set takes a raw handle, and has and remove return the native call's uint result.
        /// </summary>
        public void getBleedBox(NOString pString)
        {
            NOVoidHandler lStringHandle = pString.getHandler();
            NAXFixedPage_getBleedBox(ref mHandler, ref lStringHandle);
        }

        public uint hasBleedBox()
        {
            return NAXFixedPage_hasBleedBox(ref mHandler);
        }

        public uint removeBleedBox()
        {
            return NAXFixedPage_removeBleedBox(ref mHandler);
        }

        public void setBleedBox(NOVoidHandler pObject)
        {
            NAXFixedPage_setBleedBox(ref mHandler, pObject);
        }

        public void getName(NOString pString)
        {
            NOVoidHandler lStringHandle = pString.getHandler();
            NAXFixedPage_getName(ref mHandler, ref lStringHandle);
        }

        public uint hasName()
        {
            return NAXFixedPage_hasName(ref mHandler);
        }

        public uint removeName()
        {
            return NAXFixedPage_removeName(ref mHandler);
        }

        public void setName(NOVoidHandler pObject)
        {
            NAXFixedPage_setName(ref mHandler, pObject);
        }

        /// <summary>
        /// Unlike the parameterless intialize of the other wrappers, this one passes the width and
        /// height to the native call in the same step.
        /// </summary>
        public void intialize(double pWidth, double pHeight)
        {
            NAXFixedPage_intialize(ref mHandler, pWidth, pHeight);
        }

        /// <summary>
        /// Returns a child as a raw handler rather than a typed wrapper; getNumChilds gives the
        /// count to iterate against.
        /// </summary>
        public NOXHandler getChild(uint pIndex)
        {
            return NAXFixedPage_getChild(ref mHandler, pIndex);
        }

        public uint getNumChilds()
        {
            return NAXFixedPage_getNumChilds(ref mHandler);
        }
    }
}
