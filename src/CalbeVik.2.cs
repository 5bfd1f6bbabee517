using System;

namespace CalbeVik
{
    public class NOXPathFigure : DravoTia
    {
        private NOXHandler mHandler;

        /// <summary>
        /// Default wrapper with a zeroed handler: null document, type 0, cursor 0, no error. It
        /// refers to no native object until a handler is assigned.
        /// </summary>
        public NOXPathFigure()
        {
            mHandler.mDoc = System.IntPtr.Zero;
            mHandler.mType = 0;
            mHandler.mCursor = 0;
            mHandler.mError = 0;
        }

        public NOXPathFigure(NOXHandler pHandler)
        {
            // The handler is a value type, so the wrapper keeps its own copy; error codes the
            // native side writes later land in this copy only.
            mHandler = pHandler;
        }

        /// <summary>
        /// Lets a raw handler returned by the native side be used wherever a path figure is
        /// expected.
        /// </summary>
        public static implicit operator NOXPathFigure(NOXHandler lHandler)
        {
            return new NOXPathFigure(lHandler);
        }

        /// <summary>
        /// Segment lists are indexed per kind: polyline, Bezier, arc and quadratic Bezier segments
        /// each have their own index range and count.
        /// </summary>
        public NOXPolyLineSegment getPolyLineSegment(uint pIndex)
        {
            return NAXPathFigure_getPolyLineSegment(ref mHandler, pIndex);
        }

        public uint getNumPolyLineSegment()
        {
            return NAXPathFigure_getNumPolyLineSegment(ref mHandler);
        }

        /// <summary>
        /// pIndex gives the position in this kind's list at which the new segment is created.
        /// </summary>
        public NOXPolyLineSegment createPolyLineSegment(uint pIndex)
        {
            return NAXPathFigure_createPolyLineSegment(ref mHandler, pIndex);
        }

        public uint deletePolyLineSegment(uint pIndex)
        {
            return NAXPathFigure_deletePolyLineSegment(ref mHandler, pIndex);
        }

        public NOXPolyBezierSegment getPolyBezierSegment(uint pIndex)
        {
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
            uint lValue = 0;
            // The native call writes the flag through the reference; 0 is only its starting value.
            NAXPathFigure_getIsClosed(ref mHandler, ref lValue);
            return lValue;
        }

