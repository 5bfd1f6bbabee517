/*
 * Wraps a NOXHandler value for an element that carries a name-reference attribute. The attribute
 * is read, tested, removed and set through native calls that take the handler by reference, and
 * intialize sets up the element from a name-reference string handle.
 */
using System;

namespace CalbeVik
{
	public class NOXNamedElement : DravoTia
	{
		private NOXHandler mHandler;
		public NOXNamedElement()
		{
			mHandler.mDoc = IntPtr.Zero;
			mHandler.mType = 0;
			mHandler.mCursor = 0;
			mHandler.mError = 0;
		}
		public NOXNamedElement(NOXHandler pHandler)
		{
			mHandler = pHandler;
		}
		public static implicit operator NOXNamedElement(NOXHandler lHandler)
		{
			return new NOXNamedElement(lHandler);
		}

		/* Attribute NameReference*/
		public void getNameReference(NOString pString)
		{
			// The result lands in the string object behind pString's handle, so the caller
			// supplies that NOString and reads it afterwards.
			NOVoidHandler lStringHandle= pString.getHandler();
			NAXNamedElement_getNameReference(ref mHandler, ref lStringHandle);
		}
		public uint hasNameReference()
		{
			return  NAXNamedElement_hasNameReference(ref mHandler);
		}
		public uint removeNameReference()
		{
			return  NAXNamedElement_removeNameReference(ref mHandler);
		}
		public void setNameReference(NOVoidHandler pObject)
		{
			NAXNamedElement_setNameReference(ref mHandler, pObject);
		}

		/* Initializer */
		public void intialize(NOVoidHandler pNameReference)
		{
			NAXNamedElement_intialize(ref mHandler, pNameReference);
		}

	}
}
