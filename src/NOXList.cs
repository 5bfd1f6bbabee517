/*
 * Forwards each call on a native list handle to the matching DravoTia NAXList function, with no
 * mError check, so failures are not turned into exceptions. Items are reached by index through
 * get, count, create and delete calls. getChild hands back the raw NOXHandler rather than a typed
 * wrapper.
 */
using System;

namespace CalbeVik
{
    public class NOXList : CalbeVik.DravoTia
    {
        private NOXHandler mHandler;

        public NOXList()
        {
            this.mHandler.mDoc = IntPtr.Zero;
            this.mHandler.mType = 0;
            this.mHandler.mCursor = 0;
            this.mHandler.mError = 0;
        }

        public NOXList(NOXHandler pHandler)
        {
            this.mHandler = pHandler;
        }

        /// <summary>
        /// Converts a native NOXHandler into a new NOXList wrapper, which lets the NOXListItem
        /// return values come straight from native calls.
        /// </summary>
        public static implicit operator CalbeVik.NOXList(CalbeVik.DravoTia.NOXHandler lHandler)
        {
            return new NOXList(lHandler);
        }
        
	    public CalbeVik.NOXListItem getListItemStructure(uint pIndex) {
            return NAXList_getListItemStructure(ref this.mHandler, pIndex);
	    }

	    public uint getNumListItemStructure() {
            return NAXList_getNumListItemStructure(ref this.mHandler);
	    }

	    public CalbeVik.NOXListItem createListItemStructure(uint pIndex) {
            return NAXList_createListItemStructure(ref this.mHandler, pIndex);
	    }

	    public uint deleteListItemStructure(uint pIndex) {
            return NAXList_deleteListItemStructure(ref this.mHandler, pIndex);
	    }

	    public void intialize() {
            NAXList_intialize(ref this.mHandler);
	    }

        public NOXHandler getChild(uint pIndex)
        {
            return NAXList_getChild(ref this.mHandler, pIndex);
        }

	    public uint getNumChilds() {
            return NAXList_getNumChilds(ref this.mHandler);
	    }
    }
}
