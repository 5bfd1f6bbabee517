/*
 * Tests the font and image API of XPS packages that TestXps builds in memory. Fonts and images are
 * listed at package, document and page level, their properties read, their bytes written out and
 * compared with the source data, and new ones added from files or from other packages. The fonts
 * are the system DejaVu files: one is stored plain and one as an XOR-scrambled .odttf part named
 * by mGuid, so these tests need those files installed. Round trips either reopen the package from
 * its saved bytes or write it to a temporary file and read that back.
 */
using System;
using System.IO;
using System.Text;
using System.Xml.Linq;
using Xunit;

namespace CalbeVik.Tests
{
	public class FontImageTests
	{
		/// <summary>
		/// Absolute paths are read with File.ReadAllBytes, so every font test fails where these
		/// TrueType files are not at exactly these locations.
		/// </summary>
		private const string mSans = "/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf";
		private const string mBold = "/usr/share/fonts/truetype/dejavu/DejaVuSans-Bold.ttf";
		/// <summary>
		/// The same string is both the base name of the .odttf part and, once its dashes are
		/// removed, the 32 hex digits of the 16-byte key.
		/// </summary>
		private const string mGuid = "B0CBBC3C-A2B1-4A5E-8D2F-0123456789AB";
		// A 6 × 4 grey JPEG, JFIF 48 dpi.
		private static readonly byte[] mJpeg = Convert.FromBase64String("/9j/4AAQSkZJRgABAQEAMAAwAAD/2wBDAFA3PEY8MlBGQUZaVVBfeMiCeG5uePWvuZHI////////////////////////////////////////////////////wAALCAAEAAYBAREA/8QAFAABAAAAAAAAAAAAAAAAAAAAAv/EABYQAAMAAAAAAAAAAAAAAAAAAAAEMv/aAAgBAQAAPwBpQf/Z");

		/// XPS font obfuscation: the first 32 bytes XOR the GUID's hex bytes, last byte first.
		private static byte[] obfuscate(byte[] pFont)
		{
			// The clone leaves the caller's array exactly as read from disk, and the key is the
			// GUID's 16 bytes in the order they are written.
			byte[] lKey = Convert.FromHexString(mGuid.Replace("-", "")), lOut = (byte[])pFont.Clone();
			for (int i = 0; i < 32; i++)
			{
				// Only bytes 0 to 31 change, each XORed with the key read backwards and wrapped: i
				// = 0 and i = 16 both use lKey[15], and i = 15 and i = 31 use lKey[0]. Running the
				// same XOR again restores the font, and the first test expects the library to do
				// that when it writes the Bold font back out.
				lOut[i] ^= lKey[15 - i % 16];
			}
			return lOut;
		}

		/// A copy of the font with the OS/2 fsType "restricted licence embedding" bit.
		private static byte[] restricted(byte[] pFont)
		{
			byte[] lOut = (byte[])pFont.Clone();
			// A TrueType file starts with a 12-byte offset table, followed by 16-byte table
			// records that each begin with a four-letter tag.
			int lRecord = 12;
			// Records are scanned in order, 16 bytes at a time, until the OS/2 tag is found.
			while (Encoding.ASCII.GetString(lOut, lRecord, 4) != "OS/2")
			{
				lRecord += 16;
			}
			// Record bytes 8 to 11 hold the big-endian offset of the OS/2 table. fsType is the
			// 16-bit field at offset 8 in that table, so +9 is its low byte. Writing 2 there sets
			// bit 1, the restricted-licence flag, and clears the other low bits.
			lOut[(lOut[lRecord + 8] << 24 | lOut[lRecord + 9] << 16 | lOut[lRecord + 10] << 8 | lOut[lRecord + 11]) + 9] = 2;
			return lOut;
		}

		private static string glyphs(string pFont)
		{
			// Only FontUri varies, so each page built from one call references exactly one font
			// part.
			return "<Glyphs FontUri=\"" + pFont + "\" FontRenderingEmSize=\"12\" OriginX=\"10\" OriginY=\"20\" UnicodeString=\"Hi\" Fill=\"#FF000000\"/>";
		}

