/*
 * Wraps a native handle to an image brush and forwards every member to a NAXImageBrush routine,
 * passing the handle by reference. Opacity, tile mode and the two unit fields are read into a
 * local that starts at 0. Viewbox, viewport, transform and image source come back through a
 * NOString that the caller supplies. Each attribute has has, remove and set companions, and
 * opacity and tile mode also expose engine defaults. Transform children form an indexed
 * collection, while getChild and getNumChilds walk all children generically.
 */
using System;
namespace CalbeVik
{
public class NOXImageBrush: DravoTia
{
private NOXHandler mHandler;

/// <summary>
/// Starts from a zeroed handle: a null document pointer and zero type, cursor and error, until the
/// other constructor or the implicit conversion supplies a real one.
/// </summary>
public NOXImageBrush()
{
mHandler.mDoc = IntPtr.Zero;
mHandler.mType = 0;
mHandler.mCursor = 0;
mHandler.mError = 0;
}

public NOXImageBrush(NOXHandler pHandler)
{
mHandler = pHandler;
}

/// <summary>
/// Lets a bare NOXHandler, such as one returned by getChild, be assigned directly to an
/// NOXImageBrush; the handle is wrapped without any check of its type field.
/// </summary>
public static implicit operator NOXImageBrush(NOXHandler lHandler)
{
return new NOXImageBrush(lHandler);
}

/// <summary>
/// pIndex picks which transform child to return, and getNumImageBrushTransform reports how many
/// there are.
/// </summary>
public NOXCP_Transform getImageBrushTransform(UInt32 pIndex)
{
return NAXImageBrush_getImageBrushTransform(ref mHandler, pIndex);
}

public UInt32 getNumImageBrushTransform()
{
return NAXImageBrush_getNumImageBrushTransform(ref mHandler);
}

/// <summary>
/// Takes an index like get and delete, and returns the new child already wrapped as
/// NOXCP_Transform.
/// </summary>
public NOXCP_Transform createImageBrushTransform(UInt32 pIndex)
{
return NAXImageBrush_createImageBrushTransform(ref mHandler, pIndex);
}

public UInt32 deleteImageBrushTransform(UInt32 pIndex)
{
return NAXImageBrush_deleteImageBrushTransform(ref mHandler, pIndex);
}

/// <summary>
/// Because the local starts at 0, an opacity the native call leaves unwritten reads back as 0;
/// hasOpacity separates that case from a stored 0.
/// </summary>
public Double getOpacity()
{
Double lValue = 0;
NAXImageBrush_getOpacity(ref mHandler, ref lValue);
return lValue;
}

public UInt32 hasOpacity()
{
return NAXImageBrush_hasOpacity(ref mHandler);
}

public UInt32 removeOpacity()
{
return NAXImageBrush_removeOpacity(ref mHandler);
}

public void setOpacity(Double pObject)
{
NAXImageBrush_setOpacity(ref mHandler, pObject);
}

/// <summary>
/// No handle is passed, so the default comes from the engine and cannot differ between brush
/// instances.
/// </summary>
public Double getDefaultOpacity()
{
return NAXImageBrush_getDefaultOpacity();
}

public void getTransform(NOString pString)
{
// The transform text arrives in pString through its handle, which is passed by reference; nothing
// is returned.
NOVoidHandler lStringHandle = pString.getHandler();
NAXImageBrush_getTransform(ref mHandler, ref lStringHandle);
}

public UInt32 hasTransform()
{
return NAXImageBrush_hasTransform(ref mHandler);
}

public UInt32 removeTransform()
{
return NAXImageBrush_removeTransform(ref mHandler);
}

public void setTransform(NOVoidHandler pObject)
{
NAXImageBrush_setTransform(ref mHandler, pObject);
}

public void getViewbox(NOString pString)
{
NOVoidHandler lStringHandle = pString.getHandler();
NAXImageBrush_getViewbox(ref mHandler, ref lStringHandle);
}

public UInt32 hasViewbox()
{
return NAXImageBrush_hasViewbox(ref mHandler);
}

public UInt32 removeViewbox()
{
return NAXImageBrush_removeViewbox(ref mHandler);
}

public void setViewbox(NOVoidHandler pObject)
{
NAXImageBrush_setViewbox(ref mHandler, pObject);
}

public void getViewport(NOString pString)
{
NOVoidHandler lStringHandle = pString.getHandler();
NAXImageBrush_getViewport(ref mHandler, ref lStringHandle);
}

public UInt32 hasViewport()
{
return NAXImageBrush_hasViewport(ref mHandler);
}

public UInt32 removeViewport()
{
return NAXImageBrush_removeViewport(ref mHandler);
}

public void setViewport(NOVoidHandler pObject)
{
NAXImageBrush_setViewport(ref mHandler, pObject);
}

/// <summary>
/// Tile mode is a raw Int32 with no enum mapping here, and an unwritten value reads as 0.
/// </summary>
public Int32 getTileMode()
{
Int32 lValue = 0;
NAXImageBrush_getTileMode(ref mHandler, ref lValue);
return lValue;
}

public UInt32 hasTileMode()
{
return NAXImageBrush_hasTileMode(ref mHandler);
}

public UInt32 removeTileMode()
{
return NAXImageBrush_removeTileMode(ref mHandler);
}

public void setTileMode(Int32 pObject)
{
NAXImageBrush_setTileMode(ref mHandler, pObject);
}

/// <summary>
/// Like getDefaultOpacity, this passes no handle and so does not depend on the instance.
/// </summary>
public Int32 getDefaultTileMode()
{
return NAXImageBrush_getDefaultTileMode();
}

/// <summary>
/// Units are plain Int32 values read into lValue, which stays 0 when the engine writes nothing.
/// </summary>
public Int32 getViewboxUnits()
{
Int32 lValue = 0;
NAXImageBrush_getViewboxUnits(ref mHandler, ref lValue);
return lValue;
}

public UInt32 hasViewboxUnits()
{
return NAXImageBrush_hasViewboxUnits(ref mHandler);
}

public UInt32 removeViewboxUnits()
{
return NAXImageBrush_removeViewboxUnits(ref mHandler);
}

public void setViewboxUnits(Int32 pObject)
{
NAXImageBrush_setViewboxUnits(ref mHandler, pObject);
}

public Int32 getViewportUnits()
{
// Follows the same rule as getViewboxUnits: the value stays 0 when the native call writes nothing.
Int32 lValue = 0;
NAXImageBrush_getViewportUnits(ref mHandler, ref lValue);
return lValue;
}

public UInt32 hasViewportUnits()
{
return NAXImageBrush_hasViewportUnits(ref mHandler);
}

public UInt32 removeViewportUnits()
{
return NAXImageBrush_removeViewportUnits(ref mHandler);
}

public void setViewportUnits(Int32 pObject)
{
NAXImageBrush_setViewportUnits(ref mHandler, pObject);
}

public void getImageSource(NOString pString)
{
// The image source is read into the caller's NOString through its handle, not returned.
NOVoidHandler lStringHandle = pString.getHandler();
NAXImageBrush_getImageSource(ref mHandler, ref lStringHandle);
}

public UInt32 hasImageSource()
{
return NAXImageBrush_hasImageSource(ref mHandler);
}

public UInt32 removeImageSource()
{
return NAXImageBrush_removeImageSource(ref mHandler);
}

public void setImageSource(NOVoidHandler pObject)
{
NAXImageBrush_setImageSource(ref mHandler, pObject);
}

 
/// <summary>
/// Sets viewbox, viewport, both unit values and image source in one native call; opacity, transform
/// and tile mode are not among its arguments and need their own setters.
/// </summary>
public void intialize( NOVoidHandler pViewbox,  NOVoidHandler pViewport,  Int32 pViewboxUnits,  Int32 pViewportUnits,  NOVoidHandler pImageSource)
{
  NAXImageBrush_intialize( ref mHandler, pViewbox,  pViewport,  pViewboxUnits,  pViewportUnits,  pImageSource);
}


/// <summary>
/// Returns a bare NOXHandler, which the implicit conversions in the wrapper classes let callers
/// assign to the matching wrapper type.
/// </summary>
public NOXHandler getChild(UInt32 pIndex)
{
return NAXImageBrush_getChild(ref mHandler, pIndex);
}

public UInt32 getNumChilds()
{
return NAXImageBrush_getNumChilds(ref mHandler);
}

 
};
}
