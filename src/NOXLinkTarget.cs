/*
 * Wraps a NOXHandler value for a link-target element and exposes its name attribute through get,
 * has, remove and set calls. Each call is forwarded to native code with the handler passed by
 * reference.
 */
using System;

namespace CalbeVik
{
	public class NOXLinkTarget : DravoTia
	{
		private NOXHandler mHandler;
		public NOXLinkTarget()
		{
			mHandler.mDoc = IntPtr.Zero;
			mHandler.mType = 0;
			mHandler.mCursor = 0;
			mHandler.mError = 0;
		}
		public NOXLinkTarget(NOXHandler pHandler)
		{
			mHandler = pHandler;
		}
		public static implicit operator NOXLinkTarget(NOXHandler lHandler)
		{
			return new NOXLinkTarget(lHandler);
		}
		
		/* Attribute name*/
		public void getName(NOString pString)
		{
			// The name is written into the string behind pString's handle rather than returned.
			NOVoidHandler lStringHandle= pString.getHandler();
			NAXLinkTarget_getName(ref mHandler, ref lStringHandle);
		}
		public uint hasName()
		{
			return  NAXLinkTarget_hasName(ref mHandler);
		}
		public uint removeName()
		{
			return  NAXLinkTarget_removeName(ref mHandler);
		}
		public void setName(NOVoidHandler pObject)
		{
			NAXLinkTarget_setName(ref mHandler, pObject);
		}

		/* Initializer */
		public void intialize(NOVoidHandler pName)
		{
			NAXLinkTarget_intialize(ref mHandler, pName);
		}

	}
}
