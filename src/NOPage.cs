/*
 * Wraps a native page behind methods that each make one DravoTia call on the page handle mHandler,
 * which this class inherits from NOPartWithResources. In each public method, mHandler.mError is
 * read after the native call returns. Any non-zero value becomes a NOException built from that
 * same handle, so a failure is reported only once the call is over. Strings such as URIs, file
 * paths and search text go in as UTF-8 byte arrays. Returned handles are wrapped in new managed
 * objects such as NOFont, NOImage, NOSelection or NOBase, while plain uint results pass through
 * unchanged.
 */
using System.Text;


namespace CalbeVik
{
    public class NOPage : NOPartWithResources
    {
        /// <summary>
        /// Calls the base constructor with no handle and makes no native call, so mHandler keeps
        /// whatever value the base constructor gives it.
        /// </summary>
        public NOPage() : base()
        {
        }

        /// <summary>
        /// Adopts an existing handle through the base constructor; no native call is made and
        /// mError is not checked.
        /// </summary>
        public NOPage(DravoTia.NOHandler pHandler) :
            base(pHandler)
        {
        }

        /// <summary>
        /// Creates the page through NOPage_new with the package handle passed by ref, so the native
        /// side may write to the package's handle as well. The implicit base() runs first. mHandler
        /// is then replaced by the returned handle, and its mError is checked so that a failed
        /// creation throws.
        /// </summary>
        public NOPage(ref NOPackage pPackage, ushort pPageID)
        {
            mHandler = DravoTia.NOPage_new(ref pPackage.mHandler, pPageID);
            if (mHandler.mError != 0)
            {
                throw new NOException(this.mHandler);
            }
        }

        ~NOPage()
        {

        }

        /// <summary>
        /// Fills the caller's NOFontVector through its handle, passed by value, and returns the
        /// native uint unchanged; pFonts.mHandler is read before the call, so a null vector throws
        /// NullReferenceException.
        /// </summary>
        public uint getFonts(NOFontVector pFonts)
        {
            uint lRetVal = DravoTia.NOPage_getFonts(ref mHandler, pFonts.mHandler);
            if (mHandler.mError != 0)
            {
                throw new NOException(this.mHandler);
            }
            return lRetVal;
        }

        /// <summary>
        /// The URI is encoded to UTF-8 first, so a null pURI throws ArgumentNullException before
        /// any native call. Each call wraps the returned handle in a new NOFont, so two lookups of
        /// the same URI give two distinct wrapper objects.
        /// </summary>
        public NOFont getFont(string pURI)
        {
            DravoTia.NOHandler lHandle = DravoTia.NOPage_getFont(ref mHandler, Encoding.UTF8.GetBytes(pURI));
            if (mHandler.mError != 0)
            {
                throw new NOException(this.mHandler);
            }
            return new NOFont(lHandle);

        }

        /// <summary>
        /// Works like getFont, returning a new NOImage around the handle the native call gives back
        /// for the URI.
        /// </summary>
        public NOImage getImage(string pURI)
        {
            DravoTia.NOHandler lHandle = DravoTia.NOPage_getImage(ref mHandler,Encoding.UTF8.GetBytes( pURI));
            if (mHandler.mError != 0)
            {
                throw new NOException(this.mHandler);
            }
            return new NOImage(lHandle);
        }

        /// <summary>
        /// Like getFonts: fills the given NOImageVector and returns the native uint unchanged.
        /// </summary>
        public uint getImages(NOImageVector pImages)
        {
            uint lRetVal = DravoTia.NOPage_getImages(ref mHandler, pImages.mHandler);
            if (mHandler.mError != 0)
            {
                throw new NOException(this.mHandler);
            }
            return lRetVal;
        }

        /// <summary>
        /// Builds a new NODocument wrapper on every call around the handle the native call returns
        /// for this page.
        /// </summary>
        public NODocument getDocument()
        {
            DravoTia.NOHandler lHandle = DravoTia.NOPage_getDocument(ref mHandler);
            if (mHandler.mError != 0)
            {
                throw new NOException(this.mHandler);
            }
            return new NODocument(lHandle);
        }

        /// <summary>
        /// The source font's handle goes in by value, and only this page's mError is checked, so
        /// errors are read from the page, not from pFont. The result is a new NOFont around the
        /// handle that comes back, not pFont itself.
        /// </summary>
        public NOFont addFont(NOFont pFont)
        {
            DravoTia.NOHandler lHandle = DravoTia.NOPage_addFont(ref mHandler, pFont.mHandler);
            if (mHandler.mError != 0)
            {
                throw new NOException(this.mHandler);
            }
            return new NOFont(lHandle);
        }

