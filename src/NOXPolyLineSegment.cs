/*
 * Wraps a NOXHandler value for a polyline segment with two attributes: points, passed as string
 * handles, and isStroked, a uint flag. Each attribute has get, has, remove and set calls forwarded
 * to native code with the handler by reference, and intialize takes only the points.
 */
using System;

namespace CalbeVik
{
	public class NOXPolyLineSegment : DravoTia
	{
		private NOXHandler mHandler;
		public NOXPolyLineSegment()
		{
			mHandler.mDoc = IntPtr.Zero;
			mHandler.mType = 0;
			mHandler.mCursor = 0;
			mHandler.mError = 0;
		}
		public NOXPolyLineSegment(NOXHandler pHandler)
		{
			mHandler = pHandler;
		}
		public static implicit operator NOXPolyLineSegment(NOXHandler lHandler)
		{
			return new NOXPolyLineSegment(lHandler);
		}
		
		/* Attribute points*/
		public void getPoints(NOString pString)
		{
			// The points text is written into the caller's NOString through its handle.
			NOVoidHandler lStringHandle= pString.getHandler();
			NAXPolyLineSegment_getPoints(ref mHandler, ref lStringHandle);
		}
		public uint hasPoints()
		{
			return  NAXPolyLineSegment_hasPoints(ref mHandler);
		}
		public uint removePoints()
		{
			return  NAXPolyLineSegment_removePoints(ref mHandler);
		}
		public void setPoints(NOVoidHandler pObject)
		{
			NAXPolyLineSegment_setPoints(ref mHandler, pObject);
		}
		/* Attribute isStroked*/
		public uint getIsStroked()
		{
			// lValue starts at 0, so 0 comes back if the native getter leaves it unwritten;
			// hasIsStroked tells whether the attribute is set.
			uint lValue = 0;
			NAXPolyLineSegment_getIsStroked(ref mHandler, ref lValue);
			return lValue;
		}
		public uint hasIsStroked()
		{
			return  NAXPolyLineSegment_hasIsStroked(ref mHandler);
		}
		public uint removeIsStroked()
		{
			return  NAXPolyLineSegment_removeIsStroked(ref mHandler);
		}
		public void setIsStroked(uint pObject)
		{
			NAXPolyLineSegment_setIsStroked(ref mHandler, pObject);
		}
		/// <summary>
		/// The native call takes no handler, because the default does not depend on any element instance.
		/// </summary>
		public uint getDefaultIsStroked()
		{
			return  NAXPolyLineSegment_getDefaultIsStroked();
		}

		/* Initializer */
		public void intialize(NOVoidHandler pPoints)
		{
			NAXPolyLineSegment_intialize(ref mHandler, pPoints);
		}

	}
}
