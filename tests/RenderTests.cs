/*
 * Renders one page of 200 × 100 units to pixel buffers, TIFF, SVG and PDF, and checks the output
 * at its raw level: pixel values, TIFF header tags, the SVG root and PDF text. Expected pixels are
 * written as 0xAARRGGBB values read from each 4-byte pixel. The PDF tests use a second two-page
 * package and check page counts, the media box, document options and progress calls. The last test
 * compares error codes for paths that cannot be written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

namespace CalbeVik.Tests
{
	public class RenderTests
	{
		// A 200 × 100 page with a red rectangle over (50,25)–(100,75).
		private static readonly string mRedPage = TestXps.page("<Path Data=\"M 50,25 L 100,25 100,75 50,75 Z\" Fill=\"#FF0000\"/>", 200, 100);

		private static NOPage redPage()
		{
			return TestXps.open(new[] { mRedPage }).getDocument(0).getPage(0);
		}

		private static NOPackage twoPages()
		{
			return TestXps.open(new[] { mRedPage, TestXps.page("", 300, 400) });
		}

		/// <summary>
		/// Each pixel is 4 bytes at a row offset of y × stride, so the stride returned by the
		/// render call must be used instead of width × 4.
		/// </summary>
		private static uint pixel(byte[] pBuffer, uint pStride, int pX, int pY)
		{
			return BitConverter.ToUInt32(pBuffer, (int)(pY * pStride + pX * 4));
		}

		private static string pdf(string pFile)
		{
			return Encoding.Latin1.GetString(File.ReadAllBytes(pFile));
		}

		private static int pdfPages(string pText)
		{
			// \b stops /Type /Pages from counting as a page.
			return Regex.Matches(pText, @"/Type\s*/Page\b").Count;
		}

		[Fact]
		public void renderToImageScalesThePageWithoutAntialiasing()
		{
			// 301 × 150 pixels: 1.505 pixels per unit, so the rectangle's edges fall inside pixels.
			byte[] lBuffer = new byte[304 * 4 * 150];
			uint lStride = redPage().renderToImage(lBuffer, 301, 150, 0, 0);
			Assert.True(lStride >= 301 * 4 && lStride * 150 <= lBuffer.Length);
			// Pixel (113,75) is page point (75.1,49.8), inside the rectangle. Pixel (60,75) maps
			// to x 39.9, left of it, and pixel (113,20) maps to y 13.3, above it.
			Assert.Equal(0xFFFF0000u, pixel(lBuffer, lStride, 113, 75));
			Assert.Equal(0xFFFFFFFFu, pixel(lBuffer, lStride, 60, 75));
			Assert.Equal(0xFFFFFFFFu, pixel(lBuffer, lStride, 113, 20));
			// Every pixel must be pure red or pure white, so no edge pixel may hold a blend.
			for (int y = 0; y < 150; y++)
			{
				for (int x = 0; x < 301; x++)
				{
					uint lPixel = pixel(lBuffer, lStride, x, y);
					Assert.True(lPixel == 0xFFFF0000u || lPixel == 0xFFFFFFFFu, "blended pixel at " + x + "," + y);
				}
			}
		}

		[Fact]
		public void renderToImagePartialScalesTheRegionUp()
		{
			// Units (40,20)–(60,40) into 40 × 40: the rectangle's corner (50,25) lands at pixel (20,10).
			byte[] lBuffer = new byte[40 * 40 * 4];
			DravoTia.doubleRectC lRect = new DravoTia.doubleRectC { mLeft = 40, mTop = 20, mRight = 60, mBottom = 40 };
			uint lStride = redPage().renderToImagePartial(lBuffer, 40, 40, lRect, 0, 0);
			// The scale is 2 pixels per unit. (21,11) maps to (50.5,25.5) and (39,39) to
			// (59.5,39.5), both inside. (19,30) maps to x 49.5, left of the edge, and (30,9) to y
			// 24.5, above it.
			Assert.Equal(0xFFFF0000u, pixel(lBuffer, lStride, 21, 11));
			Assert.Equal(0xFFFF0000u, pixel(lBuffer, lStride, 39, 39));
			Assert.Equal(0xFFFFFFFFu, pixel(lBuffer, lStride, 19, 30));
			Assert.Equal(0xFFFFFFFFu, pixel(lBuffer, lStride, 30, 9));
		}

		[Fact]
		public void renderDrawsTheCurrentMarkup()
		{
			NOPage lPage = redPage();
			byte[] lMarkup = Encoding.UTF8.GetBytes(mRedPage.Replace("#FF0000", "#0000FF"));
			lPage.replaceContentStream(lMarkup, (uint)lMarkup.Length);
			byte[] lBuffer = new byte[200 * 100 * 4];
			uint lStride = lPage.renderToImage(lBuffer, 200, 100, 1, 0);
			// At scale 1, pixel (75,50) is the rectangle's middle, and it now shows the blue from
			// the replaced markup.
			Assert.Equal(0xFF0000FFu, pixel(lBuffer, lStride, 75, 50));
		}

		[Fact]
		public void renderToTiffWritesSizeAndResolution()
		{
			string lFile = TestXps.tempFile(".tif");
			redPage().renderToTiff(lFile, 300, 150, 150, 1);
			byte[] lTiff = File.ReadAllBytes(lFile);
			Assert.Equal("II*", Encoding.ASCII.GetString(lTiff, 0, 3));
			Dictionary<int, uint> lTags = new Dictionary<int, uint>();
			// A little-endian TIFF stores its first directory offset at byte 4. The directory is a
			// 2-byte count followed by 12-byte entries.
			int lIfd = BitConverter.ToInt32(lTiff, 4);
			for (int i = 0; i < BitConverter.ToUInt16(lTiff, lIfd); i++)
			{
				int lEntry = lIfd + 2 + 12 * i;
				int lType = BitConverter.ToUInt16(lTiff, lEntry + 2);
				uint lValue = BitConverter.ToUInt32(lTiff, lEntry + 8);
				// SHORT values sit in the first two bytes; RATIONAL ones are num/den at an offset.
				lTags[BitConverter.ToUInt16(lTiff, lEntry)] = lType == 3 ? lValue & 0xFFFF : lType == 5 ? BitConverter.ToUInt32(lTiff, (int)lValue) / BitConverter.ToUInt32(lTiff, (int)lValue + 4) : lValue;
			}
			Assert.Equal(300u, lTags[256]);
			Assert.Equal(150u, lTags[257]);
			Assert.Equal(150u, lTags[282]);
			Assert.Equal(150u, lTags[283]);
			// Tags 256 and 257 are width and height, 282 and 283 are the resolutions, and 296
			// value 2 means the resolution is in inches.
			Assert.Equal(2u, lTags[296]);
		}

		[Fact]
		public void exportToSVGWritesAnSvgOfThePageSize()
		{
			string lFile = TestXps.tempFile(".svg");
			Assert.Equal(1u, redPage().exportToSVG(lFile));
			XElement lRoot = XDocument.Load(lFile).Root;
			Assert.Equal("{http://www.w3.org/2000/svg}svg", lRoot.Name.ToString());
			Assert.Equal("200px", (string)lRoot.Attribute("width"));
			// The red fill is written as percentage RGB.
			Assert.Contains("rgb(100%,0%,0%)", lRoot.ToString());
		}

		[Fact]
		public void exportToPDFWritesEveryPageAndTheOptions()
		{
			string lFile = TestXps.tempFile(".pdf"), lWithOptions = TestXps.tempFile(".pdf");
			NOPackage lPackage = twoPages();
			Assert.Equal(1u, lPackage.exportToPDF(lFile, new NOProgressReporter()));
			string lText = pdf(lFile);
			Assert.StartsWith("%PDF", lText);
			Assert.Equal(2, pdfPages(lText));
			// The second page is 300 × 400 units. At 96 units per inch and 72 points per inch that
			// is 300·0.75 = 225 by 300 points.
			Assert.Contains("/MediaBox [ 0 0 225 300 ]", lText);
			NOOptions lOptions = new NOOptions();
			lOptions.setOption("Title", "Quarterly Report");
			lOptions.setOption("Author", "Ann Smith");
			lPackage.exportToPDFWithOptions(lWithOptions, new NOProgressReporter(), lOptions);
			lText = pdf(lWithOptions);
			// Options set by name end up as PDF document-info entries.
			Assert.Contains("/Title (Quarterly Report)", lText);
			Assert.Contains("/Author (Ann Smith)", lText);
		}

		[Fact]
		public void documentExportToPDFToFileAndBuffer()
		{
			NODocument lDocument = twoPages().getDocument(0);
			string lFile = TestXps.tempFile(".pdf");
			lDocument.exportToPDF(lFile, new NOProgressReporter());
			Assert.Equal(2, pdfPages(pdf(lFile)));
			uint lSize = 0;
			// The same two-call pattern as package buffers: 16 bytes is too small, so the call
			// returns 0 and reports the size, and a buffer of that size then succeeds.
			Assert.Equal(0u, lDocument.exportToPDF(new byte[16], 16, ref lSize, new NOProgressReporter()));
			Assert.True(lSize > 16);
			byte[] lBuffer = new byte[lSize];
			Assert.Equal(1u, lDocument.exportToPDF(lBuffer, lSize, ref lSize, new NOProgressReporter()));
			Assert.Equal(2, pdfPages(Encoding.Latin1.GetString(lBuffer, 0, (int)lSize)));
		}

		[Fact]
		public void progressReporterIsCalledOncePerPageRising()
		{
			ProgressRecorder lProgress = new ProgressRecorder();
			twoPages().exportToPDF(TestXps.tempFile(".pdf"), lProgress.mReporter);
			// Two pages give one call per page with the rising percentage 50 and then 100.
			Assert.Equal(new uint[] { 50, 100 }, lProgress.mCalls);
		}

		[Fact]
		public void unwritableOrMissingPathThrows()
		{
			string lBad = "/nonexistent-dir/out";
			NOPage lPage = redPage();
			// A directory that does not exist gives code 2 for all three writers. An empty SVG
			// path gives code 4 instead.
			Assert.Equal(2u, Assert.Throws<NOException>(() => twoPages().exportToPDF(lBad + ".pdf", new NOProgressReporter())).getError());
			Assert.Equal(2u, Assert.Throws<NOException>(() => lPage.renderToTiff(lBad + ".tif", 10, 10, 96, 1)).getError());
			Assert.Equal(2u, Assert.Throws<NOException>(() => lPage.exportToSVG(lBad + ".svg")).getError());
			Assert.Equal(4u, Assert.Throws<NOException>(() => lPage.exportToSVG("")).getError());
		}
	}
}