        /// <summary>
        /// Overload that takes a file path instead of an existing NOFont; the path is sent as UTF-8
        /// bytes, so a null path throws before the native call.
        /// </summary>
        public NOFont addFont(string pFontFile)
        {
            DravoTia.NOHandler lHandle = DravoTia.NOPage_addFontFile(ref mHandler, Encoding.UTF8.GetBytes( pFontFile));
            if (mHandler.mError != 0)
            {
                throw new NOException(this.mHandler);
            }
            return new NOFont(lHandle);
        }

        /// <summary>
        /// Same pattern as addFont(NOFont): pImage's handle goes in by value and a new NOImage
        /// wraps the handle that comes back.
        /// </summary>
        public NOImage addImage(NOImage pImage)
        {
            DravoTia.NOHandler lHandle = DravoTia.NOPage_addImage(ref mHandler, pImage.mHandler);
            if (mHandler.mError != 0)
            {
                throw new NOException(this.mHandler);
            }
            return new NOImage(lHandle);
        }

        public NOImage addImage(string pImageFile)
        {
            DravoTia.NOHandler lHandle = DravoTia.NOPage_addImageFile(ref mHandler, Encoding.UTF8.GetBytes( pImageFile));
            if (mHandler.mError != 0)
            {
                throw new NOException(this.mHandler);
            }
            return new NOImage(lHandle);
        }

        /// <summary>
        /// Wraps this page's own handle in a NOPackage with no native call and no mError check, so
        /// the package object holds the page handle rather than one obtained from the native side.
        /// </summary>
        private NOPackage getPackage()
        {
            return new NOPackage(mHandler);
        }

        /// <summary>
        /// Both handles are passed by ref, so the native side may write to either, but only this
        /// page's mError is inspected afterwards.
        /// </summary>
        public void copyResourcesFrom(NOPage pPage)
        {
            DravoTia.NOPage_copyResourcesFrom(ref mHandler, ref pPage.mHandler);
            if (mHandler.mError != 0)
            {
                throw new NOException(this.mHandler);
            }

        }

        /// <summary>
        /// The native call has no result, so an exception is the only sign that it failed.
        /// </summary>
        public void normalizeContentStream()
        {
            DravoTia.NOPage_normalizeContentStream(ref mHandler);
            if (mHandler.mError != 0)
            {
                throw new NOException(this.mHandler);
            }
        }

        /// <summary>
        /// Width and height come back through the ref arguments, which C# requires the caller to
        /// initialise; there is no return value.
        /// </summary>
        public void getPageSize(ref double pWidth, ref double pHeight)
        {
            DravoTia.NOPage_getPageSize(ref mHandler, ref pWidth, ref pHeight);
            if (mHandler.mError != 0)
            {
                throw new NOException(this.mHandler);
            }
        }

        public uint getPageNumber()
        {
            uint lPageNumber = DravoTia.NOPage_getPageNumber(ref mHandler);
            if (mHandler.mError != 0)
            {
                throw new NOException(this.mHandler);
            }
            return lPageNumber;
        }
        /// <summary>
        /// Returns the native result typed as NOXFixedPage; this method and createFixedPage differ
        /// only in which native entry point they call.
        /// </summary>
        public NOXFixedPage getFixedPage()
        {
            NOXFixedPage lRetVal = DravoTia.NOPage_getFixedPage(ref mHandler);
            if (mHandler.mError != 0)
            {
                throw new NOException(this.mHandler);
            }
            return lRetVal;
        }

        public NOXFixedPage createFixedPage()
        {
            NOXFixedPage lRetVal = DravoTia.NOPage_createFixedPage(ref mHandler);
            if (mHandler.mError != 0)
            {
                throw new NOException(this.mHandler);
            }
            return lRetVal;
        }

        /// <summary>
        /// The caller allocates pImageBuffer, and its length is not compared with pWidth and
        /// pHeight before it is handed to native code. The native uint is returned unchanged, and
        /// the array holds whatever the native side wrote.
        /// </summary>
        public uint renderToImage(byte[] pImageBuffer, uint pWidth, uint pHeight, uint pAntiAliasing ,uint pOutlineMode)
        {
            uint lStride = DravoTia.NOPage_renderToImage(ref mHandler, pImageBuffer, pWidth, pHeight, pAntiAliasing, pOutlineMode);
            if (mHandler.mError != 0)
            {
                throw new NOException(this.mHandler);
            }
            return lStride;
        }

