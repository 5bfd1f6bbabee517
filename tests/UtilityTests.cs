/*
 * Exercises the NOUtility helpers for CSV header reading, XPS colour strings, script running and
 * convertToXPSViaPrinter, working on temporary files named by TestXps.tempFile.
 */
using System.IO;
using System.Text;
using Xunit;

namespace CalbeVik.Tests
{
	public class UtilityTests
	{
		[Fact]
		public void readsQuotedCsvColumnNames()
		{
			string lFile = TestXps.tempFile(".csv");
			// Only the header is read: quoted fields keep their commas, doubled quotes stand for
			// one quote, and the CRLF ends the header before Bob,3.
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
			string lOutput = null;
			// The script bytes end in a zero byte. A well-formed script with an unknown element
			// returns 0 and sets the output to empty, while unclosed markup gives a nonzero
			// result.
			Assert.Equal(0u, NOUtility.runScript(Encoding.UTF8.GetBytes("<Script><Unknown a=\"1\"/></Script>\0"), lIn, lOut, new NOProgressReporter(), ref lOutput));
			Assert.Equal("", lOutput);
			Assert.NotEqual(0u, NOUtility.runScript(Encoding.UTF8.GetBytes("<Script><Unknown></Script>\0"), lIn, lOut, new NOProgressReporter(), ref lOutput));
		}

		[Fact]
		public void printsXpsAndImagesButNotText()
		{
			string lXps = TestXps.tempFile(".xps"), lPng = TestXps.tempFile(".png"), lText = TestXps.tempFile(".txt"), lOut = TestXps.tempFile(".xps");
			File.WriteAllBytes(lXps, TestXps.build(new[] { TestXps.page("") }));
			// A blank one-page XPS comes out as one page, a plain text file and a package without
			// the XPS root relationship both fail, and a 4 × 2 PNG becomes one page.
			Assert.Equal(0u, NOUtility.convertToXPSViaPrinter(lXps, lOut, "", "", 1000));
			Assert.Equal(1u, NOPackage.readPackageFromFile(lOut).getNumberOfPages());
			File.WriteAllText(lText, "not a package");
			Assert.NotEqual(0u, NOUtility.convertToXPSViaPrinter(lText, TestXps.tempFile(".xps"), "", "", 1000));
			// an OPC package that is no XPS document is not printed either
			File.WriteAllBytes(lText, TestXps.build(new[] { TestXps.page("") }, null, null, "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"/>"));
			Assert.NotEqual(0u, NOUtility.convertToXPSViaPrinter(lText, TestXps.tempFile(".xps"), "", "", 1000));
			File.WriteAllBytes(lPng, TestXps.png(4, 2));
			Assert.Equal(0u, NOUtility.convertToXPSViaPrinter(lPng, lOut, "", "", 1000));
			Assert.Equal(1u, NOPackage.readPackageFromFile(lOut).getNumberOfPages());
		}
	}
}
