using System;

namespace CalbeVik
{
    // --------------------------------- Canvas.Resources
    public class NOXCP_Resources : DravoTia
    {
        /// <summary>
        /// This is a per-wrapper handle copy for the canvas resources element.
        /// </summary>
        private DravoTia.NOXHandler mHandler;

        public NOXCP_Resources()
        {
            // A zero document pointer means this wrapper is not bound.
            mHandler.mDoc = IntPtr.Zero;
            mHandler.mType = 0;
            mHandler.mCursor = 0;
            mHandler.mError = 0;
        }

        public NOXCP_Resources(DravoTia.NOXHandler pHandler)
        {
            this.mHandler = pHandler;
        }

        /// <summary>
        /// This conversion is used by the NOXCanvas resource accessors.
        /// </summary>
        public static implicit operator NOXCP_Resources(DravoTia.NOXHandler lHandler)
        {
            return new CalbeVik.NOXCP_Resources(lHandler);
        }

        /** Access ResourceDictionary container-element */

        public NOXHandler getResourceDictionary(uint pIndex)
        {
            // Resource dictionaries come back as raw handlers; convert them to NOXResourceDictionary.
            return DravoTia.NAXCP_Resources_getResourceDictionary(ref this.mHandler, pIndex);
        }

        /** Get count ResourceDictionary container-element */

        public uint getNumResourceDictionary()
        {
            return DravoTia.NAXCP_Resources_getNumResourceDictionary(ref this.mHandler);
        }

        /** Create new ResourceDictionary container-element */

        public NOXHandler createResourceDictionary(uint pIndex)
        {
            return DravoTia.NAXCP_Resources_createResourceDictionary(ref this.mHandler, pIndex);
        }

        /** Deletes an existing ResourceDictionary container-element */

        public uint deleteResourceDictionary(uint pIndex)
        {
            // The native result is returned unchecked, and later dictionaries may shift index.
            return DravoTia.NAXCP_Resources_deleteResourceDictionary(ref this.mHandler, pIndex);
        }

        // ############ Access Inherited functionality ##################
        // (Same for all objects)

        public void intialize()
        {
            DravoTia.NAXCP_Resources_intialize(ref this.mHandler);
        }

        public NOXHandler getChild(uint pIndex)
        {
            return DravoTia.NAXCP_Resources_getChild(ref this.mHandler, pIndex);
        }

        public uint getNumChilds()
        {
            return DravoTia.NAXCP_Resources_getNumChilds(ref this.mHandler);
        }
    }
}
