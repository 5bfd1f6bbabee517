using System;

namespace CalbeVik{
    /// <summary>
    /// Managed view of a document-structure node. All state lives in the handler; each method
    /// forwards it by reference to the native engine, so the engine can update the handler's fields
    /// during the call.
    /// </summary>
    public class NOXDocumentStructure : DravoTia {

         /// <summary>
         /// A wrapper holds this one handler. Copies made through the handler constructor or the
         /// implicit conversion take over the handler passed in.
         /// </summary>
         private NOXHandler mHandler = new NOXHandler();

        // Constructors

        public NOXDocumentStructure(){
            // The default constructor leaves a handler with no document, type, cursor or error
            // set. Calls made through it go to the engine with a zero document pointer.
            mHandler.mDoc = System.IntPtr.Zero;
            mHandler.mType = 0;
            mHandler.mCursor = 0;
            mHandler.mError = 0;
        }
        
        public NOXDocumentStructure(DravoTia.NOXHandler pHandler) {
            this.mHandler = pHandler;
        }
        
        /// <summary>
        /// Lets any handler returned from a getChild call be assigned to this type without an
        /// explicit cast. Nothing checks that the handler's type matches this class.
        /// </summary>
        public static implicit operator NOXDocumentStructure(NOXHandler lHandler) {
            return new NOXDocumentStructure(lHandler);
        }

        /// <summary>
        /// The returned handlers go through the implicit conversion of the target
        /// class, so a fresh wrapper is built around each result.
        /// </summary>
        public NOXCP_Outline getDocumentStructureOutline(uint pIndex){
            return DravoTia.NAXDocumentStructure_getDocumentStructureOutline(ref this.mHandler, pIndex);
        }

        /// <summary>
        /// Valid indexes for the get, create and delete calls run from
        /// zero to one less than this count, as far as the engine keeps that order.
        /// </summary>
        public uint getNumDocumentStructureOutline(){
            return DravoTia.NAXDocumentStructure_getNumDocumentStructureOutline(ref this.mHandler);
        }

        /// <summary>
        /// Creates a new outline at pIndex and returns a wrapper around its handler. What the
        /// engine does with an index past the end is decided natively.
        /// </summary>
        public NOXCP_Outline createDocumentStructureOutline(uint pIndex){
            return DravoTia.NAXDocumentStructure_createDocumentStructureOutline(ref this.mHandler, pIndex);
        }

        /// <summary>
        /// Returns the engine's status as uint, with no check in managed code. Deleting shifts the
        /// positions that later indexes refer to, so indexes read before a delete may point
        /// elsewhere afterwards.
        /// </summary>
        public uint deleteDocumentStructureOutline(uint pIndex){
            return DravoTia.NAXDocumentStructure_deleteDocumentStructureOutline(ref this.mHandler, pIndex);
        }

        public NOXStory getStory(uint pIndex){
            return DravoTia.NAXDocumentStructure_getStory(ref this.mHandler, pIndex);
        }

        public uint getNumStory(){
            return DravoTia.NAXDocumentStructure_getNumStory(ref this.mHandler);
        }

        public NOXStory createStory(uint pIndex){
            return DravoTia.NAXDocumentStructure_createStory(ref this.mHandler, pIndex);
        }

        public uint deleteStory(uint pIndex){
            return DravoTia.NAXDocumentStructure_deleteStory(ref this.mHandler, pIndex);
        }

        /// <summary>
        /// The spelling "intialize" matches the native entry point name. Changing it here would
        /// break any callers that use it.
        /// </summary>
        public void intialize(){
            DravoTia.NAXDocumentStructure_intialize(ref this.mHandler);
        }
        
        /// <summary>
        /// The generic child walk returns a raw handler. The caller converts it to a concrete
        /// wrapper through that wrapper's implicit conversion.
        /// </summary>
        public DravoTia.NOXHandler getChild(uint pIndex){
            return DravoTia.NAXDocumentStructure_getChild(ref this.mHandler, pIndex);
        }
        
        public uint getNumChilds(){
            return DravoTia.NAXDocumentStructure_getNumChilds(ref this.mHandler);
        }
    }
}
