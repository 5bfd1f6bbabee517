/*
 * Wraps a handler for one path element and forwards every call to a static DravoTia NAXPath_
 * function, passing the handler by ref. Its child elements (render transform, clip, opacity mask,
 * fill, stroke, data) are reached by index through get, count, create and delete calls that return
 * typed wrappers. Its attributes use a get, has, remove and set quartet, and numeric or int-coded
 * attributes add a getDefault call that takes no handler. String attributes are read into a
 * caller-supplied NOString rather than returned, while numeric ones come back through a local that
 * the library writes by ref.
 */
using System;

namespace CalbeVik
{
	public class NOXPath:DravoTia
	{
		/// <summary>
		/// Passed by ref on every instance call, so changes the library makes to it carry over to
		/// later calls. The getDefault calls do not use it.
		/// </summary>
		DravoTia.NOXHandler mHandler = new NOXHandler();
		/// <summary>
		/// Leaves the handler with a zero document pointer and zero type, cursor and error fields.
		/// </summary>
		public NOXPath()
		{
			mHandler.mDoc = IntPtr.Zero;
			mHandler.mType = 0;
			mHandler.mCursor = 0;
			mHandler.mError = 0;
		}
		
		public NOXPath( DravoTia.NOXHandler pHandler )
		{
			mHandler = pHandler;
		}
		
		/// <summary>
		/// Lets a handler, such as one from getChild, be used wherever a NOXPath is expected. Each
		/// conversion wraps it in a new instance.
		/// </summary>
		public static implicit operator NOXPath( DravoTia.NOXHandler lHandler ) {
			return new NOXPath(lHandler);
		}
		
		/// <summary>
		/// In the child-element accessors, get and create return a NOXCP_Transform here, a
		/// NOXCP_Geometry for clip and data, and a NOXCP_Brush for opacity mask, fill and stroke,
		/// so the result is usable without converting.
		/// </summary>
		public NOXCP_Transform getPathRenderTransform( uint pIndex)
		{
			return DravoTia.NAXPath_getPathRenderTransform( ref mHandler, pIndex);
		}

		/// <summary>
		/// Returns the library's count of render-transform children. The wrapper passes pIndex
		/// values to the other three calls without checking them against it.
		/// </summary>
		public uint getNumPathRenderTransform()
		{
			return DravoTia.NAXPath_getNumPathRenderTransform( ref mHandler);
		}

		public NOXCP_Transform createPathRenderTransform( uint pIndex)
		{
			return DravoTia.NAXPath_createPathRenderTransform( ref mHandler, pIndex);
		}

		/// <summary>
		/// Returns the library's uint result as is. The wrapper attaches no meaning to it.
		/// </summary>
		public uint deletePathRenderTransform( uint pIndex)
		{
			return DravoTia.NAXPath_deletePathRenderTransform( ref mHandler, pIndex);
		}

		public NOXCP_Geometry getPathClip( uint pIndex)
		{
			return DravoTia.NAXPath_getPathClip( ref mHandler, pIndex);
		}

		public uint getNumPathClip()
		{
			return DravoTia.NAXPath_getNumPathClip( ref mHandler);
		}

		public NOXCP_Geometry createPathClip( uint pIndex)
		{
			return DravoTia.NAXPath_createPathClip( ref mHandler, pIndex);
		}

		public uint deletePathClip( uint pIndex)
		{
			return DravoTia.NAXPath_deletePathClip( ref mHandler, pIndex);
		}

		public NOXCP_Brush getPathOpacityMask( uint pIndex)
		{
			return DravoTia.NAXPath_getPathOpacityMask( ref mHandler, pIndex);
		}

		public uint getNumPathOpacityMask()
		{
			return DravoTia.NAXPath_getNumPathOpacityMask( ref mHandler);
		}

		public NOXCP_Brush createPathOpacityMask( uint pIndex)
		{
			return DravoTia.NAXPath_createPathOpacityMask( ref mHandler, pIndex);
		}

		public uint deletePathOpacityMask( uint pIndex)
		{
			return DravoTia.NAXPath_deletePathOpacityMask( ref mHandler, pIndex);
		}

