/*
 * Wraps a native outline-entry handle and forwards each get, has, remove and set call for the
 * level, target and description to DravoTia. No mError check is made, so native results are
 * returned unchecked.
 */
using System;

namespace CalbeVik
{
    public class NOXOutlineEntry : CalbeVik.DravoTia
    {
        private NOXHandler mHandler;

        public NOXOutlineEntry()
        {
            this.mHandler.mDoc = IntPtr.Zero;
            this.mHandler.mType = 0;
            this.mHandler.mCursor = 0;
            this.mHandler.mError = 0;
        }

        public NOXOutlineEntry(NOXHandler pHandler)
        {
            this.mHandler = pHandler;
        }

        public static implicit operator CalbeVik.NOXOutlineEntry(CalbeVik.DravoTia.NOXHandler lHandler)
        {
            return new NOXOutlineEntry(lHandler);
        }

	    /// <summary>
	    /// The level comes back through the ref argument; lValue starts at 0, so 0 is returned if
	    /// the native call leaves it untouched.
	    /// </summary>
	    public int getOutlineLevel() {
		    int lValue = 0;
		    NAXOutlineEntry_getOutlineLevel(ref this.mHandler, ref lValue);
		    return lValue;
	    }

	    public uint hasOutlineLevel() {
            return NAXOutlineEntry_hasOutlineLevel(ref this.mHandler);
	    }

	    public uint removeOutlineLevel() {
            return NAXOutlineEntry_removeOutlineLevel(ref this.mHandler);
	    }

	    public void setOutlineLevel(int pObject) {
            NAXOutlineEntry_setOutlineLevel(ref this.mHandler, pObject);
	    }

	    /// <summary>
	    /// Calls the native function without this entry's handle, so the result does not depend on
	    /// which entry it is called on.
	    /// </summary>
	    public int getDefaultOutlineLevel() {
            return NAXOutlineEntry_getDefaultOutlineLevel();
	    }

	    /// <summary>
	    /// Nothing is returned; the string's handler is fetched and passed by ref, so any result
	    /// reaches the caller through the NOString given. A null pString throws
	    /// NullReferenceException before the native call.
	    /// </summary>
	    public void getOutlineTarget(NOString pString) {
		    NOVoidHandler lStringHandle = pString.getHandler();
		    NAXOutlineEntry_getOutlineTarget(ref this.mHandler, ref lStringHandle);
	    }

	    public uint hasOutlineTarget() {
            return NAXOutlineEntry_hasOutlineTarget(ref this.mHandler);
	    }

	    public uint removeOutlineTarget() {
            return NAXOutlineEntry_removeOutlineTarget(ref this.mHandler);
	    }

	    public void setOutlineTarget(NOVoidHandler pObject) {
            NAXOutlineEntry_setOutlineTarget(ref this.mHandler, pObject);
	    }

	    public void getDescription(NOString pString) {
		    NOVoidHandler lStringHandle = pString.getHandler();
		    NAXOutlineEntry_getDescription(ref this.mHandler, ref lStringHandle);
	    }

	    public uint hasDescription() {
            return NAXOutlineEntry_hasDescription(ref this.mHandler);
	    }

	    public uint removeDescription() {
            return NAXOutlineEntry_removeDescription(ref this.mHandler);
	    }

	    public void setDescription(NOVoidHandler pObject) {
            NAXOutlineEntry_setDescription(ref this.mHandler, pObject);
	    }

	    /// <summary>
	    /// Takes the target and description as raw NOVoidHandler values, as the setters do, rather
	    /// than as NOString objects.
	    /// </summary>
	    public void intialize(NOVoidHandler pOutlineTarget, NOVoidHandler pDescription) {
            NAXOutlineEntry_intialize(ref this.mHandler, pOutlineTarget, pDescription);
	    }
    }
}
