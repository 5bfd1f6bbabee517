/*
 * Tests the typed object model of a page on a one-page package whose page declares the DejaVu font
 * part as a required resource. build writes a canvas with two paths and a glyph run through
 * create, intialize and set calls, and check reads every value back. The pair is run both in
 * memory and after a save to file. Other tests cover schema defaults of optional attributes, the
 * document outline and story, walking children by type code, out-of-range access, and where
 * created elements land in the markup.
 */
using System;
using System.Diagnostics;
using System.IO;
using NCommon;
using Xunit;
using static CalbeVik.Tests.TestXps;
using LineJoin = CalbeVik.NOXLineJoinType.NOXLineJoinType;
using LineCap = CalbeVik.NOXLineCapType.NOXLineCapType;
using Sweep = CalbeVik.NOXSweepDirectionType.NOXSweepDirectionType;
using Units = CalbeVik.NOXMappingModeType.NOXMappingModeType;

namespace CalbeVik.Tests
{
	public class ObjectModelTests
	{
		/// <summary>
		/// The leading slash is kept for FontUri and stripped to form the stored entry name.
		/// </summary>
		const string mFontPart = "/Resources/DejaVuSans.ttf";

		/// <summary>A one-page package whose page holds pBody and has the DejaVu font as a resource.</summary>
		static NOPackage open(string pBody = "")
		{
			byte[] lFont = File.ReadAllBytes("/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf");
			// The relationships markup links the font part to the page as a required resource, and
			// the Glyphs run in build references that part by FontUri.
			return TestXps.open(new[] { TestXps.page(pBody) }, new[] { (mFontPart.Substring(1), lFont) },
				"<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"F\" Type=\"http://schemas.microsoft.com/xps/2005/06/required-resource\" Target=\"" + mFontPart + "\"/></Relationships>");
		}

		static NOXFixedPage fixedPage(NOPackage pPackage)
		{
			return pPackage.getDocument(0).getPage(0).getFixedPage();
		}

		/// <summary>
		/// Writes onto the page a Canvas (link target) with a RenderTransform and a resource dictionary;
		/// in it a Path with Data and a solid Path.Fill, a Path with a PathGeometry figure under a
		/// gradient stroke, and a Glyphs run.
		/// </summary>
		static void build(NOXFixedPage pPage)
		{
			NOXCanvas lCanvas = pPage.createCanvas(0);
			lCanvas.setName("Target1");
			// intialize sets an element's required attributes in one call. This matrix is a
			// translation by 10,20.
			lCanvas.createCanvasRenderTransform(0).createMatrixTransform(0).intialize("1,0,0,1,10,20");
			((NOXResourceDictionary)lCanvas.createCanvasResources(0).createResourceDictionary(0)).createSolidColorBrush(0).intialize("#FF00FF00");

			NOXPath lPath = lCanvas.createPath(0);
			lPath.setData("M 0,0 L 100,0 100,50 Z");
			lPath.createPathFill(0).createSolidColorBrush(0).intialize("#FF0000FF");
			lPath.setOpacity(0.25);
			lPath.setStrokeLineJoin((int)LineJoin.Bevel);
			lPath.setSnapsToDevicePixels(1);
			lPath.setFixedPageNavigateUri("#Target1");

			// createPath(1) goes after the existing path, so this path is index 1 in check.
			NOXPath lShape = lCanvas.createPath(1);
			NOXPathFigure lFigure = lShape.createPathData(0).createPathGeometry(0).createPathFigure(0);
			lFigure.intialize("0,100");
			lFigure.createPolyLineSegment(0).intialize("50,100 50,150");
			// check reads back IsLargeArc as 1 and the counterclockwise sweep.
			lFigure.createArcSegment(1).intialize("0,150", "25,25", 0, 1, (int)Sweep.Counterclockwise);
			lFigure.setIsClosed(1);
			NOXLinearGradientBrush lBrush = lShape.createPathStroke(0).createLinearGradientBrush(0);
			// Absolute mapping units with end points that match the figure's corners, 0,100 and
			// 50,150.
			lBrush.intialize((int)Units.Absolute, "0,100", "50,150");
			NOXCP_GradientStops lStops = lBrush.createLinearGradientBrushGradientStops(0);
			// The two stops sit at offsets 0 and 1, and check reads the second one's offset back
			// as 1.0.
			lStops.createGradientStop(0).intialize("#FFFF0000", 0);
			lStops.createGradientStop(1).intialize("#FF0000FF", 1);
			lShape.setStrokeThickness(4);

			NOXGlyphs lGlyphs = lCanvas.createGlyphs(0);
			// The arguments are em size 24, the font part's URI, and origin 10,200. check reads
			// back the em size, the URI and OriginY.
			lGlyphs.intialize(24, mFontPart, 10, 200);
			lGlyphs.setUnicodeString("Hello");
			lGlyphs.createGlyphsFill(0).createSolidColorBrush(0).intialize("#FF000000");
		}

