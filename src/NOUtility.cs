using System;
using System.Text;

namespace CalbeVik
{
    public class NOUtility : DravoTia
    {
        public static void getCSVFileColumnNames(string pPathToFile, NOStringVector pColumnNames)
        {
            // Native code takes paths as UTF-8 bytes. The array carries no terminating zero, so
            // the native side must rely on its own convention.
            byte [] buffer = System.Text.Encoding.UTF8.GetBytes(pPathToFile);
            // Column names are appended into the native vector that the caller passes in.
            NOUtility_getCSVFileColumnNames(buffer, ref pColumnNames.mHandler);
        }

        public static void getColorFromXPSString(string pFillString, ref double r, ref double g, ref double b, ref double alpha)
        {
            byte[] buffer = System.Text.Encoding.UTF8.GetBytes(pFillString);
            NOUtility_getColorFromXPSString(buffer, ref r, ref g, ref b, ref alpha);
        }

        public static UInt32 runScript(byte[] pXMLScript, NOPackageMap pInputFiles, NOPackageMap pOutputFiles, NOProgressReporter pReporter, ref string pOutput)
        {
            // Native side fills this string. It is read back after the call.
            NOString lOutput = new NOString();
            NOVoidHandler _inputFiles = pInputFiles.mHandler;
            NOVoidHandler _outputFiles = pOutputFiles.mHandler;
            UInt32 error = NOUtility_runScript(pXMLScript, ref _inputFiles, ref _outputFiles, pReporter.mHandler, ref lOutput.mHandler);
            pOutput = lOutput.getUTF8String();
            return error;
        }

        /// <summary>
        /// All string arguments are passed as UTF-8 bytes. pTimeOut goes straight to native code,
        /// and its unit is set there.
        /// </summary>
        public static UInt32 convertToXPSViaPrinter(string pSource, string pDestination, string pPrinterOutputFile, string pXPSPrinterDriverName, UInt32 pTimeOut)
        {
            byte[] pSource_ = System.Text.Encoding.UTF8.GetBytes(pSource);
            byte[] pDestination_ = System.Text.Encoding.UTF8.GetBytes(pDestination);
            byte[] pPrinterOutputFile_ = System.Text.Encoding.UTF8.GetBytes(pPrinterOutputFile);
            byte[] pXPSPrinterDriverName_ = System.Text.Encoding.UTF8.GetBytes(pXPSPrinterDriverName);

            return NOUtility_convertToXPSViaPrinter(pSource_, pDestination_, pPrinterOutputFile_, pXPSPrinterDriverName_, pTimeOut);
        }

        public String getSuitableFontForFamilyAndStyle(String pFamilyName, String pStyleName, NOProgressReporter pReporter)
        {
            NOString lFourCharCode = new NOString();
            // The native call writes the result into the local string, and the UTF-8 text is
            // returned.
            NOUtility_getSuitableFontForFamilyAndStyle(ref lFourCharCode.mHandler, System.Text.Encoding.UTF8.GetBytes(pFamilyName), System.Text.Encoding.UTF8.GetBytes(pStyleName), pReporter.mHandler);
            return lFourCharCode.getUTF8String();
        }

        public UInt32 haveCachedFontList()
        {
            return NOUtility_haveCachedFontList();
        }
    }
}
