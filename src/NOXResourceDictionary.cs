/*
 * Wraps a native resource-dictionary handle and exposes ten element groups: image,
 * linear-gradient, radial-gradient, visual and solid-colour brushes, matrix transforms, path
 * geometries, paths, glyphs and canvases. Each group has the same four index-based calls: get,
 * count, create and delete. A Source string property and generic child access complete the set.
 * Each method forwards straight to a DravoTia NAXResourceDictionary function without reading
 * mError, so failures are not turned into exceptions here.
 */
using System;

namespace CalbeVik
{
    public class NOXResourceDictionary : CalbeVik.DravoTia
    {
        private NOXHandler mHandler;

        /// <summary>
        /// Zeroes each handle field so that the wrapper starts with a null document pointer and no
        /// error.
        /// </summary>
        public NOXResourceDictionary()
        {
            this.mHandler.mDoc = IntPtr.Zero;
            this.mHandler.mType = 0;
            this.mHandler.mCursor = 0;
            this.mHandler.mError = 0;
            
        }

        public NOXResourceDictionary(NOXHandler pHandler)
        {
            this.mHandler = pHandler;
        }

        /// <summary>
        /// Converts a native handle into a new NOXResourceDictionary each time it is used.
        /// </summary>
        public static implicit operator CalbeVik.NOXResourceDictionary(CalbeVik.DravoTia.NOXHandler lHandler)
        {
            return new NOXResourceDictionary(lHandler);
        }

	    /// <summary>
	    /// The native handle is converted to the brush type through that type's implicit operator; no
	    /// type check is made.
	    /// </summary>
	    public CalbeVik.NOXImageBrush getImageBrush(uint pIndex) {
            return NAXResourceDictionary_getImageBrush(ref this.mHandler, pIndex);
	    }

	    /// <summary>
	    /// Returns the native count for image brushes unchanged; get, create and delete take
	    /// indexes that are not checked against it here.
	    /// </summary>
	    public uint getNumImageBrush() {
            return NAXResourceDictionary_getNumImageBrush(ref this.mHandler);
	    }

	    /// <summary>
	    /// The index is forwarded unchanged, and the handle that comes back becomes a NOXImageBrush
	    /// through that type's implicit conversion.
	    /// </summary>
	    public CalbeVik.NOXImageBrush createImageBrush(uint pIndex) {
            return NAXResourceDictionary_createImageBrush(ref this.mHandler, pIndex);
	    }

	    /// <summary>
	    /// Returns the native uint result of the deletion as is.
	    /// </summary>
	    public uint deleteImageBrush(uint pIndex) {
            return NAXResourceDictionary_deleteImageBrush(ref this.mHandler, pIndex);
	    }

	    /// <summary>
	    /// The linear-gradient group follows the image-brush group method for method, returning
	    /// NOXLinearGradientBrush wrappers.
	    /// </summary>
	    public CalbeVik.NOXLinearGradientBrush getLinearGradientBrush(uint pIndex) {
            return NAXResourceDictionary_getLinearGradientBrush(ref this.mHandler, pIndex);
	    }

	    public uint getNumLinearGradientBrush() {
            return NAXResourceDictionary_getNumLinearGradientBrush(ref this.mHandler);
	    }

	    public CalbeVik.NOXLinearGradientBrush createLinearGradientBrush(uint pIndex) {
            return NAXResourceDictionary_createLinearGradientBrush(ref this.mHandler, pIndex);
	    }

	    public uint deleteLinearGradientBrush(uint pIndex) {
            return NAXResourceDictionary_deleteLinearGradientBrush(ref this.mHandler, pIndex);
	    }

	    /// <summary>
	    /// Radial-gradient brushes use the same get, count, create and delete scheme.
	    /// </summary>
	    public CalbeVik.NOXRadialGradientBrush getRadialGradientBrush(uint pIndex) {
            return NAXResourceDictionary_getRadialGradientBrush(ref this.mHandler, pIndex);
	    }

	    public uint getNumRadialGradientBrush() {
            return NAXResourceDictionary_getNumRadialGradientBrush(ref this.mHandler);
	    }

	    public CalbeVik.NOXRadialGradientBrush createRadialGradientBrush(uint pIndex) {
            return NAXResourceDictionary_createRadialGradientBrush(ref this.mHandler, pIndex);
	    }

	    public uint deleteRadialGradientBrush(uint pIndex) {
            return NAXResourceDictionary_deleteRadialGradientBrush(ref this.mHandler, pIndex);
	    }

	    public CalbeVik.NOXVisualBrush getVisualBrush(uint pIndex) {
            return NAXResourceDictionary_getVisualBrush(ref this.mHandler, pIndex);
	    }

	    public uint getNumVisualBrush() {
            return NAXResourceDictionary_getNumVisualBrush(ref this.mHandler);
	    }

	    public CalbeVik.NOXVisualBrush createVisualBrush(uint pIndex) {
            return NAXResourceDictionary_createVisualBrush(ref this.mHandler, pIndex);
	    }

	    public uint deleteVisualBrush(uint pIndex) {
            return NAXResourceDictionary_deleteVisualBrush(ref this.mHandler, pIndex);
	    }

	    public CalbeVik.NOXSolidColorBrush getSolidColorBrush(uint pIndex) {
            return NAXResourceDictionary_getSolidColorBrush(ref this.mHandler, pIndex);
	    }

	    public uint getNumSolidColorBrush() {
            return NAXResourceDictionary_getNumSolidColorBrush(ref this.mHandler);
	    }

