/*
 * Wraps a whole package. Static factories create one, read it from a file or a buffer, or build it
 * from an image; instance methods save it, query its documents, pages, thumbnail and core
 * properties, and export it as PDF. The factories check the error field of the handler the native
 * call returns and throw NOException before wrapping it. The instance methods pass this package's
 * handler by reference and check its error afterwards. File names travel as UTF-8 byte arrays.
 */
using System.Runtime.CompilerServices;
using System.Text;

namespace CalbeVik
{
	public class NOPackage : NOPartWithResources
	{
		public NOPackage(NOHandler pHandler) : base(pHandler)
		{
		}

		/// <summary>
		/// The finalizer releases nothing; native cleanup goes through destroyPackage.
		/// </summary>
		~NOPackage()
		{
		}

		/// <summary>
		/// pCreateEmptyDoc is a uint flag passed straight through; a nonzero error in the returned
		/// handler throws before any NOPackage is built, so callers never receive a wrapper around
		/// a failed handle.
		/// </summary>
		public static NOPackage createPackage(uint pCreateEmptyDoc, string pName) {
				NOHandler result = NOPackage_create(pCreateEmptyDoc, System.Text.Encoding.UTF8.GetBytes(pName));
				if (result.mError != 0U) {
						throw new NOException(result);
				}
				return new NOPackage(result);
		}

		public static NOPackage createFromImage(string pFilename) {
				NOHandler result = NOPackage_createFromImage(System.Text.Encoding.UTF8.GetBytes(pFilename));
				if (result.mError != 0U) {
						throw new NOException(result);
				}
				return new NOPackage(result);
		}

		/// <summary>
		/// No error check follows, so nothing is thrown here; the caller's NOPackage object and its
		/// handler field stay in place after the native call.
		/// </summary>
		public static void destroyPackage(ref NOPackage pXPSPackage) {
				NOPackage_destroyPackage(ref pXPSPackage.mHandler);
		}

		public static NOPackage readPackageFromFile(string pFilename) {
				NOHandler result = NOPackage_readPackageFromFile(System.Text.Encoding.UTF8.GetBytes(pFilename));
				if (result.mError != 0U) {
						throw new NOException(result);
				}
				return new NOPackage(result);
		}

		/// <summary>
		/// pFilename is passed along with the buffer, and pSize goes with pBuffer to the native
		/// call.
		/// </summary>
		public static NOPackage readPackageFromBuffer(string pFilename, byte[] pBuffer, uint pSize) {
				NOHandler result = NOPackage_readPackageFromBuffer(System.Text.Encoding.UTF8.GetBytes(pFilename), pBuffer, pSize);
				if (result.mError != 0U) {
						throw new NOException(result);
				}
				return new NOPackage(result);
		}

		public void writePackageToFile(string pFilename) {
				NOPackage_writePackageToFile(ref this.mHandler, System.Text.Encoding.UTF8.GetBytes(pFilename));
				if (this.mHandler.mError != 0U) {
						throw new NOException(this.mHandler);
				}
		}

		/// <summary>
		/// pBufSize is passed with the buffer and pFileSize by reference so the native call can
		/// write it; the uint result is returned after the error check.
		/// </summary>
		public uint writePackageToBuffer(byte[] pBuffer, uint pBufSize, ref uint pFileSize) {
				uint result = NOPackage_writePackageToBuffer(ref this.mHandler, pBuffer, pBufSize, ref pFileSize);
				if (this.mHandler.mError != 0U) {
						throw new NOException(this.mHandler);
				}
				return result;
		}

		/// <summary>
		/// Unlike the overload above, it takes no name and calls NOPackage_save.
		/// </summary>
		public void writePackageToFile() {
				NOPackage_save(ref this.mHandler);
				if (this.mHandler.mError != 0U) {
						throw new NOException(this.mHandler);
				}
		}

		public uint hasOutputFilename() {
				uint result = NOPackage_hasFilename(ref this.mHandler);
				if (this.mHandler.mError != 0U) {
						throw new NOException(this.mHandler);
				}
				return result;
		}

		public string getOutputFilename() {
				NOString lString = new NOString();
				NOPackage_getFilename(ref this.mHandler, ref lString.mHandler);
				if (this.mHandler.mError != 0U) {
						throw new NOException(this.mHandler);
				}
				return lString.getUTF8String();
		}

		public void setOutputFilename(string pFilename) {
				NOPackage_setFilename(ref this.mHandler, System.Text.Encoding.UTF8.GetBytes(pFilename));
				if (this.mHandler.mError != 0U) {
						throw new NOException(this.mHandler);
				}
		}

		public uint getDirty() {
				uint result = NOPackage_getDirty(ref this.mHandler);
				if (this.mHandler.mError != 0U) {
						throw new NOException(this.mHandler);
				}
				return result;
		}

		public void setDirty(uint pDirty) {
				NOPackage_setDirty(ref this.mHandler, pDirty);
				if (this.mHandler.mError != 0U) {
						throw new NOException(this.mHandler);
				}
		}