		private static string imagePath(string pImage)
		{
			// A triangle filled by an ImageBrush whose absolute 1×1 Viewbox is mapped onto a 9×9
			// Viewport. Only ImageSource varies, so each call adds one image reference.
			return "<Path Data=\"M 0,0 L 9,0 9,9 Z\"><Path.Fill><ImageBrush ImageSource=\"" + pImage + "\" Viewbox=\"0,0,1,1\" ViewboxUnits=\"Absolute\" Viewport=\"0,0,9,9\" ViewportUnits=\"Absolute\"/></Path.Fill></Path>";
		}

		/// Page 1 uses the plain DejaVu Sans, page 2 the obfuscated DejaVu Sans Bold.
		private static NOPackage fontPackage()
		{
			// Part names in the markup begin with a slash and the stored entry names do not. The
			// second entry is the Bold file passed through the XOR helper.
			return TestXps.open(new[] { TestXps.page(glyphs("/Resources/DejaVuSans.ttf")), TestXps.page(glyphs("/Resources/" + mGuid + ".odttf")) },
				new[] { ("Resources/DejaVuSans.ttf", File.ReadAllBytes(mSans)), ("Resources/" + mGuid + ".odttf", obfuscate(File.ReadAllBytes(mBold))) });
		}

		private static NOPage firstPage(NOPackage pPackage)
		{
			return pPackage.getDocument(0).getPage(0);
		}

		private static uint fontCount(NOPage pPage, NOPackage pPackage)
		{
			// Only the return value is used as the count. The vector is thrown away.
			return pPage.getFonts(new NOFontVector(pPackage));
		}

		private static NOPackage reopen(NOPackage pPackage)
		{
			// The package is serialised to a buffer and read back under an arbitrary name, which
			// tests persistence without a temporary file.
			byte[] lBuffer = TestXps.bytes(pPackage);
			return NOPackage.readPackageFromBuffer("re.xps", lBuffer, (uint)lBuffer.Length);
		}

		[Fact]
		public void fontsAreListedPerLevelWithTheirProperties()
		{
			NOPackage lPackage = fontPackage();
			NOFontVector lFonts = new NOFontVector(lPackage);
			// The package and the document each see both font parts, but page 1 references only
			// the plain one.
			Assert.Equal(2u, lPackage.getFonts(lFonts));
			Assert.Equal(2u, lPackage.getDocument(0).getFonts(new NOFontVector(lPackage)));
			Assert.Equal(1u, fontCount(firstPage(lPackage), lPackage));
			// The test does not rely on the vector's order: the pair is swapped unless element 0
			// is the plain font.
			NOFont lPlain = lFonts.elementAt(0), lObfuscated = lFonts.elementAt(1);
			if (lPlain.getFileName() != "DejaVuSans.ttf")
			{
				(lPlain, lObfuscated) = (lObfuscated, lPlain);
			}
			Assert.Equal("DejaVuSans.ttf", lPlain.getFileName());
			Assert.Equal("DejaVu Sans", lPlain.getFontFamilyName());
			Assert.Equal("Book", lPlain.getFontStyleName());
			// Latin text with an umlaut is covered, and 0 comes back once a CJK character is in
			// the string.
			Assert.Equal(1u, lPlain.hasGlyphsFor("Hello, wörld"));
			Assert.Equal(0u, lPlain.hasGlyphsFor("Hello 中"));
			Assert.Equal(0u, lPlain.isRestricted());
			Assert.Equal("Bold", lObfuscated.getFontStyleName());
			string lFile = TestXps.tempFile(".ttf");
			// The .odttf font is written out as exactly the unscrambled Bold file, so the XOR
			// layer is undone on output.
			lObfuscated.writeToFile(lFile);
			Assert.Equal(File.ReadAllBytes(mBold), File.ReadAllBytes(lFile));
		}

		[Fact]
		public void replacedObfuscatedFontReadsAsTheNewFile()
		{
			NOPackage lPackage = fontPackage();
			// Page 2 is looked up because only that page references the .odttf part.
			NOFont lFont = lPackage.getDocument(0).getPage(1).getFont("/Resources/" + mGuid + ".odttf");
			string lNew = TestXps.tempFile(".ttf"), lOut = TestXps.tempFile(".ttf");
			// The replacement is Sans Book with the restricted bit set, so the style and the
			// restricted flag can only change if the font's contents were really swapped.
			File.WriteAllBytes(lNew, restricted(File.ReadAllBytes(mSans)));
			Assert.Equal(1u, lFont.replaceWithFile(lNew));
			Assert.Equal("Book", lFont.getFontStyleName());
			Assert.Equal(1u, lFont.isRestricted());
			lFont.writeToFile(lOut);
			// writeToFile gives the replacement's bytes unchanged, even though the part is still
			// named .odttf.
			Assert.Equal(File.ReadAllBytes(lNew), File.ReadAllBytes(lOut));
		}

