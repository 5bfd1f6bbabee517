/*
 * Checks how whole packages behave: creating, saving and reopening them, walking their documents
 * and pages, the error codes they raise, core properties, thumbnails, listing parts, replacing a
 * page's markup and copying a document in. Most tests build packages in memory through the TestXps
 * helper and then read them back through NOPackage, either from a temporary file or from a byte
 * buffer. Buffer writes and PDF-style sizing follow a two-call pattern: the first call with a
 * short buffer returns 0 and reports the size it needs, and the second call fills a buffer of that
 * size. Failures arrive as NOException, and the tests compare the code from getError().
 */
using System;
using System.IO;
using System.Text;
using System.Xml.Linq;
using NCommon;
using CoreProperty = NCommon.CoreProperty;
using Xunit;

namespace CalbeVik.Tests
{
	public class PackageTests
	{
		/// <summary>
		/// Gives one document with two pages: the first holds a red-filled triangle path, the
		/// second is empty and sized 400 × 300, as openCountNavigateAndInsertACopyOfAPage asserts.
		/// </summary>
		private static NOPackage twoPages()
		{
			return TestXps.open(new[] { TestXps.page("<Path Data=\"M 0,0 L 10,0 10,10 Z\" Fill=\"#FF0000\"/>"), TestXps.page("", 400, 300) });
		}

		[Fact]
		public void libraryStaysUnlicensedWhateverTheKey()
		{
			NOLibrary.Initialize("ANY-KEY-1234");
			// Every out-value starts at 9, so the state assertion shows GetVersion really wrote 0
			// and did not just leave the variable alone.
			uint lMajor = 9, lMinor = 9, lRevision = 9, lBuild = 9, lState = 9;
			NOLibrary.GetVersion(ref lMajor, ref lMinor, ref lRevision, ref lBuild, ref lState);
			Assert.Equal(0U, lState);
		}

		[Fact]
		public void createAddPagesAndSaveToFileBufferAndOutputName()
		{
			string lOut = TestXps.tempFile(".xps");
			NOPackage lPackage = NOPackage.createPackage(1, lOut);
			NODocument lDoc = lPackage.getDocument(0);
			lDoc.createPage();
			lDoc.createPage();
			// Adding pages marks the package dirty before any save.
			Assert.Equal(1U, lPackage.getDirty());
			Assert.Equal(2U, lPackage.getNumberOfPages());

			uint lSize = 0;
			// A 4-byte buffer is too small. The call returns 0 and sets lSize to the needed
			// length, and the dirty flag stays set because nothing was written.
			Assert.Equal(0U, lPackage.writePackageToBuffer(new byte[4], 4, ref lSize));
			Assert.True(lSize > 4);
			Assert.Equal(1U, lPackage.getDirty());
			byte[] lBuffer = new byte[lSize];
			// A buffer of exactly the reported size is accepted, and the successful write clears
			// the dirty flag.
			Assert.Equal(1U, lPackage.writePackageToBuffer(lBuffer, lSize, ref lSize));
			Assert.Equal(0U, lPackage.getDirty());

			// The third page is added after the buffer save. The buffer therefore still holds two
			// pages (checked last), while the file written next holds three.
			lDoc.createPage();
			Assert.Equal(1U, lPackage.hasOutputFilename());
			Assert.Equal(lOut, lPackage.getOutputFilename());
			lPackage.writePackageToFile();
			Assert.Equal(0U, lPackage.getDirty());
			NOPackage lAgain = NOPackage.readPackageFromFile(lOut);
			Assert.Equal(3U, lAgain.getNumberOfPages());
			double lWidth = 0, lHeight = 0;
			lAgain.getDocument(0).getPage(2).getPageSize(ref lWidth, ref lHeight);
			// A page from createPage gets 816 × 1056, the same page extent that PageObjectTests
			// passes to findObjectAt.
			Assert.Equal((816.0, 1056.0), (lWidth, lHeight));
			Assert.Equal(2U, NOPackage.readPackageFromBuffer("x.xps", lBuffer, lSize).getNumberOfPages());
		}

		[Fact]
		public void savingWithoutOutputNameThrowsNothingToActOn()
		{
			// With an empty output name there is no file to write to, and writePackageToFile
			// without an argument fails with code 4.
			NOPackage lPackage = NOPackage.createPackage(1, "");
			NOException lError = Assert.Throws<NOException>(() => lPackage.writePackageToFile());
			Assert.Equal(4U, lError.getError());
		}

