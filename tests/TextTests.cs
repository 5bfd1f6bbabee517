/*
 * Checks text search, selection, replacement and link resolution on XPS pages built in memory.
 * Most tests start from open() and inspect results either through the selection API or by writing
 * the package out and reading a page's markup back, so edits are seen as saved. The font is read
 * from a fixed system path, so it has to be installed there.
 */
using System.IO;
using System.IO.Compression;
using Xunit;
using static CalbeVik.DravoTia;

namespace CalbeVik.Tests
{
	public class TextTests
	{
		/// <summary>The DejaVu font as the part /Resources/DejaVuSans.ttf.</summary>
		static readonly (string, byte[])[] mFont = { ("Resources/DejaVuSans.ttf", File.ReadAllBytes("/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf")) };

		/// <summary>
		/// Placeholders are the font URI, em size, origin x, text and extra attributes; every run
		/// sits on baseline y 100.
		/// </summary>
		const string mRun = "<Glyphs FontUri=\"{0}\" Fill=\"#FF000000\" FontRenderingEmSize=\"{1}\" OriginX=\"{2}\" OriginY=\"100\" UnicodeString=\"{3}\" {4}/>";

		static string run(string pText, string pMore = "", double pX = 100, double pSize = 20, string pFont = "/Resources/DejaVuSans.ttf")
		{
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, mRun, pFont, pSize, pX, pText, pMore);
		}

		/// <summary>
		/// Page 1: "hello world" at (100, 100), size 20, then inside a canvas moved down 300 a run
		/// named Second with Indices; page 2: a run named Other. The font is a part of the package.
		/// </summary>
		static NOPackage open()
		{
			// The Second run names its font relative to Documents/1/Pages, which resolves to the
			// same /Resources/DejaVuSans.ttf part; its Indices entries are all empty.
			return TestXps.open(new[] {
				TestXps.page(run("hello world", "Name=\"Title\"") + "<Canvas RenderTransform=\"1,0,0,1,0,300\">" + run("world peace world", "Name=\"Second\" Indices=\";;;\"", 50, 16, "../../../Resources/DejaVuSans.ttf") + "</Canvas>"),
				TestXps.page(run("world again", "Name=\"Other\"")) },
				mFont,
				"<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"F\" Type=\"http://schemas.microsoft.com/xps/2005/06/required-resource\" Target=\"../../../Resources/DejaVuSans.ttf\"/></Relationships>");
		}

		/// <summary>The page's markup as written out in the package.</summary>
		static string markup(NOPackage pPackage, int pPage)
		{
			using ZipArchive lZip = new ZipArchive(new MemoryStream(TestXps.bytes(pPackage)));
			using StreamReader lReader = new StreamReader(lZip.GetEntry("Documents/1/Pages/" + pPage + ".fpage").Open());
			// The package is serialized first, so the page text reflects every edit made so far.
			return lReader.ReadToEnd();
		}

		static (uint, doubleMatrixC, doubleRectC, string) entry(NOTextSelection pSelection, uint pIndex)
		{
			// Gathers the id, matrix and box that getSelection fills for entry pIndex, along with
			// that entry's text.
			uint lId = 0;
			doubleMatrixC lMatrix = new doubleMatrixC();
			doubleRectC lBox = new doubleRectC();
			pSelection.getSelection(pIndex, ref lId, ref lMatrix, ref lBox);
			return (lId, lMatrix, lBox, pSelection.getSelectedTextPart(pIndex).getUTF8String());
		}

