/*
 * Wraps a NOXHandler value for an element with three kinds of children: paths, glyphs and
 * canvases. Each kind is reached by index through its own get, count, create and delete calls, and
 * every call passes the handler by reference to the matching native function. getChild and
 * getNumChilds index across all three kinds together, so a getChild index need not match the
 * per-kind index used by getPath, getGlyphs or getCanvas.
 */
using System;

namespace CalbeVik
{
	public class NOXCP_Visual : DravoTia
	{
		private NOXHandler mHandler;
		public NOXCP_Visual()
		{
			// A default instance starts with a zeroed handler that names no document.
			mHandler.mDoc = IntPtr.Zero;
			mHandler.mType = 0;
			mHandler.mCursor = 0;
			mHandler.mError = 0;
		}
		public NOXCP_Visual(NOXHandler pHandler)
		{
			mHandler = pHandler;
		}
		public static implicit operator NOXCP_Visual(NOXHandler lHandler)
		{
			// The implicit conversion lets any NOXHandler be used directly wherever this wrapper
			// is expected.
			return new NOXCP_Visual(lHandler);
		}

		/* Attribute Path*/
		public NOXHandler getPath(uint pIndex)
		{
			return NAXCP_Visual_getPath(ref mHandler, pIndex);
		}
		public uint getNumPath()
		{
			return NAXCP_Visual_getNumPath(ref mHandler);
		}
		public NOXHandler createPath(uint pIndex)
		{
			return NAXCP_Visual_createPath(ref mHandler, pIndex);
		}
		public uint deletePath(uint pIndex)
		{
			return NAXCP_Visual_deletePath(ref mHandler, pIndex);
		}
		/* Attribute Glyphs*/
		public NOXHandler getGlyphs(uint pIndex)
		{
			return NAXCP_Visual_getGlyphs(ref mHandler, pIndex);
		}
		public uint getNumGlyphs()
		{
			return NAXCP_Visual_getNumGlyphs(ref mHandler);
		}
		public NOXHandler createGlyphs(uint pIndex)
		{
			return NAXCP_Visual_createGlyphs(ref mHandler, pIndex);
		}
		public uint deleteGlyphs(uint pIndex)
		{
			return NAXCP_Visual_deleteGlyphs(ref mHandler, pIndex);
		}
		/* Attribute Canvas*/
		public NOXHandler getCanvas(uint pIndex)
		{
			return NAXCP_Visual_getCanvas(ref mHandler, pIndex);
		}
		public uint getNumCanvas()
		{
			return NAXCP_Visual_getNumCanvas(ref mHandler);
		}
		public NOXHandler createCanvas(uint pIndex)
		{
			return NAXCP_Visual_createCanvas(ref mHandler, pIndex);
		}
		public uint deleteCanvas(uint pIndex)
		{
			return NAXCP_Visual_deleteCanvas(ref mHandler, pIndex);
		}

		/* Initializer */
		public void intialize()
		{
			NAXCP_Visual_intialize(ref mHandler);
		}

		/* This function returns the child at pIndex, counting children of every kind */
		public NOXHandler getChild(uint pIndex)
		{
			return NAXCP_Visual_getChild(ref mHandler, pIndex);
		}

		public uint getNumChilds()
		{
			return NAXCP_Visual_getNumChilds(ref mHandler);
		}
	}
}
