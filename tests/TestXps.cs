using System;
using System.IO;
using System.IO.Compression;
using System.Text;

// The engine is called from one thread at a time, so the test classes run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace CalbeVik.Tests
{
	/// <summary>
	/// Builds small XPS packages for the tests: one document whose pages hold the given markup.
	/// </summary>
	public static class TestXps
	{
		public const string mFixedPage = "<FixedPage xmlns=\"http://schemas.microsoft.com/xps/2005/06\" xml:lang=\"en-US\" Width=\"{0}\" Height=\"{1}\">{2}</FixedPage>";

		public static string page(string pBody, double pWidth = 816, double pHeight = 1056)
		{
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, mFixedPage, pWidth, pHeight, pBody);
		}

		/// <summary>
		/// The zipped package: each page is /Documents/1/Pages/N.fpage; pExtra adds parts
		/// (name, bytes) and pPageRels the relationships file of page 1.
		/// </summary>
		public static byte[] build(string[] pPages, (string, byte[])[] pExtra = null, string pPageRels = null, string pRootRels = null)
		{
			MemoryStream lStream = new MemoryStream();
			using (ZipArchive lZip = new ZipArchive(lStream, ZipArchiveMode.Create, true))
			{
				add(lZip, "[Content_Types].xml", "<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"fdseq\" ContentType=\"application/vnd.ms-package.xps-fixeddocumentsequence+xml\"/><Default Extension=\"fdoc\" ContentType=\"application/vnd.ms-package.xps-fixeddocument+xml\"/><Default Extension=\"fpage\" ContentType=\"application/vnd.ms-package.xps-fixedpage+xml\"/><Default Extension=\"ttf\" ContentType=\"application/vnd.ms-opentype\"/><Default Extension=\"odttf\" ContentType=\"application/vnd.ms-package.obfuscated-opentype\"/><Default Extension=\"png\" ContentType=\"image/png\"/><Default Extension=\"jpg\" ContentType=\"image/jpeg\"/><Default Extension=\"xml\" ContentType=\"application/vnd.openxmlformats-package.core-properties+xml\"/></Types>");
				add(lZip, "_rels/.rels", pRootRels ?? "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"R0\" Type=\"http://schemas.microsoft.com/xps/2005/06/fixedrepresentation\" Target=\"/FixedDocumentSequence.fdseq\"/></Relationships>");
				add(lZip, "FixedDocumentSequence.fdseq", "<FixedDocumentSequence xmlns=\"http://schemas.microsoft.com/xps/2005/06\"><DocumentReference Source=\"/Documents/1/FixedDocument.fdoc\"/></FixedDocumentSequence>");
				StringBuilder lDoc = new StringBuilder("<FixedDocument xmlns=\"http://schemas.microsoft.com/xps/2005/06\">");
				for (int i = 0; i < pPages.Length; i++)
				{
					lDoc.Append("<PageContent Source=\"Pages/" + (i + 1) + ".fpage\"/>");
					add(lZip, "Documents/1/Pages/" + (i + 1) + ".fpage", pPages[i]);
				}
				add(lZip, "Documents/1/FixedDocument.fdoc", lDoc.Append("</FixedDocument>").ToString());
				if (pPageRels != null)
				{
					add(lZip, "Documents/1/Pages/_rels/1.fpage.rels", pPageRels);
				}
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

		public static string tempFile(string pExtension)
		{
			return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + pExtension);
		}

		private static void add(ZipArchive pZip, string pName, string pText)
		{
			using (StreamWriter lWriter = new StreamWriter(pZip.CreateEntry(pName).Open()))
			{
				lWriter.Write(pText);
			}
		}
	}
}
