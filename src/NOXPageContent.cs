/*
 * Wraps a native handle to page content and forwards each member to a NAXPageContent routine,
 * passing the handle by reference. Link-target collections form an indexed child list with get,
 * count, create and delete. The source is a string attribute read into a caller-supplied NOString.
 * Width and height are Doubles read into locals that start at 0. Each attribute has has, remove
 * and set companions.
 */
using System;
namespace CalbeVik
{
public class NOXPageContent: DravoTia
{
private NOXHandler mHandler;

/// <summary>
/// Starts with a null document pointer and zero type, cursor and error.
/// </summary>
public NOXPageContent()
{
mHandler.mDoc = IntPtr.Zero;
mHandler.mType = 0;
mHandler.mCursor = 0;
mHandler.mError = 0;
}

public NOXPageContent(NOXHandler pHandler)
{
mHandler = pHandler;
}

public static implicit operator NOXPageContent(NOXHandler lHandler)
{
return new NOXPageContent(lHandler);
}

/// <summary>
/// Each index yields an NOXCP_LinkTargets collection, which in turn holds the individual link
/// targets.
/// </summary>
public NOXCP_LinkTargets getPageContentLinkTargets(UInt32 pIndex)
{
return NAXPageContent_getPageContentLinkTargets(ref mHandler, pIndex);
}

public UInt32 getNumPageContentLinkTargets()
{
return NAXPageContent_getNumPageContentLinkTargets(ref mHandler);
}

/// <summary>
/// Returns the created collection already wrapped, so link targets can be added to it straight
/// away.
/// </summary>
public NOXCP_LinkTargets createPageContentLinkTargets(UInt32 pIndex)
{
return NAXPageContent_createPageContentLinkTargets(ref mHandler, pIndex);
}

public UInt32 deletePageContentLinkTargets(UInt32 pIndex)
{
return NAXPageContent_deletePageContentLinkTargets(ref mHandler, pIndex);
}

public void getSource(NOString pString)
{
// The source is written into pString through its handle, which is passed by reference.
NOVoidHandler lStringHandle = pString.getHandler();
NAXPageContent_getSource(ref mHandler, ref lStringHandle);
}

public UInt32 hasSource()
{
return NAXPageContent_hasSource(ref mHandler);
}

public UInt32 removeSource()
{
return NAXPageContent_removeSource(ref mHandler);
}

public void setSource(NOVoidHandler pObject)
{
NAXPageContent_setSource(ref mHandler, pObject);
}

/// <summary>
/// Width and height read back as 0 when unset, since lValue starts at 0; use hasWidth and hasHeight
/// to tell them apart.
/// </summary>
public Double getWidth()
{
Double lValue = 0;
NAXPageContent_getWidth(ref mHandler, ref lValue);
return lValue;
}

public UInt32 hasWidth()
{
return NAXPageContent_hasWidth(ref mHandler);
}

public UInt32 removeWidth()
{
return NAXPageContent_removeWidth(ref mHandler);
}

public void setWidth(Double pObject)
{
NAXPageContent_setWidth(ref mHandler, pObject);
}

public Double getHeight()
{
// Height follows the same zero-when-unset rule as width.
Double lValue = 0;
NAXPageContent_getHeight(ref mHandler, ref lValue);
return lValue;
}

public UInt32 hasHeight()
{
return NAXPageContent_hasHeight(ref mHandler);
}

public UInt32 removeHeight()
{
return NAXPageContent_removeHeight(ref mHandler);
}

public void setHeight(Double pObject)
{
NAXPageContent_setHeight(ref mHandler, pObject);
}

 
/// <summary>
/// Only the source is set here; width and height need their own setters.
/// </summary>
public void intialize( NOVoidHandler pSource)
{
  NAXPageContent_intialize( ref mHandler,  pSource);
}


/// <summary>
/// Returns untyped children; the implicit conversions on the wrapper classes give them a type.
/// </summary>
public NOXHandler getChild(UInt32 pIndex)
{
return NAXPageContent_getChild(ref mHandler, pIndex);
}

public UInt32 getNumChilds()
{
return NAXPageContent_getNumChilds(ref mHandler);
}

 
};
}