		/// <summary>
		/// This is the fill held as a child brush element. getFill further down is the separate
		/// attribute form, which writes text into a NOString.
		/// </summary>
		public NOXCP_Brush getPathFill( uint pIndex)
		{
			return DravoTia.NAXPath_getPathFill( ref mHandler, pIndex);
		}

		public uint getNumPathFill()
		{
			return DravoTia.NAXPath_getNumPathFill( ref mHandler);
		}

		public NOXCP_Brush createPathFill( uint pIndex)
		{
			return DravoTia.NAXPath_createPathFill( ref mHandler, pIndex);
		}

		public uint deletePathFill( uint pIndex)
		{
			return DravoTia.NAXPath_deletePathFill( ref mHandler, pIndex);
		}

		/// <summary>
		/// This is the stroke as a child brush. The dash array, caps, join, miter limit and
		/// thickness calls below all pass this path's handler, so they act on the path's own
		/// attributes.
		/// </summary>
		public NOXCP_Brush getPathStroke( uint pIndex)
		{
			return DravoTia.NAXPath_getPathStroke( ref mHandler, pIndex);
		}

		public uint getNumPathStroke()
		{
			return DravoTia.NAXPath_getNumPathStroke( ref mHandler);
		}

		public NOXCP_Brush createPathStroke( uint pIndex)
		{
			return DravoTia.NAXPath_createPathStroke( ref mHandler, pIndex);
		}

		public uint deletePathStroke( uint pIndex)
		{
			return DravoTia.NAXPath_deletePathStroke( ref mHandler, pIndex);
		}

		/// <summary>
		/// These are the geometry children of the path. The Data attribute behind getData, hasData,
		/// removeData and setData is reached separately as text.
		/// </summary>
		public NOXCP_Geometry getPathData( uint pIndex)
		{
			return DravoTia.NAXPath_getPathData( ref mHandler, pIndex);
		}

		public uint getNumPathData()
		{
			return DravoTia.NAXPath_getNumPathData( ref mHandler);
		}

		public NOXCP_Geometry createPathData( uint pIndex)
		{
			return DravoTia.NAXPath_createPathData( ref mHandler, pIndex);
		}

		public uint deletePathData( uint pIndex)
		{
			return DravoTia.NAXPath_deletePathData( ref mHandler, pIndex);
		}

		/// <summary>
		/// The text is written into the caller's string through its handler; lStringHandle is passed
		/// by ref so the library can update that handler, but the update reaches only this copy.
		/// </summary>
		public void getData( NOString pString)
		{
			DravoTia.NOVoidHandler lStringHandle =  pString.getHandler();
			DravoTia.NAXPath_getData( ref mHandler, ref lStringHandle);
		}

		/// <summary>
		/// Returned as the library's raw uint, not converted to bool.
		/// </summary>
		public uint hasData()
		{
			return DravoTia.NAXPath_hasData( ref mHandler);
		}

		/// <summary>
		/// Removes the attribute in the library and passes back its uint result unchanged.
		/// </summary>
		public uint removeData()
		{
			return DravoTia.NAXPath_removeData( ref mHandler);
		}

		/// <summary>
		/// Takes a raw NOVoidHandler, not a NOString. Unlike getData, which calls getHandler
		/// itself, this setter expects the caller to supply the handler.
		/// </summary>
		public void setData( DravoTia.NOVoidHandler pObject)
		{
			DravoTia.NAXPath_setData( ref mHandler, pObject);
		}

		/// <summary>
		/// Follows the getData pattern: the library writes into pString through a local variable
		/// holding its handler.
		/// </summary>
		public void getFill( NOString pString)
		{
			DravoTia.NOVoidHandler lStringHandle =  pString.getHandler();
			DravoTia.NAXPath_getFill( ref mHandler, ref lStringHandle);
		}

		public uint hasFill()
		{
			return DravoTia.NAXPath_hasFill( ref mHandler);
		}

		public uint removeFill()
		{
			return DravoTia.NAXPath_removeFill( ref mHandler);
		}