		[Fact]
		public void openCountNavigateAndInsertACopyOfAPage()
		{
			NOPackage lPackage = twoPages();
			Assert.Equal(1U, lPackage.getNumberOfDocuments());
			NODocument lDoc = lPackage.getDocument(0);
			Assert.Equal(2U, lDoc.getNumberOfPages());
			NOPage lPage = lDoc.getPage(1);
			double lWidth = 0, lHeight = 0;
			lPage.getPageSize(ref lWidth, ref lHeight);
			Assert.Equal((400.0, 300.0), (lWidth, lHeight));
			Assert.Equal(1U, lPage.getPageNumber());
			Assert.Equal(0U, lPage.getDocument().getDocumentNumber());
			Assert.Equal(1U, lDoc.getPageNumberOf(lPage));
			// A page rebuilt only from the package and the page's part ID resolves to the same
			// page index 1.
			Assert.Equal(1U, new NOPage(ref lPackage, (ushort)lPage.getPartID()).getPageNumber());

			// The copy goes in at index 0, so the document grows to three pages. The copy keeps
			// the 400 × 300 size but gets a part name of its own.
			NOPage lCopy = lDoc.insertPage(lPage, 0);
			Assert.Equal(3U, lDoc.getNumberOfPages());
			Assert.Equal(0U, lCopy.getPageNumber());
			lCopy.getPageSize(ref lWidth, ref lHeight);
			Assert.Equal((400.0, 300.0), (lWidth, lHeight));
			Assert.NotEqual(lPage.getPartName(), lCopy.getPartName());
		}

		[Fact]
		public void openErrorsThrowWithTheirCodes()
		{
			Assert.Equal(2U, Assert.Throws<NOException>(() => NOPackage.readPackageFromFile("/nonexistent/none.xps")).getError());
			byte[] lJunk = Encoding.UTF8.GetBytes("not a zip at all");
			Assert.Equal(3U, Assert.Throws<NOException>(() => NOPackage.readPackageFromBuffer("j.xps", lJunk, (uint)lJunk.Length)).getError());
			Assert.Equal(2U, Assert.Throws<NOException>(() => NOPackage.readPackageFromFile(Path.GetTempPath())).getError());
			byte[] lCut = TestXps.build(new[] { TestXps.page("") }, null, null, "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relat");
			Assert.Equal(3U, Assert.Throws<NOException>(() => NOPackage.readPackageFromBuffer("c.xps", lCut, (uint)lCut.Length)).getError());
			NOPackage lPackage = twoPages();
			// Page index 2 and document index 1 are one past the end. Only a nonzero code is
			// required there, while an unknown part ID 9999 must give exactly code 1.
			Assert.NotEqual(0U, Assert.Throws<NOException>(() => lPackage.getDocument(0).getPage(2)).getError());
			Assert.NotEqual(0U, Assert.Throws<NOException>(() => lPackage.getDocument(1)).getError());
			Assert.Equal(1U, Assert.Throws<NOException>(() => new NOPage(ref lPackage, 9999)).getError());
			NODocument lStale = lPackage.getDocument(0);
			NOPackage.destroyPackage(ref lPackage);
			// A new package with a page is made right after the destroy. The stale document handle
			// must still fail with code 1 instead of answering for the new package.
			NOPackage.createPackage(1, "").getDocument(0).createPage();
			Assert.Equal(1U, Assert.Throws<NOException>(() => lStale.getNumberOfPages()).getError());
		}

