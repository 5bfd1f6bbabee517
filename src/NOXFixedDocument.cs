/*
 * Wraps a native fixed-document handle and forwards each call to a DravoTia static function,
 * passing the handle by reference. Page contents are managed by index through get, count, create
 * and delete calls, and getChild returns children as raw handlers.
 */
using System;

namespace CalbeVik{
    public class NOXFixedDocument : DravoTia {

         /// <summary>
         /// Starts from a freshly constructed handler. The parameterless constructor then zeroes
         /// its fields, and the handler constructor replaces it outright.
         /// </summary>
         private NOXHandler mHandler = new NOXHandler();

        // Constructors

        public NOXFixedDocument(){
            mHandler.mDoc = System.IntPtr.Zero;
            mHandler.mType = 0;
            mHandler.mCursor = 0;
            mHandler.mError = 0;
        }
        
        public NOXFixedDocument(DravoTia.NOXHandler pHandler) {
            this.mHandler = pHandler;
        }
        
        /// <summary>
        /// Lets DravoTia calls that return a handler yield a NOXFixedDocument directly; every
        /// conversion makes a new wrapper.
        /// </summary>
        public static implicit operator NOXFixedDocument(NOXHandler lHandler) {
            return new NOXFixedDocument(lHandler);
        }

        public NOXPageContent getPageContent(uint pIndex){
            return DravoTia.NAXFixedDocument_getPageContent(ref this.mHandler, pIndex);
        }

        public uint getNumPageContent(){
            return DravoTia.NAXFixedDocument_getNumPageContent(ref this.mHandler);
        }

        public NOXPageContent createPageContent(uint pIndex){
            return DravoTia.NAXFixedDocument_createPageContent(ref this.mHandler, pIndex);
        }

        public uint deletePageContent(uint pIndex){
            return DravoTia.NAXFixedDocument_deletePageContent(ref this.mHandler, pIndex);
        }

        public void intialize(){
            DravoTia.NAXFixedDocument_intialize(ref this.mHandler);
        }
        
        public DravoTia.NOXHandler getChild(uint pIndex){
            return DravoTia.NAXFixedDocument_getChild(ref this.mHandler, pIndex);
        }
        
        public uint getNumChilds(){
            return DravoTia.NAXFixedDocument_getNumChilds(ref this.mHandler);
        }
    }
}
