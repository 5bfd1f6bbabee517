using System;
using System.Text;

namespace CalbeVik
{
	/// <summary>
	/// Font part of a package; each accessor checks the handler's error code after the native call
	/// and throws NOException when it is nonzero.
	/// </summary>
	public class NOFont : NOPartBased
	{
		public NOFont(DravoTia.NOHandler pHandler) : base(pHandler)
		{;}

		/// <summary>
		/// Creates the font from the package handle and a numeric ID.
		/// </summary>
		public NOFont(ref NOPackage pPackage, UInt16 pID)
		{
			mHandler = DravoTia.NOFont_new(ref pPackage.mHandler, pID);
		}

		/// <summary>
		/// Empty finalizer; this class releases nothing itself.
		/// </summary>
		~NOFont()
		{;}
	
		/// Get the file name of the font
		/// <summary>
		/// Gets the file name of a NOFont
		/// </summary>
		/// <returns>
		/// A <see cref="System.String"/>
		/// The font file name as string
		/// </returns>
		public String getFileName()
		{
			// A fresh NOString receives the result; its UTF-8 content is read only after the error
			// check.
			NOString lString = new NOString();
			DravoTia.NOFont_getFileName(ref mHandler, ref lString.mHandler);
			if(mHandler.mError != 0)
			{
				throw new NOException(mHandler);
			}
			return lString.getUTF8String();
		}

		/// Get the font family name
		public String getFontFamilyName()
		{
			NOString lString = new NOString();
			DravoTia.NOFont_getFontFamilyName(ref mHandler, ref lString.mHandler);
			if(mHandler.mError != 0)
			{
				throw new NOException(mHandler);
			}
			return lString.getUTF8String();
		}

		/// Get the font style
		public String getFontStyleName()
		{
			NOString lString = new NOString();
			DravoTia.NOFont_getFontStyleName(ref mHandler, ref lString.mHandler);
			if(mHandler.mError != 0)
			{
				throw new NOException(mHandler);
			}
			return lString.getUTF8String();
		}

		/// Check, if the font has glyphs for the given text string
		public UInt32 hasGlyphsFor(String pTextString)
		{
			// Text is passed as UTF-8 bytes with no terminating zero appended here.
			UInt32 lRet = DravoTia.NOFont_hasGlyphsFor(ref mHandler, System.Text.Encoding.UTF8.GetBytes(pTextString));
			if(mHandler.mError != 0)
			{
				throw new NOException(mHandler);
			}
			return lRet;
		}

		
		/// Check, if the font is restricted
		public UInt32 isRestricted()
		{
			UInt32 lRet = DravoTia.NOFont_isRestricted(ref mHandler);
			if(mHandler.mError != 0)
			{
				throw new NOException(mHandler);
			}
			return lRet;
		}

		/// Write the font to a file
		public void writeToFile(String destinationPath)
		{
			// The path is sent as UTF-8 bytes, so non-ASCII paths depend on the native side
			// decoding UTF-8.
			DravoTia.NOFont_writeToFile(ref mHandler, System.Text.Encoding.UTF8.GetBytes(destinationPath));
			if(mHandler.mError != 0)
			{
				throw new NOException(mHandler);
			}
		}

	
		/// Replace the font with the font that is stored in the given file
		public UInt32 replaceWithFile (String pFilename)
		{
			UInt32 lRet = DravoTia.NOFont_replaceWithFile(ref mHandler, System.Text.Encoding.UTF8.GetBytes(pFilename));
			if(mHandler.mError != 0)
			{
				throw new NOException(mHandler);
			}
			return lRet;
		}

	};

}