        /// <summary>
        /// Same as renderToImage, except that pXPSRect is also passed by value to the native call.
        /// </summary>
        public uint renderToImagePartial(byte[] pImageBuffer, uint pWidth, uint pHeight, DravoTia.doubleRectC pXPSRect,uint pAntiAliasing, uint pOutlineMode)
        {
            uint lStride = DravoTia.NOPage_renderToImagePartial(ref mHandler, pImageBuffer, pWidth, pHeight, pXPSRect, pAntiAliasing, pOutlineMode);
            if (mHandler.mError != 0)
            {
                throw new NOException(this.mHandler);
            }
            return lStride;
        }

        /// <summary>
        /// The path is sent as UTF-8 bytes; width, height, resolution and anti-aliasing values are
        /// forwarded with no range check here.
        /// </summary>
        public uint renderToTiff(string pFile, uint pWidth, uint pHeight, uint pResolutionInPixelsPerInch, uint pAntiAliasing)
        {
            uint lRetVal = DravoTia.NOPage_renderToTiff(ref mHandler, Encoding.UTF8.GetBytes( pFile), pWidth, pHeight, pResolutionInPixelsPerInch, pAntiAliasing);
            if (mHandler.mError != 0)
            {
                throw new NOException(this.mHandler);
            }
            return lRetVal;
        }


        /// <summary>
        /// Same shape as renderToTiff with only a path; the native uint is returned unchanged.
        /// </summary>
        public uint exportToSVG(string pFile)
        {
            uint lRetVal = DravoTia.NOPage_exportToSVG(ref mHandler, Encoding.UTF8.GetBytes( pFile));
            if (mHandler.mError != 0)
            {
                throw new NOException(this.mHandler);
            }
            return lRetVal;
        }

        /// <summary>
        /// checkpoint, undo and redo are separate native calls on the same handle; this class keeps
        /// no state of its own between them, so any ordering among them is held on the native side.
        /// </summary>
        public void checkpoint()
        {
            DravoTia.NOPage_checkpoint(ref mHandler);
            if (mHandler.mError != 0)
            {
                throw new NOException(this.mHandler);
            }
        }

        public uint undo()
        {
            uint lRetVal = DravoTia.NOPage_undo(ref mHandler);
            if (mHandler.mError != 0)
            {
                throw new NOException(this.mHandler);
            }
            return lRetVal;
        }

        public uint redo()
        {
            uint lRetVal = DravoTia.NOPage_redo(ref mHandler);
            if (mHandler.mError != 0)
            {
                throw new NOException(this.mHandler);
            }
            return lRetVal;
        }

        /// <summary>
        /// The four uints are forwarded unchanged and the native uint result is returned; nothing
        /// here checks that the area lies within the page.
        /// </summary>
        public uint findObjectAt(uint pX, uint pY, uint pWidth, uint pHeight)
        {
            uint lFound = DravoTia.NOPage_findObjectAt(ref mHandler, pX, pY, pWidth, pHeight);
            if (mHandler.mError != 0)
            {
                throw new NOException(this.mHandler);
            }
            return lFound;
        }

        /// <summary>
        /// A fresh NOXHandler is passed by ref for the native call to fill and is then wrapped in a
        /// NOBase. On error the exception is thrown before the wrapper is built.
        /// </summary>
        public NOBase getObject(uint pID)
        {
            DravoTia.NOXHandler lHandle = new DravoTia.NOXHandler();
            DravoTia.NOPage_getObject(ref mHandler, pID, ref lHandle);
            if (mHandler.mError != 0)
            {
                throw new NOException(this.mHandler);
            }
            return new NOBase(lHandle);
        }

        /// <summary>
        /// Private helper that returns the native result typed as NOXStoryFragments after the usual
        /// mError check.
        /// </summary>
        private NOXStoryFragments getStoryFragments()
        {
            NOXStoryFragments lRetVal = DravoTia.NOPage_getStoryFragments(ref mHandler);
            if (mHandler.mError != 0)
            {
                throw new NOException(this.mHandler);
            }
            return lRetVal;
        }

        /// <summary>
        /// pOccurrence is forwarded unchanged alongside the UTF-8 text, and the native uint is
        /// returned as is.
        /// </summary>
        public uint findAndSelectText(string pText, uint pOccurrence)
        {
            uint lRetVal = DravoTia.NOPage_findAndSelectText(ref mHandler, Encoding.UTF8.GetBytes(pText), pOccurrence);
            if (mHandler.mError != 0)
            {
                throw new NOException(this.mHandler);
            }
            return lRetVal;
        }

