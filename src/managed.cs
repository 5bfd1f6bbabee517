using System;
using NCommon;
using System.Text;
using CalbeVik;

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
        /// The casts on the returned handler go through the implicit conversion of the target
        /// class, so a fresh wrapper is built around each result.
        /// </summary>
        public NOXCP_Outline getDocumentStructureOutline(uint pIndex){
            return (NOXCP_Outline) DravoTia.NAXDocumentStructure_getDocumentStructureOutline(ref this.mHandler, pIndex);
        }

        /// <summary>
        /// The count is cast to uint. Valid indexes for the get, create and delete calls run from
        /// zero to one less than this count, as far as the engine keeps that order.
        /// </summary>
        public uint getNumDocumentStructureOutline(){
            return (uint) DravoTia.NAXDocumentStructure_getNumDocumentStructureOutline(ref this.mHandler);
        }

        /// <summary>
        /// Creates a new outline at pIndex and returns a wrapper around its handler. What the
        /// engine does with an index past the end is decided natively.
        /// </summary>
        public NOXCP_Outline createDocumentStructureOutline(uint pIndex){
            return (NOXCP_Outline) DravoTia.NAXDocumentStructure_createDocumentStructureOutline(ref this.mHandler, pIndex);
        }

        /// <summary>
        /// Returns the engine's status as uint, with no check in managed code. Deleting shifts the
        /// positions that later indexes refer to, so indexes read before a delete may point
        /// elsewhere afterwards.
        /// </summary>
        public uint deleteDocumentStructureOutline(uint pIndex){
            return (uint) DravoTia.NAXDocumentStructure_deleteDocumentStructureOutline(ref this.mHandler, pIndex);
        }

        public NOXStory getStory(uint pIndex){
            return (NOXStory) DravoTia.NAXDocumentStructure_getStory(ref this.mHandler, pIndex);
        }

        public uint getNumStory(){
            return (uint) DravoTia.NAXDocumentStructure_getNumStory(ref this.mHandler);
        }

        public NOXStory createStory(uint pIndex){
            return (NOXStory) DravoTia.NAXDocumentStructure_createStory(ref this.mHandler, pIndex);
        }

        public uint deleteStory(uint pIndex){
            return (uint) DravoTia.NAXDocumentStructure_deleteStory(ref this.mHandler, pIndex);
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
            return (DravoTia.NOXHandler) DravoTia.NAXDocumentStructure_getChild(ref this.mHandler, pIndex);
        }
        
        public uint getNumChilds(){
            return (uint) DravoTia.NAXDocumentStructure_getNumChilds(ref this.mHandler);
        }
    }

    /// <summary>
    /// Wrapper for an outline container. The handler pattern is the same as in the
    /// document-structure class.
    /// </summary>
    public class NOXCP_Outline : DravoTia {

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
            return (NOXDocumentOutline) DravoTia.NAXCP_Outline_getDocumentOutline(ref this.mHandler, pIndex);
        }

        public uint getNumDocumentOutline(){
            return (uint) DravoTia.NAXCP_Outline_getNumDocumentOutline(ref this.mHandler);
        }

        public NOXDocumentOutline createDocumentOutline(uint pIndex){
            return (NOXDocumentOutline) DravoTia.NAXCP_Outline_createDocumentOutline(ref this.mHandler, pIndex);
        }

        public uint deleteDocumentOutline(uint pIndex){
            return (uint) DravoTia.NAXCP_Outline_deleteDocumentOutline(ref this.mHandler, pIndex);
        }

        public void intialize(){
            DravoTia.NAXCP_Outline_intialize(ref this.mHandler);
        }
        
        public DravoTia.NOXHandler getChild(uint pIndex){
            return (DravoTia.NOXHandler) DravoTia.NAXCP_Outline_getChild(ref this.mHandler, pIndex);
        }
        
        public uint getNumChilds(){
            return (uint) DravoTia.NAXCP_Outline_getNumChilds(ref this.mHandler);
        }
    }

    /// <summary>
    /// Wrapper for a story node. Its children are fragment references, and it has an optional name.
    /// </summary>
    public class NOXStory : DravoTia {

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
            return (NOXStoryFragmentReference) DravoTia.NAXStory_getStoryFragmentReference(ref this.mHandler, pIndex);
        }

        public uint getNumStoryFragmentReference(){
            return (uint) DravoTia.NAXStory_getNumStoryFragmentReference(ref this.mHandler);
        }

        public NOXStoryFragmentReference createStoryFragmentReference(uint pIndex){
            return (NOXStoryFragmentReference) DravoTia.NAXStory_createStoryFragmentReference(ref this.mHandler, pIndex);
        }

        public uint deleteStoryFragmentReference(uint pIndex){
            return (uint) DravoTia.NAXStory_deleteStoryFragmentReference(ref this.mHandler, pIndex);
        }

        /// <summary>
        /// The name is written into the native string held by pString. Only the local copy of its
        /// handle is passed by reference, so a handle changed by the engine does not reach pString.
        /// </summary>
        public void getStoryName(NOString pString){
            DravoTia.NOVoidHandler lStoryName = (pString.getHandler());
            DravoTia.NAXStory_getStoryName(ref this.mHandler, ref lStoryName);
        }

        /// <summary>
        /// Returns the engine's flag as uint. Check it before getStoryName, because reading a name
        /// that is absent has results defined only by the engine.
        /// </summary>
        public uint hasStoryName(){
            return (uint) DravoTia.NAXStory_hasStoryName(ref this.mHandler);
        }

        public uint removeStoryName(){
            return (uint) DravoTia.NAXStory_removeStoryName(ref this.mHandler);
        }

        public void setStoryName(DravoTia.NOVoidHandler pObject){
            DravoTia.NAXStory_setStoryName(ref this.mHandler, pObject);
        }

        /// <summary>
        /// Unlike the parameterless intialize methods, this one needs the story name up front,
        /// which suggests the name is required when the story is created.
        /// </summary>
        public void intialize(DravoTia.NOVoidHandler pStoryName){
            DravoTia.NAXStory_intialize(ref this.mHandler, pStoryName);
        }
        
        public DravoTia.NOXHandler getChild(uint pIndex){
            return (DravoTia.NOXHandler) DravoTia.NAXStory_getChild(ref this.mHandler, pIndex);
        }
        
        public uint getNumChilds(){
            return (uint) DravoTia.NAXStory_getNumChilds(ref this.mHandler);
        }
    }

    /// <summary>
    /// Static entry to engine-wide setup. It has no handler state.
    /// </summary>
    public class NOLibrary : DravoTia {

        /// <summary>
        /// The key is sent as UTF-8 bytes with no trailing zero added. A null key throws
        /// ArgumentNullException from GetBytes before the engine is reached.
        /// </summary>
        static public void Initialize(String pLicenseKey){
          DravoTia.NOLibrary_Initialize(Encoding.UTF8.GetBytes(pLicenseKey));
        }

        /// <summary>
        /// All five parts are filled in by the engine through the references. The values the caller
        /// passes in are overwritten.
        /// </summary>
        static public void GetVersion(ref uint pMajor, ref uint pMinor, ref uint pRevision, ref uint pBuild, ref uint pState){
          DravoTia.NOLibrary_GetVersion(ref pMajor, ref pMinor, ref pRevision, ref pBuild, ref pState);
        }

    }

    /// <summary>
    /// Wrapper for one story fragment. It holds ordered child lists of breaks, sections,
    /// paragraphs, lists, tables and figures, plus optional names and a type.
    /// </summary>
    public class NOXStoryFragment : DravoTia {

         private NOXHandler mHandler = new NOXHandler();

        // Constructors

        public NOXStoryFragment(){
            mHandler.mDoc = System.IntPtr.Zero;
            mHandler.mType = 0;
            mHandler.mCursor = 0;
            mHandler.mError = 0;
        }
        
        public NOXStoryFragment(DravoTia.NOXHandler pHandler) {
            this.mHandler = pHandler;
        }
        
        public static implicit operator NOXStoryFragment(NOXHandler lHandler) {
            return new NOXStoryFragment(lHandler);
        }

        public NOXBreak getStoryBreak(uint pIndex){
            return (NOXBreak) DravoTia.NAXStoryFragment_getStoryBreak(ref this.mHandler, pIndex);
        }

        public uint getNumStoryBreak(){
            return (uint) DravoTia.NAXStoryFragment_getNumStoryBreak(ref this.mHandler);
        }

        public NOXBreak createStoryBreak(uint pIndex){
            return (NOXBreak) DravoTia.NAXStoryFragment_createStoryBreak(ref this.mHandler, pIndex);
        }

        public uint deleteStoryBreak(uint pIndex){
            return (uint) DravoTia.NAXStoryFragment_deleteStoryBreak(ref this.mHandler, pIndex);
        }

        public NOXSection getSectionStructure(uint pIndex){
            return (NOXSection) DravoTia.NAXStoryFragment_getSectionStructure(ref this.mHandler, pIndex);
        }

        public uint getNumSectionStructure(){
            return (uint) DravoTia.NAXStoryFragment_getNumSectionStructure(ref this.mHandler);
        }

        public NOXSection createSectionStructure(uint pIndex){
            return (NOXSection) DravoTia.NAXStoryFragment_createSectionStructure(ref this.mHandler, pIndex);
        }

        public uint deleteSectionStructure(uint pIndex){
            return (uint) DravoTia.NAXStoryFragment_deleteSectionStructure(ref this.mHandler, pIndex);
        }

        public NOXParagraph getParagraphStructure(uint pIndex){
            return (NOXParagraph) DravoTia.NAXStoryFragment_getParagraphStructure(ref this.mHandler, pIndex);
        }

        public uint getNumParagraphStructure(){
            return (uint) DravoTia.NAXStoryFragment_getNumParagraphStructure(ref this.mHandler);
        }

        public NOXParagraph createParagraphStructure(uint pIndex){
            return (NOXParagraph) DravoTia.NAXStoryFragment_createParagraphStructure(ref this.mHandler, pIndex);
        }

        public uint deleteParagraphStructure(uint pIndex){
            return (uint) DravoTia.NAXStoryFragment_deleteParagraphStructure(ref this.mHandler, pIndex);
        }

        /// <summary>
        /// Lists and tables are returned as bare handlers, not typed wrappers. Convert the result
        /// explicitly before using it.
        /// </summary>
        public DravoTia.NOXHandler getListStructure(uint pIndex){
            return (DravoTia.NOXHandler) DravoTia.NAXStoryFragment_getListStructure(ref this.mHandler, pIndex);
        }

        public uint getNumListStructure(){
            return (uint) DravoTia.NAXStoryFragment_getNumListStructure(ref this.mHandler);
        }

        public DravoTia.NOXHandler createListStructure(uint pIndex){
            return (DravoTia.NOXHandler) DravoTia.NAXStoryFragment_createListStructure(ref this.mHandler, pIndex);
        }

        public uint deleteListStructure(uint pIndex){
            return (uint) DravoTia.NAXStoryFragment_deleteListStructure(ref this.mHandler, pIndex);
        }

        public DravoTia.NOXHandler getTableStructure(uint pIndex){
            return (DravoTia.NOXHandler) DravoTia.NAXStoryFragment_getTableStructure(ref this.mHandler, pIndex);
        }

        public uint getNumTableStructure(){
            return (uint) DravoTia.NAXStoryFragment_getNumTableStructure(ref this.mHandler);
        }

        public DravoTia.NOXHandler createTableStructure(uint pIndex){
            return (DravoTia.NOXHandler) DravoTia.NAXStoryFragment_createTableStructure(ref this.mHandler, pIndex);
        }

        public uint deleteTableStructure(uint pIndex){
            return (uint) DravoTia.NAXStoryFragment_deleteTableStructure(ref this.mHandler, pIndex);
        }

        public NOXFigure getFigureStructure(uint pIndex){
            return (NOXFigure) DravoTia.NAXStoryFragment_getFigureStructure(ref this.mHandler, pIndex);
        }

        public uint getNumFigureStructure(){
            return (uint) DravoTia.NAXStoryFragment_getNumFigureStructure(ref this.mHandler);
        }

        public NOXFigure createFigureStructure(uint pIndex){
            return (NOXFigure) DravoTia.NAXStoryFragment_createFigureStructure(ref this.mHandler, pIndex);
        }

        public uint deleteFigureStructure(uint pIndex){
            return (uint) DravoTia.NAXStoryFragment_deleteFigureStructure(ref this.mHandler, pIndex);
        }

        public void getStoryName(NOString pString){
            DravoTia.NOVoidHandler lStoryName = (pString.getHandler());
            DravoTia.NAXStoryFragment_getStoryName(ref this.mHandler, ref lStoryName);
        }

        public uint hasStoryName(){
            return (uint) DravoTia.NAXStoryFragment_hasStoryName(ref this.mHandler);
        }

        public uint removeStoryName(){
            return (uint) DravoTia.NAXStoryFragment_removeStoryName(ref this.mHandler);
        }

        public void setStoryName(DravoTia.NOVoidHandler pObject){
            DravoTia.NAXStoryFragment_setStoryName(ref this.mHandler, pObject);
        }

        /// <summary>
        /// Works the same way as getStoryName: the text goes into the native string behind pString.
        /// </summary>
        public void getFragmentName(NOString pString){
            DravoTia.NOVoidHandler lFragmentName = (pString.getHandler());
            DravoTia.NAXStoryFragment_getFragmentName(ref this.mHandler, ref lFragmentName);
        }

        public uint hasFragmentName(){
            return (uint) DravoTia.NAXStoryFragment_hasFragmentName(ref this.mHandler);
        }

        public uint removeFragmentName(){
            return (uint) DravoTia.NAXStoryFragment_removeFragmentName(ref this.mHandler);
        }

        public void setFragmentName(DravoTia.NOVoidHandler pObject){
            DravoTia.NAXStoryFragment_setFragmentName(ref this.mHandler, pObject);
        }

        /// <summary>
        /// Starts at 0, so if the engine leaves the value untouched the result reads as Content in
        /// NOXFragmentTypeType. Use hasFragmentType to tell an absent type from a real Content
        /// type.
        /// </summary>
        public int getFragmentType(){
            int lFragmentType = 0;
            DravoTia.NAXStoryFragment_getFragmentType(ref this.mHandler, ref lFragmentType);
            return lFragmentType;
        }

        public uint hasFragmentType(){
            return (uint) DravoTia.NAXStoryFragment_hasFragmentType(ref this.mHandler);
        }

        public uint removeFragmentType(){
            return (uint) DravoTia.NAXStoryFragment_removeFragmentType(ref this.mHandler);
        }

        /// <summary>
        /// Takes a raw int. Values should come from NOXFragmentTypeType, since nothing here checks
        /// the range.
        /// </summary>
        public void setFragmentType(int pObject){
            DravoTia.NAXStoryFragment_setFragmentType(ref this.mHandler, pObject);
        }

        /// <summary>
        /// A fragment is initialized with its type. The int is expected to hold a
        /// NOXFragmentTypeType value.
        /// </summary>
        public void intialize(int pFragmentType){
            DravoTia.NAXStoryFragment_intialize(ref this.mHandler, pFragmentType);
        }
        
        public DravoTia.NOXHandler getChild(uint pIndex){
            return (DravoTia.NOXHandler) DravoTia.NAXStoryFragment_getChild(ref this.mHandler, pIndex);
        }
        
        public uint getNumChilds(){
            return (uint) DravoTia.NAXStoryFragment_getNumChilds(ref this.mHandler);
        }
    }
}

