/*
 * Wraps a story-fragment node behind a handler and forwards each call to a static DravoTia
 * function, passing the handler by reference. A fragment holds six indexed child kinds: breaks,
 * sections, paragraphs, lists, tables and figures, each with its own get, count, create and
 * delete. Sections come back as NOXSection wrappers, which hold their own paragraphs, lists,
 * tables and figures. So this API lets content sit directly in a fragment or inside one of its
 * sections. StoryName and FragmentName are string attributes and FragmentType is an int. intialize
 * takes the fragment type as its required value.
 */
using System;

namespace CalbeVik{
    public class NOXStoryFragment : DravoTia {

         /// <summary>
         /// The field initializer runs first; the handler constructor then overwrites it and the
         /// default one zeroes its fields.
         /// </summary>
         private NOXHandler mHandler = new NOXHandler();

        // Constructors

        public NOXStoryFragment(){
            mHandler.mDoc = System.IntPtr.Zero;
            mHandler.mType = 0;
            mHandler.mCursor = 0;
            mHandler.mError = 0;
        }
        
        public NOXStoryFragment(DravoTia.NOXHandler pHandler) {
            // Stored as given, with no type check.
            this.mHandler = pHandler;
        }
        
        public static implicit operator NOXStoryFragment(NOXHandler lHandler) {
            // Lets a bare handler be assigned to a NOXStoryFragment.
            return new NOXStoryFragment(lHandler);
        }

        public NOXBreak getStoryBreak(uint pIndex){
            // Breaks come back as NOXBreak wrappers; pIndex passes through unchanged, so check it
            // against getNumStoryBreak.
            return DravoTia.NAXStoryFragment_getStoryBreak(ref this.mHandler, pIndex);
        }

        public uint getNumStoryBreak(){
            return DravoTia.NAXStoryFragment_getNumStoryBreak(ref this.mHandler);
        }

        public NOXBreak createStoryBreak(uint pIndex){
            return DravoTia.NAXStoryFragment_createStoryBreak(ref this.mHandler, pIndex);
        }

        public uint deleteStoryBreak(uint pIndex){
            return DravoTia.NAXStoryFragment_deleteStoryBreak(ref this.mHandler, pIndex);
        }

        public NOXSection getSectionStructure(uint pIndex){
            // Each NOXSection returned has its own paragraph, list, table and figure collections.
            return DravoTia.NAXStoryFragment_getSectionStructure(ref this.mHandler, pIndex);
        }

        public uint getNumSectionStructure(){
            return DravoTia.NAXStoryFragment_getNumSectionStructure(ref this.mHandler);
        }

        public NOXSection createSectionStructure(uint pIndex){
            return DravoTia.NAXStoryFragment_createSectionStructure(ref this.mHandler, pIndex);
        }

        public uint deleteSectionStructure(uint pIndex){
            return DravoTia.NAXStoryFragment_deleteSectionStructure(ref this.mHandler, pIndex);
        }

        public NOXParagraph getParagraphStructure(uint pIndex){
            // These are the paragraphs held directly by the fragment, not those inside its
            // sections.
            return DravoTia.NAXStoryFragment_getParagraphStructure(ref this.mHandler, pIndex);
        }

        public uint getNumParagraphStructure(){
            return DravoTia.NAXStoryFragment_getNumParagraphStructure(ref this.mHandler);
        }

        public NOXParagraph createParagraphStructure(uint pIndex){
            return DravoTia.NAXStoryFragment_createParagraphStructure(ref this.mHandler, pIndex);
        }

        public uint deleteParagraphStructure(uint pIndex){
            return DravoTia.NAXStoryFragment_deleteParagraphStructure(ref this.mHandler, pIndex);
        }

        /// <summary>
        /// Lists and tables are returned as bare handlers, not typed wrappers. Assign the result to
        /// NOXList or NOXTable to wrap it.
        /// </summary>
        public DravoTia.NOXHandler getListStructure(uint pIndex){
            return DravoTia.NAXStoryFragment_getListStructure(ref this.mHandler, pIndex);
        }

        public uint getNumListStructure(){
            return DravoTia.NAXStoryFragment_getNumListStructure(ref this.mHandler);
        }

        public DravoTia.NOXHandler createListStructure(uint pIndex){
            return DravoTia.NAXStoryFragment_createListStructure(ref this.mHandler, pIndex);
        }

