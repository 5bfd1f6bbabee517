/*
 * Wraps an NOXHandler for a glyphs element. Child elements are handled by index through get,
 * getNum, create and delete calls, while each attribute has get, has, remove and set calls, and
 * some also a getDefault call. Numeric attributes are returned by value; text attributes are
 * written into a caller's NOString and set from a raw NOVoidHandler. getChild with getNumChilds
 * walks generic children as raw handlers.
 */
using System;

namespace CalbeVik
{
    public class NOXGlyphs : DravoTia
    {
        NOXHandler mHandler;
        public NOXGlyphs()
        {
            this.mHandler.mDoc = IntPtr.Zero;
            this.mHandler.mType = 0;
            this.mHandler.mCursor = 0;
            this.mHandler.mError = 0;
        }
        public NOXGlyphs(NOXHandler pHandler)
        {
            this.mHandler = pHandler;
        }
        public static implicit operator NOXGlyphs(NOXHandler lHandler)
        {
            return new NOXGlyphs(lHandler);
        }
        /// <summary>
        /// The indexed get, create and delete calls address child elements of the given kind,
        /// counted by the matching getNum call. The returns rely on the same implicit conversion
        /// pattern in the target wrapper.
        /// </summary>
        public NOXCP_Transform getGlyphsRenderTransform(UInt32 pIndex) { return NAXGlyphs_getGlyphsRenderTransform(ref mHandler, pIndex); }
        public UInt32 getNumGlyphsRenderTransform() { return NAXGlyphs_getNumGlyphsRenderTransform(ref mHandler); }
        public NOXCP_Transform createGlyphsRenderTransform(UInt32 pIndex) { return NAXGlyphs_createGlyphsRenderTransform(ref mHandler, pIndex); }
        /// <summary>
        /// Delete results are the call's UInt32, passed back unchecked; the other delete calls
        /// below behave the same.
        /// </summary>
        public UInt32 deleteGlyphsRenderTransform(UInt32 pIndex) { return NAXGlyphs_deleteGlyphsRenderTransform(ref mHandler, pIndex); }
        /// <summary>
        /// Clip children are wrapped as NOXCP_Geometry; opacity mask and fill children below are
        /// wrapped as NOXCP_Brush.
        /// </summary>
        public NOXCP_Geometry getGlyphsClip(UInt32 pIndex) { return NAXGlyphs_getGlyphsClip(ref mHandler, pIndex); }
        public UInt32 getNumGlyphsClip() { return NAXGlyphs_getNumGlyphsClip(ref mHandler); }
        public NOXCP_Geometry createGlyphsClip(UInt32 pIndex) { return NAXGlyphs_createGlyphsClip(ref mHandler, pIndex); }
        public UInt32 deleteGlyphsClip(UInt32 pIndex) { return NAXGlyphs_deleteGlyphsClip(ref mHandler, pIndex); }
        public NOXCP_Brush getGlyphsOpacityMask(UInt32 pIndex) { return NAXGlyphs_getGlyphsOpacityMask(ref mHandler, pIndex); }
        public UInt32 getNumGlyphsOpacityMask() { return NAXGlyphs_getNumGlyphsOpacityMask(ref mHandler); }
        public NOXCP_Brush createGlyphsOpacityMask(UInt32 pIndex) { return NAXGlyphs_createGlyphsOpacityMask(ref mHandler, pIndex); }
        public UInt32 deleteGlyphsOpacityMask(UInt32 pIndex) { return NAXGlyphs_deleteGlyphsOpacityMask(ref mHandler, pIndex); }
        public NOXCP_Brush getGlyphsFill(UInt32 pIndex) { return NAXGlyphs_getGlyphsFill(ref mHandler, pIndex); }
        public UInt32 getNumGlyphsFill() { return NAXGlyphs_getNumGlyphsFill(ref mHandler); }
        public NOXCP_Brush createGlyphsFill(UInt32 pIndex) { return NAXGlyphs_createGlyphsFill(ref mHandler, pIndex); }
        public UInt32 deleteGlyphsFill(UInt32 pIndex) { return NAXGlyphs_deleteGlyphsFill(ref mHandler, pIndex); }
        /// <summary>
        /// The native call writes into lValue. If it writes nothing, the caller gets 0, so check
        /// hasBidiLevel to tell an absent attribute from a real 0.
        /// </summary>
        public Int32 getBidiLevel() { Int32 lValue = 0; NAXGlyphs_getBidiLevel(ref mHandler, ref lValue); return lValue; }
        /// <summary>
        /// Like every has call here, this returns a UInt32 flag rather than a bool.
        /// </summary>
        public UInt32 hasBidiLevel() { return NAXGlyphs_hasBidiLevel(ref mHandler); }
        /// <summary>
        /// Remove calls return the call's UInt32 result unchecked; after a remove, the matching has
        /// call is the way to confirm the attribute is gone.
        /// </summary>
        public UInt32 removeBidiLevel() { return NAXGlyphs_removeBidiLevel(ref mHandler); }
        public void setBidiLevel(Int32 pObject) { NAXGlyphs_setBidiLevel(ref mHandler, pObject); }
        /// <summary>
        /// getDefaultBidiLevel takes no handler, so its value cannot depend on this element; the
        /// same holds for the other getDefault calls.
        /// </summary>
        public Int32 getDefaultBidiLevel() { return NAXGlyphs_getDefaultBidiLevel(); }

