/*
 * Holds a node as plain fields copied from a native handler: document pointer, type number, cursor
 * as ID, and error code. hasType tests the type number against an NXType value. asGlyphs and
 * asPath rebuild a handler from these fields to make a typed wrapper, or throw NOException(1) when
 * the type differs.
 */
using System;

namespace CalbeVik
{
    public class NOBase
    {
        public IntPtr mDoc;
        public uint mType;
        public uint mID;
        public uint mError;

        /// <summary>
        /// The handler's mCursor is stored as mID, and the as-methods put it back into mCursor.
        /// </summary>
        public NOBase(DravoTia.NOXHandler pBase)
        {
            this.mDoc = pBase.mDoc;
            this.mType = pBase.mType;
            this.mID = pBase.mCursor;
            this.mError = pBase.mError;
        }

        public bool hasType(NCommon.NXType pType)
        {
            return mType == (uint)pType;
        }

        public NOXGlyphs asGlyphs()
        {
            // lHandler is a struct, so every field must be set on the success branch before it is used;
            // the throwing branch never reaches the return.
            DravoTia.NOXHandler lHandler;
            if (mType == (uint)NCommon.NXType.xGlyphs)
            {
                lHandler.mDoc = mDoc;
                lHandler.mType = (uint)NCommon.NXType.xGlyphs;
                lHandler.mCursor = mID;
                lHandler.mError = 0;
            }
            else
            {

                throw new NOException(1);
            }

            return new NOXGlyphs(lHandler);

        }

        public NOXPath asPath()
        {
            DravoTia.NOXHandler lHandler;
            // Only an xPath node converts; any other type throws before a wrapper is made.
            if (mType == (uint)NCommon.NXType.xPath)
            {
                lHandler.mDoc = mDoc;
                lHandler.mType = (uint)NCommon.NXType.xPath;
                lHandler.mCursor = mID;
                lHandler.mError = 0;
            }
            else
            {

                throw new NOException(1);
            }

            return new NOXPath(lHandler);

        }
    }
}
