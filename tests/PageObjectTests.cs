/*
 * Tests editing of single objects on a page: hit testing and bounding boxes, moving, removing and
 * classifying objects, selections and marquees, story-fragment paragraphs, undo and redo, copying
 * content and resources from another package, normalizing markup and flattening transparency. Each
 * page comes from open, which always adds the DejaVu Sans font part that the Glyphs markup points
 * at. Objects are identified by the uint IDs that findObjectAt returns, and 0 means no object.
 * Effects on markup are checked by serializing the package and reading the first page's entry from
 * the zip.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Xunit;
using Rect = CalbeVik.DravoTia.doubleRectC;

namespace CalbeVik.Tests
{
	public class PageObjectTests
	{
		/// <summary>
		/// A rectangle named A covering (100,100)–(300,200) in page units.
		/// </summary>
		const string mRect = "<Path Name=\"A\" Fill=\"#FF0000\" Data=\"M 100,100 L 300,100 L 300,200 L 100,200 Z\"/>";
		/// <summary>
		/// Glyphs named B with its baseline origin at (100,500) and a 40-unit em. Its box is only
		/// bounded loosely, because it depends on the font's metrics.
		/// </summary>
		const string mText = "<Glyphs Name=\"B\" Fill=\"#000000\" FontUri=\"/Resources/DejaVuSans.ttf\" FontRenderingEmSize=\"40\" OriginX=\"100\" OriginY=\"500\" UnicodeString=\"Hello\"/>";
		/// <summary>
		/// The canvas doubles sizes and shifts right by 400, so the triangle (0,0),(50,0),(25,50)
		/// covers (400,0)–(500,100) on the page.
		/// </summary>
		const string mScaled = "<Canvas RenderTransform=\"2,0,0,2,400,0\"><Path Name=\"C\" Fill=\"#00FF00\" Data=\"M 0,0 L 50,0 L 25,50 Z\"/></Canvas>";
		const string mPng = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4z8AAAAMBAQDJ/pLvAAAAAElFTkSuQmCC";
		/// <summary>
		/// Read from the system font directory, so the tests need that file to be present.
		/// </summary>
		static readonly byte[] mFont = File.ReadAllBytes("/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf");

		/// <summary>
		/// Any extra parts are passed on with the font appended, and optional page-level
		/// relationships go to the page. The package is handed back so that callers can inspect its
		/// markup.
		/// </summary>
		static NOPage open(string pBody, out NOPackage pPackage, string pPageRels = null, params (string, byte[])[] pExtra)
		{
			pPackage = TestXps.open(new[] { TestXps.page(pBody) }, pExtra.Append(("Resources/DejaVuSans.ttf", mFont)).ToArray(), pPageRels);
			return pPackage.getDocument(0).getPage(0);
		}

		// The object at a point given in page units.
		static uint at(NOPage pPage, uint pX, uint pY) => pPage.findObjectAt(pX, pY, 816, 1056);

		/// <summary>
		/// Serializes the whole package and loads every zip entry into memory, keyed by its entry
		/// name without a leading slash.
		/// </summary>
		static Dictionary<string, byte[]> parts(NOPackage pPackage)
		{
			using ZipArchive lZip = new ZipArchive(new MemoryStream(TestXps.bytes(pPackage)));
			return lZip.Entries.ToDictionary(e => e.FullName, e => { MemoryStream lStream = new MemoryStream(); e.Open().CopyTo(lStream); return lStream.ToArray(); });
		}

		static string markup(NOPackage pPackage) => System.Text.Encoding.UTF8.GetString(parts(pPackage)["Documents/1/Pages/1.fpage"]);

		/// <summary>
		/// Each edge is rounded to one decimal, so small floating-point differences from curve or
		/// transform math do not fail the comparison.
		/// </summary>
		static void box(Rect pBox, double pLeft, double pTop, double pRight, double pBottom)
		{
			Assert.Equal((pLeft, pTop, pRight, pBottom), (Math.Round(pBox.mLeft, 1), Math.Round(pBox.mTop, 1), Math.Round(pBox.mRight, 1), Math.Round(pBox.mBottom, 1)));
		}

		static Rect rect(double pLeft, double pTop, double pRight, double pBottom) => new Rect { mLeft = pLeft, mTop = pTop, mRight = pRight, mBottom = pBottom };

		/// <summary>
		/// The IDs are sorted, so comparisons do not depend on the order in which objects entered
		/// the selection.
		/// </summary>
		static uint[] ids(NOSelection pSelection) => Enumerable.Range(0, (int)pSelection.getNumberOfSelectedObjects()).Select(i => pSelection.getSelectedObjectID((uint)i)).OrderBy(i => i).ToArray();

		[Fact]
		public void hitTestFindsObjectsAndTheirBoxes()
		{
			NOPage lPage = open(mRect + mText + mScaled, out _);
			// The viewport is 408 × 528 pixels, half of 816 × 1056, so pixel (100,75) is page
			// point (200,150) inside A and pixel (75,245) is (150,490) on B. Pixel (400,520) maps
			// to (800,1040), where there is nothing.
			uint lPath = lPage.findObjectAt(100, 75, 408, 528), lGlyphs = lPage.findObjectAt(75, 245, 408, 528);
			Assert.NotEqual(0u, lPath);
			Assert.NotEqual(0u, lGlyphs);
			Assert.NotEqual(lPath, lGlyphs);
			Assert.Equal(0u, lPage.findObjectAt(400, 520, 408, 528));
			Assert.Equal("A", TestXps.text(lPage.getObject(lPath).asPath().getName));
			Assert.Equal("B", TestXps.text(lPage.getObject(lGlyphs).asGlyphs().getName));
			box(lPage.getBoundingBox(lPath), 100, 100, 300, 200);
			Rect lText = lPage.getBoundingBox(lGlyphs);
			Assert.Equal(100, lText.mLeft, 1);
			// Only the left edge is pinned at the origin's x of 100. The other glyph edges are
			// checked as ranges around the baseline at 500.
			Assert.True(lText.mTop < 480 && lText.mBottom > 505 && lText.mRight > 180, "glyph box");
			box(lPage.getBoundingBox(at(lPage, 450, 20)), 400, 0, 500, 100);
		}

		[Fact]
		public void boxesFollowRelativeCommandsArcsFiguresAndTheTopmostObjectWins()
		{
			// The relative path moves m 10,10 h 20 to (30,10), then v 30 to (30,40), then H 10 to
			// (10,40), giving the box 10,10,30,40. The arc from (100,100) to (200,100) with radius
			// 50 bulges up to y 50.
			NOPage lPage = open("<Path Data=\"m 10,10 h 20 v 30 H 10 z\"/><Path Data=\"M 100,100 A 50,50 0 0 1 200,100\"/>"
				+ "<Path><Path.Data><PathGeometry><PathFigure StartPoint=\"300,300\"><PolyBezierSegment Points=\"300,400 400,400 400,300\"/></PathFigure></PathGeometry></Path.Data></Path>"
				+ "<Path Name=\"under\" Data=\"M 500,500 H 600 V 600 H 500 Z\"/><Path Name=\"over\" Data=\"M 550,550 H 650 V 650 H 550 Z\"/>", out _);
			box(lPage.getBoundingBox(at(lPage, 20, 20)), 10, 10, 30, 40);
			box(lPage.getBoundingBox(at(lPage, 150, 60)), 100, 50, 200, 100);
			// The Bezier's bottom is its curve point at t = 0.5, which is 300/8 + 3·400/8 +
			// 3·400/8 + 300/8 = 375. The control points reach 400, so the box must follow the
			// curve and not the control points.
			box(lPage.getBoundingBox(at(lPage, 350, 350)), 300, 300, 400, 375);
			// At (575,575) both squares are hit, and "over", which comes later in the markup,
			// wins. At (520,520) only "under" is hit.
			box(lPage.getBoundingBox(at(lPage, 575, 575)), 550, 550, 650, 650);
			box(lPage.getBoundingBox(at(lPage, 520, 520)), 500, 500, 600, 600);
		}

		[Fact]
		public void editObjectsMovesRemovesAndChecksThem()
		{
			NOPage lPage = open(mRect + mScaled + "<Path Opacity=\"0.5\" Fill=\"#0000FF\" Data=\"M 600,600 H 700 V 700 H 600 Z\"/><Path Fill=\"#80000000\" Data=\"M 600,800 H 700 V 900 H 600 Z\"/>", out NOPackage lPackage);
			uint lRect = at(lPage, 200, 150), lInner = at(lPage, 450, 20), lFaded = at(lPage, 650, 650), lAlpha = at(lPage, 650, 850);
			lPage.moveObject(lRect, 10, 20);
			box(lPage.getBoundingBox(lRect), 110, 120, 310, 220);
			lPage.moveObject(lInner, 10, 20);
			// Moving the object inside the ×2 canvas by (10,20) shifts its page box by exactly
			// (10,20) and not by twice that. The offset therefore acts in page units.
			box(lPage.getBoundingBox(lInner), 410, 20, 510, 120);
			Assert.Equal((1u, 0u), (lPage.isRectangularObject(lRect), lPage.isRectangularObject(lInner)));
			// A is opaque. The blue path is transparent through its Opacity of 0.5, and the last
			// path through the 80 alpha byte of its fill colour.
			Assert.Equal((0u, 1u, 1u), (lPage.isTransparentObject(lRect), lPage.isTransparentObject(lFaded), lPage.isTransparentObject(lAlpha)));
			lPage.removeObject(lRect);
			Assert.DoesNotContain("Name=\"A\"", markup(lPackage));
			// After removal the markup no longer names A, and hit testing at A's old spot finds
			// nothing.
			Assert.Equal(0u, at(lPage, 200, 150));
		}

		[Fact]
		public void selectSwapClearMarqueeAllAndCopies()
		{
			NOPage lPage = open(mRect + mText + mScaled, out _);
			uint lA = at(lPage, 200, 150), lB = at(lPage, 150, 490), lC = at(lPage, 450, 20);
			lPage.setSelection(lA, 1);
			lPage.swapSelection(lC);
			NOSelection lCopy = lPage.getCopyOfSelection();
			// swapSelection toggles an object: C was added earlier, and swapping A now takes A
			// out.
			lPage.swapSelection(lA);
			Assert.Equal(new[] { lC }, ids(lPage.getCopyOfSelection()));
			lPage.clearSelection();
			Assert.Equal(0u, lPage.getCopyOfSelection().getNumberOfSelectedObjects());
			Assert.Equal(new[] { lA, lC }.OrderBy(i => i), ids(lCopy));

			// With flags (0,0) the wide marquee yields only A, even though it overlaps C's
			// triangle near (450,95). With (0,1) the small marquee inside C keeps A and adds C,
			// and with (1,1) the same marquee drops C again.
			lPage.selectMarquee(rect(90, 90, 460, 210), 0, 0);
			Assert.Equal(new[] { lA }, ids(lPage.getCopyOfSelection()));
			lPage.selectMarquee(rect(450, 40, 460, 60), 0, 1);
			Assert.Equal(new[] { lA, lC }.OrderBy(i => i), ids(lPage.getCopyOfSelection()));
			lPage.selectMarquee(rect(450, 40, 460, 60), 1, 1);
			Assert.Equal(new[] { lA }, ids(lPage.getCopyOfSelection()));
			lPage.clearSelection();
			DravoTia.UInt32RectC lPixels = new DravoTia.UInt32RectC { mLeft = 45, mTop = 220, mRight = 160, mBottom = 260 };
			// The pixel marquee uses the 408 × 528 viewport, so (45,220)–(160,260) covers page
			// points (90,440)–(320,520), which contains only B.
			lPage.selectMarquee(ref lPixels, 408, 528, 0);
			Assert.Equal(new[] { lB }, ids(lPage.getCopyOfSelection()));
			lPage.selectAll();
			NOSelection lAll = lPage.getCopyOfSelection();
			Assert.Equal(new[] { lA, lB, lC }.OrderBy(i => i), ids(lAll));

			Assert.Equal(1u, lAll.hasObject(lB));
			// The index lookup finds B's position in the selection, so the object fetched through
			// getSelectedObject must be the Glyphs named B.
			Assert.Equal("B", TestXps.text(lAll.getSelectedObject((uint)Enumerable.Range(0, 3).First(i => lAll.getSelectedObjectID((uint)i) == lB)).asGlyphs().getName));
			uint lFirst = lAll.getSelectedObjectID(0);
			// Removal is by index and not by ID. The ID that was at index 0 must be gone
			// afterwards.
			lAll.removeObjectFromSelection(0);
			Assert.Equal((2u, 0u), (lAll.getNumberOfSelectedObjects(), lAll.hasObject(lFirst)));
		}

		[Fact]
		public void objectsInTheSameParagraphOfTheStoryFragments()
		{
			string lFrag = "<StoryFragments xmlns=\"http://schemas.microsoft.com/xps/2005/06/documentstructure\"><StoryFragment FragmentType=\"Content\">"
				+ "<ParagraphStructure><NamedElement NameReference=\"A\"/><NamedElement NameReference=\"B\"/></ParagraphStructure>"
				+ "<ParagraphStructure><NamedElement NameReference=\"C\"/></ParagraphStructure></StoryFragment></StoryFragments>";
			// These relationships are attached to the page part and point at the story-fragments
			// part that open adds as an extra entry.
			string lRels = "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"S\" Type=\"http://schemas.microsoft.com/xps/2005/06/storyfragments\" Target=\"/Documents/1/Structure/Fragments/1.frag\"/></Relationships>";
			NOPage lPage = open(mRect + mText + mScaled + "<Path Data=\"M 700,700 H 710 V 710 Z\"/>", out _, lRels, ("Documents/1/Structure/Fragments/1.frag", System.Text.Encoding.UTF8.GetBytes(lFrag)));
			uint lA = at(lPage, 200, 150), lB = at(lPage, 150, 490), lC = at(lPage, 450, 20), lNameless = at(lPage, 708, 705);
			Assert.Equal(new[] { lA, lB }.OrderBy(i => i), ids(lPage.getObjectsInParagraph(lA)));
			Assert.Equal(new[] { lC }, ids(lPage.getObjectsInParagraph(lC)));
			// The unnamed triangle is not named in any paragraph, so its paragraph holds only
			// itself. Its point (708,705) lies inside because y−700 ≤ x−700 there.
			Assert.Equal(new[] { lNameless }, ids(lPage.getObjectsInParagraph(lNameless)));
		}

		[Fact]
		public void undoRestoresAndRedoReapplies()
		{
			NOPage lPage = open(mRect, out NOPackage lPackage);
			uint lA = at(lPage, 200, 150);
			// checkpoint comes before the removal, so the undo returns to the state that still has
			// A.
			lPage.checkpoint();
			lPage.removeObject(lA);
			Assert.Equal(1u, lPage.undo());
			Assert.Contains("Name=\"A\"", markup(lPackage));
			// After undo the object keeps its old ID, and its box is A's original box.
			box(lPage.getBoundingBox(lA), 100, 100, 300, 200);
			Assert.Equal(1u, lPage.redo());
			Assert.DoesNotContain("Name=\"A\"", markup(lPackage));
			// A second redo has nothing left to reapply and returns 0.
			Assert.Equal(0u, lPage.redo());
		}

		[Fact]
		public void copyPageOnTopBringsItsMarkupAndFont()
		{
			NOPage lPage = open(mRect, out NOPackage lPackage);
			NOPage lOther = TestXps.open(new[] { TestXps.page(mText.Replace("/Resources/DejaVuSans.ttf", "/Fonts/f.ttf")) }, new[] { ("Fonts/f.ttf", mFont) }).getDocument(0).getPage(0);
			Assert.Equal(1u, lPage.copyPageOnTop(lOther).getNumChilds());
			// The font is stored under a new .ttf part, so the copied FontUri must differ from the
			// source's /Fonts/f.ttf.
			Assert.Matches("<Canvas><Glyphs [^>]*FontUri=\"(?!/Fonts/f.ttf)", markup(lPackage));
			Assert.Contains(parts(lPackage), p => p.Key.EndsWith(".ttf") && p.Key != "Resources/DejaVuSans.ttf");
			uint lCopy = at(lPage, 150, 490);
			Assert.Equal("B", TestXps.text(lPage.getObject(lCopy).asGlyphs().getName));
			Rect lBox = lPage.getBoundingBox(lCopy), lSource = lOther.getBoundingBox(at(lOther, 150, 490));
			// Only the horizontal edges are compared with the source object's box.
			Assert.Equal((lSource.mLeft, lSource.mRight), (lBox.mLeft, lBox.mRight));
		}

		[Fact]
		public void copyPageOnTopInlinesDictionariesAndTheirTransforms()
		{
			NOPage lPage = open(mRect, out NOPackage lPackage);
			string lDict = "<ResourceDictionary xmlns=\"http://schemas.microsoft.com/xps/2005/06\" xmlns:x=\"http://schemas.microsoft.com/xps/2005/06/resourcedictionary-key\"><MatrixTransform x:Key=\"m\" Matrix=\"1,0,0,1,400,0\"/></ResourceDictionary>";
			// The translate-by-400 transform lives in a separate dictionary part, referenced
			// through StaticResource.
			NOPackage lSource = TestXps.open(new[] { TestXps.page("<FixedPage.Resources><ResourceDictionary Source=\"/Resources/r.dict\"/></FixedPage.Resources><Path Fill=\"#0000FF\" RenderTransform=\"{StaticResource m}\" Data=\"M 0,600 H 50 V 650 Z\"/>") },
				new[] { ("Resources/r.dict", System.Text.Encoding.UTF8.GetBytes(lDict)) });
			lPage.copyPageOnTop(lSource.getDocument(0).getPage(0));
			// The source package is destroyed before the markup is read, so the copy must not
			// depend on it.
			NOPackage.destroyPackage(ref lSource);
			string lMarkup = markup(lPackage);
			Assert.DoesNotContain("Source=", lMarkup);
			System.Xml.Linq.XDocument.Parse(lMarkup);   // the copied x:Key has its namespace
			// The triangle (0,600),(50,600),(50,650) shifted by 400 covers (400,600)–(450,650),
			// which shows the inlined transform took effect. The point (440,610) is inside it.
			box(lPage.getBoundingBox(at(lPage, 440, 610)), 400, 600, 450, 650);
		}

		[Fact]
		public void copyResourcesFromAnotherPackageAddsFontsAndImages()
		{
			NOPage lPage = open(mRect, out NOPackage lPackage);
			byte[] lPng = Convert.FromBase64String(mPng);
			NOPage lOther = TestXps.open(new[] { TestXps.page(mText.Replace("/Resources/DejaVuSans.ttf", "/Fonts/f.ttf") + "<Path Data=\"M 0,0 H 9 V 9 Z\"><Path.Fill><ImageBrush ImageSource=\"/Images/i.png\" Viewbox=\"0,0,1,1\" Viewport=\"0,0,9,9\" ViewboxUnits=\"Absolute\" ViewportUnits=\"Absolute\"/></Path.Fill></Path>") },
				new[] { ("Fonts/f.ttf", mFont), ("Images/i.png", lPng) }).getDocument(0).getPage(0);
			lPage.copyResourcesFrom(lOther);
			Dictionary<string, byte[]> lParts = parts(lPackage);
			// The page already had the DejaVu part, so copying the font adds a second part with
			// the same bytes. The image must appear exactly once.
			Assert.Equal(2, lParts.Count(p => p.Value.SequenceEqual(mFont)));
			Assert.Single(lParts, p => p.Value.SequenceEqual(lPng));
		}

		[Fact]
		public void normalizeInlinesStaticResources()
		{
			// The brush and the geometry are defined only in the page's resource dictionary under
			// the keys red and g.
			NOPage lPage = open("<FixedPage.Resources><ResourceDictionary><SolidColorBrush x:Key=\"red\" Color=\"#FF0000\" xmlns:x=\"http://schemas.microsoft.com/xps/2005/06/resourcedictionary-key\"/>"
				+ "<PathGeometry x:Key=\"g\" Figures=\"M 10,10 H 50 V 50 Z\" xmlns:x=\"http://schemas.microsoft.com/xps/2005/06/resourcedictionary-key\"/></ResourceDictionary></FixedPage.Resources>"
				+ "<Path Fill=\"{StaticResource red}\" Data=\"{StaticResource g}\"/>", out NOPackage lPackage);
			uint lPath = at(lPage, 40, 30);
			lPage.normalizeContentStream();
			string lMarkup = markup(lPackage);
			Assert.DoesNotContain("StaticResource", lMarkup);
			Assert.Contains("<Path><Path.Fill><SolidColorBrush Color=\"#FF0000\"/></Path.Fill><Path.Data><PathGeometry Figures=", lMarkup);
			box(lPage.getBoundingBox(lPath), 10, 10, 50, 50);
		}

		[Fact]
		public void flattenTransparencyBlendsOverWhite()
		{
			NOPage lPage = open("<Path Opacity=\"0.5\" Fill=\"#FF0000\" Data=\"M 0,0 H 10 V 10 Z\"/><Path Fill=\"#80000000\" Stroke=\"#000000\" Data=\"M 20,0 H 30 V 10 Z\"/>"
				+ "<Path Data=\"M 40,0 H 50 V 10 Z\"><Path.Fill><SolidColorBrush Color=\"#0000FF\" Opacity=\"0.5\"/></Path.Fill></Path><Path Fill=\"#00FF00\" Data=\"M 60,0 H 70 V 10 Z\"/>", out NOPackage lPackage);
			// Three of the four paths are transparent: through Opacity, through fill alpha, and
			// through brush Opacity. The opaque green one is not counted.
			Assert.Equal(3u, lPage.flattenTransparency());
			foreach (uint lX in new uint[] { 8, 28, 48 })
			{
				Assert.Equal(0u, lPage.isTransparentObject(at(lPage, lX, 2)));
			}
			string lMarkup = markup(lPackage);
			// Red at 0.5 over white gives green and blue of 0.5·255 = 127.5, written as 80. Black
			// with alpha 0x80 (128/255) gives 255·127/255 = 127, written as 7F.
			Assert.Contains("Fill=\"#FF8080\"", lMarkup);
			// Only the fill is blended, and the opaque stroke stays as it was.
			Assert.Contains("Fill=\"#7F7F7F\" Stroke=\"#000000\"", lMarkup);
			Assert.Contains("Color=\"#8080FF\"", lMarkup);
			// Nothing transparent is left after the first pass, so a second pass changes no
			// objects.
			Assert.Equal(0u, lPage.flattenTransparency());
		}

		[Fact]
		public void errorsOnUnknownObjectsWrongTypesAndNothingToUndo()
		{
			NOPage lPage = open(mRect + mText, out _);
			Assert.Throws<NOException>(() => lPage.getObject(9999));
			Assert.Throws<NOException>(() => lPage.getBoundingBox(9999));
			Assert.Throws<NOException>(() => lPage.setSelection(9999, 1));
			Assert.Throws<NOException>(() => lPage.moveObject(9999, 1, 1));
			// B is Glyphs and A is a Path. Asking for the other kind throws, and so does
			// getTextProperties on a path.
			Assert.Throws<NOException>(() => lPage.getObject(at(lPage, 150, 490)).asPath());
			Assert.Throws<NOException>(() => lPage.getObject(at(lPage, 200, 150)).asGlyphs());
			double lD = 0;
			Assert.Throws<NOException>(() => lPage.getTextProperties(at(lPage, 200, 150), ref lD, ref lD, ref lD, ref lD, ref lD, ref lD, ref lD, ref lD, ref lD));
			Assert.Throws<NOException>(() => lPage.getCopyOfSelection().getSelectedObjectID(0));
			// A fresh page has no history, so both undo and redo return 0.
			Assert.Equal((0u, 0u), (lPage.undo(), lPage.redo()));
		}
	}
}
