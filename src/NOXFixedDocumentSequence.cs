/*
 * Wraps an NOXHandler for a fixed document sequence and manages its document references by index:
 * count them, get one, create one at an index or delete one. References come back as NOXHandler
 * values turned into NOXDocumentReference by that class's implicit conversion, while getChild
 * returns the raw NOXHandler.
 */
using System;

namespace CalbeVik
{
    public class NOXFixedDocumentSequence : DravoTia
    {
        NOXHandler mHandler;
        public NOXFixedDocumentSequence()
        {
            this.mHandler.mDoc = IntPtr.Zero;
            this.mHandler.mType = 0;
            this.mHandler.mCursor = 0;
            this.mHandler.mError = 0;
        }
        public NOXFixedDocumentSequence(NOXHandler pHandler)
        {
            this.mHandler = pHandler;
        }
        public static implicit operator NOXFixedDocumentSequence(NOXHandler lHandler)
        {
            return new NOXFixedDocumentSequence(lHandler);
        }
        public NOXDocumentReference getDocumentReference(UInt32 pIndex) { return NAXFixedDocumentSequence_getDocumentReference(ref mHandler, pIndex); }
        public UInt32 getNumDocumentReference() { return NAXFixedDocumentSequence_getNumDocumentReference(ref mHandler); }
        public NOXDocumentReference createDocumentReference(UInt32 pIndex) { return NAXFixedDocumentSequence_createDocumentReference(ref mHandler, pIndex); }
        /// <summary>
        /// The delete result is the call's UInt32, returned without a check.
        /// </summary>
        public UInt32 deleteDocumentReference(UInt32 pIndex) { return NAXFixedDocumentSequence_deleteDocumentReference(ref mHandler, pIndex); }

        public void intialize() { NAXFixedDocumentSequence_intialize(ref mHandler); }
        public NOXHandler getChild(UInt32 pIndex) { return NAXFixedDocumentSequence_getChild(ref mHandler, pIndex); }
        public UInt32 getNumChilds() { return NAXFixedDocumentSequence_getNumChilds(ref mHandler); }
    }
}
