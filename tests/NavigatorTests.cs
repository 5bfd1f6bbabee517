/*
 * Tests NOContentStreamNavigator, a cursor over one page's markup that moves between elements and
 * attributes and reports each node's byte range in the content stream. The at helper reads that
 * range from a fresh copy of the stream, so each check sees the markup as it is after the edits so
 * far. Moves return 1 on success and 0 when refused, and in the cases checked here a refused move
 * leaves the cursor where it was.
 */
using System.Text;
using Xunit;

namespace CalbeVik.Tests
{
	public class NavigatorTests
	{
		/// <summary>
		/// The canvas holds two Paths and only the first has Fill. Glyphs is the page's second
		/// child.
		/// </summary>
		const string mBody = "<Canvas Name=\"c\"><Path Data=\"M 0,0 L 9,9\" Fill=\"#FF0000\"/><Path Data=\"M 1,1 L 2,2\"/></Canvas><Glyphs OriginX=\"1\" OriginY=\"2\"/>";

		static NOPage page(NOPackage pPackage) => pPackage.getDocument(0).getPage(0);

		static byte[] stream(NOPage pPage)
		{
			uint lLen = pPage.getContentStreamLength();
			byte[] lBytes = new byte[lLen];
			pPage.getContentStream(lBytes, lLen);
			return lBytes;
		}

		static string at(NOPage pPage, NOContentStreamNavigator pNav)
		{
			uint lPos = 0, lLen = 0;
			// getNodeInfo gives the node's byte offset and length, and the stream is read again on
			// each call so that edits show up.
			pNav.getNodeInfo(ref lPos, ref lLen);
			return Encoding.UTF8.GetString(stream(pPage), (int)lPos, (int)lLen);
		}

		[Fact]
		public void walksAPageAndMovesOnlyWhereItCan()
		{
			NOPage lPage = page(TestXps.open(new[] { TestXps.page(mBody) }));
			NOContentStreamNavigator lNav = new NOContentStreamNavigator(lPage);
			Assert.Equal("FixedPage", lNav.getName());
			Assert.Equal(2u, lNav.getNumberOfChilds());
			Assert.Equal(0u, lNav.toParent());
			Assert.Equal(0u, lNav.toChild(2));
			Assert.Equal("FixedPage", lNav.getName());
			Assert.Equal(1u, lNav.toChild(0));
			Assert.Equal("c", lNav.getAttributeValue("Name"));
			// An element's range runs from its start tag to its end tag, here mBody up to the
			// Glyphs.
			Assert.Equal(mBody.Substring(0, mBody.IndexOf("<Glyphs")), at(lPage, lNav));
			// With the first flag set to 1, lowercase "path" does not match Path, and with 0 it
			// does.
			Assert.Equal(0u, lNav.toChild("path", 1, 0));
			Assert.Equal(1u, lNav.toChild("path", 0, 0));
			Assert.Equal(1u, lNav.toSibling());
			// The second Path has no next sibling, so the move fails and the cursor stays on that
			// Path, as the Data check shows.
			Assert.Equal(0u, lNav.toSibling());
			Assert.Equal("M 1,1 L 2,2", lNav.getAttributeValue("Data"));
			Assert.Equal(0u, lNav.hasAttributeValue("Fill"));
			// setAttributeValue only changes an attribute that exists, and addAttribute only adds
			// one that is missing. So the first set fails, the first add succeeds and the second
			// add fails.
			Assert.Equal(0u, lNav.setAttributeValue("Fill", "#00FF00"));
			Assert.Equal(1u, lNav.addAttribute("Fill", "#00FF00"));
			Assert.Equal(0u, lNav.addAttribute("Fill", "#0000FF"));
			Assert.Equal(1u, lNav.setAttributeValue("Data", "M 5,5 L 6,6"));
			// The added attribute is written after Data.
			Assert.Equal("<Path Data=\"M 5,5 L 6,6\" Fill=\"#00FF00\"/>", at(lPage, lNav));
			// On an attribute, the character data and the node range are the value text alone.
			Assert.Equal(1u, lNav.toAttributeValue("Data"));
			Assert.Equal("M 5,5 L 6,6", lNav.getCharacterData());
			Assert.Equal("M 5,5 L 6,6", at(lPage, lNav));
			Assert.Equal(1u, lNav.toParent());
			Assert.Equal(1u, lNav.hasAttributeValue("Fill"));
			NOContentStreamNavigator lRoot = new NOContentStreamNavigator(lPage);
			// A fresh navigator's mCursor is the root's ID, so toID jumps back to the page. An
			// unknown ID returns 0 and does not move the cursor.
			Assert.Equal(1u, lNav.toID(lRoot.mHandler.mCursor));
			Assert.Equal(2u, lNav.getNumberOfChilds());
			Assert.Equal(0u, lNav.toID(9999));
			Assert.Equal("FixedPage", lNav.getName());
		}

		[Fact]
		public void editsShowInTheStreamAndSurviveASave()
		{
			NOPackage lPackage = TestXps.open(new[] { TestXps.page(mBody) });
			NOPage lPage = page(lPackage);
			NOContentStreamNavigator lNav = new NOContentStreamNavigator(lPage);
			NOContentStreamNavigator lOther = new NOContentStreamNavigator(page(TestXps.open(new[] { TestXps.page("<Path Name=\"other\" Data=\"M 3,3 L 4,4\"/>") })));
			Assert.Equal(1u, lOther.toChild(0));
			// The cursor ends on the new Canvas: the three inserted children are counted on it,
			// and it is found later as page child 1.
			Assert.Equal(1u, lNav.insertChild("Canvas", 1, 1));
			Assert.Equal(1u, lNav.insertAsChild("<Path Name=\"new\" Data=\"M 0,0 L 1,1\"/><x:Note xmlns:x=\"urn:x\">hi</x:Note>"));
			// Markup that is not well formed is refused.
			Assert.Equal(0u, lNav.insertAsChild("<Path"));
			Assert.Equal(1u, lNav.insertAsChild(ref lOther));
			Assert.Equal(3u, lNav.getNumberOfChilds());
			Assert.Equal(0u, lNav.toChild("Note", 1, 0));
			// "Note" matches the prefixed x:Note only when the last flag is 1.
			Assert.Equal(1u, lNav.toChild("Note", 1, 1));
			Assert.Equal("x:Note", lNav.getName());
			Assert.Equal(1u, lNav.hasCharacterData());
			Assert.Equal("hi", lNav.getCharacterData());
			Assert.Equal(1u, lNav.toParent());
			// The Canvas has child elements but no text of its own.
			Assert.Equal(0u, lNav.hasCharacterData());
			Assert.Equal(1u, lNav.toParent());
			Assert.Equal(1u, lNav.toChild(1));
			string lExpected = "<Canvas><Path Name=\"new\" Data=\"M 0,0 L 1,1\"/><x:Note xmlns:x=\"urn:x\">hi</x:Note><Path Name=\"other\" Data=\"M 3,3 L 4,4\"/></Canvas>";
			Assert.Equal(lExpected, at(lPage, lNav));
			string lFile = TestXps.tempFile(".xps");
			lPackage.writePackageToFile(lFile);
			// The edited Canvas appears verbatim in the reopened page's stream.
			Assert.Contains(lExpected, Encoding.UTF8.GetString(stream(page(NOPackage.readPackageFromFile(lFile)))));
		}
	}
}