		public void setFill( DravoTia.NOVoidHandler pObject)
		{
			DravoTia.NAXPath_setFill( ref mHandler, pObject);
		}

		public void getRenderTransform( NOString pString)
		{
			DravoTia.NOVoidHandler lStringHandle =  pString.getHandler();
			DravoTia.NAXPath_getRenderTransform( ref mHandler, ref lStringHandle);
		}

		public uint hasRenderTransform()
		{
			return DravoTia.NAXPath_hasRenderTransform( ref mHandler);
		}

		public uint removeRenderTransform()
		{
			return DravoTia.NAXPath_removeRenderTransform( ref mHandler);
		}

		public void setRenderTransform( DravoTia.NOVoidHandler pObject)
		{
			DravoTia.NAXPath_setRenderTransform( ref mHandler, pObject);
		}

		public void getClip( NOString pString)
		{
			DravoTia.NOVoidHandler lStringHandle =  pString.getHandler();
			DravoTia.NAXPath_getClip( ref mHandler, ref lStringHandle);
		}

		public uint hasClip()
		{
			return DravoTia.NAXPath_hasClip( ref mHandler);
		}

		public uint removeClip()
		{
			return DravoTia.NAXPath_removeClip( ref mHandler);
		}

		public void setClip( DravoTia.NOVoidHandler pObject)
		{
			DravoTia.NAXPath_setClip( ref mHandler, pObject);
		}

		/// <summary>
		/// If the library leaves lValue unwritten, the result is 0.0 rather than the default. Check
		/// hasOpacity and use getDefaultOpacity to tell an unset attribute from a real zero.
		/// </summary>
		public double getOpacity()
		{
			double lValue = 0.0;
			DravoTia.NAXPath_getOpacity( ref mHandler, ref lValue);
			return lValue;
		}

		public uint hasOpacity()
		{
			return DravoTia.NAXPath_hasOpacity( ref mHandler);
		}

		public uint removeOpacity()
		{
			return DravoTia.NAXPath_removeOpacity( ref mHandler);
		}

		/// <summary>
		/// Sends the value as given. The wrapper does not clamp or validate it.
		/// </summary>
		public void setOpacity( double pObject)
		{
			DravoTia.NAXPath_setOpacity( ref mHandler, pObject);
		}

		/// <summary>
		/// Takes no handler, so the answer cannot depend on which path this wrapper refers to.
		/// </summary>
		public double getDefaultOpacity()
		{
			return DravoTia.NAXPath_getDefaultOpacity();
		}

		/// <summary>
		/// This is the attribute form of the opacity mask, written as text into pString.
		/// getPathOpacityMask returns the child brush form instead.
		/// </summary>
		public void getOpacityMask( NOString pString)
		{
			DravoTia.NOVoidHandler lStringHandle =  pString.getHandler();
			DravoTia.NAXPath_getOpacityMask( ref mHandler, ref lStringHandle);
		}

		public uint hasOpacityMask()
		{
			return DravoTia.NAXPath_hasOpacityMask( ref mHandler);
		}

		public uint removeOpacityMask()
		{
			return DravoTia.NAXPath_removeOpacityMask( ref mHandler);
		}

		public void setOpacityMask( DravoTia.NOVoidHandler pObject)
		{
			DravoTia.NAXPath_setOpacityMask( ref mHandler, pObject);
		}

		public void getStroke( NOString pString)
		{
			DravoTia.NOVoidHandler lStringHandle =  pString.getHandler();
			DravoTia.NAXPath_getStroke( ref mHandler, ref lStringHandle);
		}

		public uint hasStroke()
		{
			return DravoTia.NAXPath_hasStroke( ref mHandler);
		}

		public uint removeStroke()
		{
			return DravoTia.NAXPath_removeStroke( ref mHandler);
		}

		public void setStroke( DravoTia.NOVoidHandler pObject)
		{
			DravoTia.NAXPath_setStroke( ref mHandler, pObject);
		}