namespace CalbeVik{

    /// <summary>
    /// Wrapper for a fixed document. Its children are page-content entries in page order.
    /// </summary>
    public class NOXFixedDocument : DravoTia {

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
        
        public static implicit operator NOXFixedDocument(NOXHandler lHandler) {
            return new NOXFixedDocument(lHandler);
        }

        public NOXPageContent getPageContent(uint pIndex){
            return (NOXPageContent) DravoTia.NAXFixedDocument_getPageContent(ref this.mHandler, pIndex);
        }

        public uint getNumPageContent(){
            return (uint) DravoTia.NAXFixedDocument_getNumPageContent(ref this.mHandler);
        }

        public NOXPageContent createPageContent(uint pIndex){
            return (NOXPageContent) DravoTia.NAXFixedDocument_createPageContent(ref this.mHandler, pIndex);
        }

        public uint deletePageContent(uint pIndex){
            return (uint) DravoTia.NAXFixedDocument_deletePageContent(ref this.mHandler, pIndex);
        }

        public void intialize(){
            DravoTia.NAXFixedDocument_intialize(ref this.mHandler);
        }
        
        public DravoTia.NOXHandler getChild(uint pIndex){
            return (DravoTia.NOXHandler) DravoTia.NAXFixedDocument_getChild(ref this.mHandler, pIndex);
        }
        
