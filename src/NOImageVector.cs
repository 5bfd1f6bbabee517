/*
 * elementAt builds an image handler from an empty one, this vector's package, the part ID stored
 * at pIndex and the IMAGE part type, then wraps it in a new NOImage.
 */
namespace CalbeVik
{
    public class NOImageVector : NOVector
    {
        public NOImageVector(NOPackage pPackage) : base(ref pPackage) { }
        ~NOImageVector() { }
        public NOImage elementAt(uint pIndex)
        {
            NOHandler lHandler = NOHandler_empty();
            lHandler.mPackage = this.mHandler.mPackage;
            lHandler.mID = getPartIDAtIndex(pIndex);
            lHandler.mType = (uint)DravoTia_PartType.IMAGE;
            return new NOImage(lHandler);
        }
    }
}
