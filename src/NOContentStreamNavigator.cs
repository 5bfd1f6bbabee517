/*
 * Wraps a native cursor over an XML part's content; its handler is built from a part's handler or
 * passed in, and holds the package pointer, part ID, a cursor and an error field. Every call hands
 * mHandler to the native side by reference, so any cursor or error written there stays in this
 * instance and shapes the next call on it. String arguments become temporary NOString objects
 * encoded as UTF-8, and string results are read back from an empty NOString the native call fills.
 * Results are returned as they come, with no error check.
 */
using System.Runtime.CompilerServices;
using System.Text;
namespace CalbeVik
{
		public class NOContentStreamNavigator : DravoTia
		{
		public NOContentStreamNavigator(NOContentStreamNavigatorHandler pHandler)
		{
		mHandler = pHandler;
		}

		public NOContentStreamNavigator(NOXMLPartBased pPart)
		{
		// The part's handler goes by reference, so the native constructor can also write into the
		// part's own fields.
		mHandler = NOContentStreamNavigator_new(ref pPart.mHandler);
		}

				/// <summary>
				/// The finalizer is empty, so nothing is released when a navigator is collected.
				/// </summary>
				~NOContentStreamNavigator() {
				}

		/// <summary>
		/// pPos and pLen are passed by reference for the native call to write.
		/// </summary>
		public void getNodeInfo(ref uint pPos, ref uint pLen)
		{
			NOContentStreamNavigator_getNodeInfo(ref mHandler, ref pPos, ref pLen);
		}

		public uint getNumberOfChilds()
		{
		    return NOContentStreamNavigator_getNumberOfChilds(ref mHandler);
		}

		public uint toChild(uint pNum)
		{
		    return NOContentStreamNavigator_toChild(ref mHandler, pNum);
		}

		/// <summary>
		/// The name lives in a native string held only by newString, whose finalizer deletes it
		/// once that object is collected.
		/// </summary>
		public uint toChild(string pString, uint pCaseSensitive, uint pIgnorePrefix)
		{
			NOString newString = new NOString(Encoding.UTF8.GetBytes(pString));
			return NOContentStreamNavigator_toChildWithName(ref mHandler, ref newString.mHandler, pCaseSensitive, pIgnorePrefix);
		}

		public uint toSibling()
		{
		    return NOContentStreamNavigator_toSibling(ref mHandler);
		}

		public uint toParent()
		{
		    return NOContentStreamNavigator_toParent(ref mHandler);
		}

		/// <summary>
		/// Returns the node name decoded from UTF-8.
		/// </summary>
		public string getName()
		{
		    NOString lString = new NOString();
		    NOContentStreamNavigator_getName(ref mHandler, ref lString.mHandler);
		    return lString.getUTF8String();
		}

		public uint hasAttributeValue(string pKey)
		{
			NOString newString = new NOString(Encoding.UTF8.GetBytes(pKey));
			return NOContentStreamNavigator_hasAttributeValue(ref mHandler, ref newString.mHandler);
		}

		/// <summary>
		/// The key goes in as a native UTF-8 string and the value comes back in lValue, copied out
		/// by byte length, so an empty value yields "".
		/// </summary>
		public string getAttributeValue(string pKey)
		{
		    NOString lValue = new NOString();
		    NOString lKey = new NOString(Encoding.UTF8.GetBytes(pKey));

		    NOContentStreamNavigator_getAttributeValue(ref mHandler, ref lKey.mHandler, ref lValue.mHandler);
		    return lValue.getUTF8String();
		}

		public uint setAttributeValue(string pKey, string pValue)
		{
		    NOString lKey = new NOString(Encoding.UTF8.GetBytes(pKey));
		    NOString lValue = new NOString(Encoding.UTF8.GetBytes(pValue));

		    return NOContentStreamNavigator_setAttributeValue(ref mHandler, ref lKey.mHandler, ref lValue.mHandler);
		}

		

		public uint addAttribute(string pKey, string pValue)
		{
		    NOString lKey = new NOString(Encoding.UTF8.GetBytes(pKey));
		    NOString lValue = new NOString(Encoding.UTF8.GetBytes(pValue));

		    return NOContentStreamNavigator_addAttribute(ref mHandler,ref lKey.mHandler,ref lValue.mHandler);
		}

		public uint toAttributeValue(string pKey)
		{
			NOString newString = new NOString(Encoding.UTF8.GetBytes(pKey));
			return NOContentStreamNavigator_toAttributeValue(ref mHandler, ref newString.mHandler);
		}

		public uint hasCharacterData()
		{
		    return NOContentStreamNavigator_hasCharacterData(ref mHandler);
		}

		public string getCharacterData()
		{
		    NOString lString = new NOString();
		    NOContentStreamNavigator_getCharacterData(ref mHandler, ref lString.mHandler);
		    return lString.getUTF8String();
		}

		public uint insertChild(string pName, uint pPosition, uint pToChild)
		{
		    NOString lName = new NOString(Encoding.UTF8.GetBytes(pName));
		    return NOContentStreamNavigator_insertChild(ref mHandler, ref lName.mHandler, pPosition, pToChild);
		}

		public uint insertAsChild(string pXML)
		{
			NOString newString = new NOString(Encoding.UTF8.GetBytes(pXML));
			return NOContentStreamNavigator_insertAsChild(ref mHandler, ref newString.mHandler);
		}

		/// <summary>
		/// Only pNav's handler is used, and it too is passed by reference to the native call.
		/// </summary>
		public uint insertAsChild(ref NOContentStreamNavigator pNav)
		{
			return NOContentStreamNavigator_insertAsChildWithNavigator(ref mHandler, ref pNav.mHandler);
		}

		public uint toID(uint pID)
		{
			return NOContentStreamNavigator_toID(ref mHandler, pID);
		}



		/// <summary>
		/// Public and mutable; copying it gives an independent cursor value that still holds the
		/// same package pointer.
		/// </summary>
		public NOContentStreamNavigatorHandler mHandler;
		}
}
