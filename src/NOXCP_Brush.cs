/*
 * Wraps a handler for one brush node and forwards every call to a static DravoTia function,
 * passing the handler by ref so the library can read and update it in place. Each of the five
 * brush kinds (image, linear gradient, radial gradient, solid colour, visual) gets the same four
 * index-based calls: get, count, create and delete. Generic traversal goes through getChild and
 * getNumChilds, which hand back raw handlers rather than typed wrappers.
 */
using System;

namespace CalbeVik
{
	public class NOXCP_Brush:DravoTia
	{
		/// <summary>
		/// Shared by every method. Because it is passed by ref, whatever the library writes into it
		/// persists for later calls on this wrapper.
		/// </summary>
		DravoTia.NOXHandler mHandler = new NOXHandler();
		/// <summary>
		/// Zeroes all four handler fields, so mDoc holds IntPtr.Zero and the handler carries no
		/// document pointer.
		/// </summary>
		public NOXCP_Brush()
		{
			mHandler.mDoc = IntPtr.Zero;
			mHandler.mType = 0;
			mHandler.mCursor = 0;
			mHandler.mError = 0;
		}
		
		public NOXCP_Brush( DravoTia.NOXHandler pHandler )
		{
			mHandler = pHandler;
		}
		
		/// <summary>
		/// Lets a DravoTia.NOXHandler, such as one returned by getChild, be assigned straight to a
		/// NOXCP_Brush. Each conversion builds a new wrapper around that handler.
		/// </summary>
		public static implicit operator NOXCP_Brush( DravoTia.NOXHandler lHandler ) {
			return new NOXCP_Brush(lHandler);
		}
		
		public NOXImageBrush getImageBrush( uint pIndex)
		{
			return DravoTia.NAXCP_Brush_getImageBrush( ref mHandler, pIndex);
		}

		public uint getNumImageBrush()
		{
			return DravoTia.NAXCP_Brush_getNumImageBrush( ref mHandler);
		}

		public NOXImageBrush createImageBrush( uint pIndex)
		{
			return DravoTia.NAXCP_Brush_createImageBrush( ref mHandler, pIndex);
		}

		/// <summary>
		/// Returns the library's uint result unchanged. The wrapper does no range check on pIndex,
		/// here or in any other indexed call.
		/// </summary>
		public uint deleteImageBrush( uint pIndex)
		{
			return DravoTia.NAXCP_Brush_deleteImageBrush( ref mHandler, pIndex);
		}

		public NOXLinearGradientBrush getLinearGradientBrush( uint pIndex)
		{
			return DravoTia.NAXCP_Brush_getLinearGradientBrush( ref mHandler, pIndex);
		}

		public uint getNumLinearGradientBrush()
		{
			return DravoTia.NAXCP_Brush_getNumLinearGradientBrush( ref mHandler);
		}

		public NOXLinearGradientBrush createLinearGradientBrush( uint pIndex)
		{
			return DravoTia.NAXCP_Brush_createLinearGradientBrush( ref mHandler, pIndex);
		}

		public uint deleteLinearGradientBrush( uint pIndex)
		{
			return DravoTia.NAXCP_Brush_deleteLinearGradientBrush( ref mHandler, pIndex);
		}

		public NOXRadialGradientBrush getRadialGradientBrush( uint pIndex)
		{
			return DravoTia.NAXCP_Brush_getRadialGradientBrush( ref mHandler, pIndex);
		}

		public uint getNumRadialGradientBrush()
		{
			return DravoTia.NAXCP_Brush_getNumRadialGradientBrush( ref mHandler);
		}

		public NOXRadialGradientBrush createRadialGradientBrush( uint pIndex)
		{
			return DravoTia.NAXCP_Brush_createRadialGradientBrush( ref mHandler, pIndex);
		}

		public uint deleteRadialGradientBrush( uint pIndex)
		{
			return DravoTia.NAXCP_Brush_deleteRadialGradientBrush( ref mHandler, pIndex);
		}

		public NOXSolidColorBrush getSolidColorBrush( uint pIndex)
		{
			return DravoTia.NAXCP_Brush_getSolidColorBrush( ref mHandler, pIndex);
		}

		public uint getNumSolidColorBrush()
		{
			return DravoTia.NAXCP_Brush_getNumSolidColorBrush( ref mHandler);
		}

		public NOXSolidColorBrush createSolidColorBrush( uint pIndex)
		{
			return DravoTia.NAXCP_Brush_createSolidColorBrush( ref mHandler, pIndex);
		}

		public uint deleteSolidColorBrush( uint pIndex)
		{
			return DravoTia.NAXCP_Brush_deleteSolidColorBrush( ref mHandler, pIndex);
		}

		public NOXVisualBrush getVisualBrush( uint pIndex)
		{
			return DravoTia.NAXCP_Brush_getVisualBrush( ref mHandler, pIndex);
		}

		public uint getNumVisualBrush()
		{
			return DravoTia.NAXCP_Brush_getNumVisualBrush( ref mHandler);
		}

		public NOXVisualBrush createVisualBrush( uint pIndex)
		{
			return DravoTia.NAXCP_Brush_createVisualBrush( ref mHandler, pIndex);
		}

		public uint deleteVisualBrush( uint pIndex)
		{
			return DravoTia.NAXCP_Brush_deleteVisualBrush( ref mHandler, pIndex);
		}

		public void intialize()
		{
			DravoTia.NAXCP_Brush_intialize( ref mHandler);
		}

		/// <summary>
		/// Returns a raw handler. Convert it with the implicit operator of the matching wrapper
		/// type to make typed calls on it.
		/// </summary>
		public DravoTia.NOXHandler getChild( uint pIndex)
		{
			return DravoTia.NAXCP_Brush_getChild( ref mHandler, pIndex);
		}

		public uint getNumChilds()
		{
			return DravoTia.NAXCP_Brush_getNumChilds( ref mHandler);
		}

  	}
}
