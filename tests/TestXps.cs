/*
 * Builds the tests' inputs: XPS packages zipped in memory from page markup, small PNG images
 * written chunk by chunk with their CRCs, and unique temporary file names. ProgressRecorder turns
 * a managed delegate into a native function pointer whose calls collect the reported percentages.
 * open reads what build assembles, and bytes writes a package back out with a size query followed
 * by the real write.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Runtime.InteropServices;
using System.Text;

// The engine is called from one thread at a time, so the test classes run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace CalbeVik.Tests
{
	/// <summary>A progress reporter that records the percentages the engine reports to it.</summary>
	public sealed class ProgressRecorder
	{
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate void Progress(IntPtr pHandler, uint pPercent);

		/// <summary>
		/// Kept in a field so the delegate lives as long as the recorder; if it were collected, the
		/// pointer stored in mReporter would point to no live code.
		/// </summary>
		private readonly Progress mProgress;
		public readonly List<uint> mCalls = new List<uint>();
		public readonly NOProgressReporter mReporter = new NOProgressReporter();

		public ProgressRecorder()
		{
			// Each call appends its percentage in the order the calls arrive; the handle argument
			// is ignored.
			mProgress = (pHandler, pPercent) => mCalls.Add(pPercent);
			mReporter.mHandler.mFunction = Marshal.GetFunctionPointerForDelegate(mProgress);
		}
	}

	/// <summary>
	/// Builds small XPS packages for the tests: one document whose pages hold the given markup.
	/// </summary>
	public static class TestXps
	{
		public const string mFixedPage = "<FixedPage xmlns=\"http://schemas.microsoft.com/xps/2005/06\" xml:lang=\"en-US\" Width=\"{0}\" Height=\"{1}\">{2}</FixedPage>";

		public static string page(string pBody, double pWidth = 816, double pHeight = 1056)
		{
			// The invariant culture writes a width of 8.5 as 8.5, never 8,5, whatever the
			// machine's locale.
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, mFixedPage, pWidth, pHeight, pBody);
		}

		/// <summary>
		/// The zipped package: each page is /Documents/1/Pages/N.fpage; pExtra adds parts
		/// (name, bytes) and pPageRels the relationships file of page 1.
		/// </summary>
		public static byte[] build(string[] pPages, (string, byte[])[] pExtra = null, string pPageRels = null, string pRootRels = null)
		{
			MemoryStream lStream = new MemoryStream();
			// leaveOpen keeps lStream usable after the archive is disposed, and the zip's central
			// directory is written only at that disposal, so ToArray must come after the using
			// block.
			using (ZipArchive lZip = new ZipArchive(lStream, ZipArchiveMode.Create, true))
			{
				add(lZip, "[Content_Types].xml", "<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"fdseq\" ContentType=\"application/vnd.ms-package.xps-fixeddocumentsequence+xml\"/><Default Extension=\"fdoc\" ContentType=\"application/vnd.ms-package.xps-fixeddocument+xml\"/><Default Extension=\"fpage\" ContentType=\"application/vnd.ms-package.xps-fixedpage+xml\"/><Default Extension=\"ttf\" ContentType=\"application/vnd.ms-opentype\"/><Default Extension=\"odttf\" ContentType=\"application/vnd.ms-package.obfuscated-opentype\"/><Default Extension=\"png\" ContentType=\"image/png\"/><Default Extension=\"jpg\" ContentType=\"image/jpeg\"/><Default Extension=\"xml\" ContentType=\"application/vnd.openxmlformats-package.core-properties+xml\"/></Types>");
				// A pRootRels without the fixed-representation relationship to the sequence gives
				// an OPC package that is not an XPS document.
				add(lZip, "_rels/.rels", pRootRels ?? "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"R0\" Type=\"http://schemas.microsoft.com/xps/2005/06/fixedrepresentation\" Target=\"/FixedDocumentSequence.fdseq\"/></Relationships>");
				add(lZip, "FixedDocumentSequence.fdseq", "<FixedDocumentSequence xmlns=\"http://schemas.microsoft.com/xps/2005/06\"><DocumentReference Source=\"/Documents/1/FixedDocument.fdoc\"/></FixedDocumentSequence>");
				StringBuilder lDoc = new StringBuilder("<FixedDocument xmlns=\"http://schemas.microsoft.com/xps/2005/06\">");
				for (int i = 0; i < pPages.Length; i++)
				{
					// Pages are numbered from 1, so pPages[0] becomes Pages/1.fpage, referenced
					// relative to the fixed document's folder.
					lDoc.Append("<PageContent Source=\"Pages/" + (i + 1) + ".fpage\"/>");
					add(lZip, "Documents/1/Pages/" + (i + 1) + ".fpage", pPages[i]);
				}
				add(lZip, "Documents/1/FixedDocument.fdoc", lDoc.Append("</FixedDocument>").ToString());
				if (pPageRels != null)
				{
					add(lZip, "Documents/1/Pages/_rels/1.fpage.rels", pPageRels);
				}
				// A null pExtra adds nothing; these parts are written as raw bytes and take their
				// content type from the extension defaults above.
				foreach ((string lName, byte[] lData) in pExtra ?? new (string, byte[])[0])
				{
					using (Stream lEntry = lZip.CreateEntry(lName).Open())
					{
						lEntry.Write(lData, 0, lData.Length);
					}
				}
			}
			return lStream.ToArray();
		}

		public static NOPackage open(string[] pPages, (string, byte[])[] pExtra = null, string pPageRels = null)
		{
			byte[] lBytes = build(pPages, pExtra, pPageRels);
			return NOPackage.readPackageFromBuffer("test.xps", lBytes, (uint)lBytes.Length);
		}

		/// <summary>The text that a getter taking an NOString gives.</summary>
		public static string text(Action<NOString> pGet)
		{
			NOString lString = new NOString();
			pGet(lString);
			return lString.getUTF8String();
		}

		/// <summary>The package as writePackageToBuffer writes it.</summary>
		public static byte[] bytes(NOPackage pPackage)
		{
			uint lSize = 0;
			// The first call, on an empty buffer, serves only for the size it leaves in lSize; the
			// second fills a buffer of exactly that size.
			pPackage.writePackageToBuffer(new byte[0], 0, ref lSize);
			byte[] lBuffer = new byte[lSize];
			pPackage.writePackageToBuffer(lBuffer, lSize, ref lSize);
			return lBuffer;
		}

		/// <summary>A black w × h RGB PNG, with a pHYs chunk when pPixelsPerMetre > 0.</summary>
		public static byte[] png(int pW, int pH, uint pPixelsPerMetre = 0)
		{
			MemoryStream lOut = new MemoryStream();
			lOut.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			// Width and height big-endian, then bit depth 8, colour type 2 (RGB) and zero for the
			// compression, filter and interlace methods.
			chunk(lOut, "IHDR", be(pW), be(pH), new byte[] { 8, 2, 0, 0, 0 });
			if (pPixelsPerMetre > 0)
			{
				chunk(lOut, "pHYs", be((int)pPixelsPerMetre), be((int)pPixelsPerMetre), new byte[] { 1 });
			}
			MemoryStream lCompressed = new MemoryStream();
			using (ZLibStream lZlib = new ZLibStream(lCompressed, CompressionLevel.Optimal, true))
			{
				// Each row is one filter byte plus three bytes per pixel, all zero, so the image
				// is black: png(4, 2) compresses (4 × 3 + 1) × 2 = 26 zero bytes.
				lZlib.Write(new byte[(pW * 3 + 1) * pH]);
			}
			chunk(lOut, "IDAT", lCompressed.ToArray());
			chunk(lOut, "IEND");
			return lOut.ToArray();
		}

		private static byte[] be(int pValue)
		{
			// Big-endian order: 300 becomes 00 00 01 2C.
			return new byte[] { (byte)(pValue >> 24), (byte)(pValue >> 16), (byte)(pValue >> 8), (byte)pValue };
		}

		private static void chunk(MemoryStream pOut, string pType, params byte[][] pParts)
		{
			MemoryStream lBody = new MemoryStream();
			lBody.Write(Encoding.ASCII.GetBytes(pType));
			foreach (byte[] lPart in pParts)
			{
				lBody.Write(lPart);
			}
			byte[] lData = lBody.ToArray();
			uint lCrc = 0xFFFFFFFF;
			foreach (byte lByte in lData)
			{
				lCrc ^= lByte;
				for (int k = 0; k < 8; k++)
				{
					// 0 - (lCrc & 1) is all ones when the low bit is set and zero otherwise, so
					// the reflected polynomial is applied only on a set bit; the complement
					// written below completes the CRC-32.
					lCrc = (lCrc >> 1) ^ (0xEDB88320 & (0 - (lCrc & 1)));
				}
			}
			// The length counts the data alone, so the four type bytes at the front of lData are
			// left out.
			pOut.Write(be(lData.Length - 4));
			pOut.Write(lData);
			pOut.Write(be((int)~lCrc));
		}

		public static string tempFile(string pExtension)
		{
			// A GUID in N format is 32 hex digits, which makes the name unique; no file is created
			// here.
			return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + pExtension);
		}

		private static void add(ZipArchive pZip, string pName, string pText)
		{
			// Disposing the writer closes the entry, which must happen before the next CreateEntry
			// because an archive in create mode allows one open entry at a time.
			using (StreamWriter lWriter = new StreamWriter(pZip.CreateEntry(pName).Open()))
			{
				lWriter.Write(pText);
			}
		}
	}
}
