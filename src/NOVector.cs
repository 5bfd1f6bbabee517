/*
 * Base for typed part vectors: it owns a vector handle made from a package's handler and deleted
 * by the finalizer, adds parts by handle or by 16-bit ID, and reports its size. Subclasses turn
 * getPartIDAtIndex results back into typed part wrappers.
 */
using System;

namespace CalbeVik
{
    public class NOVector : DravoTia
    {
        public NOVectorHandler mHandler;
        public void addPart(NOHandler pPart) { NOVector_addPart(ref mHandler, pPart); }
        public void addPartID(UInt16 pPartID) { NOVector_addPartID(ref mHandler, pPartID); }
        public UInt16 getPartIDAtIndex(UInt32 pIndex) { return NOVector_getPartIDAtIndex(ref mHandler, pIndex); }
        public NOVector(ref NOPackage pPackage) { mHandler = NOVector_new(pPackage.mHandler); }
        ~NOVector() { NOVector_delete(ref mHandler); }
        private NOVectorHandler getHandler() { return mHandler; }
        public UInt32 size() { return NOVector_size(ref mHandler); }
    }
}
