/*
 * Wraps a native handle to a linear gradient brush and forwards each member to a
 * NAXLinearGradientBrush routine, passing the handle by reference. There are two indexed child
 * collections, transforms and gradient-stop groups, each with get, count, create and delete by
 * UInt32 index. Opacity, color interpolation mode, spread method and mapping mode are scalars read
 * into locals that start at 0. Transform, start point and end point come back through a
 * caller-supplied NOString. Every attribute has has, remove and set companions, and three of them
 * also expose engine defaults that take no handle.
 */
using System;
namespace CalbeVik
{
public class NOXLinearGradientBrush: DravoTia
{
private NOXHandler mHandler;

/// <summary>
/// Zeroes the document pointer, type, cursor and error, leaving the brush tied to no document until
/// a handle is given.
/// </summary>
public NOXLinearGradientBrush()
{
mHandler.mDoc = IntPtr.Zero;
mHandler.mType = 0;
mHandler.mCursor = 0;
mHandler.mError = 0;
}

public NOXLinearGradientBrush(NOXHandler pHandler)
{
mHandler = pHandler;
}

/// <summary>
/// Wraps the handle as-is, so a handle of another kind converts here without complaint.
/// </summary>
public static implicit operator NOXLinearGradientBrush(NOXHandler lHandler)
{
return new NOXLinearGradientBrush(lHandler);
}

/// <summary>
/// pIndex selects a transform child; getNumLinearGradientBrushTransform reports how many exist.
/// </summary>
public NOXCP_Transform getLinearGradientBrushTransform(UInt32 pIndex)
{
return NAXLinearGradientBrush_getLinearGradientBrushTransform(ref mHandler, pIndex);
}

public UInt32 getNumLinearGradientBrushTransform()
{
return NAXLinearGradientBrush_getNumLinearGradientBrushTransform(ref mHandler);
}

public NOXCP_Transform createLinearGradientBrushTransform(UInt32 pIndex)
{
return NAXLinearGradientBrush_createLinearGradientBrushTransform(ref mHandler, pIndex);
}

public UInt32 deleteLinearGradientBrushTransform(UInt32 pIndex)
{
return NAXLinearGradientBrush_deleteLinearGradientBrushTransform(ref mHandler, pIndex);
}

/// <summary>
/// Gradient stops sit one level down: each index yields an NOXCP_GradientStops collection rather
/// than a single stop.
/// </summary>
public NOXCP_GradientStops getLinearGradientBrushGradientStops(UInt32 pIndex)
{
return NAXLinearGradientBrush_getLinearGradientBrushGradientStops(ref mHandler, pIndex);
}

public UInt32 getNumLinearGradientBrushGradientStops()
{
return NAXLinearGradientBrush_getNumLinearGradientBrushGradientStops(ref mHandler);
}

/// <summary>
/// Creates a new gradient-stop collection at pIndex and returns it wrapped, ready for its own
/// calls.
/// </summary>
public NOXCP_GradientStops createLinearGradientBrushGradientStops(UInt32 pIndex)
{
return NAXLinearGradientBrush_createLinearGradientBrushGradientStops(ref mHandler, pIndex);
}

public UInt32 deleteLinearGradientBrushGradientStops(UInt32 pIndex)
{
return NAXLinearGradientBrush_deleteLinearGradientBrushGradientStops(ref mHandler, pIndex);
}

/// <summary>
/// Returns 0 if the native call leaves lValue untouched, so check hasOpacity to tell a missing
/// attribute from a real zero.
/// </summary>
public Double getOpacity()
{
Double lValue = 0;
NAXLinearGradientBrush_getOpacity(ref mHandler, ref lValue);
return lValue;
}

public UInt32 hasOpacity()
{
return NAXLinearGradientBrush_hasOpacity(ref mHandler);
}

public UInt32 removeOpacity()
{
return NAXLinearGradientBrush_removeOpacity(ref mHandler);
}

public void setOpacity(Double pObject)
{
NAXLinearGradientBrush_setOpacity(ref mHandler, pObject);
}

/// <summary>
/// Takes no handle, so this default is the same whichever brush calls it.
/// </summary>
public Double getDefaultOpacity()
{
return NAXLinearGradientBrush_getDefaultOpacity();
}

public Int32 getColorInterpolationMode()
{
// Interpolation mode is a plain Int32 that stays 0 when nothing is written;
// hasColorInterpolationMode tells absent from zero.
Int32 lValue = 0;
NAXLinearGradientBrush_getColorInterpolationMode(ref mHandler, ref lValue);
return lValue;
}

public UInt32 hasColorInterpolationMode()
{
return NAXLinearGradientBrush_hasColorInterpolationMode(ref mHandler);
}

public UInt32 removeColorInterpolationMode()
{
return NAXLinearGradientBrush_removeColorInterpolationMode(ref mHandler);
}

public void setColorInterpolationMode(Int32 pObject)
{
NAXLinearGradientBrush_setColorInterpolationMode(ref mHandler, pObject);
}

public Int32 getDefaultColorInterpolationMode()
{
return NAXLinearGradientBrush_getDefaultColorInterpolationMode();
}

public Int32 getSpreadMethod()
{
// Spread method follows the same rule: the local starts at 0 and returns 0 if the native call
// leaves it unset.
Int32 lValue = 0;
NAXLinearGradientBrush_getSpreadMethod(ref mHandler, ref lValue);
return lValue;
}

public UInt32 hasSpreadMethod()
{
return NAXLinearGradientBrush_hasSpreadMethod(ref mHandler);
}

public UInt32 removeSpreadMethod()
{
return NAXLinearGradientBrush_removeSpreadMethod(ref mHandler);
}

public void setSpreadMethod(Int32 pObject)
{
NAXLinearGradientBrush_setSpreadMethod(ref mHandler, pObject);
}

public Int32 getDefaultSpreadMethod()
{
// Engine-wide default, fetched with no handle.
return NAXLinearGradientBrush_getDefaultSpreadMethod();
}

/// <summary>
/// Mapping mode has no getDefault companion here, so an unset value reads as the bare 0 from the
/// local.
/// </summary>
public Int32 getMappingMode()
{
Int32 lValue = 0;
NAXLinearGradientBrush_getMappingMode(ref mHandler, ref lValue);
return lValue;
}

public UInt32 hasMappingMode()
{
return NAXLinearGradientBrush_hasMappingMode(ref mHandler);
}

public UInt32 removeMappingMode()
{
return NAXLinearGradientBrush_removeMappingMode(ref mHandler);
}

public void setMappingMode(Int32 pObject)
{
NAXLinearGradientBrush_setMappingMode(ref mHandler, pObject);
}

public void getTransform(NOString pString)
{
// The transform text is written into pString through its handle, which is passed by reference.
NOVoidHandler lStringHandle = pString.getHandler();
NAXLinearGradientBrush_getTransform(ref mHandler, ref lStringHandle);
}

public UInt32 hasTransform()
{
return NAXLinearGradientBrush_hasTransform(ref mHandler);
}

public UInt32 removeTransform()
{
return NAXLinearGradientBrush_removeTransform(ref mHandler);
}

public void setTransform(NOVoidHandler pObject)
{
NAXLinearGradientBrush_setTransform(ref mHandler, pObject);
}

public void getStartPoint(NOString pString)
{
// The start point arrives as text in pString rather than as numbers; the caller parses it if
// needed.
NOVoidHandler lStringHandle = pString.getHandler();
NAXLinearGradientBrush_getStartPoint(ref mHandler, ref lStringHandle);
}

public UInt32 hasStartPoint()
{
return NAXLinearGradientBrush_hasStartPoint(ref mHandler);
}

public UInt32 removeStartPoint()
{
return NAXLinearGradientBrush_removeStartPoint(ref mHandler);
}

public void setStartPoint(NOVoidHandler pObject)
{
NAXLinearGradientBrush_setStartPoint(ref mHandler, pObject);
}

public void getEndPoint(NOString pString)
{
// Reads the end point the same way as getStartPoint, into the caller's NOString.
NOVoidHandler lStringHandle = pString.getHandler();
NAXLinearGradientBrush_getEndPoint(ref mHandler, ref lStringHandle);
}

public UInt32 hasEndPoint()
{
return NAXLinearGradientBrush_hasEndPoint(ref mHandler);
}

public UInt32 removeEndPoint()
{
return NAXLinearGradientBrush_removeEndPoint(ref mHandler);
}

public void setEndPoint(NOVoidHandler pObject)
{
NAXLinearGradientBrush_setEndPoint(ref mHandler, pObject);
}

 
/// <summary>
/// Sets mapping mode, start point and end point in one call; opacity, interpolation, spread and
/// transform need their own setters.
/// </summary>
public void intialize(Int32 pMappingMode, NOVoidHandler pStartPoint, NOVoidHandler pEndPoint)
{
  NAXLinearGradientBrush_intialize( ref mHandler,  pMappingMode,  pStartPoint,  pEndPoint);
}


/// <summary>
/// Returns children as bare handles; assign the result to a wrapper type to reach its specific
/// members.
/// </summary>
public NOXHandler getChild(UInt32 pIndex)
{
return NAXLinearGradientBrush_getChild(ref mHandler, pIndex);
}

public UInt32 getNumChilds()
{
return NAXLinearGradientBrush_getNumChilds(ref mHandler);
}

 
};
}