        public uint hasIsClosed()
        {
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

        /// <summary>
        /// Static default from the native library, independent of this figure's handler.
        /// </summary>
        public uint getDefaultIsClosed()
        {
            return NAXPathFigure_getDefaultIsClosed();
        }

        /// <summary>
        /// The start point is written into the caller's string through its native handle, not
        /// returned.
        /// </summary>
        public void getStartPoint(NOString pString)
        {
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
            NAXPathFigure_setStartPoint(ref mHandler, pObject);
        }

        public uint getIsFilled()
        {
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

        /// <summary>
        /// Sets up a new figure with its required start point.
        /// </summary>
        public void intialize(NOVoidHandler pStartPoint)
        {
            NAXPathFigure_intialize(ref mHandler, pStartPoint);
        }

        /// <summary>
        /// getChild and getNumChilds walk all children in one range, across segment kinds.
        /// </summary>
        public NOXHandler getChild(uint pIndex)
        {
            return NAXPathFigure_getChild(ref mHandler, pIndex);
        }

        public uint getNumChilds()
        {
            return NAXPathFigure_getNumChilds(ref mHandler);
        }
    }

    /// <summary>
    /// Wrapper for one arc segment; end point, size, rotation, large-arc flag and sweep direction
    /// are separate attributes that can each be read, set or removed.
    /// </summary>
    public class NOXArcSegment : DravoTia
    {
        private NOXHandler mHandler;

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

        public static implicit operator NOXArcSegment(NOXHandler lHandler)
        {
            return new NOXArcSegment(lHandler);
        }

        /// <summary>
        /// Point and size are written into the caller's string through its native handle.
        /// </summary>
        public void getPoint(NOString pString)
        {
            NOVoidHandler lStringHandle = pString.getHandler();
            NAXArcSegment_getPoint(ref mHandler, ref lStringHandle);
        }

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

        public double getRotationAngle()
        {
            double lValue = 0;
            // The native call fills the angle through the reference; 0 is only its starting value.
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

        public uint getDefaultIsStroked()
        {
            return NAXArcSegment_getDefaultIsStroked();
        }

        /// <summary>
        /// Sets every required arc attribute in one call.
        /// </summary>
        public void intialize(NOVoidHandler pPoint, NOVoidHandler pSize, double pRotationAngle, uint pIsLargeArc, int pSweepDirection)
        {
            NAXArcSegment_intialize(ref mHandler, pPoint, pSize, pRotationAngle, pIsLargeArc, pSweepDirection);
        }
    }

    /// <summary>
    /// Wrapper for a quadratic Bezier segment holding a list of points as one attribute.
    /// </summary>
    public class NOXPolyQuadraticBezierSegment : DravoTia
    {
        private NOXHandler mHandler;

        public NOXPolyQuadraticBezierSegment()
        {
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
            return NAXPolyQuadraticBezierSegment_getDefaultIsStroked();
        }

        /// <summary>
        /// Creates the segment with its required points.
        /// </summary>
        public void intialize(NOVoidHandler pPoints)
        {
            NAXPolyQuadraticBezierSegment_intialize(ref mHandler, pPoints);
        }
    }

    /// <summary>
    /// Wrapper for path geometry; figures may be held either as child PathFigure objects or as the
    /// Figures attribute.
    /// </summary>
    public class NOXPathGeometry : DravoTia
    {
        private NOXHandler mHandler;

        public NOXPathGeometry()
        {
            mHandler.mDoc = System.IntPtr.Zero;
            mHandler.mType = 0;
            mHandler.mCursor = 0;
            mHandler.mError = 0;
        }

        public NOXPathGeometry(NOXHandler pHandler)
        {
            mHandler = pHandler;
        }

        public static implicit operator NOXPathGeometry(NOXHandler lHandler)
        {
            return new NOXPathGeometry(lHandler);
        }

        /// <summary>
        /// Transforms are a child list reached by index, separate from the Transform attribute.
        /// </summary>
        public NOXCP_Transform getPathGeometryTransform(uint pIndex)
        {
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

        /// <summary>
        /// Static default fill rule from the native library, used when the attribute is absent.
        /// </summary>
        public int getDefaultFillRule()
        {
            return NAXPathGeometry_getDefaultFillRule();
        }

        public void getTransform(NOString pString)
        {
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
        /// Takes no required values, unlike the other wrappers' intialize methods.
        /// </summary>
        public void intialize()
        {
            NAXPathGeometry_intialize(ref mHandler);
        }

        public NOXHandler getChild(uint pIndex)
        {
            return NAXPathGeometry_getChild(ref mHandler, pIndex);
        }

        public uint getNumChilds()
        {
            return NAXPathGeometry_getNumChilds(ref mHandler);
        }
    }

    /// <summary>
    /// Wrapper for one fixed page; paths, glyphs, canvases and resources are each separate indexed
    /// child lists.
    /// </summary>
    public class NOXFixedPage : DravoTia
    {
        private NOXHandler mHandler;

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
            double lValue = 0;
            // The native call writes the width through the reference; 0 is only its starting
            // value.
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

        public void setContentBox(NOVoidHandler pObject)
        {
            NAXFixedPage_setContentBox(ref mHandler, pObject);
        }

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
        /// Width and height are the values a new page must be given.
        /// </summary>
        public void intialize(double pWidth, double pHeight)
        {
            NAXFixedPage_intialize(ref mHandler, pWidth, pHeight);
        }

        /// <summary>
        /// Children are counted across all kinds in one range, unlike getNumPath or getNumGlyphs.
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

    /// <summary>
    /// Plain snapshot of a selected object's handler fields. It can be converted back to a typed
    /// wrapper with asGlyphs or asPath.
    /// </summary>
    public class NOBase
    {
        public IntPtr mDoc;
        public uint mType;
        public uint mID;
        public uint mError;

        /// <summary>
        /// Copies the handler fields, so later changes to the handler do not reach this object.
        /// </summary>
        public NOBase(DravoTia.NOXHandler pBase)
        {
            this.mDoc = pBase.mDoc;
            this.mType = pBase.mType;
            this.mID = pBase.mCursor;
            this.mError = pBase.mError;
        }

        /// <summary>
        /// Compares only the stored type code; the document and ID are not checked.
        /// </summary>
        public bool hasType(NCommon.NXType pType)
        {
            return mType == (uint)pType;
        }

        public NOXGlyphs asGlyphs()
        {
            // nh is a struct, so every field must be set on the success branch before it is used;
            // the throwing branch never reaches the return.
            DravoTia.NOXHandler nh;
            if (mType == (uint)NCommon.NXType.xGlyphs)
            {
                nh.mDoc = mDoc;
                nh.mType = (uint)NCommon.NXType.xGlyphs;
                nh.mCursor = mID;
                // The rebuilt handler starts with no error, whatever mError the NOBase held.
                nh.mError = 0;
            }
            else
            {

                // Asking for the wrong type throws NOException with code 1 instead of returning a
                // wrapper of the wrong kind.
                throw new NOException(1);
            }

            return new NOXGlyphs(nh);

        }

        public NOXPath asPath()
        {
            DravoTia.NOXHandler nh;
            if (mType == (uint)NCommon.NXType.xPath)
            {
                nh.mDoc = mDoc;
                nh.mType = (uint)NCommon.NXType.xPath;
                // mID was filled from the original handler's cursor, so this points at the same
                // native object.
                nh.mCursor = mID;
                nh.mError = 0;
            }
            else
            {

                throw new NOException(1);
            }

            return new NOXPath(nh);

        }
    }

    /// <summary>
    /// Owns a native selection handle, released by the finalizer.
    /// </summary>
    public class NOSelection : DravoTia
    {
        public NOSelectionHandler mHandler;

        public NOSelection(NOSelectionHandler pHandler)
        {
            mHandler = pHandler;
        }

        /// <summary>
        /// Empty selection with a null native pointer.
        /// </summary>
        public NOSelection()
        {
            mHandler.mPtr = System.IntPtr.Zero;
        }

        /// <summary>
        /// The finalizer releases the native selection through its handler, so the native side is
        /// freed only when the garbage collector runs this, not at a fixed point.
        /// </summary>
        ~NOSelection()
        {
            NOSelection_delete(ref mHandler);
        }

        public uint getNumberOfSelectedObjects()
        {
            // The count is read before the error check, so a failed call throws instead of
            // returning whatever count the native side left.
            uint lNum = NOSelection_getNumberOfSelectedObjects(ref mHandler);
            if (mHandler.mError != 0)
            {
                throw new NOException(mHandler.mError);
            }
            return lNum;
        }

        public NOBase getSelectedObject(uint pIndex)
        {
            NOXHandler nh = new NOXHandler();
            // mHandler is passed by reference so the native call can write an error code into
            // mHandler.mError; it is checked right after, before the result is used.
            NOSelection_getSelectedObject(ref mHandler, pIndex, ref nh);
            if (mHandler.mError != 0)
            {
                throw new NOException(mHandler.mError);
            }

            // NOBase keeps the handler's cursor as mID; asGlyphs and asPath put it back into
            // mCursor when they rebuild a handler.
            return new NOBase(nh);
        }

        public void removeObjectFromSelection(uint pIndex)
        {
            NOSelection_removeObjectFromSelection(ref mHandler, pIndex);
        }

        public uint getSelectedObjectID(uint pIndex)
        {
            uint FID;
            // As in the other selection calls, the value is returned only if mHandler.mError is
            // still 0 after the native call.
            FID = NOSelection_getSelectedObjectID(ref mHandler, pIndex);
            if (mHandler.mError != 0)
            {
                throw new NOException(mHandler.mError);
            }
            return FID;
        }

        public uint hasObject(uint pId)
        {
            uint FID;
            // A nonzero mError after the lookup is raised as an NOException carrying that code.
            FID = NOSelection_hasObject(ref mHandler, pId);
            if (mHandler.mError != 0)
            {
                throw new NOException(mHandler.mError);
            }
            return FID;
        }

    };
};