	    public CalbeVik.NOXSolidColorBrush createSolidColorBrush(uint pIndex) {
            return NAXResourceDictionary_createSolidColorBrush(ref this.mHandler, pIndex);
	    }

	    public uint deleteSolidColorBrush(uint pIndex) {
            return NAXResourceDictionary_deleteSolidColorBrush(ref this.mHandler, pIndex);
	    }

	    /// <summary>
	    /// Matrix transforms share the brush pattern; only the wrapper type and native functions
	    /// differ.
	    /// </summary>
	    public CalbeVik.NOXMatrixTransform getMatrixTransform(uint pIndex) {
            return NAXResourceDictionary_getMatrixTransform(ref this.mHandler, pIndex);
	    }

	    public uint getNumMatrixTransform() {
            return NAXResourceDictionary_getNumMatrixTransform(ref this.mHandler);
	    }

	    public CalbeVik.NOXMatrixTransform createMatrixTransform(uint pIndex) {
            return NAXResourceDictionary_createMatrixTransform(ref this.mHandler, pIndex);
	    }

	    public uint deleteMatrixTransform(uint pIndex) {
            return NAXResourceDictionary_deleteMatrixTransform(ref this.mHandler, pIndex);
	    }

	    /// <summary>
	    /// Path geometries follow the same four-call pattern, returning NOXPathGeometry.
	    /// </summary>
	    public CalbeVik.NOXPathGeometry getPathGeometry(uint pIndex) {
            return NAXResourceDictionary_getPathGeometry(ref this.mHandler, pIndex);
	    }

	    public uint getNumPathGeometry() {
            return NAXResourceDictionary_getNumPathGeometry(ref this.mHandler);
	    }

	    public CalbeVik.NOXPathGeometry createPathGeometry(uint pIndex) {
            return NAXResourceDictionary_createPathGeometry(ref this.mHandler, pIndex);
	    }

	    public uint deletePathGeometry(uint pIndex) {
            return NAXResourceDictionary_deletePathGeometry(ref this.mHandler, pIndex);
	    }

	    public CalbeVik.NOXPath getPath(uint pIndex) {
            return NAXResourceDictionary_getPath(ref this.mHandler, pIndex);
	    }

	    public uint getNumPath() {
            return NAXResourceDictionary_getNumPath(ref this.mHandler);
	    }

	    public CalbeVik.NOXPath createPath(uint pIndex) {
            return NAXResourceDictionary_createPath(ref this.mHandler, pIndex);
	    }

	    public uint deletePath(uint pIndex) {
            return NAXResourceDictionary_deletePath(ref this.mHandler, pIndex);
	    }

	    public CalbeVik.NOXGlyphs getGlyphs(uint pIndex) {
            return NAXResourceDictionary_getGlyphs(ref this.mHandler, pIndex);
	    }

	    public uint getNumGlyphs() {
            return NAXResourceDictionary_getNumGlyphs(ref this.mHandler);
	    }

	    public CalbeVik.NOXGlyphs createGlyphs(uint pIndex) {
            return NAXResourceDictionary_createGlyphs(ref this.mHandler, pIndex);
	    }

	    public uint deleteGlyphs(uint pIndex) {
            return NAXResourceDictionary_deleteGlyphs(ref this.mHandler, pIndex);
	    }

	    /// <summary>
	    /// Canvases complete the ten groups, with the same four calls returning NOXCanvas.
	    /// </summary>
	    public CalbeVik.NOXCanvas getCanvas(uint pIndex) {
            return NAXResourceDictionary_getCanvas(ref this.mHandler, pIndex);
	    }

	    public uint getNumCanvas() {
            return NAXResourceDictionary_getNumCanvas(ref this.mHandler);
	    }

	    public CalbeVik.NOXCanvas createCanvas(uint pIndex) {
            return NAXResourceDictionary_createCanvas(ref this.mHandler, pIndex);
	    }

	    public uint deleteCanvas(uint pIndex) {
            return NAXResourceDictionary_deleteCanvas(ref this.mHandler, pIndex);
	    }

	    /// <summary>
	    /// The string's handler is passed by ref, and the method returns nothing, so the source
	    /// text reaches the caller through the NOString given.
	    /// </summary>
	    public void getSource(NOString pString) {
		    NOVoidHandler lStringHandle = pString.getHandler();
		    NAXResourceDictionary_getSource(ref this.mHandler, ref lStringHandle);
	    }

	    public uint hasSource() {
            return NAXResourceDictionary_hasSource(ref this.mHandler);
	    }

	    public uint removeSource() {
            return NAXResourceDictionary_removeSource(ref this.mHandler);
	    }

	    /// <summary>
	    /// Takes a raw NOVoidHandler rather than a NOString, unlike getSource.
	    /// </summary>
	    public void setSource(NOVoidHandler pObject) {
            NAXResourceDictionary_setSource(ref this.mHandler, pObject);
	    }

	    public void intialize() {
            NAXResourceDictionary_intialize(ref this.mHandler);
	    }

        /// <summary>
        /// Returns the raw NOXHandler for a child by index, untyped; the caller can convert it
        /// through one of the implicit operators.
        /// </summary>
        public NOXHandler getChild(uint pIndex)
        {
            return NAXResourceDictionary_getChild(ref this.mHandler, pIndex);
        }

	    public uint getNumChilds() {
            return NAXResourceDictionary_getNumChilds(ref this.mHandler);
	    }
    }
}
