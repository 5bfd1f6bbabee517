/*
 * Wraps a native handle to one list item and forwards each member to a NAXListItem routine,
 * passing the handle by reference. The item holds four indexed child collections: paragraphs,
 * lists, tables and figures. Each has get, count, create and delete by UInt32 index. Paragraphs
 * and figures come back typed, while list and table children come back as bare NOXHandler values.
 * One string attribute, the marker, is read into a caller-supplied NOString.
 */
using System;
namespace CalbeVik
{
public class NOXListItem: DravoTia
{
private NOXHandler mHandler;

/// <summary>
/// Zeroes the document pointer, type, cursor and error until a real handle is supplied.
/// </summary>
public NOXListItem()
{
mHandler.mDoc = IntPtr.Zero;
mHandler.mType = 0;
mHandler.mCursor = 0;
mHandler.mError = 0;
}

public NOXListItem(NOXHandler pHandler)
{
mHandler = pHandler;
}

public static implicit operator NOXListItem(NOXHandler lHandler)
{
return new NOXListItem(lHandler);
}

/// <summary>
/// pIndex picks a paragraph child; getNumParagraphStructure gives how many there are.
/// </summary>
public NOXParagraph getParagraphStructure(UInt32 pIndex)
{
return NAXListItem_getParagraphStructure(ref mHandler, pIndex);
}

public UInt32 getNumParagraphStructure()
{
return NAXListItem_getNumParagraphStructure(ref mHandler);
}

public NOXParagraph createParagraphStructure(UInt32 pIndex)
{
return NAXListItem_createParagraphStructure(ref mHandler, pIndex);
}

public UInt32 deleteParagraphStructure(UInt32 pIndex)
{
return NAXListItem_deleteParagraphStructure(ref mHandler, pIndex);
}

/// <summary>
/// Returns a bare NOXHandler rather than a typed wrapper, so the caller chooses the wrapper through
/// the implicit conversions.
/// </summary>
public NOXHandler getListStructure(UInt32 pIndex)
{
return NAXListItem_getListStructure(ref mHandler, pIndex);
}

public UInt32 getNumListStructure()
{
return NAXListItem_getNumListStructure(ref mHandler);
}

public NOXHandler createListStructure(UInt32 pIndex)
{
return NAXListItem_createListStructure(ref mHandler, pIndex);
}

public UInt32 deleteListStructure(UInt32 pIndex)
{
return NAXListItem_deleteListStructure(ref mHandler, pIndex);
}

/// <summary>
/// Like getListStructure, this hands back an untyped handle.
/// </summary>
public NOXHandler getTableStructure(UInt32 pIndex)
{
return NAXListItem_getTableStructure(ref mHandler, pIndex);
}

public UInt32 getNumTableStructure()
{
return NAXListItem_getNumTableStructure(ref mHandler);
}

public NOXHandler createTableStructure(UInt32 pIndex)
{
return NAXListItem_createTableStructure(ref mHandler, pIndex);
}

public UInt32 deleteTableStructure(UInt32 pIndex)
{
return NAXListItem_deleteTableStructure(ref mHandler, pIndex);
}

/// <summary>
/// Figures come back as NOXFigure, so no conversion is needed.
/// </summary>
public NOXFigure getFigureStructure(UInt32 pIndex)
{
return NAXListItem_getFigureStructure(ref mHandler, pIndex);
}

public UInt32 getNumFigureStructure()
{
return NAXListItem_getNumFigureStructure(ref mHandler);
}

public NOXFigure createFigureStructure(UInt32 pIndex)
{
return NAXListItem_createFigureStructure(ref mHandler, pIndex);
}

public UInt32 deleteFigureStructure(UInt32 pIndex)
{
return NAXListItem_deleteFigureStructure(ref mHandler, pIndex);
}

public void getMarker(NOString pString)
{
// The marker text is written into pString through its handle, not returned.
NOVoidHandler lStringHandle = pString.getHandler();
NAXListItem_getMarker(ref mHandler, ref lStringHandle);
}

public UInt32 hasMarker()
{
return NAXListItem_hasMarker(ref mHandler);
}

public UInt32 removeMarker()
{
return NAXListItem_removeMarker(ref mHandler);
}

public void setMarker(NOVoidHandler pObject)
{
NAXListItem_setMarker(ref mHandler, pObject);
}

 
/// <summary>
/// Takes no attribute arguments, unlike the intialize methods of classes with required attributes.
/// </summary>
public void intialize()
{
  NAXListItem_intialize( ref mHandler);
}


/// <summary>
/// Walks every child regardless of kind, unlike the four per-kind collections above.
/// </summary>
public NOXHandler getChild(UInt32 pIndex)
{
return NAXListItem_getChild(ref mHandler, pIndex);
}

public UInt32 getNumChilds()
{
return NAXListItem_getNumChilds(ref mHandler);
}

 
};
}
