/*
 * Holds a package map object that the constructor creates and the finalizer deletes.
 */
namespace CalbeVik
{
    public class NOPackageMap : DravoTia
    {
        public NOVoidHandler mHandler;

        public NOPackageMap(NOVoidHandler pHandler)
        {
            mHandler = NOPackageMap_new();
        }

        ~NOPackageMap()
        {
            NOPackageMap_delete(ref mHandler);
        }
    }
}