        /// <summary>
        /// Text attributes are read into the caller's NOString: its handle is copied into a local
        /// passed by reference, so a handle the call replaces is not stored back into pString.
        /// </summary>
        public void getCaretStops(NOString pString) { NOVoidHandler lStringHandle = pString.getHandler(); NAXGlyphs_getCaretStops(ref mHandler, ref lStringHandle); }
        public UInt32 hasCaretStops() { return NAXGlyphs_hasCaretStops(ref mHandler); }
        public UInt32 removeCaretStops() { return NAXGlyphs_removeCaretStops(ref mHandler); }
        /// <summary>
        /// Text setters take a raw NOVoidHandler, such as the one an NOString's getHandler returns,
        /// rather than an NOString or String.
        /// </summary>
        public void setCaretStops(NOVoidHandler pObject) { NAXGlyphs_setCaretStops(ref mHandler, pObject); }
        public void getDeviceFontName(NOString pString) { NOVoidHandler lStringHandle = pString.getHandler(); NAXGlyphs_getDeviceFontName(ref mHandler, ref lStringHandle); }
        public UInt32 hasDeviceFontName() { return NAXGlyphs_hasDeviceFontName(ref mHandler); }
        public UInt32 removeDeviceFontName() { return NAXGlyphs_removeDeviceFontName(ref mHandler); }
        public void setDeviceFontName(NOVoidHandler pObject) { NAXGlyphs_setDeviceFontName(ref mHandler, pObject); }
        /// <summary>
        /// Fill here is the text form; brush elements for fill are the indexed GlyphsFill children
        /// above.
        /// </summary>
        public void getFill(NOString pString) { NOVoidHandler lStringHandle = pString.getHandler(); NAXGlyphs_getFill(ref mHandler, ref lStringHandle); }
        public UInt32 hasFill() { return NAXGlyphs_hasFill(ref mHandler); }
        public UInt32 removeFill() { return NAXGlyphs_removeFill(ref mHandler); }
        public void setFill(NOVoidHandler pObject) { NAXGlyphs_setFill(ref mHandler, pObject); }
        /// <summary>
        /// FontRenderingEmSize and the origin values travel as Double; setters pass them unchanged,
        /// leaving any range rule to the called code.
        /// </summary>
        public Double getFontRenderingEmSize() { Double lValue = 0; NAXGlyphs_getFontRenderingEmSize(ref mHandler, ref lValue); return lValue; }
        public UInt32 hasFontRenderingEmSize() { return NAXGlyphs_hasFontRenderingEmSize(ref mHandler); }
        public UInt32 removeFontRenderingEmSize() { return NAXGlyphs_removeFontRenderingEmSize(ref mHandler); }
        public void setFontRenderingEmSize(Double pObject) { NAXGlyphs_setFontRenderingEmSize(ref mHandler, pObject); }
        /// <summary>
        /// FontUri is the same value intialize takes as its second argument.
        /// </summary>
        public void getFontUri(NOString pString) { NOVoidHandler lStringHandle = pString.getHandler(); NAXGlyphs_getFontUri(ref mHandler, ref lStringHandle); }
        public UInt32 hasFontUri() { return NAXGlyphs_hasFontUri(ref mHandler); }
        public UInt32 removeFontUri() { return NAXGlyphs_removeFontUri(ref mHandler); }
        public void setFontUri(NOVoidHandler pObject) { NAXGlyphs_setFontUri(ref mHandler, pObject); }
        /// <summary>
        /// OriginX and OriginY can also be supplied as the last two arguments of intialize.
        /// </summary>
        public Double getOriginX() { Double lValue = 0; NAXGlyphs_getOriginX(ref mHandler, ref lValue); return lValue; }
        public UInt32 hasOriginX() { return NAXGlyphs_hasOriginX(ref mHandler); }
        public UInt32 removeOriginX() { return NAXGlyphs_removeOriginX(ref mHandler); }
        public void setOriginX(Double pObject) { NAXGlyphs_setOriginX(ref mHandler, pObject); }
        public Double getOriginY() { Double lValue = 0; NAXGlyphs_getOriginY(ref mHandler, ref lValue); return lValue; }
        public UInt32 hasOriginY() { return NAXGlyphs_hasOriginY(ref mHandler); }
        public UInt32 removeOriginY() { return NAXGlyphs_removeOriginY(ref mHandler); }
        public void setOriginY(Double pObject) { NAXGlyphs_setOriginY(ref mHandler, pObject); }
        /// <summary>
        /// IsSideways is exchanged as a UInt32 in both directions, not a bool.
        /// </summary>
        public UInt32 getIsSideways() { UInt32 lValue = 0; NAXGlyphs_getIsSideways(ref mHandler, ref lValue); return lValue; }
        public UInt32 hasIsSideways() { return NAXGlyphs_hasIsSideways(ref mHandler); }
        public UInt32 removeIsSideways() { return NAXGlyphs_removeIsSideways(ref mHandler); }
        /// <summary>
        /// setIsSideways passes the UInt32 unchanged, so values other than 0 and 1 reach the called
        /// code as they are.
        /// </summary>
        public void setIsSideways(UInt32 pObject) { NAXGlyphs_setIsSideways(ref mHandler, pObject); }
        public UInt32 getDefaultIsSideways() { return NAXGlyphs_getDefaultIsSideways(); }
        /// <summary>
        /// Indices is read and set as text; this wrapper does not parse it into numbers.
        /// </summary>
        public void getIndices(NOString pString) { NOVoidHandler lStringHandle = pString.getHandler(); NAXGlyphs_getIndices(ref mHandler, ref lStringHandle); }
        public UInt32 hasIndices() { return NAXGlyphs_hasIndices(ref mHandler); }
        public UInt32 removeIndices() { return NAXGlyphs_removeIndices(ref mHandler); }
        public void setIndices(NOVoidHandler pObject) { NAXGlyphs_setIndices(ref mHandler, pObject); }
        /// <summary>
        /// To get the text, pass a new NOString and then call its getUTF8String, as
        /// NOCoreProperties.getProperty does.
        /// </summary>
        public void getUnicodeString(NOString pString) { NOVoidHandler lStringHandle = pString.getHandler(); NAXGlyphs_getUnicodeString(ref mHandler, ref lStringHandle); }
        public UInt32 hasUnicodeString() { return NAXGlyphs_hasUnicodeString(ref mHandler); }
        public UInt32 removeUnicodeString() { return NAXGlyphs_removeUnicodeString(ref mHandler); }
        public void setUnicodeString(NOVoidHandler pObject) { NAXGlyphs_setUnicodeString(ref mHandler, pObject); }
        /// <summary>
        /// StyleSimulations is a plain Int32 with no enum here; the called code gives each value
        /// its meaning.
        /// </summary>
        public Int32 getStyleSimulations() { Int32 lValue = 0; NAXGlyphs_getStyleSimulations(ref mHandler, ref lValue); return lValue; }
        public UInt32 hasStyleSimulations() { return NAXGlyphs_hasStyleSimulations(ref mHandler); }
        public UInt32 removeStyleSimulations() { return NAXGlyphs_removeStyleSimulations(ref mHandler); }
        public void setStyleSimulations(Int32 pObject) { NAXGlyphs_setStyleSimulations(ref mHandler, pObject); }
        /// <summary>
        /// getDefaultStyleSimulations gives the value to assume when hasStyleSimulations reports
        /// the attribute absent.
        /// </summary>
        public Int32 getDefaultStyleSimulations() { return NAXGlyphs_getDefaultStyleSimulations(); }
        /// <summary>
        /// RenderTransform, Clip and OpacityMask here are text attributes; the element forms are
        /// the indexed GlyphsRenderTransform, GlyphsClip and GlyphsOpacityMask children above.
        /// </summary>
        public void getRenderTransform(NOString pString) { NOVoidHandler lStringHandle = pString.getHandler(); NAXGlyphs_getRenderTransform(ref mHandler, ref lStringHandle); }
        public UInt32 hasRenderTransform() { return NAXGlyphs_hasRenderTransform(ref mHandler); }
        public UInt32 removeRenderTransform() { return NAXGlyphs_removeRenderTransform(ref mHandler); }
        public void setRenderTransform(NOVoidHandler pObject) { NAXGlyphs_setRenderTransform(ref mHandler, pObject); }
        public void getClip(NOString pString) { NOVoidHandler lStringHandle = pString.getHandler(); NAXGlyphs_getClip(ref mHandler, ref lStringHandle); }
        public UInt32 hasClip() { return NAXGlyphs_hasClip(ref mHandler); }
        public UInt32 removeClip() { return NAXGlyphs_removeClip(ref mHandler); }
        public void setClip(NOVoidHandler pObject) { NAXGlyphs_setClip(ref mHandler, pObject); }
        /// <summary>
        /// When hasOpacity gives 0, take getDefaultOpacity as the value to use instead of
        /// getOpacity's result.
        /// </summary>
        public Double getOpacity() { Double lValue = 0; NAXGlyphs_getOpacity(ref mHandler, ref lValue); return lValue; }
        public UInt32 hasOpacity() { return NAXGlyphs_hasOpacity(ref mHandler); }
        public UInt32 removeOpacity() { return NAXGlyphs_removeOpacity(ref mHandler); }
        public void setOpacity(Double pObject) { NAXGlyphs_setOpacity(ref mHandler, pObject); }
        public Double getDefaultOpacity() { return NAXGlyphs_getDefaultOpacity(); }
        public void getOpacityMask(NOString pString) { NOVoidHandler lStringHandle = pString.getHandler(); NAXGlyphs_getOpacityMask(ref mHandler, ref lStringHandle); }
        public UInt32 hasOpacityMask() { return NAXGlyphs_hasOpacityMask(ref mHandler); }
        public UInt32 removeOpacityMask() { return NAXGlyphs_removeOpacityMask(ref mHandler); }
        public void setOpacityMask(NOVoidHandler pObject) { NAXGlyphs_setOpacityMask(ref mHandler, pObject); }
        public void getName(NOString pString) { NOVoidHandler lStringHandle = pString.getHandler(); NAXGlyphs_getName(ref mHandler, ref lStringHandle); }
        public UInt32 hasName() { return NAXGlyphs_hasName(ref mHandler); }
        public UInt32 removeName() { return NAXGlyphs_removeName(ref mHandler); }
        public void setName(NOVoidHandler pObject) { NAXGlyphs_setName(ref mHandler, pObject); }
        public void getFixedPageNavigateUri(NOString pString) { NOVoidHandler lStringHandle = pString.getHandler(); NAXGlyphs_getFixedPageNavigateUri(ref mHandler, ref lStringHandle); }
        public UInt32 hasFixedPageNavigateUri() { return NAXGlyphs_hasFixedPageNavigateUri(ref mHandler); }
        public UInt32 removeFixedPageNavigateUri() { return NAXGlyphs_removeFixedPageNavigateUri(ref mHandler); }
        public void setFixedPageNavigateUri(NOVoidHandler pObject) { NAXGlyphs_setFixedPageNavigateUri(ref mHandler, pObject); }

        /// <summary>
        /// Passes em size, font URI handle and both origin coordinates in one call, in that order;
        /// the font URI goes as a raw handle like the text setters.
        /// </summary>
        public void intialize(Double pFontRenderingEmSize, NOVoidHandler pFontUri, Double pOriginX, Double pOriginY) { NAXGlyphs_intialize(ref mHandler, pFontRenderingEmSize, pFontUri,pOriginX, pOriginY); }
        /// <summary>
        /// getChild returns a raw NOXHandler; assigning it to a wrapper type such as NOXBreak
        /// converts it through that type's implicit operator.
        /// </summary>
        public NOXHandler getChild(UInt32 pIndex) { return NAXGlyphs_getChild(ref mHandler, pIndex); }
        public UInt32 getNumChilds() { return NAXGlyphs_getNumChilds(ref mHandler); }
    }
}