        public uint deleteListStructure(uint pIndex){
            return DravoTia.NAXStoryFragment_deleteListStructure(ref this.mHandler, pIndex);
        }

        public DravoTia.NOXHandler getTableStructure(uint pIndex){
            // Bare handler; assigning it to NOXTable gives access to its row groups.
            return DravoTia.NAXStoryFragment_getTableStructure(ref this.mHandler, pIndex);
        }

        public uint getNumTableStructure(){
            return DravoTia.NAXStoryFragment_getNumTableStructure(ref this.mHandler);
        }

        public DravoTia.NOXHandler createTableStructure(uint pIndex){
            return DravoTia.NAXStoryFragment_createTableStructure(ref this.mHandler, pIndex);
        }

        public uint deleteTableStructure(uint pIndex){
            return DravoTia.NAXStoryFragment_deleteTableStructure(ref this.mHandler, pIndex);
        }

        public NOXFigure getFigureStructure(uint pIndex){
            // Figures come back as NOXFigure wrappers.
            return DravoTia.NAXStoryFragment_getFigureStructure(ref this.mHandler, pIndex);
        }

        public uint getNumFigureStructure(){
            return DravoTia.NAXStoryFragment_getNumFigureStructure(ref this.mHandler);
        }

        public NOXFigure createFigureStructure(uint pIndex){
            return DravoTia.NAXStoryFragment_createFigureStructure(ref this.mHandler, pIndex);
        }

        public uint deleteFigureStructure(uint pIndex){
            return DravoTia.NAXStoryFragment_deleteFigureStructure(ref this.mHandler, pIndex);
        }

        public void getStoryName(NOString pString){
            DravoTia.NOVoidHandler lStringHandle = pString.getHandler();
            // The story name arrives only through the string object behind pString's handler.
            DravoTia.NAXStoryFragment_getStoryName(ref this.mHandler, ref lStringHandle);
        }

        public uint hasStoryName(){
            return DravoTia.NAXStoryFragment_hasStoryName(ref this.mHandler);
        }

        public uint removeStoryName(){
            return DravoTia.NAXStoryFragment_removeStoryName(ref this.mHandler);
        }

        public void setStoryName(DravoTia.NOVoidHandler pObject){
            DravoTia.NAXStoryFragment_setStoryName(ref this.mHandler, pObject);
        }

        public void getFragmentName(NOString pString){
            DravoTia.NOVoidHandler lStringHandle = pString.getHandler();
            // The fragment name arrives the same way, through the string behind pString.
            DravoTia.NAXStoryFragment_getFragmentName(ref this.mHandler, ref lStringHandle);
        }

        public uint hasFragmentName(){
            return DravoTia.NAXStoryFragment_hasFragmentName(ref this.mHandler);
        }

        public uint removeFragmentName(){
            return DravoTia.NAXStoryFragment_removeFragmentName(ref this.mHandler);
        }

        public void setFragmentName(DravoTia.NOVoidHandler pObject){
            DravoTia.NAXStoryFragment_setFragmentName(ref this.mHandler, pObject);
        }

        public int getFragmentType(){
            // Starts at 0, so 0 is returned if the call writes nothing; the type stays a raw int.
            int lFragmentType = 0;
            DravoTia.NAXStoryFragment_getFragmentType(ref this.mHandler, ref lFragmentType);
            return lFragmentType;
        }

        public uint hasFragmentType(){
            return DravoTia.NAXStoryFragment_hasFragmentType(ref this.mHandler);
        }

        public uint removeFragmentType(){
            return DravoTia.NAXStoryFragment_removeFragmentType(ref this.mHandler);
        }

        public void setFragmentType(int pObject){
            DravoTia.NAXStoryFragment_setFragmentType(ref this.mHandler, pObject);
        }

        public void intialize(int pFragmentType){
            // The fragment type is the only required value; unlike the story, no name is needed
            // here.
            DravoTia.NAXStoryFragment_intialize(ref this.mHandler, pFragmentType);
        }
        
        public DravoTia.NOXHandler getChild(uint pIndex){
            // Bare handler; assign it to the matching wrapper type.
            return DravoTia.NAXStoryFragment_getChild(ref this.mHandler, pIndex);
        }
        
        public uint getNumChilds(){
            return DravoTia.NAXStoryFragment_getNumChilds(ref this.mHandler);
        }
    }
}