		/// <summary>Reads back what build wrote.</summary>
		static void check(NOXFixedPage pPage)
		{
			NOXCanvas lCanvas = pPage.getCanvas(0);
			// text is handed a getter method rather than its result.
			Assert.Equal("Target1", text(lCanvas.getName));
			Assert.Equal("1,0,0,1,10,20", text(lCanvas.getCanvasRenderTransform(0).getMatrixTransform(0).getMatrix));
			Assert.Equal(1u, ((NOXResourceDictionary)lCanvas.getCanvasResources(0).getResourceDictionary(0)).getNumSolidColorBrush());
			Assert.Equal(2u, lCanvas.getNumPath());

			NOXPath lPath = lCanvas.getPath(0);
			Assert.Equal("M 0,0 L 100,0 100,50 Z", text(lPath.getData));
			Assert.Equal("#FF0000FF", text(lPath.getPathFill(0).getSolidColorBrush(0).getColor));
			Assert.Equal(0.25, lPath.getOpacity());
			Assert.Equal((int)LineJoin.Bevel, lPath.getStrokeLineJoin());
			Assert.Equal(1u, lPath.getSnapsToDevicePixels());
			Assert.Equal("#Target1", text(lPath.getFixedPageNavigateUri));

			NOXPath lShape = lCanvas.getPath(1);
			Assert.Equal(4.0, lShape.getStrokeThickness());
			NOXPathFigure lFigure = lShape.getPathData(0).getPathGeometry(0).getPathFigure(0);
			Assert.Equal("0,100", text(lFigure.getStartPoint));
			Assert.Equal(1u, lFigure.getIsClosed());
			Assert.Equal("50,100 50,150", text(lFigure.getPolyLineSegment(0).getPoints));
			NOXArcSegment lArc = lFigure.getArcSegment(0);
			Assert.Equal("25,25", text(lArc.getSize));
			Assert.Equal((int)Sweep.Counterclockwise, lArc.getSweepDirection());
			Assert.Equal(1u, lArc.getIsLargeArc());
			NOXLinearGradientBrush lBrush = lShape.getPathStroke(0).getLinearGradientBrush(0);
			Assert.Equal("50,150", text(lBrush.getEndPoint));
			NOXCP_GradientStops lStops = lBrush.getLinearGradientBrushGradientStops(0);
			Assert.Equal(2u, lStops.getNumGradientStop());
			Assert.Equal(1.0, lStops.getGradientStop(1).getOffset());

			NOXGlyphs lGlyphs = lCanvas.getGlyphs(0);
			Assert.Equal(24.0, lGlyphs.getFontRenderingEmSize());
			Assert.Equal(mFontPart, text(lGlyphs.getFontUri));
			Assert.Equal(200.0, lGlyphs.getOriginY());
			Assert.Equal("Hello", text(lGlyphs.getUnicodeString));
		}

		[Fact]
		public void buildsPageContentAndReadsItBack()
		{
			NOPackage lPackage = open();
			NOXFixedPage lPage = fixedPage(lPackage);
			build(lPage);
			check(lPage);
			// The build edits mark the package dirty.
			Assert.Equal(1u, lPackage.getDirty());

			NOXPath lPath = lPage.getCanvas(0).getPath(0);
			// After a remove, has returns 0, and getDefault still gives the schema value: Miter
			// join, opacity 1, miter limit 10 and flat start cap.
			Assert.Equal(1u, lPath.removeStrokeLineJoin());
			Assert.Equal(0u, lPath.hasStrokeLineJoin());
			Assert.Equal((int)LineJoin.Miter, lPath.getDefaultStrokeLineJoin());
			Assert.Equal(1u, lPath.removeOpacity());
			Assert.Equal(1.0, lPath.getDefaultOpacity());
			Assert.Equal(10.0, lPath.getDefaultStrokeMiterLimit());
			Assert.Equal((int)LineCap.Flat, lPath.getDefaultStrokeStartLineCap());

			// Deleting path 0 shifts the gradient path to index 0. It has no Data attribute
			// because its geometry is a Path.Data element.
			Assert.Equal(1u, lPage.getCanvas(0).deletePath(0));
			Assert.Equal(1u, lPage.getCanvas(0).getNumPath());
			Assert.Equal(0u, lPage.getCanvas(0).getPath(0).hasData());
		}