        public uint getNumChilds(){
            return (uint) DravoTia.NAXFixedDocument_getNumChilds(ref this.mHandler);
        }
    }
}


namespace CalbeVik.NOXFragmentTypeType{

    /// <summary>
    /// The numbers are sent to the engine as raw ints, so the order and the zero start must stay as
    /// they are.
    /// </summary>
    public enum NOXFragmentTypeType {
        Content = 0,
        Header,
        Footer,
    }
}

namespace CalbeVik.NOXDashCapType{

    public enum NOXDashCapType {
        Flat = 0,
        Round,
        Square,
        Triangle,
    }
}

namespace CalbeVik.NOXViewUnitsType{

    public enum NOXViewUnitsType {
        Absolute = 0,
    }
}

namespace CalbeVik.NOXClrIntModeType{

    public enum NOXClrIntModeType {
        ScRgbLinearInterpolation = 0,
        SRgbLinearInterpolation,
    }
}

namespace CalbeVik.NOXLineCapType{

    public enum NOXLineCapType {
        Flat = 0,
        Round,
        Square,
        Triangle,
    }
}

namespace CalbeVik.NOXMappingModeType{

    public enum NOXMappingModeType {
        Absolute = 0,
    }
}

namespace CalbeVik.NOXLineJoinType{

