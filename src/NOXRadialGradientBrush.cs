/*
 * Wraps a NOXHandler value for a radial gradient brush and forwards every call to a native
 * function with the handler passed by reference. Transforms and gradient-stop collections are
 * child elements reached by index and returned as NOXCP_Transform or NOXCP_GradientStops wrappers.
 * The other attributes each use a get, has, remove and set group: string-valued ones are exchanged
 * through NOString or NOVoidHandler handles, and numeric ones are returned through a local set to
 * zero. Transform appears twice, once as child elements and once as a string attribute, and
 * separate native calls handle each form.
 */
using System;

namespace CalbeVik
{
	public class NOXRadialGradientBrush : DravoTia
	{
		private NOXHandler mHandler;
		public NOXRadialGradientBrush()
		{
			// Zeroing every field gives a handler that refers to no document.
			mHandler.mDoc = IntPtr.Zero;
			mHandler.mType = 0;
			mHandler.mCursor = 0;
			mHandler.mError = 0;
		}
		public NOXRadialGradientBrush(NOXHandler pHandler)
		{
			mHandler = pHandler;
		}
		public static implicit operator NOXRadialGradientBrush(NOXHandler lHandler)
		{
			return new NOXRadialGradientBrush(lHandler);
		}

		/* Attribute Transform*/
		public NOXCP_Transform getRadialGradientBrushTransform(uint pIndex)
		{
			// Returns the transform child at pIndex; getNumRadialGradientBrushTransform gives the
			// count to iterate against.
			return NAXRadialGradientBrush_getRadialGradientBrushTransform(ref mHandler, pIndex);
		}
		public uint getNumRadialGradientBrushTransform()
		{
			return NAXRadialGradientBrush_getNumRadialGradientBrushTransform(ref mHandler);
		}
		public NOXCP_Transform createRadialGradientBrushTransform(uint pIndex)
		{
			return NAXRadialGradientBrush_createRadialGradientBrushTransform(ref mHandler, pIndex);
		}
		public uint deleteRadialGradientBrushTransform(uint pIndex)
		{
			return NAXRadialGradientBrush_deleteRadialGradientBrushTransform(ref mHandler, pIndex);
		}
		/* Attribute GradientStops*/
		public NOXCP_GradientStops getRadialGradientBrushGradientStops(uint pIndex)
		{
			// Gradient stops have their own count and accessors apart from transforms, so an index
			// here counts only stop collections.
			return NAXRadialGradientBrush_getRadialGradientBrushGradientStops(ref mHandler, pIndex);
		}
		public uint getNumRadialGradientBrushGradientStops()
		{
			return NAXRadialGradientBrush_getNumRadialGradientBrushGradientStops(ref mHandler);
		}
		public NOXCP_GradientStops createRadialGradientBrushGradientStops(uint pIndex)
		{
			return NAXRadialGradientBrush_createRadialGradientBrushGradientStops(ref mHandler, pIndex);
		}
		public uint deleteRadialGradientBrushGradientStops(uint pIndex)
		{
			return NAXRadialGradientBrush_deleteRadialGradientBrushGradientStops(ref mHandler, pIndex);
		}
		/* Attribute opacity*/
		public double getOpacity()
		{
			// lValue starts at 0, so 0 is returned if the native getter writes nothing; check
			// hasOpacity to tell an absent opacity from a real 0.
			double lValue = 0;
			NAXRadialGradientBrush_getOpacity(ref mHandler ,ref lValue);
			return lValue;
		}
		public uint hasOpacity()
		{
			return NAXRadialGradientBrush_hasOpacity(ref mHandler);
		}
		public uint removeOpacity()
		{
			return NAXRadialGradientBrush_removeOpacity(ref mHandler);
		}
		public void setOpacity(double pObject)
		{
			NAXRadialGradientBrush_setOpacity(ref mHandler, pObject );
		}
		public double getDefaultOpacity()
		{
			// The default comes from a native call that takes no handler, so it does not depend on
			// this brush's element.
			return NAXRadialGradientBrush_getDefaultOpacity();
		}
		/* Attribute ColorInterpolationMode*/
		public int getColorInterpolationMode()
		{
			int lValue = 0;
			// The mode is exchanged as a raw int, with no enum mapping on this side.
			NAXRadialGradientBrush_getColorInterpolationMode(ref mHandler, ref lValue);
			return lValue;
		}
		public uint hasColorInterpolationMode()
		{
			return  NAXRadialGradientBrush_hasColorInterpolationMode(ref mHandler);
		}
		public uint removeColorInterpolationMode()
		{
			return  NAXRadialGradientBrush_removeColorInterpolationMode(ref mHandler);
		}
		public void setColorInterpolationMode(int pObject)
		{
			NAXRadialGradientBrush_setColorInterpolationMode(ref mHandler, pObject);
		}
		public int getDefaultColorInterpolationMode()
		{
			return  NAXRadialGradientBrush_getDefaultColorInterpolationMode();
		}
		/* Attribute SpreadMethod*/
		public int getSpreadMethod()
		{
			int lValue = 0;
			// This uses the same zero-initialised out pattern as opacity, and hasSpreadMethod
			// separates an unset attribute from a stored 0.
			NAXRadialGradientBrush_getSpreadMethod(ref mHandler, ref lValue);
			return lValue;
		}
		public uint hasSpreadMethod()
		{
			return  NAXRadialGradientBrush_hasSpreadMethod(ref mHandler);
		}
		public uint removeSpreadMethod()
		{
			return  NAXRadialGradientBrush_removeSpreadMethod(ref mHandler);
		}
		public void setSpreadMethod(int pObject)
		{
			NAXRadialGradientBrush_setSpreadMethod(ref mHandler, pObject);
		}
		public int getDefaultSpreadMethod()
		{
			return  NAXRadialGradientBrush_getDefaultSpreadMethod();
		}
		/* Attribute MappingMode*/
		public int getMappingMode()
		{
			int lValue = 0;
			// Unlike the other int attributes, MappingMode has no default getter here, and it is
			// one of the values intialize requires.
			NAXRadialGradientBrush_getMappingMode(ref mHandler, ref lValue);
			return lValue;
		}
		public uint hasMappingMode()
		{
			return  NAXRadialGradientBrush_hasMappingMode(ref mHandler);
		}
		public uint removeMappingMode()
		{
			return  NAXRadialGradientBrush_removeMappingMode(ref mHandler);
		}
		public void setMappingMode(int pObject)
		{
			NAXRadialGradientBrush_setMappingMode(ref mHandler, pObject);
		}
		/* Attribute Transform*/
		public void getTransform(NOString pString)
		{
			// This is the string form of Transform, distinct from the NOXCP_Transform children
			// above; the text is written into pString through its handle.
			NOVoidHandler lStringHandle= pString.getHandler();
			NAXRadialGradientBrush_getTransform(ref mHandler, ref lStringHandle);
		}
		public uint hasTransform()
		{
			return  NAXRadialGradientBrush_hasTransform(ref mHandler);
		}
		public uint removeTransform()
		{
			return  NAXRadialGradientBrush_removeTransform(ref mHandler);
		}
		public void setTransform(NOVoidHandler pObject)
		{
			NAXRadialGradientBrush_setTransform(ref mHandler, pObject);
		}
		/* Attribute Center*/
		public void getCenter(NOString pString)
		{
			NOVoidHandler lStringHandle= pString.getHandler();
			// Center and GradientOrigin are both exchanged as string handles, and intialize
			// requires both.
			NAXRadialGradientBrush_getCenter(ref mHandler, ref lStringHandle);
		}
		public uint hasCenter()
		{
			return  NAXRadialGradientBrush_hasCenter(ref mHandler);
		}
		public uint removeCenter()
		{
			return  NAXRadialGradientBrush_removeCenter(ref mHandler);
		}
		public void setCenter(NOVoidHandler pObject)
		{
			NAXRadialGradientBrush_setCenter(ref mHandler, pObject);
		}
		/* Attribute GradientOrigin*/
		public void getGradientOrigin(NOString pString)
		{
			NOVoidHandler lStringHandle= pString.getHandler();
			NAXRadialGradientBrush_getGradientOrigin(ref mHandler, ref lStringHandle);
		}
		public uint hasGradientOrigin()
		{
			return  NAXRadialGradientBrush_hasGradientOrigin(ref mHandler);
		}
		public uint removeGradientOrigin()
		{
			return  NAXRadialGradientBrush_removeGradientOrigin(ref mHandler);
		}
		public void setGradientOrigin(NOVoidHandler pObject)
		{
			NAXRadialGradientBrush_setGradientOrigin(ref mHandler, pObject);
		}
		/* Attribute RadiusX*/
		public double getRadiusX()
		{
			double lValue = 0;
			// As with opacity, a 0 read back is ambiguous without hasRadiusX, and neither radius
			// has a default getter here.
			NAXRadialGradientBrush_getRadiusX(ref mHandler ,ref lValue);
			return lValue;
		}
		public uint hasRadiusX()
		{
			return NAXRadialGradientBrush_hasRadiusX(ref mHandler);
		}
		public uint removeRadiusX()
		{
			return NAXRadialGradientBrush_removeRadiusX(ref mHandler);
		}
		public void setRadiusX(double pObject)
		{
			NAXRadialGradientBrush_setRadiusX(ref mHandler, pObject );
		}
		/* Attribute RadiusY*/
		public double getRadiusY()
		{
			double lValue = 0;
			NAXRadialGradientBrush_getRadiusY(ref mHandler ,ref lValue);
			return lValue;
		}
		public uint hasRadiusY()
		{
			return NAXRadialGradientBrush_hasRadiusY(ref mHandler);
		}
		public uint removeRadiusY()
		{
			return NAXRadialGradientBrush_removeRadiusY(ref mHandler);
		}
		public void setRadiusY(double pObject)
		{
			NAXRadialGradientBrush_setRadiusY(ref mHandler, pObject );
		}

		/* Initializer */
		public void intialize(int pMappingMode, NOVoidHandler pCenter, NOVoidHandler pGradientOrigin, double pRadiusX, double pRadiusY)
		{
			// All five values go in one native call: mapping mode, center, origin and both radii,
			// none of which has a getDefault accessor in this class.
			NAXRadialGradientBrush_intialize(ref mHandler, pMappingMode, pCenter, pGradientOrigin, pRadiusX, pRadiusY);
		}

		/* This function returns the child at pIndex, counting children of every kind */
		public NOXHandler getChild(uint pIndex)
		{
			// An index here need not match the per-list index used by the transform or
			// gradient-stop accessors.
			return NAXRadialGradientBrush_getChild(ref mHandler, pIndex);
		}

		public uint getNumChilds()
		{
			return NAXRadialGradientBrush_getNumChilds(ref mHandler);
		}
	}
}