		[Fact]
		public void savedContentReopensAndRenders()
		{
			NOPackage lPackage = open();
			build(fixedPage(lPackage));
			// The prefix has no extension, and the test looks for the first page's output as
			// prefix-1.png.
			string lFile = TestXps.tempFile(".xps"), lPng = Path.ChangeExtension(lFile, null);
			lPackage.writePackageToFile(lFile);
			check(fixedPage(NOPackage.readPackageFromFile(lFile)));

			Process lRun = Process.Start(new ProcessStartInfo("xpstopng", "-r 24 " + lFile + " " + lPng) { RedirectStandardError = true });
			// Standard error is read to its end before WaitForExit so the child cannot block on a
			// full pipe. Any output there fails the test.
			string lErrors = lRun.StandardError.ReadToEnd();
			lRun.WaitForExit();
			Assert.Equal("", lErrors);
			Assert.True(File.Exists(lPng + "-1.png"));
		}

		[Fact]
		public void documentOutlineAndStoryRoundTrip()
		{
			NOPackage lPackage = open();
			NODocument lDoc = lPackage.getDocument(0);
			Assert.Equal(0u, lDoc.hasDocumentStructure());
			NOXDocumentStructure lStructure = lDoc.getDocumentStructure();
			// The get call itself creates the structure, so has goes from 0 to 1.
			Assert.Equal(1u, lDoc.hasDocumentStructure());
			NOXDocumentOutline lOutline = lStructure.createDocumentStructureOutline(0).createDocumentOutline(0);
			lOutline.createOutlineEntry(0).intialize("#Target1", "Chapter 1");
			NOXOutlineEntry lSecond = lOutline.createOutlineEntry(1);
			lSecond.intialize("#Target2", "Section 1.1");
			lSecond.setOutlineLevel(2);
			NOXStory lStory = lStructure.createStory(0);
			lStory.intialize("Main");
			NOXStoryFragmentReference lReference = lStory.createStoryFragmentReference(0);
			// The story fragment reference's page is read back as 1 after the round trip.
			lReference.intialize(1);
			lReference.setFragmentName("Body");

			string lFile = TestXps.tempFile(".xps");
			lPackage.writePackageToFile(lFile);
			NODocument lRead = NOPackage.readPackageFromFile(lFile).getDocument(0);
			Assert.Equal(1u, lRead.hasDocumentStructure());
			lStructure = lRead.getDocumentStructure();
			lOutline = lStructure.getDocumentStructureOutline(0).getDocumentOutline(0);
			Assert.Equal(2u, lOutline.getNumOutlineEntry());
			Assert.Equal("#Target1", text(lOutline.getOutlineEntry(0).getOutlineTarget));
			Assert.Equal("Section 1.1", text(lOutline.getOutlineEntry(1).getDescription));
			Assert.Equal(2, lOutline.getOutlineEntry(1).getOutlineLevel());
			// Entry 0's level was never set, so has gives 0 while the default is 1.
			Assert.Equal(0u, lOutline.getOutlineEntry(0).hasOutlineLevel());
			Assert.Equal(1, lOutline.getOutlineEntry(0).getDefaultOutlineLevel());
			lStory = lStructure.getStory(0);
			Assert.Equal("Main", text(lStory.getStoryName));
			Assert.Equal(1, lStory.getStoryFragmentReference(0).getPage());
			Assert.Equal("Body", text(lStory.getStoryFragmentReference(0).getFragmentName));
		}