		[Fact]
		public void corePropertiesSurviveSaveAndReopen()
		{
			NOPackage lPackage = twoPages();
			// A package read without core properties reports 0, yet getCoreProperties still
			// returns an object that can be set and is saved with the package.
			Assert.Equal(0U, lPackage.hasCoreProperties());
			NOCoreProperties lCore = lPackage.getCoreProperties();
			lCore.setProperty(CoreProperty.Type.Title, "Report <1> & more");
			lCore.setProperty(CoreProperty.Type.Creator, "Ann");
			lCore.setProperty(CoreProperty.Type.Created, "2026-01-02T00:00:00Z");
			// Title is set twice. Only the second value comes back after reopening, and the angle
			// brackets and ampersand round-trip unchanged through the API.
			lCore.setProperty(CoreProperty.Type.Title, "Report <2> & more");
			string lOut = TestXps.tempFile(".xps");
			lPackage.writePackageToFile(lOut);

			NOPackage lAgain = NOPackage.readPackageFromFile(lOut);
			Assert.Equal(1U, lAgain.hasCoreProperties());
			NOCoreProperties lRead = lAgain.getCoreProperties();
			Assert.Equal("Report <2> & more", lRead.getProperty(CoreProperty.Type.Title));
			Assert.Equal("Ann", lRead.getProperty(CoreProperty.Type.Creator));
			Assert.Equal("2026-01-02T00:00:00Z", lRead.getProperty(CoreProperty.Type.Created));
			// A property that was never set reads back as an empty string. The
			// MaximumNumberOfCorePropertyTypes enum value is not a real property, and asking for
			// it throws.
			Assert.Equal("", lRead.getProperty(CoreProperty.Type.Subject));
			Assert.Throws<NOException>(() => lRead.getProperty(CoreProperty.Type.MaximumNumberOfCorePropertyTypes));
		}

		[Fact]
		public void createdAndModifiedAreTypedW3CDTF()
		{
			NOPackage lPackage = NOPackage.createPackage(1, "");
			NOCoreProperties lCore = lPackage.getCoreProperties();
			lCore.setProperty(CoreProperty.Type.Created, "2026-01-02T03:04:05Z");
			lCore.setProperty(CoreProperty.Type.Modified, "2026-02-03T04:05:06Z");
			// Modified is set twice, so the saved stream must still hold a single modified element
			// with the last value.
			lCore.setProperty(CoreProperty.Type.Modified, "2026-03-04T05:06:07Z");
			string lOut = TestXps.tempFile(".xps");
			lPackage.writePackageToFile(lOut);

			NOCoreProperties lRead = NOPackage.readPackageFromFile(lOut).getCoreProperties();
			// getContentStreamLength sizes the buffer exactly, and the raw core-properties XML is
			// then parsed directly.
			byte[] lStream = new byte[lRead.getContentStreamLength()];
			lRead.getContentStream(lStream, (uint)lStream.Length);
			XElement lRoot = XDocument.Parse(Encoding.UTF8.GetString(lStream)).Root;
			XNamespace lTerms = "http://purl.org/dc/terms/", lXsi = "http://www.w3.org/2001/XMLSchema-instance";
			foreach (string lName in new[] { "created", "modified" })
			{
				// Assert.Single fails on a duplicate element as well as on a missing one. The
				// xsi:type of each element must be dcterms:W3CDTF.
				Assert.Equal("dcterms:W3CDTF", (string)Assert.Single(lRoot.Elements(lTerms + lName)).Attribute(lXsi + "type"));
			}
			Assert.Equal("2026-01-02T03:04:05Z", lRead.getProperty(CoreProperty.Type.Created));
			Assert.Equal("2026-03-04T05:06:07Z", lRead.getProperty(CoreProperty.Type.Modified));
		}

		/// <summary>
		/// Seven arbitrary bytes stored as the thumbnail part. The tests compare both the size and
		/// the exact bytes read back.
		/// </summary>
		private static readonly byte[] mThumb = { 0x89, 0x50, 0x4E, 0x47, 1, 2, 3 };

		private static NOPackage withThumbnail()
		{
			// The root relationships point at the fixed document sequence and, through the
			// thumbnail relationship type, at /Metadata/thumb.png. The thumbnail bytes are added
			// as the extra zip entry under that name, without the leading slash.
			string lRels = "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"R0\" Type=\"http://schemas.microsoft.com/xps/2005/06/fixedrepresentation\" Target=\"/FixedDocumentSequence.fdseq\"/><Relationship Id=\"R1\" Type=\"http://schemas.openxmlformats.org/package/2006/relationships/metadata/thumbnail\" Target=\"/Metadata/thumb.png\"/></Relationships>";
			byte[] lBytes = TestXps.build(new[] { TestXps.page("") }, new[] { ("Metadata/thumb.png", mThumb) }, null, lRels);
			return NOPackage.readPackageFromBuffer("t.xps", lBytes, (uint)lBytes.Length);
		}

