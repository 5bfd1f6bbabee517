/*
 * Wraps a NOXHandler value for a visual brush and forwards every call to a native function with
 * the handler passed by reference. Transforms and visuals are child elements reached by index and
 * returned as NOXCP_Transform or NOXCP_Visual wrappers. Viewbox, viewport, a string transform and
 * a string visual are attributes exchanged through string handles. Opacity, tile mode and the two
 * unit settings are numeric attributes read through a zero-initialised local, and only opacity and
 * tile mode have default getters.
 */
using System;

namespace CalbeVik
{
	public class NOXVisualBrush : DravoTia
	{
		private NOXHandler mHandler;
		public NOXVisualBrush()
		{
			// A zeroed handler here refers to no document.
			mHandler.mDoc = IntPtr.Zero;
			mHandler.mType = 0;
			mHandler.mCursor = 0;
			mHandler.mError = 0;
		}
		public NOXVisualBrush(NOXHandler pHandler)
		{
			mHandler = pHandler;
		}
		public static implicit operator NOXVisualBrush(NOXHandler lHandler)
		{
			return new NOXVisualBrush(lHandler);
		}

		/* Attribute Transform*/
		public NOXCP_Transform getVisualBrushTransform(uint pIndex)
		{
			// Transform children form a list separate from the string transform attribute further
			// down.
			return NAXVisualBrush_getVisualBrushTransform(ref mHandler, pIndex);
		}
		public uint getNumVisualBrushTransform()
		{
			return NAXVisualBrush_getNumVisualBrushTransform(ref mHandler);
		}
		public NOXCP_Transform createVisualBrushTransform(uint pIndex)
		{
			return NAXVisualBrush_createVisualBrushTransform(ref mHandler, pIndex);
		}
		public uint deleteVisualBrushTransform(uint pIndex)
		{
			return NAXVisualBrush_deleteVisualBrushTransform(ref mHandler, pIndex);
		}
		/* Attribute Visual*/
		public NOXCP_Visual getVisualBrushVisual(uint pIndex)
		{
			// Each returned NOXCP_Visual wraps its own handler and exposes path, glyph and canvas
			// children.
			return NAXVisualBrush_getVisualBrushVisual(ref mHandler, pIndex);
		}
		public uint getNumVisualBrushVisual()
		{
			return NAXVisualBrush_getNumVisualBrushVisual(ref mHandler);
		}
		public NOXCP_Visual createVisualBrushVisual(uint pIndex)
		{
			return NAXVisualBrush_createVisualBrushVisual(ref mHandler, pIndex);
		}
		public uint deleteVisualBrushVisual(uint pIndex)
		{
			return NAXVisualBrush_deleteVisualBrushVisual(ref mHandler, pIndex);
		}
		/* Attribute opacity*/
		public double getOpacity()
		{
			double lValue = 0;
			// A returned 0 may mean the attribute is unset, because lValue starts at 0; hasOpacity
			// resolves that.
			NAXVisualBrush_getOpacity(ref mHandler ,ref lValue);
			return lValue;
		}
		public uint hasOpacity()
		{
			return NAXVisualBrush_hasOpacity(ref mHandler);
		}
		public uint removeOpacity()
		{
			return NAXVisualBrush_removeOpacity(ref mHandler);
		}
		public void setOpacity(double pObject)
		{
			NAXVisualBrush_setOpacity(ref mHandler, pObject );
		}
		public double getDefaultOpacity()
		{
			// The default is fetched without a handler, so it does not depend on this brush's
			// element.
			return NAXVisualBrush_getDefaultOpacity();
		}
		/* Attribute Transform*/
		public void getTransform(NOString pString)
		{
			NOVoidHandler lStringHandle= pString.getHandler();
			NAXVisualBrush_getTransform(ref mHandler, ref lStringHandle);
		}
		public uint hasTransform()
		{
			return  NAXVisualBrush_hasTransform(ref mHandler);
		}
		public uint removeTransform()
		{
			return  NAXVisualBrush_removeTransform(ref mHandler);
		}
		public void setTransform(NOVoidHandler pObject)
		{
			NAXVisualBrush_setTransform(ref mHandler, pObject);
		}
		/* Attribute viewbox*/
		public void getViewbox(NOString pString)
		{
			// The viewbox text is written into pString through its handle, and setViewbox takes a
			// string handle of the same NOVoidHandler type.
			NOVoidHandler lStringHandle= pString.getHandler();
			NAXVisualBrush_getViewbox(ref mHandler, ref lStringHandle);
		}
		public uint hasViewbox()
		{
			return  NAXVisualBrush_hasViewbox(ref mHandler);
		}
		public uint removeViewbox()
		{
			return  NAXVisualBrush_removeViewbox(ref mHandler);
		}
		public void setViewbox(NOVoidHandler pObject)
		{
			NAXVisualBrush_setViewbox(ref mHandler, pObject);
		}
		/* Attribute viewport*/
		public void getViewport(NOString pString)
		{
			// Viewport is handled the same way as viewbox, and intialize requires both.
			NOVoidHandler lStringHandle= pString.getHandler();
			NAXVisualBrush_getViewport(ref mHandler, ref lStringHandle);
		}
		public uint hasViewport()
		{
			return  NAXVisualBrush_hasViewport(ref mHandler);
		}
		public uint removeViewport()
		{
			return  NAXVisualBrush_removeViewport(ref mHandler);
		}
		public void setViewport(NOVoidHandler pObject)
		{
			NAXVisualBrush_setViewport(ref mHandler, pObject);
		}
		/* Attribute TileMode*/
		public int getTileMode()
		{
			// Tile mode is a raw int with no enum mapping here; getDefaultTileMode reads the
			// default without a handler.
			int lValue = 0;
			NAXVisualBrush_getTileMode(ref mHandler, ref lValue);
			return lValue;
		}
		public uint hasTileMode()
		{
			return  NAXVisualBrush_hasTileMode(ref mHandler);
		}
		public uint removeTileMode()
		{
			return  NAXVisualBrush_removeTileMode(ref mHandler);
		}
		public void setTileMode(int pObject)
		{
			NAXVisualBrush_setTileMode(ref mHandler, pObject);
		}
		public int getDefaultTileMode()
		{
			return  NAXVisualBrush_getDefaultTileMode();
		}
		/* Attribute viewboxUnits*/
		public int getViewboxUnits()
		{
			int lValue = 0;
			// Viewbox units and viewport units are separate ints, so each rectangle carries its
			// own unit setting.
			NAXVisualBrush_getViewboxUnits(ref mHandler, ref lValue);
			return lValue;
		}
		public uint hasViewboxUnits()
		{
			return  NAXVisualBrush_hasViewboxUnits(ref mHandler);
		}
		public uint removeViewboxUnits()
		{
			return  NAXVisualBrush_removeViewboxUnits(ref mHandler);
		}
		public void setViewboxUnits(int pObject)
		{
			NAXVisualBrush_setViewboxUnits(ref mHandler, pObject);
		}
		/* Attribute viewportUnits*/
		public int getViewportUnits()
		{
			int lValue = 0;
			NAXVisualBrush_getViewportUnits(ref mHandler, ref lValue);
			return lValue;
		}
		public uint hasViewportUnits()
		{
			return  NAXVisualBrush_hasViewportUnits(ref mHandler);
		}
		public uint removeViewportUnits()
		{
			return  NAXVisualBrush_removeViewportUnits(ref mHandler);
		}
		public void setViewportUnits(int pObject)
		{
			NAXVisualBrush_setViewportUnits(ref mHandler, pObject);
		}
		/* Attribute visual*/
		public void getVisual(NOString pString)
		{
			// This string visual attribute is separate from the NOXCP_Visual children reached by
			// getVisualBrushVisual.
			NOVoidHandler lStringHandle= pString.getHandler();
			NAXVisualBrush_getVisual(ref mHandler, ref lStringHandle);
		}
		public uint hasVisual()
		{
			return  NAXVisualBrush_hasVisual(ref mHandler);
		}
		public uint removeVisual()
		{
			return  NAXVisualBrush_removeVisual(ref mHandler);
		}
		public void setVisual(NOVoidHandler pObject)
		{
			NAXVisualBrush_setVisual(ref mHandler, pObject);
		}

		/* Initializer */
		public void intialize(NOVoidHandler pViewbox, NOVoidHandler pViewport, int pViewboxUnits, int pViewportUnits)
		{
			// The initializer needs viewbox, viewport and both unit settings, none of which has a
			// default getter in this class.
			NAXVisualBrush_intialize(ref mHandler, pViewbox, pViewport, pViewboxUnits, pViewportUnits);
		}

		/* This function returns the child at pIndex, counting children of every kind */
		public NOXHandler getChild(uint pIndex)
		{
			// pIndex counts transforms, visuals and any other children together, so it need not
			// match the per-list indexes.
			return NAXVisualBrush_getChild(ref mHandler, pIndex);
		}

		public uint getNumChilds()
		{
			return NAXVisualBrush_getNumChilds(ref mHandler);
		}
	}
}