		public uint hasCoreProperties() {
				uint result = NOPackage_hasCoreProperties(ref this.mHandler);
				if (this.mHandler.mError != 0U) {
						throw new NOException(this.mHandler);
				}
				return result;
		}

		public NOCoreProperties getCoreProperties() {
				// Only this package's mError is checked; the returned handler goes into
				// NOCoreProperties as it is, and the same holds for getDocument and getThumbnail.
				NOHandler result = NOPackage_getCoreProperties(ref this.mHandler);
				if (this.mHandler.mError != 0U) {
						throw new NOException(this.mHandler);
				}
				return new NOCoreProperties(result);
		}

		public uint getNumberOfDocuments() {
				uint result = NOPackage_getNumberOfDocuments(ref this.mHandler);
				if (this.mHandler.mError != 0U) {
						throw new NOException(this.mHandler);
				}
				return result;
		}

		/// <summary>
		/// pNum is not checked against getNumberOfDocuments here; it goes straight to the native
		/// call.
		/// </summary>
		public NODocument getDocument(uint pNum) {
				NOHandler result = NOPackage_getDocument(ref this.mHandler, pNum);
				if (this.mHandler.mError != 0U) {
						throw new NOException(this.mHandler);
				}
				return new NODocument(result);
		}

		/// <summary>
		/// Both handlers are passed by value, so the native call cannot change the managed fields
		/// of pDoc or pReporter; a default-constructed NOProgressReporter carries an all-default
		/// handler.
		/// </summary>
		public void addDocument(NODocument pDoc, NOProgressReporter pReporter) {
				NOPackage_addDocument(ref this.mHandler, pDoc.mHandler, pReporter.mHandler);
				if (this.mHandler.mError != 0U) {
						throw new NOException(this.mHandler);
				}
		}

		public uint getDocumentNumberOf(NODocument pDoc) {
				uint result = NOPackage_getDocumentNumberOf(ref this.mHandler, pDoc.mHandler);
				if (this.mHandler.mError != 0U) {
						throw new NOException(this.mHandler);
				}
				return result;
		}

		public uint hasThumbnail() {
				uint result = NOPackage_hasThumbnail(ref this.mHandler);
				if (this.mHandler.mError != 0U) {
						throw new NOException(this.mHandler);
				}
				return result;
		}

		public NOThumbnail getThumbnail() {
				NOHandler result = NOPackage_getThumbnail(ref this.mHandler);
				if (this.mHandler.mError != 0U) {
						throw new NOException(this.mHandler);
				}
				return new NOThumbnail(result);
		}

		public uint getNumberOfPages() {
				uint result = NOPackage_getNumberOfPages(ref this.mHandler);
				if (this.mHandler.mError != 0U) {
						throw new NOException(this.mHandler);
				}
				return result;
		}

		/// <summary>
		/// This and the next two methods pass the caller's vector handler by value and return the
		/// native uint after the error check; the vector object itself is never replaced.
		/// </summary>
		public uint getFonts(NOFontVector pFonts) {
				uint result = NOPackage_getFonts(ref this.mHandler, pFonts.mHandler);
				if (this.mHandler.mError != 0U) {
						throw new NOException(this.mHandler);
				}
				return result;
		}

		public uint getImages(NOImageVector pImages) {
				uint result = NOPackage_getImages(ref this.mHandler, pImages.mHandler);
				if (this.mHandler.mError != 0U) {
						throw new NOException(this.mHandler);
				}
				return result;
		}

		public uint getParts(NOVector pParts) {
				uint result = NOPackage_getParts(ref this.mHandler, pParts.mHandler);
				if (this.mHandler.mError != 0U) {
						throw new NOException(this.mHandler);
				}
				return result;
		}

		/// <summary>
		/// The reporter's handler goes by value; the returned uint is passed through once mError is
		/// zero.
		/// </summary>
		public uint exportToPDF(string pPDFFileName, NOProgressReporter pProgressReporter) {
				uint result = NOPackage_exportToPDF(ref this.mHandler, System.Text.Encoding.UTF8.GetBytes(pPDFFileName), pProgressReporter.mHandler);
				if (this.mHandler.mError != 0U) {
						throw new NOException(this.mHandler);
				}
				return result;
		}

		/// <summary>
		/// Works as exportToPDF does, with the options handler passed by value as one more
		/// argument.
		/// </summary>
		public uint exportToPDFWithOptions(string pPDFFileName, NOProgressReporter pProgressReporter, NOOptions pOptions)
		{
			uint result = NOPackage_exportToPDFWithOptions(ref this.mHandler, System.Text.Encoding.UTF8.GetBytes(pPDFFileName), pProgressReporter.mHandler, pOptions.mHandler);
			if (this.mHandler.mError != 0U)
			{
				throw new NOException(this.mHandler);
			}
			return result;
		}
	}
}
