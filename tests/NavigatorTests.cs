using System.IO;
using System.IO.Compression;
using System.Text;
using Xunit;

namespace CalbeVik.Tests
{
	public class NavigatorTests
	{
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
			Assert.Equal(mBody.Substring(0, mBody.IndexOf("<Glyphs")), at(lPage, lNav));
			Assert.Equal(0u, lNav.toChild("path", 1, 0));
			Assert.Equal(1u, lNav.toChild("path", 0, 0));
			Assert.Equal(1u, lNav.toSibling());
			Assert.Equal(0u, lNav.toSibling());
			Assert.Equal("M 1,1 L 2,2", lNav.getAttributeValue("Data"));
			Assert.Equal(0u, lNav.hasAttributeValue("Fill"));
			Assert.Equal(0u, lNav.setAttributeValue("Fill", "#00FF00"));
			Assert.Equal(1u, lNav.addAttribute("Fill", "#00FF00"));
			Assert.Equal(0u, lNav.addAttribute("Fill", "#0000FF"));
			Assert.Equal(1u, lNav.setAttributeValue("Data", "M 5,5 L 6,6"));
			Assert.Equal("<Path Data=\"M 5,5 L 6,6\" Fill=\"#00FF00\"/>", at(lPage, lNav));
			Assert.Equal(1u, lNav.toAttributeValue("Data"));
			Assert.Equal("M 5,5 L 6,6", lNav.getCharacterData());
			Assert.Equal("M 5,5 L 6,6", at(lPage, lNav));
			Assert.Equal(1u, lNav.toParent());
			Assert.Equal(1u, lNav.hasAttributeValue("Fill"));
			NOContentStreamNavigator lRoot = new NOContentStreamNavigator(lPage);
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
			Assert.Equal(1u, lNav.insertChild("Canvas", 1, 1));
			Assert.Equal(1u, lNav.insertAsChild("<Path Name=\"new\" Data=\"M 0,0 L 1,1\"/><x:Note xmlns:x=\"urn:x\">hi</x:Note>"));
			Assert.Equal(0u, lNav.insertAsChild("<Path"));
			Assert.Equal(1u, lNav.insertAsChild(ref lOther));
			Assert.Equal(3u, lNav.getNumberOfChilds());
			Assert.Equal(0u, lNav.toChild("Note", 1, 0));
			Assert.Equal(1u, lNav.toChild("Note", 1, 1));
			Assert.Equal("x:Note", lNav.getName());
			Assert.Equal(1u, lNav.hasCharacterData());
			Assert.Equal("hi", lNav.getCharacterData());
			Assert.Equal(1u, lNav.toParent());
			Assert.Equal(0u, lNav.hasCharacterData());
			Assert.Equal(1u, lNav.toParent());
			Assert.Equal(1u, lNav.toChild(1));
			string lExpected = "<Canvas><Path Name=\"new\" Data=\"M 0,0 L 1,1\"/><x:Note xmlns:x=\"urn:x\">hi</x:Note><Path Name=\"other\" Data=\"M 3,3 L 4,4\"/></Canvas>";
			Assert.Equal(lExpected, at(lPage, lNav));
			string lFile = TestXps.tempFile(".xps");
			lPackage.writePackageToFile(lFile);
			Assert.Contains(lExpected, Encoding.UTF8.GetString(stream(page(NOPackage.readPackageFromFile(lFile)))));
		}

		[Fact]
		public void readsQuotedCsvColumnNames()
		{
			string lFile = TestXps.tempFile(".csv");
			File.WriteAllText(lFile, "\"Name, first\",Age,\"Say \"\"hi\"\"\"\r\nBob,3\n");
			NOStringVector lNames = new NOStringVector();
			NOUtility.getCSVFileColumnNames(lFile, lNames);
			Assert.Equal(3u, lNames.getSize());
			Assert.Equal("Name, first", lNames.getString(0).getUTF8String());
			Assert.Equal("Age", lNames.getString(1).getUTF8String());
			Assert.Equal("Say \"hi\"", lNames.getString(2).getUTF8String());
		}

