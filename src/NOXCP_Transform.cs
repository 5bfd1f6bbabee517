/*
 * Wraps a native handler for a render-transform holder and reaches its MatrixTransform children by
 * index. NOXCanvas hands these holders out through its CanvasRenderTransform get and create
 * methods. Each call forwards the handler by reference to an NAXCP_Transform_ function, so the
 * wrapper holds no state besides that handler copy.
 */
using System;

namespace CalbeVik
{
    // --------------------------------- Canvas.RenderTransform
    public class NOXCP_Transform : DravoTia
    {
        /// <summary>
        /// A struct copy: wrappers made from the same handler do not see each other's field
        /// changes.
        /// </summary>
        private DravoTia.NOXHandler mHandler;

        public NOXCP_Transform()
        {
            mHandler.mDoc = IntPtr.Zero;
            mHandler.mType = 0;
            mHandler.mCursor = 0;
            mHandler.mError = 0;
        }

        public NOXCP_Transform(DravoTia.NOXHandler pHandler)
        {
            this.mHandler = pHandler;
        }

        /// <summary>
        /// Allows a NOXHandler to be returned or assigned where an NOXCP_Transform is expected.
        /// </summary>
        public static implicit operator NOXCP_Transform(DravoTia.NOXHandler lHandler)
        {
            return new CalbeVik.NOXCP_Transform(lHandler);
        }

        /** Access MatrixTransform container-element */

        public NOXMatrixTransform getMatrixTransform(uint pIndex)
        {
            // The return relies on NOXMatrixTransform converting implicitly from the native handler.
            return DravoTia.NAXCP_Transform_getMatrixTransform(ref this.mHandler, pIndex);
        }

        /** Get count MatrixTransform container-element */

        public uint getNumMatrixTransform()
        {
            return DravoTia.NAXCP_Transform_getNumMatrixTransform(ref this.mHandler);
        }

        /** Create new MatrixTransform container-element */

        public NOXMatrixTransform createMatrixTransform(uint pIndex)
        {
            return DravoTia.NAXCP_Transform_createMatrixTransform(ref this.mHandler, pIndex);
        }

        /** Deletes an existing MatrixTransform container-element */

        public uint deleteMatrixTransform(uint pIndex)
        {
            // Returns the native uint result as is.
            return DravoTia.NAXCP_Transform_deleteMatrixTransform(ref this.mHandler, pIndex);
        }

        // ############ Access Inherited functionality ##################
        // (Same for all objects)

        public void intialize()
        {
            DravoTia.NAXCP_Transform_intialize(ref this.mHandler);
        }

        /// <summary>
        /// Gives back a raw NOXHandler, not a typed wrapper.
        /// </summary>
        public NOXHandler getChild(uint pIndex)
        {
            return DravoTia.NAXCP_Transform_getChild(ref this.mHandler, pIndex);
        }

        public uint getNumChilds()
        {
            return DravoTia.NAXCP_Transform_getNumChilds(ref this.mHandler);
        }
    }
}