		[Fact]
		public void findsOccurrencesSelectsAllAndClears()
		{
			NOPage lPage = open().getDocument(0).getPage(0);
			Assert.Equal(1u, lPage.findAndSelectText("world", 0));
			NOTextSelection lSelection = lPage.getTextSelection();
			Assert.Equal(1u, lSelection.getNumberOfSelections());
			(uint lId, _, doubleRectC lBox, string lText) = entry(lSelection, 0);
			Assert.Equal(lPage.getIDForTextSelection(), lId);
			Assert.Equal("world", lText);
			// "world" follows "hello " in a run starting at x 100 on baseline 100, 20 units high
			Assert.InRange(lBox.mLeft, 140, 180);
			Assert.InRange(lBox.mRight, 190, 240);
			Assert.InRange(lBox.mTop, 75, 90);
			Assert.InRange(lBox.mBottom, 100, 110);
			// Occurrence 1 lies in the canvas run, so its matrix carries the canvas shift of 300
			// and its box is 300 lower: bottom near 100 + 300, left near the run's origin x 50.
			Assert.Equal(1u, lPage.findAndSelectText("world", 1));
			(uint lId2, doubleMatrixC lMatrix2, doubleRectC lBox2, _) = entry(lPage.getTextSelection(), 0);
			Assert.NotEqual(lId, lId2);
			Assert.Equal(300, lMatrix2.y0);
			Assert.InRange(lBox2.mLeft, 50, 60);
			Assert.InRange(lBox2.mBottom, 400, 410);
			// Three: one in hello world and two in the canvas run; the run on page 2 is not
			// counted.
			Assert.Equal(3u, lPage.findAndSelectTextAll("world"));
			Assert.Equal(3u, lPage.getTextSelection().getNumberOfSelections());
			lPage.clearTextSelection();
			Assert.Equal(0u, lPage.hasTextSelection());
			// The selection object fetched earlier still reports its one entry after the page's
			// selection is cleared.
			Assert.Equal(1u, lSelection.getNumberOfSelections());
		}

		[Fact]
		public void selectsByMarqueeAndReadsTextProperties()
		{
			NOPage lPage = open().getDocument(0).getPage(0);
			lPage.findAndSelectText("hello", 0);
			uint lId = lPage.getIDForTextSelection();
			// The marquee spans x 90 to 120 and y 70 to 110, covering only the start of hello
			// world, yet the hit is the whole run with its full text.
			doubleRectC lRect = new doubleRectC { mTop = 70, mLeft = 90, mBottom = 110, mRight = 120 };
			lPage.selectTextMarquee(ref lRect);
			Assert.Equal(1u, lPage.hasTextSelection());
			(uint lHit, _, _, string lText) = entry(lPage.getTextSelection(), 0);
			Assert.Equal((lId, "hello world"), (lHit, lText));
			double lX1 = 0, lY1 = 0, lX2 = 0, lY2 = 0, lX3 = 0, lY3 = 0, lX4 = 0, lY4 = 0, lSize = 0;
			lPage.getTextProperties(lId, ref lX1, ref lY1, ref lX2, ref lY2, ref lX3, ref lY3, ref lX4, ref lY4, ref lSize);
			Assert.Equal(20, lSize);
			Assert.InRange(lX1, 99, 101);
			Assert.InRange(lX2, 200, 240);
			// These equalities describe an axis-aligned box whose corners come in the order
			// top-left, top-right, bottom-right, bottom-left.
			Assert.Equal((lX1, lX2, lY1, lY3), (lX4, lX3, lY2, lY4));
			Assert.InRange(lY1, 75, 90);
			Assert.InRange(lY3, 100, 110);
		}

		[Fact]
		public void rightToLeftRunsAreMeasuredLeftwardsFromTheirOrigin()
		{
			NOPage lPage = TestXps.open(new[] { TestXps.page(run("שלום עולם", "BidiLevel=\"1\"", 700)) },
				mFont).getDocument(0).getPage(0);
			// BidiLevel 1 makes the run right to left, so origin x 700 is the first word's right
			// edge, checked to one decimal place.
			Assert.Equal(1u, lPage.findAndSelectText("שלום", 0));
			(_, _, doubleRectC lFirst, _) = entry(lPage.getTextSelection(), 0);
			Assert.Equal(700, lFirst.mRight, 1);
			Assert.InRange(lFirst.mLeft, 620, 690);
			lPage.findAndSelectText("עולם", 0);
			(_, _, doubleRectC lSecond, _) = entry(lPage.getTextSelection(), 0);
			Assert.True(lSecond.mRight < lFirst.mLeft, "the second word lies left of the first");
		}