    public enum NOXLineJoinType {
        Miter = 0,
        Bevel,
        Round,
    }
}

namespace CalbeVik.NOXSpreadMethodType{

    public enum NOXSpreadMethodType {
        Pad = 0,
        Reflect,
        Repeat,
    }
}

namespace CalbeVik.NOXStyleSimulationsType{

    public enum NOXStyleSimulationsType {
        None = 0,
        ItalicSimulation,
        BoldSimulation,
        BoldItalicSimulation,
    }
}

namespace CalbeVik.NOXTileModeType{

    public enum NOXTileModeType {
        None = 0,
        Tile,
        FlipX,
        FlipY,
        FlipXY,
    }
}

namespace CalbeVik.NOXSweepDirectionType{

    public enum NOXSweepDirectionType {
        Clockwise = 0,
        Counterclockwise,
    }
}

namespace CalbeVik.NOXFillRuleType{

    public enum NOXFillRuleType {
        EvenOdd = 0,
        NonZero,
    }
}

namespace CalbeVik.NOXEdgeModeType{

    public enum NOXEdgeModeType {
        Aliased = 0,
    }
}

namespace NCommon.Part{
	/// <summary>
	/// Kinds of package parts. The implicit numbering is by position, so insert new entries only at
	/// the end, before the closing brace.
	/// </summary>
	public enum Type{
        Unknown = 0,

