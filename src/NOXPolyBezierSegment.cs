/*
 * Wraps a native handle to one poly-Bezier segment and forwards each member to a
 * NAXPolyBezierSegment routine, passing the handle by reference. The points are a string attribute
 * read into a caller-supplied NOString, and IsStroked is a UInt32 with an engine default. Each
 * attribute has has, remove and set companions. intialize takes only the points.
 */
using System;
namespace CalbeVik
{
public class NOXPolyBezierSegment: DravoTia
{
private NOXHandler mHandler;

/// <summary>
/// Zeroes the document pointer, type, cursor and error until a real handle is assigned.
/// </summary>
public NOXPolyBezierSegment()
{
mHandler.mDoc = IntPtr.Zero;
mHandler.mType = 0;
mHandler.mCursor = 0;
mHandler.mError = 0;
}

public NOXPolyBezierSegment(NOXHandler pHandler)
{
mHandler = pHandler;
}

public static implicit operator NOXPolyBezierSegment(NOXHandler lHandler)
{
return new NOXPolyBezierSegment(lHandler);
}

public void getPoints(NOString pString)
{
// The points come back as text in pString through its handle, not as a list of numbers.
NOVoidHandler lStringHandle = pString.getHandler();
NAXPolyBezierSegment_getPoints(ref mHandler, ref lStringHandle);
}

public UInt32 hasPoints()
{
return NAXPolyBezierSegment_hasPoints(ref mHandler);
}

public UInt32 removePoints()
{
return NAXPolyBezierSegment_removePoints(ref mHandler);
}

public void setPoints(NOVoidHandler pObject)
{
NAXPolyBezierSegment_setPoints(ref mHandler, pObject);
}

/// <summary>
/// IsStroked is a UInt32 rather than a bool; it reads 0 when unwritten, so hasIsStroked tells
/// absent from false.
/// </summary>
public UInt32 getIsStroked()
{
UInt32 lValue = 0;
NAXPolyBezierSegment_getIsStroked(ref mHandler, ref lValue);
return lValue;
}

public UInt32 hasIsStroked()
{
return NAXPolyBezierSegment_hasIsStroked(ref mHandler);
}

public UInt32 removeIsStroked()
{
return NAXPolyBezierSegment_removeIsStroked(ref mHandler);
}

public void setIsStroked(UInt32 pObject)
{
NAXPolyBezierSegment_setIsStroked(ref mHandler, pObject);
}

/// <summary>
/// No handle is passed, so the default is the same for every segment.
/// </summary>
public UInt32 getDefaultIsStroked()
{
return NAXPolyBezierSegment_getDefaultIsStroked();
}

 
/// <summary>
/// IsStroked is not an argument; leaving it unset lets hasIsStroked report it absent.
/// </summary>
public void intialize(NOVoidHandler pPoints)
{
  NAXPolyBezierSegment_intialize( ref mHandler,  pPoints);
}

 
};
}