		[Fact]
		public void walksChildrenWithTheirTypes()
		{
			NOXFixedPage lPage = fixedPage(open("<Path Data=\"M 0,0 L 1,1\"/><Canvas><Canvas.RenderTransform><MatrixTransform Matrix=\"2,0,0,2,0,0\"/></Canvas.RenderTransform><Glyphs UnicodeString=\"A\"/></Canvas>"));
			Assert.Equal(2u, lPage.getNumChilds());
			// getChild returns raw handlers whose mType is compared with NXType codes before they
			// are cast to the matching wrapper.
			DravoTia.NOXHandler lFirst = lPage.getChild(0), lSecond = lPage.getChild(1);
			Assert.Equal((uint)NXType.xPath, lFirst.mType);
			Assert.Equal("M 0,0 L 1,1", text(((NOXPath)lFirst).getData));
			Assert.Equal((uint)NXType.xCanvas, lSecond.mType);
			NOXCanvas lCanvas = lSecond;
			Assert.Equal(2u, lCanvas.getNumChilds());
			DravoTia.NOXHandler lTransform = lCanvas.getChild(0);
			// The Canvas.RenderTransform property element counts as child 0, with the type code
			// xCP_Transform.
			Assert.Equal((uint)NXType.xCP_Transform, lTransform.mType);
			Assert.Equal("2,0,0,2,0,0", text(((NOXCP_Transform)lTransform).getMatrixTransform(0).getMatrix));
			Assert.Equal((uint)NXType.xGlyphs, lCanvas.getChild(1).mType);
			Assert.Equal("A", text(((NOXGlyphs)lCanvas.getChild(1)).getUnicodeString));
		}

		[Fact]
		public void missingChildrenAndAttributesGiveNothing()
		{
			NOXFixedPage lPage = fixedPage(open("<Path Name=\"P\"/>"));
			// An index past the end: an error and an empty handler, which later calls refuse.
			DravoTia.NOXHandler lNone = lPage.getChild(1);
			Assert.Equal(IntPtr.Zero, lNone.mDoc);
			Assert.Equal(1u, lNone.mError);
			NOXPath lMissing = lPage.getPath(3);
			Assert.Equal(0u, lMissing.getNumChilds());
			Assert.Equal(0u, lMissing.hasName());
			// An attribute never set: has/remove give 0 and get leaves the value alone.
			NOXPath lPath = lPage.getPath(0);
			Assert.Equal(0u, lPath.hasOpacity());
			// Because the unset value comes back as 0.0 rather than the default 1.0, a caller must
			// check has and fall back to getDefault.
			Assert.Equal(0.0, lPath.getOpacity());
			Assert.Equal(0u, lPath.removeOpacity());
			// An unset string attribute reads as empty.
			Assert.Equal("", text(lPath.getData));
			// An enum value outside the C# enum is not written.
			lPath.setStrokeLineJoin(7);
			Assert.Equal(0u, lPath.hasStrokeLineJoin());
			// Deleting from an empty list removes nothing.
			Assert.Equal(0u, lPage.deleteCanvas(0));
			Assert.Equal(0u, lPath.deletePathFill(0));
			// The failed deletes leave the page's one path in place.
			Assert.Equal(1u, lPage.getNumPath());
		}

		[Fact]
		public void createKeepsIndexAndSchemaOrder()
		{
			NOXFixedPage lPage = fixedPage(open("<Path Name=\"B\"/>"));
			// create(i) inserts before the i-th of its kind.
			lPage.createPath(0).setName("A");
			Assert.Equal("A", text(lPage.getPath(0).getName));
			Assert.Equal("B", text(lPage.getPath(1).getName));
			// Property elements go before content and in schema order, whatever the call order.
			NOXPath lPath = lPage.getPath(1);
			// The elements are created as Data, Fill, RenderTransform, but they end up as
			// RenderTransform, Fill, Data at child indices 0, 1 and 2.
			lPath.createPathData(0);
			lPath.createPathFill(0);
			lPath.createPathRenderTransform(0);
			Assert.Equal((uint)NXType.xCP_Transform, lPath.getChild(0).mType);
			Assert.Equal((uint)NXType.xCP_Geometry, lPath.getChild(2).mType);
			Assert.Equal((uint)NXType.xCP_Brush, lPath.getChild(1).mType);
			// Index 5 is past the end, yet the resources element still becomes child 0, and the
			// count goes from two paths to 3.
			lPage.createFixedPageResources(5);
			Assert.Equal(3u, lPage.getNumChilds());
			Assert.Equal((uint)NXType.xCP_Resources, lPage.getChild(0).mType);
		}
	}
}
