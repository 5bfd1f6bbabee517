using System;
using CalbeVik;

namespace Example
{
	/// <summary>
	/// Opens the XPS package named on the command line (or creates one), prints its documents,
	/// pages and page sizes, saves a copy beside it, renders its first page to a TIFF file and
	/// exports it to PDF.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] pArgs)
		{
			NOPackage lPackage;
			string lCopy;
			if (pArgs.Length > 0)
			{
				lPackage = NOPackage.readPackageFromFile(pArgs[0]);
				lCopy = System.IO.Path.ChangeExtension(pArgs[0], ".copy.xps");
			}
			else
			{
				lPackage = NOPackage.createPackage(1, "");
				lPackage.getDocument(0).createPage();
				lCopy = "example.xps";
			}
			for (uint d = 0; d < lPackage.getNumberOfDocuments(); d++)
			{
				NODocument lDoc = lPackage.getDocument(d);
				Console.WriteLine("document " + d + ": " + lDoc.getNumberOfPages() + " pages");
				for (uint p = 0; p < lDoc.getNumberOfPages(); p++)
				{
					double lWidth = 0, lHeight = 0;
					lDoc.getPage(p).getPageSize(ref lWidth, ref lHeight);
					Console.WriteLine("  page " + p + ": " + lWidth + " x " + lHeight);
				}
			}
			lPackage.writePackageToFile(lCopy);
			Console.WriteLine("saved " + lCopy);
			if (lPackage.getNumberOfPages() > 0)
			{
				// The first page as a TIFF at 96 dpi (one pixel per page unit), the package as a PDF.
				NOPage lFirst = lPackage.getDocument(0).getPage(0);
				double lWidth = 0, lHeight = 0;
				lFirst.getPageSize(ref lWidth, ref lHeight);
				string lTiff = System.IO.Path.ChangeExtension(lCopy, ".tif"), lPdf = System.IO.Path.ChangeExtension(lCopy, ".pdf");
				lFirst.renderToTiff(lTiff, (uint)lWidth, (uint)lHeight, 96, 1);
				lPackage.exportToPDF(lPdf, new NOProgressReporter());
				Console.WriteLine("rendered " + lTiff + ", exported " + lPdf);
			}
			return 0;
		}
	}
}