		[Fact]
		public void thumbnailBytesOfAPackageThatHasOne()
		{
			NOPackage lPackage = withThumbnail();
			Assert.Equal(1U, lPackage.hasThumbnail());
			NOThumbnail lThumb = lPackage.getThumbnail();
			Assert.Equal(7U, lThumb.getImageSize());
			byte[] lData = new byte[7];
			lThumb.getImageData(lData, 7);
			Assert.Equal(mThumb, lData);
			// twoPages has no thumbnail relationship, so hasThumbnail is 0 and getThumbnail
			// throws.
			Assert.Equal(0U, twoPages().hasThumbnail());
			Assert.Throws<NOException>(() => twoPages().getThumbnail());
		}

		[Fact]
		public void aPackageHeldAsAPartWithResourcesAnswersForItsThumbnail()
		{
			// The same package is used through a NOPartWithResources reference. The thumbnail
			// answers must match the NOPackage ones, with code 4 when there is no thumbnail.
			NOPartWithResources lPart = withThumbnail();
			Assert.Equal(1U, lPart.hasThumbnail());
			byte[] lData = new byte[7];
			lPart.getThumbnail().getImageData(lData, 7);
			Assert.Equal(mThumb, lData);
			NOPartWithResources lBare = twoPages();
			Assert.Equal(0U, lBare.hasThumbnail());
			Assert.Equal(4U, Assert.Throws<NOException>(() => lBare.getThumbnail()).getError());
		}

		[Fact]
		public void partsAreListedAndAPageStreamIsReplaced()
		{
			NOPackage lPackage = twoPages();
			NOVector lParts = new NOVector(ref lPackage);
			// getParts fills the vector with part IDs and returns how many it added, which must
			// equal the vector's size.
			uint lCount = lPackage.getParts(lParts);
			Assert.Equal(lCount, lParts.size());
			bool lSawPage = false;
			for (uint i = 0; i < lCount; i++)
			{
				NOPartBased lPart = new NOPartBased(ref lPackage, lParts.getPartIDAtIndex(i));
				// Part names count pages from 1, so page index 0 is /Documents/1/Pages/1.fpage,
				// and its handler type must be FixedPage.
				lSawPage |= lPart.getPartName() == "/Documents/1/Pages/1.fpage" && lPart.mHandler.mType == (uint)NCommon.Part.Type.FixedPage;
			}
			Assert.True(lSawPage);

			NOPage lPage = lPackage.getDocument(0).getPage(0);
			byte[] lStream = new byte[lPage.getContentStreamLength()];
			lPage.getContentStream(lStream, (uint)lStream.Length);
			Assert.Contains("M 0,0 L 10,0", Encoding.UTF8.GetString(lStream));
			byte[] lNew = Encoding.UTF8.GetBytes(TestXps.page("<Canvas/>", 100, 200));
			// Replacing the stream re-reads the page, so the size now follows the new markup's 100
			// × 200.
			lPage.replaceContentStream(lNew, (uint)lNew.Length);
			double lWidth = 0, lHeight = 0;
			lPage.getPageSize(ref lWidth, ref lHeight);
			Assert.Equal((100.0, 200.0), (lWidth, lHeight));
			byte[] lBad = Encoding.UTF8.GetBytes("<FixedPage><unclosed></FixedPage>");
			// Malformed XML is rejected with code 3. The page keeps the previous content, so its
			// width is still 100.
			Assert.Equal(3U, Assert.Throws<NOException>(() => lPage.replaceContentStream(lBad, (uint)lBad.Length)).getError());
			lPage.getPageSize(ref lWidth, ref lHeight);
			Assert.Equal(100.0, lWidth);
		}

		[Fact]
		public void addDocumentCopiesPagesAndReportsProgress()
		{
			NOPackage lTarget = NOPackage.createPackage(1, "");
			ProgressRecorder lProgress = new ProgressRecorder();
			// The target was created with one document, so the copied document becomes index 1.
			// The reporter is called once per copied page with the percentage done: 2 pages give
			// 50 and then 100.
			lTarget.addDocument(twoPages().getDocument(0), lProgress.mReporter);
			Assert.Equal(new uint[] { 50, 100 }, lProgress.mCalls);
			Assert.Equal(2U, lTarget.getNumberOfDocuments());
			Assert.Equal(2U, lTarget.getDocument(1).getNumberOfPages());
			Assert.Equal(1U, lTarget.getDocumentNumberOf(lTarget.getDocument(1)));
		}
	}
}