        FixedDocumentSequence,
        FixedDocument,
        FixedPage,
        Thumbnail,
        CoreProperties,
        ExtendedProperties,
        ContentTypes,
        PrintTicket,
        Font,
        Image,
        Relationship,
        PackageRelationship,
        StoryFragments,
        DocumentStructure,
        ResourceDictionary,
        ColorProfile,
        UnknownResource,

    };
}

namespace NCommon.Image {
    /// <summary>
    /// No explicit values are given, so B1 is 0 and B16 is 4. Keep the order stable for anything
    /// that stores or passes these values as ints.
    /// </summary>
    public enum BitDepth{
        B1,
        B2,
        B4,
        B8,
        B16,
    }

    public enum ColorType{
        GRAY,
        GRAYA,
        PALETTE,
        RGB,
        ARGB,
        CMYK,
    }

    public enum Format{
        unknown,
        png,
        tiff,
        jpeg,
        hdphoto,
    }
}

namespace NCommon.CoreProperty{
	/// <summary>
	/// The last entry counts the others, so it equals 16 and can size arrays indexed by property.
	/// New properties must go before it.
	/// </summary>
	public enum Type {
		Category,
		ContentStatus,
		ContentType,
		Created,
		Creator,
		Description,
		Identifier,
		Keywords,
		Language,
		LastModifiedBy,
		LastPrinted,
		Modified,
		Revision,
		Subject,
		Title,
		Version,
		MaximumNumberOfCorePropertyTypes
	};
}