		[Fact]
		public void fontsAreAddedThreeWaysAndKept()
		{
			// The first package is a blank one-page target. The second is used only as the source
			// of a font.
			NOPackage lPackage = TestXps.open(new[] { TestXps.page("") }), lOther = fontPackage();
			NOPage lPage = firstPage(lPackage);
			// The three ways to add a font are a file path, a font object from another package,
			// and a lookup by family and style.
			Assert.Equal("DejaVu Sans", lPage.addFont(mSans).getFontFamilyName());
			// an obfuscated font comes over plain, under a name of its own
			Assert.Equal("DejaVu Sans", lPage.addFont(lOther.getDocument(0).getPage(1).getFont("/Resources/" + mGuid + ".odttf")).getFontFamilyName());
			Assert.Equal("Bold", lPage.addFontWithFamilyAndStyle("DejaVu Sans", "Bold").getFontStyleName());
			Assert.Equal(3u, fontCount(lPage, lPackage));
			NOPackage lSaved = reopen(lPackage);
			// All three fonts stay referenced by the page after a round trip through a buffer.
			Assert.Equal(3u, fontCount(firstPage(lSaved), lSaved));
		}

		[Fact]
		public void imagesAreListedWithPropertiesAndWritten()
		{
			byte[] lPng = TestXps.png(4, 2, 7559);
			NOPackage lPackage = TestXps.open(new[] { TestXps.page(imagePath("/Resources/a.png") + imagePath("/Resources/b.jpg")) },
				new[] { ("Resources/a.png", lPng), ("Resources/b.jpg", mJpeg) });
			NOImageVector lImages = new NOImageVector(lPackage);
			Assert.Equal(2u, firstPage(lPackage).getImages(lImages));
			// Vector order is not assumed: each image is identified by its file name and checked
			// against its own expected values.
			for (uint i = 0; i < 2; i++)
			{
				NOImage lImage = lImages.elementAt(i);
				bool lIsPng = lImage.getFileName() == "a.png";
				// lData is sized from getImageSize. The data returned must equal the source bytes,
				// so images are stored without re-encoding.
				byte[] lBytes = lIsPng ? lPng : mJpeg, lData = new byte[lImage.getImageSize()];
				Assert.Equal(lIsPng ? 4u : 6u, lImage.getWidthInPixels());
				Assert.Equal(lIsPng ? 2u : 4u, lImage.getHeightInPixels());
				// Resolutions are compared to one decimal place.
				Assert.Equal(lIsPng ? 192.0 : 48.0, lImage.getXResolution(), 1);
				Assert.Equal(lIsPng ? 192.0 : 48.0, lImage.getYResolution(), 1);
				Assert.Equal((uint)lBytes.Length, lImage.getImageData(lData, (uint)lData.Length));
				Assert.Equal(lBytes, lData);
				Assert.Equal(lBytes, File.ReadAllBytes(writeImage(lImage)));
			}
		}

		[Fact]
		public void imagesAreAddedFromFileAndFromAnotherPackage()
		{
			NOPackage lPackage = TestXps.open(new[] { TestXps.page("") });
			NOPackage lOther = TestXps.open(new[] { TestXps.page(imagePath("/Resources/b.jpg")) }, new[] { ("Resources/b.jpg", mJpeg) });
			NOImageVector lOtherImages = new NOImageVector(lOther);
			firstPage(lOther).getImages(lOtherImages);
			string lFile = TestXps.tempFile(".png");
			File.WriteAllBytes(lFile, TestXps.png(3, 5, 0));
			NOPage lPage = firstPage(lPackage);
			NOImage lFromFile = lPage.addImage(lFile);
			// A PNG added from a file reports 96 dpi here.
			Assert.Equal(96.0, lFromFile.getXResolution());
			// The image taken from the other package keeps the JPEG's pixel width of 6.
			Assert.Equal(6u, lPage.addImage(lOtherImages.elementAt(0)).getWidthInPixels());
			// A fresh vector counts both added images on the page.
			Assert.Equal(2u, firstPage(lPackage).getImages(new NOImageVector(lPackage)));
		}

