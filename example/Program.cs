using System;
using CalbeVik;

namespace Example
{
	/// <summary>
	/// Opens the XPS package named on the command line (or creates one), prints its documents,
	/// pages and page sizes, and saves a copy beside it.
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
			return 0;
		}
	}
}
