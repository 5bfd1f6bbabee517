/*
 * Static pass-throughs to the native library: Initialize sends the license key as UTF-8 bytes, and
 * GetVersion fills five numbers through ref parameters.
 */
using System;
using System.Text;

namespace CalbeVik{
    public class NOLibrary : DravoTia {

        static public void Initialize(String pLicenseKey){
          DravoTia.NOLibrary_Initialize(Encoding.UTF8.GetBytes(pLicenseKey));
        }

        static public void GetVersion(ref uint pMajor, ref uint pMinor, ref uint pRevision, ref uint pBuild, ref uint pState){
          DravoTia.NOLibrary_GetVersion(ref pMajor, ref pMinor, ref pRevision, ref pBuild, ref pState);
        }

    }
}