		/// <summary>
		/// The dash array is read as text into pString, not as numbers. setStrokeDashArray likewise
		/// takes a handler rather than an array.
		/// </summary>
		public void getStrokeDashArray( NOString pString)
		{
			DravoTia.NOVoidHandler lStringHandle =  pString.getHandler();
			DravoTia.NAXPath_getStrokeDashArray( ref mHandler, ref lStringHandle);
		}

		public uint hasStrokeDashArray()
		{
			return DravoTia.NAXPath_hasStrokeDashArray( ref mHandler);
		}

		public uint removeStrokeDashArray()
		{
			return DravoTia.NAXPath_removeStrokeDashArray( ref mHandler);
		}

		public void setStrokeDashArray( DravoTia.NOVoidHandler pObject)
		{
			DravoTia.NAXPath_setStrokeDashArray( ref mHandler, pObject);
		}

		/// <summary>
		/// Returned as the library's int code, whose meaning the library defines. 0 also comes back
		/// if the call leaves lValue untouched.
		/// </summary>
		public int getStrokeDashCap()
		{
			int lValue = 0;
			DravoTia.NAXPath_getStrokeDashCap( ref mHandler, ref lValue);
			return lValue;
		}

		public uint hasStrokeDashCap()
		{
			return DravoTia.NAXPath_hasStrokeDashCap( ref mHandler);
		}

		public uint removeStrokeDashCap()
		{
			return DravoTia.NAXPath_removeStrokeDashCap( ref mHandler);
		}

		/// <summary>
		/// Passes the int code straight through with no range check.
		/// </summary>
		public void setStrokeDashCap( int pObject)
		{
			DravoTia.NAXPath_setStrokeDashCap( ref mHandler, pObject);
		}

		public int getDefaultStrokeDashCap()
		{
			return DravoTia.NAXPath_getDefaultStrokeDashCap();
		}

		/// <summary>
		/// Yields 0.0 if not written. Compare with hasStrokeDashOffset and
		/// getDefaultStrokeDashOffset before trusting a zero.
		/// </summary>
		public double getStrokeDashOffset()
		{
			double lValue = 0.0;
			DravoTia.NAXPath_getStrokeDashOffset( ref mHandler, ref lValue);
			return lValue;
		}

		public uint hasStrokeDashOffset()
		{
			return DravoTia.NAXPath_hasStrokeDashOffset( ref mHandler);
		}

		public uint removeStrokeDashOffset()
		{
			return DravoTia.NAXPath_removeStrokeDashOffset( ref mHandler);
		}

		public void setStrokeDashOffset( double pObject)
		{
			DravoTia.NAXPath_setStrokeDashOffset( ref mHandler, pObject);
		}

		public double getDefaultStrokeDashOffset()
		{
			return DravoTia.NAXPath_getDefaultStrokeDashOffset();
		}

		/// <summary>
		/// End and start line caps are separate attributes, each with its own get, has, remove, set
		/// and default calls. Both are typed int, like the dash cap.
		/// </summary>
		public int getStrokeEndLineCap()
		{
			int lValue = 0;
			DravoTia.NAXPath_getStrokeEndLineCap( ref mHandler, ref lValue);
			return lValue;
		}

		public uint hasStrokeEndLineCap()
		{
			return DravoTia.NAXPath_hasStrokeEndLineCap( ref mHandler);
		}

		public uint removeStrokeEndLineCap()
		{
			return DravoTia.NAXPath_removeStrokeEndLineCap( ref mHandler);
		}

		public void setStrokeEndLineCap( int pObject)
		{
			DravoTia.NAXPath_setStrokeEndLineCap( ref mHandler, pObject);
		}

		public int getDefaultStrokeEndLineCap()
		{
			return DravoTia.NAXPath_getDefaultStrokeEndLineCap();
		}

		public int getStrokeStartLineCap()
		{
			int lValue = 0;
			DravoTia.NAXPath_getStrokeStartLineCap( ref mHandler, ref lValue);
			return lValue;
		}

		public uint hasStrokeStartLineCap()
		{
			return DravoTia.NAXPath_hasStrokeStartLineCap( ref mHandler);
		}

