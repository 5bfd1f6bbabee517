/*
 * Wraps a story node behind a handler and forwards each call to a static DravoTia function,
 * passing the handler by reference. A story holds indexed StoryFragmentReference children and a
 * StoryName string attribute, and intialize takes that name as its required value.
 */
using System;

namespace CalbeVik{
    public class NOXStory : DravoTia {

         /// <summary>
         /// The field initializer runs before either constructor body, so the handler constructor
         /// overwrites it and the default one then zeroes its fields.
         /// </summary>
         private NOXHandler mHandler = new NOXHandler();

        // Constructors

        public NOXStory(){
            mHandler.mDoc = System.IntPtr.Zero;
            mHandler.mType = 0;
            mHandler.mCursor = 0;
            mHandler.mError = 0;
        }
        
        public NOXStory(DravoTia.NOXHandler pHandler) {
            this.mHandler = pHandler;
        }
        
        public static implicit operator NOXStory(NOXHandler lHandler) {
            return new NOXStory(lHandler);
        }

        public NOXStoryFragmentReference getStoryFragmentReference(uint pIndex){
            // Fragment references come back as NOXStoryFragmentReference wrappers; pIndex passes
            // through unchanged.
            return DravoTia.NAXStory_getStoryFragmentReference(ref this.mHandler, pIndex);
        }

        public uint getNumStoryFragmentReference(){
            return DravoTia.NAXStory_getNumStoryFragmentReference(ref this.mHandler);
        }

        public NOXStoryFragmentReference createStoryFragmentReference(uint pIndex){
            return DravoTia.NAXStory_createStoryFragmentReference(ref this.mHandler, pIndex);
        }

        public uint deleteStoryFragmentReference(uint pIndex){
            return DravoTia.NAXStory_deleteStoryFragmentReference(ref this.mHandler, pIndex);
        }

        public void getStoryName(NOString pString){
            // Nothing is returned, so the name reaches the caller only through the string behind
            // pString's handler.
            DravoTia.NOVoidHandler lStringHandle = pString.getHandler();
            DravoTia.NAXStory_getStoryName(ref this.mHandler, ref lStringHandle);
        }

        public uint hasStoryName(){
            return DravoTia.NAXStory_hasStoryName(ref this.mHandler);
        }

        public uint removeStoryName(){
            return DravoTia.NAXStory_removeStoryName(ref this.mHandler);
        }

        public void setStoryName(DravoTia.NOVoidHandler pObject){
            // Takes a raw handler, such as an NOString's getHandler() result.
            DravoTia.NAXStory_setStoryName(ref this.mHandler, pObject);
        }

        public void intialize(DravoTia.NOVoidHandler pStoryName){
            // The story name is the required value.
            DravoTia.NAXStory_intialize(ref this.mHandler, pStoryName);
        }
        
        public DravoTia.NOXHandler getChild(uint pIndex){
            return DravoTia.NAXStory_getChild(ref this.mHandler, pIndex);
        }
        
        public uint getNumChilds(){
            return DravoTia.NAXStory_getNumChilds(ref this.mHandler);
        }
    }
}
