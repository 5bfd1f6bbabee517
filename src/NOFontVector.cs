/*
 * elementAt builds a font handler from an empty one, this vector's package, the part ID stored at
 * pIndex and the FONT part type, then wraps it in a new NOFont.
 */
namespace CalbeVik
{
    public class NOFontVector : NOVector
    {
        public NOFontVector(NOPackage pPackage) : base(ref pPackage) { }
        ~NOFontVector() { }
        public NOFont elementAt(uint pIndex)
        {
            NOHandler lHandler = NOHandler_empty();
            lHandler.mPackage = this.mHandler.mPackage;
            lHandler.mID = getPartIDAtIndex(pIndex);
            lHandler.mType = (uint)DravoTia_PartType.FONT;
            return new NOFont(lHandler);
        }
    }
}
