/*
 * Wraps a native handle to one gradient stop and exposes its color and offset attributes. Each
 * attribute has get, has, remove and set calls, all forwarding to NAXGradientStop routines with
 * the handle passed by reference. Color travels as a string handle and offset as a Double.
 * intialize sets both attributes in a single call.
 */
using System;
namespace CalbeVik
{
public class NOXGradientStop: DravoTia
{
private NOXHandler mHandler;

/// <summary>
/// Zeroes the document pointer, type, cursor and error fields, so a stop built this way refers to
/// no document.
/// </summary>
public NOXGradientStop()
{
mHandler.mDoc = IntPtr.Zero;
mHandler.mType = 0;
mHandler.mCursor = 0;
mHandler.mError = 0;
}

public NOXGradientStop(NOXHandler pHandler)
{
mHandler = pHandler;
}

/// <summary>
/// Wraps any NOXHandler without checking its type field, so a handle can be assigned straight to an
/// NOXGradientStop variable.
/// </summary>
public static implicit operator NOXGradientStop(NOXHandler lHandler)
{
return new NOXGradientStop(lHandler);
}

public void getColor(NOString pString)
{
// The color is not returned: it is written through the handle of the caller's NOString, so that
// object must exist before the call.
NOVoidHandler lStringHandle = pString.getHandler();
NAXGradientStop_getColor(ref mHandler, ref lStringHandle);
}

public UInt32 hasColor()
{
return NAXGradientStop_hasColor(ref mHandler);
}

public UInt32 removeColor()
{
return NAXGradientStop_removeColor(ref mHandler);
}

public void setColor(NOVoidHandler pObject)
{
NAXGradientStop_setColor(ref mHandler, pObject);
}

/// <summary>
/// Returns 0 when the engine does not write lValue; use hasOffset to tell absent from zero.
/// </summary>
public Double getOffset()
{
Double lValue = 0;
NAXGradientStop_getOffset(ref mHandler, ref lValue);
return lValue;
}

public UInt32 hasOffset()
{
return NAXGradientStop_hasOffset(ref mHandler);
}

public UInt32 removeOffset()
{
return NAXGradientStop_removeOffset(ref mHandler);
}

public void setOffset(Double pObject)
{
NAXGradientStop_setOffset(ref mHandler, pObject);
}

 
/// <summary>
/// Passes color and offset together, so a new stop can be filled without separate setColor and
/// setOffset calls.
/// </summary>
public void intialize(NOVoidHandler pColor, Double pOffset)
{
  NAXGradientStop_intialize( ref mHandler,  pColor,  pOffset);
}

 
};
}
