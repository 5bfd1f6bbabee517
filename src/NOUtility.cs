/*
 * Groups static helpers for CSV column names, XPS color strings, XML scripts run over package maps
 * and conversion to XPS through a printer driver, plus two instance font queries. Text goes out as
 * UTF-8 byte arrays, and text results come back through a temporary NOString read as UTF-8.
 */
using System;
using System.Text;

namespace CalbeVik
{
    public class NOUtility : DravoTia
    {
        public static void getCSVFileColumnNames(string pPathToFile, NOStringVector pColumnNames)
        {
            byte [] buffer = System.Text.Encoding.UTF8.GetBytes(pPathToFile);
            NOUtility_getCSVFileColumnNames(buffer, ref pColumnNames.mHandler);
        }

        /// <summary>
        /// The four components are written through the ref parameters; any one the call leaves
        /// unset keeps the caller's value.
        /// </summary>
        public static void getColorFromXPSString(string pFillString, ref double pRed, ref double pGreen, ref double pBlue, ref double pAlpha)
        {
            byte[] buffer = System.Text.Encoding.UTF8.GetBytes(pFillString);
            NOUtility_getColorFromXPSString(buffer, ref pRed, ref pGreen, ref pBlue, ref pAlpha);
        }

        public static UInt32 runScript(byte[] pXMLScript, NOPackageMap pInputFiles, NOPackageMap pOutputFiles, NOProgressReporter pReporter, ref string pOutput)
        {
            NOString lOutput = new NOString();
            // The map handles are copied into locals to be passed by reference, so a handle the
            // call replaces stays in the local and is not stored back into either map.
            NOVoidHandler lInputFiles = pInputFiles.mHandler;
            NOVoidHandler lOutputFiles = pOutputFiles.mHandler;
            UInt32 error = NOUtility_runScript(pXMLScript, ref lInputFiles, ref lOutputFiles, pReporter.mHandler, ref lOutput.mHandler);
            // pOutput is set whatever error holds, so it may carry output from a failed run.
            pOutput = lOutput.getUTF8String();
            return error;
        }

        public static UInt32 convertToXPSViaPrinter(string pSource, string pDestination, string pPrinterOutputFile, string pXPSPrinterDriverName, UInt32 pTimeOut)
        {
            byte[] lSource = System.Text.Encoding.UTF8.GetBytes(pSource);
            byte[] lDestination = System.Text.Encoding.UTF8.GetBytes(pDestination);
            byte[] lPrinterOutputFile = System.Text.Encoding.UTF8.GetBytes(pPrinterOutputFile);
            byte[] lXPSPrinterDriverName = System.Text.Encoding.UTF8.GetBytes(pXPSPrinterDriverName);

            return NOUtility_convertToXPSViaPrinter(lSource, lDestination, lPrinterOutputFile, lXPSPrinterDriverName, pTimeOut);
        }

        /// <summary>
        /// An instance method, though it reads no instance state; the font name comes back through
        /// lFontName.
        /// </summary>
        public String getSuitableFontForFamilyAndStyle(String pFamilyName, String pStyleName, NOProgressReporter pReporter)
        {
            NOString lFontName = new NOString();
            NOUtility_getSuitableFontForFamilyAndStyle(ref lFontName.mHandler, System.Text.Encoding.UTF8.GetBytes(pFamilyName), System.Text.Encoding.UTF8.GetBytes(pStyleName), pReporter.mHandler);
            return lFontName.getUTF8String();
        }

        public UInt32 haveCachedFontList()
        {
            return NOUtility_haveCachedFontList();
        }
    }
}