		[Theory]
		[InlineData("#FF8000", 1, 1, 128 / 255.0, 0)]
		[InlineData("#80FF0000", 128 / 255.0, 1, 0, 0)]
		[InlineData("sc#0.5,0.25,0.75,1", 0.5, 0.25, 0.75, 1)]
		[InlineData(" sc#0.25,0.75,1 ", 1, 0.25, 0.75, 1)]
		[InlineData("#FF8000zz", 0, 0, 0, 0)]
		[InlineData("sc#0.1,0.2,0.3xyz", 0, 0, 0, 0)]
		public void parsesXpsColours(string pText, double pA, double pR, double pG, double pB)
		{
			double lR = -1, lG = -1, lB = -1, lA = -1;
			NOUtility.getColorFromXPSString(pText, ref lR, ref lG, ref lB, ref lA);
			Assert.Equal(new[] { pA, pR, pG, pB }, new[] { lA, lR, lG, lB });
		}

		[Fact]
		public void runsWellFormedScriptsOnly()
		{
			NOPackageMap lIn = new NOPackageMap(new DravoTia.NOVoidHandler()), lOut = new NOPackageMap(new DravoTia.NOVoidHandler());
			Assert.Equal(0u, NOUtility.runScript(Encoding.UTF8.GetBytes("<Script><Unknown a=\"1\"/></Script>\0"), lIn, lOut, new NOProgressReporter(), null));
			Assert.NotEqual(0u, NOUtility.runScript(Encoding.UTF8.GetBytes("<Script><Unknown></Script>\0"), lIn, lOut, new NOProgressReporter(), null));
		}

		[Fact]
		public void printsXpsAndImagesButNotText()
		{
			string lXps = TestXps.tempFile(".xps"), lPng = TestXps.tempFile(".png"), lText = TestXps.tempFile(".txt"), lOut = TestXps.tempFile(".xps");
			File.WriteAllBytes(lXps, TestXps.build(new[] { TestXps.page(mBody) }));
			Assert.Equal(0u, NOUtility.convertToXPSViaPrinter(lXps, lOut, "", "", 1000));
			Assert.Equal(1u, NOPackage.readPackageFromFile(lOut).getNumberOfPages());
			File.WriteAllText(lText, "not a package");
			Assert.NotEqual(0u, NOUtility.convertToXPSViaPrinter(lText, TestXps.tempFile(".xps"), "", "", 1000));
			// an OPC package that is no XPS document is not printed either
			File.WriteAllBytes(lText, TestXps.build(new[] { TestXps.page("") }, null, null, "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"/>"));
			Assert.NotEqual(0u, NOUtility.convertToXPSViaPrinter(lText, TestXps.tempFile(".xps"), "", "", 1000));
			File.WriteAllBytes(lPng, png(4, 2));
			Assert.Equal(0u, NOUtility.convertToXPSViaPrinter(lPng, lOut, "", "", 1000));
			Assert.Equal(1u, NOPackage.readPackageFromFile(lOut).getNumberOfPages());
		}

		static byte[] png(int pWidth, int pHeight)
		{
			MemoryStream lPng = new MemoryStream();
			lPng.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			chunk(lPng, "IHDR", new byte[] { 0, 0, 0, (byte)pWidth, 0, 0, 0, (byte)pHeight, 8, 2, 0, 0, 0 });
			MemoryStream lData = new MemoryStream();
			using (ZLibStream lZ = new ZLibStream(lData, CompressionLevel.Optimal, true))
			{
				lZ.Write(new byte[pHeight * (1 + 3 * pWidth)]);
			}
			chunk(lPng, "IDAT", lData.ToArray());
			chunk(lPng, "IEND", new byte[0]);
			return lPng.ToArray();
		}

		static void chunk(Stream pOut, string pType, byte[] pData)
		{
			byte[] lBody = new byte[pData.Length + 4];
			Encoding.ASCII.GetBytes(pType).CopyTo(lBody, 0);
			pData.CopyTo(lBody, 4);
			uint lCrc = 0xFFFFFFFF;
			foreach (byte lByte in lBody)
			{
				lCrc ^= lByte;
				for (int k = 0; k < 8; k++)
				{
					lCrc = (lCrc >> 1) ^ (0xEDB88320 & (0u - (lCrc & 1)));
				}
			}
			pOut.Write(new[] { (byte)(pData.Length >> 24), (byte)(pData.Length >> 16), (byte)(pData.Length >> 8), (byte)pData.Length });
			pOut.Write(lBody);
			lCrc = ~lCrc;
			pOut.Write(new[] { (byte)(lCrc >> 24), (byte)(lCrc >> 16), (byte)(lCrc >> 8), (byte)lCrc });
		}
	}
}
