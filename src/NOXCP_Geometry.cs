using System;

namespace CalbeVik
{
    // --------------------------------- Canvas.Clip
    public class NOXCP_Geometry : DravoTia
    {
        /// <summary>
        /// This is a per-wrapper handle copy for the canvas clip element.
        /// </summary>
        private DravoTia.NOXHandler mHandler;

        public NOXCP_Geometry()
        {
            // A zero document pointer marks this wrapper as unbound.
            mHandler.mDoc = IntPtr.Zero;
            mHandler.mType = 0;
            mHandler.mCursor = 0;
            mHandler.mError = 0;
        }

        public NOXCP_Geometry(DravoTia.NOXHandler pHandler)
        {
            this.mHandler = pHandler;
        }

        /// <summary>
        /// This conversion is used by the NOXCanvas clip accessors.
        /// </summary>
        public static implicit operator NOXCP_Geometry(DravoTia.NOXHandler lHandler)
        {
            return new CalbeVik.NOXCP_Geometry(lHandler);
        }

        /** Access PathGeometry container-element */

        public NOXPathGeometry getPathGeometry(uint pIndex)
        {
            // The return relies on NOXPathGeometry converting implicitly from the native handler.
            return DravoTia.NAXCP_Geometry_getPathGeometry(ref this.mHandler, pIndex);
        }

        /** Get count PathGeometry container-element */

        public uint getNumPathGeometry()
        {
            return DravoTia.NAXCP_Geometry_getNumPathGeometry(ref this.mHandler);
        }

        /** Create new PathGeometry container-element */

        public NOXPathGeometry createPathGeometry(uint pIndex)
        {
            return DravoTia.NAXCP_Geometry_createPathGeometry(ref this.mHandler, pIndex);
        }

        /** Deletes an existing PathGeometry container-element */

        public uint deletePathGeometry(uint pIndex)
        {
            // The native result is returned unchecked. Later geometries may shift index.
            return DravoTia.NAXCP_Geometry_deletePathGeometry(ref this.mHandler, pIndex);
        }

        // ############ Access Inherited functionality ##################
        // (Same for all objects)

        public void intialize()
        {
            DravoTia.NAXCP_Geometry_intialize(ref this.mHandler);
        }

        public NOXHandler getChild(uint pIndex)
        {
            return DravoTia.NAXCP_Geometry_getChild(ref this.mHandler, pIndex);
        }

        public uint getNumChilds()
        {
            return DravoTia.NAXCP_Geometry_getNumChilds(ref this.mHandler);
        }
    }
}