		/// <summary>
		/// Page size is in XPS units of 1/96 inch. For the 4×2 PNG at 192 dpi that is 4 / 192 × 96
		/// = 2 by 1, and for the 6×4 JPEG at 48 dpi it is 12 by 8.
		/// </summary>
		[Theory]
		[InlineData(".png", 2.0, 1.0)]
		[InlineData(".jpg", 12.0, 8.0)]
		public void packageIsMadeFromAnImage(string pExtension, double pWidth, double pHeight)
		{
			string lFile = TestXps.tempFile(pExtension), lXps = TestXps.tempFile(".xps");
			File.WriteAllBytes(lFile, pExtension == ".png" ? TestXps.png(4, 2, 7559) : mJpeg);
			NOPackage lPackage = NOPackage.createFromImage(lFile);
			lPackage.writePackageToFile(lXps);
			NOPackage lRead = NOPackage.readPackageFromFile(lXps);
			Assert.Equal(1u, lRead.getNumberOfPages());
			double lWidth = 0, lHeight = 0;
			NOPage lPage = firstPage(lRead);
			lPage.getPageSize(ref lWidth, ref lHeight);
			Assert.Equal(pWidth, lWidth, 3);
			Assert.Equal(pHeight, lHeight, 3);
			NOImageVector lImages = new NOImageVector(lRead);
			Assert.Equal(1u, lPage.getImages(lImages));
			Assert.Equal(File.ReadAllBytes(lFile), File.ReadAllBytes(writeImage(lImages.elementAt(0))));
			// The content stream length is read first so the buffer fits the page markup.
			byte[] lMarkup = new byte[lPage.getContentStreamLength()];
			lPage.getContentStream(lMarkup, (uint)lMarkup.Length);
			XNamespace lNs = "http://schemas.microsoft.com/xps/2005/06";
			XElement lRoot = XDocument.Parse(Encoding.UTF8.GetString(lMarkup)).Root;
			// The generated page is expected to hold one Path whose fill is an ImageBrush that
			// references the image part.
			XElement lBrush = lRoot.Element(lNs + "Path").Element(lNs + "Path.Fill").Element(lNs + "ImageBrush");
			Assert.Equal(lImages.elementAt(0).getPartName(), (string)lBrush.Attribute("ImageSource"));
			// The Viewport spans from the origin to the page's Width and Height, so the image
			// fills the page.
			Assert.Equal("0,0," + (string)lRoot.Attribute("Width") + "," + (string)lRoot.Attribute("Height"), (string)lBrush.Attribute("Viewport"));
		}

		private static string writeImage(NOImage pImage)
		{
			// The .img extension is used whatever the format, because callers only compare bytes.
			string lFile = TestXps.tempFile(".img");
			pImage.writeImageToFile(lFile);
			return lFile;
		}

		[Fact]
		public void suitableFontIsFoundInTheCachedFontList()
		{
			// The returned path is the system Bold file, and afterwards haveCachedFontList returns
			// 1, so the search leaves a font list cached.
			NOUtility lUtility = new NOUtility();
			Assert.Equal(mBold, lUtility.getSuitableFontForFamilyAndStyle("DejaVu Sans", "Bold", new NOProgressReporter()));
			Assert.Equal(1u, lUtility.haveCachedFontList());
		}

		[Fact]
		public void unreadableOrWrongFilesThrow()
		{
			NOPackage lPackage = TestXps.open(new[] { TestXps.page("") });
			NOPage lPage = firstPage(lPackage);
			string lPng = TestXps.tempFile(".png");
			File.WriteAllBytes(lPng, TestXps.png(1, 1, 0));
			// Each bad input throws NOException: a missing path, a PNG given as a font, a font
			// given as an image, and a font given as the source of a new package.
			Assert.Throws<NOException>(() => lPage.addFont("/nonexistent/font.ttf"));
			Assert.Throws<NOException>(() => lPage.addFont(lPng));
			Assert.Throws<NOException>(() => lPage.addImage(mSans));
			Assert.Throws<NOException>(() => NOPackage.createFromImage(mSans));
			// The failed adds leave no font on the page.
			Assert.Equal(0u, fontCount(lPage, lPackage));
		}
	}
}
