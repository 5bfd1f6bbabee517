/*
 * Holds an options object that the constructor creates and the finalizer deletes; setOption passes
 * the key and value as UTF-8 bytes.
 */
using System;
using System.Text;

namespace CalbeVik
{
    public class NOOptions : DravoTia
    {
        public NOVoidHandler mHandler;
        public NOOptions()
        {
            mHandler = NOOptions_new();
        }
        ~NOOptions()
        {
            NOOptions_delete(ref mHandler);
        }

        public void setOption(String pKey, String pValue) { NOOptions_setOption(ref mHandler, System.Text.Encoding.UTF8.GetBytes(pKey), System.Text.Encoding.UTF8.GetBytes(pValue)); }
    }
}
