/*
 * Wraps a native handler for an outline container and reaches its DocumentOutline children by
 * index. Getting, counting, creating and deleting each pass the handler by reference to the
 * matching NAXCP_Outline_ function. getChild gives back raw handlers of any type.
 */
using System;

namespace CalbeVik{
    public class NOXCP_Outline : DravoTia {

         /// <summary>
         /// The field initializer runs before either constructor body; the parameterless one then
         /// zeroes each field again, and the handler one replaces it.
         /// </summary>
         private NOXHandler mHandler = new NOXHandler();

        // Constructors

        public NOXCP_Outline(){
            mHandler.mDoc = System.IntPtr.Zero;
            mHandler.mType = 0;
            mHandler.mCursor = 0;
            mHandler.mError = 0;
        }
        
        public NOXCP_Outline(DravoTia.NOXHandler pHandler) {
            this.mHandler = pHandler;
        }
        
        public static implicit operator NOXCP_Outline(NOXHandler lHandler) {
            return new NOXCP_Outline(lHandler);
        }

        public NOXDocumentOutline getDocumentOutline(uint pIndex){
            return DravoTia.NAXCP_Outline_getDocumentOutline(ref this.mHandler, pIndex);
        }

        public uint getNumDocumentOutline(){
            return DravoTia.NAXCP_Outline_getNumDocumentOutline(ref this.mHandler);
        }

        public NOXDocumentOutline createDocumentOutline(uint pIndex){
            return DravoTia.NAXCP_Outline_createDocumentOutline(ref this.mHandler, pIndex);
        }

        public uint deleteDocumentOutline(uint pIndex){
            return DravoTia.NAXCP_Outline_deleteDocumentOutline(ref this.mHandler, pIndex);
        }

        public void intialize(){
            DravoTia.NAXCP_Outline_intialize(ref this.mHandler);
        }
        
        /// <summary>
        /// Returns a raw handler, whose mType tells which typed wrapper fits.
        /// </summary>
        public DravoTia.NOXHandler getChild(uint pIndex){
            return DravoTia.NAXCP_Outline_getChild(ref this.mHandler, pIndex);
        }
        
        public uint getNumChilds(){
            return DravoTia.NAXCP_Outline_getNumChilds(ref this.mHandler);
        }
    }
}
