/*
 * Wraps a NOXHandler value that locates a gradient-stops element and forwards each call to the
 * matching native function. The value is passed by reference, so the native side can update this
 * wrapper's own copy. Stops are reached by index through get, count, create and delete calls.
 */
using System;

namespace CalbeVik
{
	public class NOXCP_GradientStops : DravoTia
	{
		private NOXHandler mHandler;
		public NOXCP_GradientStops()
		{
			// Zeroing every field gives a handler that refers to no document.
			mHandler.mDoc = IntPtr.Zero;
			mHandler.mType = 0;
			mHandler.mCursor = 0;
			mHandler.mError = 0;
		}
		public NOXCP_GradientStops(NOXHandler pHandler)
		{
			mHandler = pHandler;
		}
		public static implicit operator NOXCP_GradientStops(NOXHandler lHandler)
		{
			return new NOXCP_GradientStops(lHandler);
		}

		/* Attribute GradientStop*/
		public NOXGradientStop getGradientStop(uint pIndex)
		{
			return NAXCP_GradientStops_getGradientStop(ref mHandler, pIndex);
		}
		public uint getNumGradientStop()
		{
			return NAXCP_GradientStops_getNumGradientStop(ref mHandler);
		}
		public NOXGradientStop createGradientStop(uint pIndex)
		{
			return NAXCP_GradientStops_createGradientStop(ref mHandler, pIndex);
		}
		public uint deleteGradientStop(uint pIndex)
		{
			return NAXCP_GradientStops_deleteGradientStop(ref mHandler, pIndex);
		}

		/* Initializer */
		public void intialize()
		{
			NAXCP_GradientStops_intialize(ref mHandler);
		}

		/* This function returns the child at pIndex, counting children of every kind */
		public NOXHandler getChild(uint pIndex)
		{
			return NAXCP_GradientStops_getChild(ref mHandler, pIndex);
		}

		public uint getNumChilds()
		{
			return NAXCP_GradientStops_getNumChilds(ref mHandler);
		}
	}
}
