/*
 * Wraps a native handle to a collection of link targets and forwards each call to a matching
 * NAXCP_LinkTargets routine, passing the handle by reference so the callee can update it. Entries
 * are reached by a UInt32 index through get, create and delete. getNumLinkTarget reports the
 * count, and getChild with getNumChilds walks all children without regard to their type.
 */
using System;
namespace CalbeVik
{
public class NOXCP_LinkTargets: DravoTia
{
private NOXHandler mHandler;

/// <summary>
/// Leaves the handle with a zero document pointer, type, cursor and error until a real handle is
/// supplied.
/// </summary>
public NOXCP_LinkTargets()
{
mHandler.mDoc = IntPtr.Zero;
mHandler.mType = 0;
mHandler.mCursor = 0;
mHandler.mError = 0;
}

public NOXCP_LinkTargets(NOXHandler pHandler)
{
mHandler = pHandler;
}

public static implicit operator NOXCP_LinkTargets(NOXHandler lHandler)
{
return new NOXCP_LinkTargets(lHandler);
}

public NOXLinkTarget getLinkTarget(UInt32 pIndex)
{
return NAXCP_LinkTargets_getLinkTarget(ref mHandler, pIndex);
}

public UInt32 getNumLinkTarget()
{
return NAXCP_LinkTargets_getNumLinkTarget(ref mHandler);
}

public NOXLinkTarget createLinkTarget(UInt32 pIndex)
{
return NAXCP_LinkTargets_createLinkTarget(ref mHandler, pIndex);
}

public UInt32 deleteLinkTarget(UInt32 pIndex)
{
return NAXCP_LinkTargets_deleteLinkTarget(ref mHandler, pIndex);
}

 
public void intialize()
{
  NAXCP_LinkTargets_intialize( ref mHandler);
}


public NOXHandler getChild(UInt32 pIndex)
{
return NAXCP_LinkTargets_getChild(ref mHandler, pIndex);
}

public UInt32 getNumChilds()
{
return NAXCP_LinkTargets_getNumChilds(ref mHandler);
}

 
};
}