        /// <summary>
        /// Variant with no occurrence number; a null pText throws ArgumentNullException during
        /// encoding.
        /// </summary>
        public uint findAndSelectTextAll(string pText)
        {


            uint lRetVal = DravoTia.NOPage_findAndSelectTextAll(ref mHandler, Encoding.UTF8.GetBytes(pText));
            if (mHandler.mError != 0)
            {
                throw new NOException(this.mHandler);
            }
            return lRetVal;
        }

        public uint hasTextSelection()
        {
            uint lRetVal = DravoTia.NOPage_hasTextSelection(ref mHandler);
            if (mHandler.mError != 0)
            {
                throw new NOException(this.mHandler);
            }
            return lRetVal;
        }

        public void clearTextSelection()
        {
            DravoTia.NOPage_clearTextSelection(ref mHandler);
            if (mHandler.mError != 0)
            {
                throw new NOException(this.mHandler);
            }
        }

        public uint getIDForTextSelection()
        {
            uint lRetVal = DravoTia.NOPage_getIDForTextSelection(ref mHandler);
            if (mHandler.mError != 0)
            {
                throw new NOException(this.mHandler);
            }
            return lRetVal;
        }

        /// <summary>
        /// Both the search and the replacement strings are encoded before the call, so either one
        /// being null throws ArgumentNullException and nothing is sent.
        /// </summary>
        public void replaceText(uint pTextObjectID, string pSearch, string pReplace)
        {
            DravoTia.NOPage_replaceText(ref mHandler, pTextObjectID, Encoding.UTF8.GetBytes( pSearch), Encoding.UTF8.GetBytes(pReplace));
            if (mHandler.mError != 0)
            {
                throw new NOException(this.mHandler);
            }
            return;
        }

        /// <summary>
        /// The native call returns a NOVoidHandler, which is wrapped in a new NOTextSelection.
        /// </summary>
        public NOTextSelection getTextSelection()
        {
            DravoTia.NOVoidHandler lHandle = DravoTia.NOPage_getTextSelection(ref mHandler);
            if (mHandler.mError != 0)
            {
                throw new NOException(this.mHandler);
            }
            return new NOTextSelection(lHandle);
        }

        public void selectTextMarquee(ref DravoTia.doubleRectC pTextRectangle)
        {
            DravoTia.NOPage_selectTextMarquee(ref mHandler, pTextRectangle);
            if (mHandler.mError != 0)
            {
                throw new NOException(this.mHandler);
            }
        }

        public DravoTia.doubleRectC getBoundingBox(uint pId)
        {
            DravoTia.doubleRectC lRect = DravoTia.NOPage_getBoundingBox(ref mHandler, pId);
            if (mHandler.mError != 0)
            {
                throw new NOException(this.mHandler);
            }
            return lRect;
        }

        /// <summary>
        /// pDeltaX and pDeltaY are forwarded unchanged with the id; no bounds are checked here.
        /// </summary>
        public void moveObject(uint pId, double pDeltaX, double pDeltaY)
        {
            DravoTia.NOPage_moveObject(ref mHandler, pId, pDeltaX, pDeltaY);
            if (mHandler.mError != 0)
            {
                throw new NOException(this.mHandler);
            }
        }

        public void removeObject(uint pId)
        {
            DravoTia.NOPage_removeObject(ref mHandler, pId);
            if (mHandler.mError != 0)
            {
                throw new NOException(this.mHandler);
            }
        }

        /// <summary>
        /// This method and isRectangularObject return the native uint as is rather than a bool.
        /// </summary>
        public uint isTransparentObject(uint pId)
        {
            uint lRetVal = DravoTia.NOPage_isTransparentObject(ref mHandler, pId);
            if (mHandler.mError != 0)
            {
                throw new NOException(this.mHandler);
            }
            return lRetVal;
        }

        public uint isRectangularObject(uint pId)
        {
            uint lRetVal = DravoTia.NOPage_isRectangularObject(ref mHandler, pId);
            if (mHandler.mError != 0)
            {
                throw new NOException(this.mHandler);
            }
            return lRetVal;
        }

        /// <summary>
        /// This method and getObjectsInParagraph each wrap a native NOSelectionHandler in a new
        /// NOSelection.
        /// </summary>
        public NOSelection getCopyOfSelection()
        {
            DravoTia.NOSelectionHandler lHandle = DravoTia.NOPage_getCopyOfSelection(ref mHandler);
            if (mHandler.mError != 0)
            {
                throw new NOException(this.mHandler);
            }
            return new NOSelection(lHandle);
        }

