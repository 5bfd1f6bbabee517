/*
 * Wraps a native story-fragments handle and forwards each call to the matching DravoTia
 * NAXStoryFragments function without checking mError. Fragments are reached by index through get,
 * count, create and delete calls. NOPage obtains this wrapper from its private getStoryFragments.
 */
using System;

namespace CalbeVik
{
    public class NOXStoryFragments : CalbeVik.DravoTia
    {
        private NOXHandler mHandler;

        public NOXStoryFragments()
        {
            this.mHandler.mDoc = IntPtr.Zero;
            this.mHandler.mType = 0;
            this.mHandler.mCursor = 0;
            this.mHandler.mError = 0;
        }

        public NOXStoryFragments(NOXHandler pHandler)
        {
            this.mHandler = pHandler;
        }

        public static implicit operator CalbeVik.NOXStoryFragments(CalbeVik.DravoTia.NOXHandler lHandler)
        {
            return new NOXStoryFragments(lHandler);
        }


        /// <summary>
        /// The handle for the index is converted into a NOXStoryFragment wrapper; the index is not
        /// checked against getNumStoryFragment here.
        /// </summary>
        public CalbeVik.NOXStoryFragment getStoryFragment(uint pIndex)
        {
            return NAXStoryFragments_getStoryFragment(ref this.mHandler, pIndex);
        }

	    public uint getNumStoryFragment() {
            return NAXStoryFragments_getNumStoryFragment(ref this.mHandler);
	    }

	    public CalbeVik.NOXStoryFragment createStoryFragment(uint pIndex) {
            return NAXStoryFragments_createStoryFragment(ref this.mHandler, pIndex);
	    }

	    public uint deleteStoryFragment(uint pIndex) {
            return NAXStoryFragments_deleteStoryFragment(ref this.mHandler, pIndex);
	    }

	    public void intialize() {
            NAXStoryFragments_intialize(ref this.mHandler);
	    }

        public NOXHandler getChild(uint pIndex)
        {
            return NAXStoryFragments_getChild(ref this.mHandler, pIndex);
        }

	    public uint getNumChilds() {
            return NAXStoryFragments_getNumChilds(ref this.mHandler);
	    }
    }
}
