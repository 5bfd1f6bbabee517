/*
 * Wraps a native story-fragment-reference node held in an NOXHandler. A fragment name and a page
 * number each get get, has, remove and set calls, and the node can be initialized from a page.
 * None of these calls checks mError.
 */
using System;

namespace CalbeVik
{
	public class NOXStoryFragmentReference : DravoTia
    {
        private NOXHandler mHandler;

		public NOXStoryFragmentReference()
		{
			this.mHandler.mDoc = IntPtr.Zero;
			this.mHandler.mType = 0U;
			this.mHandler.mCursor = 0U;
			this.mHandler.mError = 0U;
		}

		public NOXStoryFragmentReference(NOXHandler pHandler)
		{
			this.mHandler = pHandler;
		}

		public static implicit operator NOXStoryFragmentReference(NOXHandler lHandler)
		{
			return new NOXStoryFragmentReference(lHandler);

		}			
		
		public void getFragmentName(NOString pString) {
			// Passing a copy still targets pString's native string, since the copy holds the same
			// pointer.
			NOVoidHandler stringHanlder = pString.getHandler();
			NAXStoryFragmentReference_getFragmentName(ref this.mHandler, ref stringHanlder);
		}
		
		public uint hasFragmentName() {
			return NAXStoryFragmentReference_hasFragmentName(ref this.mHandler);
		}
		
		public uint removeFragmentName() {
			return NAXStoryFragmentReference_removeFragmentName(ref this.mHandler);
		}
			
		/// <summary>
		/// A string argument converts through NOVoidHandler's implicit operator into a new native
		/// string.
		/// </summary>
		public void setFragmentName(NOVoidHandler pObject) {
			NAXStoryFragmentReference_setFragmentName(ref this.mHandler, pObject);
		}
		
		public int getPage() {
			// lValue starts at 0 and is passed by reference, so 0 comes back if the native call
			// leaves it unwritten.
			int lValue = 0;
			NAXStoryFragmentReference_getPage(ref this.mHandler, ref lValue);
			return lValue;
		}
		
		public uint hasPage() {
			return NAXStoryFragmentReference_hasPage(ref this.mHandler);
		}
		
		public uint removePage() {
			return NAXStoryFragmentReference_removePage(ref this.mHandler);
		}
			
		public void setPage(int pObject) {
			NAXStoryFragmentReference_setPage(ref this.mHandler, pObject);
		}
		
		public void intialize(int pPage) {
			NAXStoryFragmentReference_intialize(ref this.mHandler, pPage);
		}
	}
}