		public uint removeStrokeStartLineCap()
		{
			return DravoTia.NAXPath_removeStrokeStartLineCap( ref mHandler);
		}

		public void setStrokeStartLineCap( int pObject)
		{
			DravoTia.NAXPath_setStrokeStartLineCap( ref mHandler, pObject);
		}

		public int getDefaultStrokeStartLineCap()
		{
			return DravoTia.NAXPath_getDefaultStrokeStartLineCap();
		}

		/// <summary>
		/// Line join also travels as an int code. As with the caps, an untouched lValue yields 0.
		/// </summary>
		public int getStrokeLineJoin()
		{
			int lValue = 0;
			DravoTia.NAXPath_getStrokeLineJoin( ref mHandler, ref lValue);
			return lValue;
		}

		public uint hasStrokeLineJoin()
		{
			return DravoTia.NAXPath_hasStrokeLineJoin( ref mHandler);
		}

		public uint removeStrokeLineJoin()
		{
			return DravoTia.NAXPath_removeStrokeLineJoin( ref mHandler);
		}

		public void setStrokeLineJoin( int pObject)
		{
			DravoTia.NAXPath_setStrokeLineJoin( ref mHandler, pObject);
		}

		public int getDefaultStrokeLineJoin()
		{
			return DravoTia.NAXPath_getDefaultStrokeLineJoin();
		}

		/// <summary>
		/// Miter limit and thickness follow the opacity pattern: doubles read through a
		/// zero-initialised local, each with its own has, remove, set and default calls.
		/// </summary>
		public double getStrokeMiterLimit()
		{
			double lValue = 0.0;
			DravoTia.NAXPath_getStrokeMiterLimit( ref mHandler, ref lValue);
			return lValue;
		}

		public uint hasStrokeMiterLimit()
		{
			return DravoTia.NAXPath_hasStrokeMiterLimit( ref mHandler);
		}

		public uint removeStrokeMiterLimit()
		{
			return DravoTia.NAXPath_removeStrokeMiterLimit( ref mHandler);
		}

		public void setStrokeMiterLimit( double pObject)
		{
			DravoTia.NAXPath_setStrokeMiterLimit( ref mHandler, pObject);
		}

		public double getDefaultStrokeMiterLimit()
		{
			return DravoTia.NAXPath_getDefaultStrokeMiterLimit();
		}

		public double getStrokeThickness()
		{
			double lValue = 0.0;
			DravoTia.NAXPath_getStrokeThickness( ref mHandler, ref lValue);
			return lValue;
		}

		public uint hasStrokeThickness()
		{
			return DravoTia.NAXPath_hasStrokeThickness( ref mHandler);
		}

		public uint removeStrokeThickness()
		{
			return DravoTia.NAXPath_removeStrokeThickness( ref mHandler);
		}

		/// <summary>
		/// Forwards the double unchanged. No check for negative or non-finite values is made here.
		/// </summary>
		public void setStrokeThickness( double pObject)
		{
			DravoTia.NAXPath_setStrokeThickness( ref mHandler, pObject);
		}

		public double getDefaultStrokeThickness()
		{
			return DravoTia.NAXPath_getDefaultStrokeThickness();
		}

		/// <summary>
		/// Name, navigate URI and the two automation properties are string attributes read the same
		/// way as getData: the text goes into the caller's NOString through its handler.
		/// </summary>
		public void getName( NOString pString)
		{
			DravoTia.NOVoidHandler lStringHandle =  pString.getHandler();
			DravoTia.NAXPath_getName( ref mHandler, ref lStringHandle);
		}

		public uint hasName()
		{
			return DravoTia.NAXPath_hasName( ref mHandler);
		}

		public uint removeName()
		{
			return DravoTia.NAXPath_removeName( ref mHandler);
		}

		/// <summary>
		/// Expects a handler already obtained from a string object, because no conversion from
		/// NOString happens here.
		/// </summary>
		public void setName( DravoTia.NOVoidHandler pObject)
		{
			DravoTia.NAXPath_setName( ref mHandler, pObject);
		}