		[Fact]
		public void replacesInOneRunAndAcrossTheDocument()
		{
			NOPackage lPackage = open();
			NODocument lDoc = lPackage.getDocument(0);
			NOPage lPage = lDoc.getPage(0);
			lPage.findAndSelectText("peace", 0);
			// a text that now starts with '{' takes the "{}" escape
			lPage.replaceText(lPage.getIDForTextSelection(), "world peace", "{war}");
			// world peace world becomes {war} world, and the Indices no longer fit the new text,
			// so they are dropped.
			Assert.Contains("UnicodeString=\"{}{war} world\"", markup(lPackage, 1));
			Assert.DoesNotContain("Indices", markup(lPackage, 1));
			NOFontVector lMissing = new NOFontVector(lPackage);
			// With last argument 1 the three matches (hello world, {war} world, world again) are
			// only counted: the next line finds both on page 1 still there; with 0 they are
			// replaced.
			Assert.Equal(3u, lDoc.searchAndReplaceText("world", "earth", lMissing, 1));
			Assert.Equal(2u, lPage.findAndSelectTextAll("world"));
			Assert.Equal(3u, lDoc.searchAndReplaceText("world", "earth", lMissing, 0));
			Assert.Contains("UnicodeString=\"hello earth\"", markup(lPackage, 1));
			Assert.Contains("UnicodeString=\"earth again\"", markup(lPackage, 2));
			Assert.Equal(0u, lMissing.size());
			// a run left with no text at all is no valid Glyphs element, so it goes
			lPage.findAndSelectText("hello", 0);
			lPage.replaceText(lPage.getIDForTextSelection(), "hello earth", "");
			Assert.DoesNotContain("Name=\"Title\"", markup(lPackage, 1));
			Assert.Equal(1u, lPage.findAndSelectTextAll("earth"));
		}

		[Fact]
		public void resolvesLinksToNamedElements()
		{
			NODocument lDoc = open().getDocument(0);
			ushort lPage = 0;
			uint lId = 0;
			// A bare name is looked up across the document; lPage receives the page's part id and
			// lId the element, whose size of 16 shows it is the canvas run.
			Assert.Equal(1u, lDoc.resolveLink("Second", ref lPage, ref lId));
			Assert.Equal(lDoc.getPage(0).getPartID(), lPage);
			double lCorner = 0, lSize = 0;
			lDoc.getPage(0).getTextProperties(lId, ref lCorner, ref lCorner, ref lCorner, ref lCorner, ref lCorner, ref lCorner, ref lCorner, ref lCorner, ref lSize);
			Assert.Equal(16, lSize);
			// A page path before # limits the lookup to that page; Pages/2.fpage#Other and the
			// shorter 2.fpage#Other both reach Other.
			Assert.Equal(1u, lDoc.resolveLink("Pages/2.fpage#Other", ref lPage, ref lId));
			Assert.Equal(lDoc.getPage(1).getPartID(), lPage);
			Assert.Equal(1u, lDoc.resolveLink("2.fpage#Other", ref lPage, ref lId));
		}

		[Fact]
		public void failsOnNoMatchUnknownNameAndMissingGlyph()
		{
			NOPackage lPackage = open();
			NODocument lDoc = lPackage.getDocument(0);
			NOPage lPage = lDoc.getPage(0);
			lPage.findAndSelectText("hello", 0);
			uint lHello = lPage.getIDForTextSelection();
			// Page 1 holds only two occurrences of world, at indices 0 and 1, so index 3 finds
			// none, and the earlier hello selection is gone as well.
			Assert.Equal(0u, lPage.findAndSelectText("world", 3));
			Assert.Equal(0u, lPage.hasTextSelection());
			Assert.Equal(0u, lPage.findAndSelectTextAll("absent"));
			uint lId = 0;
			ushort lPageId = 0;
			// Replacing text that the run does not contain throws rather than returning a count.
			Assert.Equal(4u, Assert.Throws<NOException>(() => lPage.replaceText(lHello, "absent", "x")).getError());
			Assert.Equal(0u, lDoc.resolveLink("Nobody", ref lPageId, ref lId));
			// Other exists, but only on page 2.
			Assert.Equal(0u, lDoc.resolveLink("1.fpage#Other", ref lPageId, ref lId));
			// DejaVu Sans has no CJK glyphs: nothing is replaced and its part is listed once
			NOFontVector lMissing = new NOFontVector(lPackage);
			string lBefore = markup(lPackage, 1);
			Assert.Equal(0u, lDoc.searchAndReplaceText("world", "世界", lMissing, 0));
			Assert.Equal(lBefore, markup(lPackage, 1));
			Assert.Equal(1u, lMissing.size());
			Assert.Equal("DejaVuSans.ttf", lMissing.elementAt(0).getFileName());
		}
	}
}
