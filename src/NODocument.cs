/*
 * Exposes a document's pages, document structure, fonts, images, text replacement, link lookup and
 * PDF export. Every method passes mHandler by reference to a matching call, then throws
 * NOException if the call left mHandler.mError nonzero, so a value is returned only when no error
 * was flagged. Methods that yield a part wrap the handler they get back in a new object, such as
 * NOPage or NOPackage, instead of reusing an argument.
 */
using System;
using System.Text;
using NCommon;

namespace CalbeVik
{
    public class NODocument : NOPartWithResources
    {
        public NODocument() : base() 
        {
        }
        public NODocument(NOHandler pHandler) : base(pHandler) 
        {
        }
        ~NODocument()
        {
        }
        
        public UInt32 getNumberOfPages()
        {
            UInt32 lNumOfPages = NODocument_getNumberOfPages(ref mHandler);
            if (mHandler.mError != 0) { throw new NOException(this.mHandler); } 
            return lNumOfPages;
        }

        /// <summary>
        /// pNum is passed through as is; how pages are numbered and what an out-of-range number
        /// does is settled by the called code, which can report it through mError.
        /// </summary>
        public NOPage getPage(UInt32 pNum)
        {
            NOHandler lPageHandler = NODocument_getPage(ref mHandler, pNum);
            if (mHandler.mError != 0) { throw new NOException(this.mHandler); } 
            return new NOPage(lPageHandler);
        }

        /// <summary>
        /// Only this document's handler goes by reference, so the error is read from it rather than
        /// from pPage.
        /// </summary>
        public UInt32 getPageNumberOf(NOPage pPage)
        {
            UInt32 lNum = NODocument_getPageNumberOf(ref mHandler, pPage.mHandler);
            if (mHandler.mError != 0) { throw new NOException(this.mHandler); } 
            return lNum;
        }

        /// <summary>
        /// The result is a new NOPage built from the returned handler, not the pPage object passed
        /// in, so callers should keep using the returned one.
        /// </summary>
        public NOPage insertPage(NOPage pPage, UInt32 pPos)
        {
            NOHandler lPageHandler = NODocument_insertPage(ref this.mHandler, pPage.mHandler, pPos);
            if (mHandler.mError != 0) { throw new NOException(this.mHandler); } 
            return new NOPage(lPageHandler);
        }

        public NOPage createPage()
        {
            NOHandler lPageHandler = NODocument_createPage(ref this.mHandler);
            if (mHandler.mError != 0) { throw new NOException(this.mHandler); } 
            return new NOPage(lPageHandler);
        }

        public NOXDocumentStructure getDocumentStructure() {

            // The assignment relies on a conversion from the native return type to NOXDocumentStructure.
            NOXDocumentStructure lDocumentStructure = NODocument_getDocumentStructure(ref mHandler);
            if (mHandler.mError != 0) { throw new NOException(this.mHandler); }
			
            return lDocumentStructure; 
        }
        /// <summary>
        /// The answer is a UInt32 flag rather than a bool, so callers compare it with 0.
        /// </summary>
        public UInt32 hasDocumentStructure() { 
            
			UInt32 lHasDocumentStructure = NODocument_hasDocumentStructure(ref mHandler);
            if (mHandler.mError != 0) { throw new NOException(this.mHandler); }
			
            return lHasDocumentStructure; 
        }

		/**
		* Search and replace text in the document.
		* pMissingFonts is an output parameter. It contains the families of all the fonts that were not found by the replacement process.
		*/
        public UInt32 searchAndReplaceText(String pSearch, String pReplace, NOFontVector pMissingFonts, UInt32 pDryRun)
        {
            // Both strings go out as UTF-8 bytes; pMissingFonts is filled through its own handler,
            // so it must already exist, and the count is returned unchanged.
            UInt32 lNumOfReplacements = NODocument_searchAndReplaceText(ref mHandler, System.Text.Encoding.UTF8.GetBytes(pSearch), System.Text.Encoding.UTF8.GetBytes(pReplace), pMissingFonts.mHandler, pDryRun);
            if (mHandler.mError != 0) { throw new NOException(this.mHandler); }
            return lNumOfReplacements;
        }

		/**
		* Save the current document as PDF. A progress reporter is needed which you can pass to the function. Because this
		* function takes time you can abort the exporting process at any time.
		*/
        public UInt32 exportToPDF(String pPDFFileName, NOProgressReporter pProgressReporter)
        {
            UInt32 lResult = NODocument_exportToPDF(ref mHandler, System.Text.Encoding.UTF8.GetBytes(pPDFFileName), pProgressReporter.mHandler);
            if (mHandler.mError != 0) { throw new NOException(this.mHandler); }
            return lResult;
        }

        /// <summary>
        /// pBufSize tells the call how much of pBuffer it may use, and pPDFSize is passed by
        /// reference so the call can report the PDF's size; the result code is returned as is.
        /// </summary>
        public UInt32 exportToPDF(Byte[] pBuffer, UInt32 pBufSize, ref UInt32 pPDFSize, NOProgressReporter pProgressReporter)
        {
            UInt32 lResult = NODocument_exportToPDFInMemory(ref mHandler, pBuffer, pBufSize, ref pPDFSize, pProgressReporter.mHandler);
            if (mHandler.mError != 0) { throw new NOException(this.mHandler); }
            return lResult;
        }

        /// <summary>
        /// Builds a new NOPackage around the handler the call returns.
        /// </summary>
        private NOPackage getPackage()
        {
            NOHandler lPackageHandler = NODocument_getPackage(ref mHandler);
            if (mHandler.mError != 0) { throw new NOException(this.mHandler); }
            return new NOPackage(lPackageHandler);
        }
        
        /**
        * Get the index of the document in the package.
        */
        public UInt32 getDocumentNumber()
        {
            UInt32 lNumber = NODocument_getDocumentNumber(ref mHandler);
            if (mHandler.mError != 0) { throw new NOException(this.mHandler); }
            return lNumber;
        }
        /// <summary>
        /// Fills pFonts through its handler and returns the count the call reports; getImages below
        /// does the same for pImages.
        /// </summary>
        public UInt32 getFonts(NOFontVector pFonts)
        {
            UInt32 lNumOfFonts = NODocument_getFonts(ref mHandler, pFonts.mHandler);
            if (mHandler.mError != 0) { throw new NOException(this.mHandler); }
            return lNumOfFonts;
        }

        public UInt32 getImages(NOImageVector pImages)
        {
            UInt32 lNumOfImages = NODocument_getImages(ref mHandler, pImages.mHandler);
            if (mHandler.mError != 0) { throw new NOException(this.mHandler); }
            return lNumOfImages;
        }

        /// <summary>
        /// The page and object IDs come back through the ref parameters, which keep the values the
        /// caller passed in if the call does not write them, so check the returned value first.
        /// </summary>
        public UInt32 resolveLink(String pSearch, ref UInt16 pPageID, ref UInt32 pObjectID)
        {
            UInt32 lFoundObject = NODocument_resolveLink(ref mHandler, System.Text.Encoding.UTF8.GetBytes(pSearch), ref pPageID, ref pObjectID);
            if (mHandler.mError != 0) { throw new NOException(this.mHandler); }
            return lFoundObject;
        }
    }
}