		public void getFixedPageNavigateUri( NOString pString)
		{
			DravoTia.NOVoidHandler lStringHandle =  pString.getHandler();
			DravoTia.NAXPath_getFixedPageNavigateUri( ref mHandler, ref lStringHandle);
		}

		public uint hasFixedPageNavigateUri()
		{
			return DravoTia.NAXPath_hasFixedPageNavigateUri( ref mHandler);
		}

		public uint removeFixedPageNavigateUri()
		{
			return DravoTia.NAXPath_removeFixedPageNavigateUri( ref mHandler);
		}

		public void setFixedPageNavigateUri( DravoTia.NOVoidHandler pObject)
		{
			DravoTia.NAXPath_setFixedPageNavigateUri( ref mHandler, pObject);
		}

		public void getAutomationPropertiesName( NOString pString)
		{
			DravoTia.NOVoidHandler lStringHandle =  pString.getHandler();
			DravoTia.NAXPath_getAutomationPropertiesName( ref mHandler, ref lStringHandle);
		}

		public uint hasAutomationPropertiesName()
		{
			return DravoTia.NAXPath_hasAutomationPropertiesName( ref mHandler);
		}

		public uint removeAutomationPropertiesName()
		{
			return DravoTia.NAXPath_removeAutomationPropertiesName( ref mHandler);
		}

		public void setAutomationPropertiesName( DravoTia.NOVoidHandler pObject)
		{
			DravoTia.NAXPath_setAutomationPropertiesName( ref mHandler, pObject);
		}

		public void getAutomationPropertiesHelpText( NOString pString)
		{
			DravoTia.NOVoidHandler lStringHandle =  pString.getHandler();
			DravoTia.NAXPath_getAutomationPropertiesHelpText( ref mHandler, ref lStringHandle);
		}

		public uint hasAutomationPropertiesHelpText()
		{
			return DravoTia.NAXPath_hasAutomationPropertiesHelpText( ref mHandler);
		}

		public uint removeAutomationPropertiesHelpText()
		{
			return DravoTia.NAXPath_removeAutomationPropertiesHelpText( ref mHandler);
		}

		public void setAutomationPropertiesHelpText( DravoTia.NOVoidHandler pObject)
		{
			DravoTia.NAXPath_setAutomationPropertiesHelpText( ref mHandler, pObject);
		}

		/// <summary>
		/// Returns the attribute's own value as a uint, which is distinct from the uint that
		/// hasSnapsToDevicePixels returns. Unlike the other numeric attributes, this one has no
		/// getDefault call in this class.
		/// </summary>
		public uint getSnapsToDevicePixels()
		{
			uint lValue = 0;
			DravoTia.NAXPath_getSnapsToDevicePixels( ref mHandler, ref lValue);
			return lValue;
		}

		public uint hasSnapsToDevicePixels()
		{
			return DravoTia.NAXPath_hasSnapsToDevicePixels( ref mHandler);
		}

		public uint removeSnapsToDevicePixels()
		{
			return DravoTia.NAXPath_removeSnapsToDevicePixels( ref mHandler);
		}

		public void setSnapsToDevicePixels( uint pObject)
		{
			DravoTia.NAXPath_setSnapsToDevicePixels( ref mHandler, pObject);
		}

		/// <summary>
		/// Forwards to the library with the handler by ref. The wrapper sets none of its own fields
		/// here.
		/// </summary>
		public void intialize()
		{
			DravoTia.NAXPath_intialize( ref mHandler);
		}

		/// <summary>
		/// Untyped traversal over children. Convert the returned handler with the implicit operator
		/// of the right wrapper, or use the typed getters above.
		/// </summary>
		public DravoTia.NOXHandler getChild( uint pIndex)
		{
			return DravoTia.NAXPath_getChild( ref mHandler, pIndex);
		}

		/// <summary>
		/// Reported by the library. The wrapper caches nothing, so each call asks again.
		/// </summary>
		public uint getNumChilds()
		{
			return DravoTia.NAXPath_getNumChilds( ref mHandler);
		}

  	}
}