        public NOSelection getObjectsInParagraph(uint pObjectID)
        {
            DravoTia.NOSelectionHandler lHandle = DravoTia.NOPage_getObjectsInParagraph(ref mHandler, pObjectID);
            if (mHandler.mError != 0)
            {
                throw new NOException(this.mHandler);
            }
            return new NOSelection(lHandle);
        }

        /// <summary>
        /// Forwards to the native NOPage_selectObject, with pIsSelected passed as a uint rather
        /// than a bool.
        /// </summary>
        public void setSelection(uint pId, uint pIsSelected)
        {
            DravoTia.NOPage_selectObject(ref mHandler, pId, pIsSelected);
            if (mHandler.mError != 0)
            {
                throw new NOException(this.mHandler);
            }
        }

        public void swapSelection(uint pId)
        {
            DravoTia.NOPage_swapSelection(ref mHandler, pId);
            if (mHandler.mError != 0)
            {
                throw new NOException(this.mHandler);
            }
        }

        public void clearSelection()
        {
            DravoTia.NOPage_clearSelection(ref mHandler);
            if (mHandler.mError != 0)
            {
                throw new NOException(this.mHandler);
            }
        }

        /// <summary>
        /// This overload takes a double rectangle and calls the native XPS marquee function,
        /// passing both pSwap and pIntersect.
        /// </summary>
        public void selectMarquee(DravoTia.doubleRectC pRect, uint pSwap, uint pIntersect)
        {
            DravoTia.NOPage_selectXPSMarquee(ref mHandler, pRect, pSwap, pIntersect);
            if (mHandler.mError != 0)
            {
                throw new NOException(this.mHandler);
            }
        }

        /// <summary>
        /// The uint overload calls a different native function with pWidth, pHeight and pSwap. Its
        /// final argument is always 0, and this overload does not expose it.
        /// </summary>
        public void selectMarquee(ref DravoTia.UInt32RectC pRect, uint pWidth, uint pHeight, uint pSwap)
        {
            DravoTia.NOPage_selectMarquee(ref mHandler, pRect, pWidth, pHeight, pSwap, 0);
            if (mHandler.mError != 0)
            {
                throw new NOException(this.mHandler);
            }
        }

        public void selectAll()
        {
            DravoTia.NOPage_selectAll(ref mHandler);
            if (mHandler.mError != 0)
            {
                throw new NOException(this.mHandler);
            }
        }

        /// <summary>
        /// Both names are encoded to UTF-8 before the call, and a new NOFont wraps the returned
        /// handle.
        /// </summary>
        public NOFont addFontWithFamilyAndStyle(string pFontFamilyName, string pFontStyleName)
        {
            DravoTia.NOHandler lHandle = DravoTia.NOPage_addFontWithFamilyAndStyle(ref mHandler, Encoding.UTF8.GetBytes( pFontFamilyName), Encoding.UTF8.GetBytes( pFontStyleName));
            if (mHandler.mError != 0)
            {
                throw new NOException(this.mHandler);
            }
            return new NOFont(lHandle);
        }

        /// <summary>
        /// The four corner points and the size come back through ref arguments.
        /// </summary>
        public void getTextProperties(uint pTextObjectID, ref double pX1, ref double pY1, ref double pX2, ref double pY2, ref double pX3, ref double pY3, ref double pX4, ref double pY4, ref double pSize)
        {
            DravoTia.NOPage_getTextProperties(ref mHandler, pTextObjectID, ref pX1, ref pY1, ref pX2, ref pY2, ref pX3, ref pY3, ref pX4, ref pY4, ref pSize);
            if (mHandler.mError != 0)
            {
                throw new NOException(this.mHandler);
            }
        }

        /// <summary>
        /// The other page's handle goes in by value, the result is returned typed as NOXCanvas, and
        /// only this page's mError is checked.
        /// </summary>
        public NOXCanvas copyPageOnTop(NOPage pPage)
        {
            NOXCanvas lRetVal = DravoTia.NOPage_copyPageOnTop(ref mHandler, pPage.mHandler);
            if (mHandler.mError != 0)
            {
                throw new NOException(this.mHandler);
            }
            return lRetVal;
        }


        /// <summary>
        /// Returns the native uint unchanged after the usual error check.
        /// </summary>
        public uint flattenTransparency()
        {
            uint lRetVal = DravoTia.NOPage_flattenTransparency(ref mHandler);
            if (mHandler.mError != 0)
            {
                throw new NOException(this.mHandler);
            }
            return lRetVal;
        }
    }
}
