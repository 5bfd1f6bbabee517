/*
 * Wraps a native figure handle and forwards each call to a DravoTia static function, passing the
 * stored handle by reference so any change the callee makes to it stays in this object. Named
 * elements are reached by index through get, count, create and delete calls, while getChild and
 * getNumChilds give untyped access to children.
 */
using System;

namespace CalbeVik
{
    // --------------------------------- Figure
    public class NOXFigure : DravoTia
    {
        private DravoTia.NOXHandler mHandler;

        /// <summary>
        /// Zeroes every handle field, so the wrapper's document pointer is IntPtr.Zero until a
        /// handle is supplied through the other constructor or the conversion.
        /// </summary>
        public NOXFigure()
        {
            mHandler.mDoc = IntPtr.Zero;
            mHandler.mType = 0;
            mHandler.mCursor = 0;
            mHandler.mError = 0;
        }

        public NOXFigure(DravoTia.NOXHandler pHandler)
        {
            this.mHandler = pHandler;
        }

        /// <summary>
        /// Lets a native handler be used wherever a NOXFigure is expected, including the return of
        /// a DravoTia call; each conversion builds a new wrapper.
        /// </summary>
        public static implicit operator NOXFigure(DravoTia.NOXHandler lHandler)
        {
            return new CalbeVik.NOXFigure(lHandler);
        }

        /** Access NamedElement container-element */

        public NOXNamedElement getNamedElement(uint pIndex)
        {
            return DravoTia.NAXFigure_getNamedElement(ref this.mHandler, pIndex);
        }

        /** Get count NamedElement container-element */

        public uint getNumNamedElement()
        {
            return DravoTia.NAXFigure_getNumNamedElement(ref this.mHandler);
        }

        /** Create new NamedElement container-element */

        public NOXNamedElement createNamedElement(uint pIndex)
        {
            return DravoTia.NAXFigure_createNamedElement(ref this.mHandler, pIndex);
        }

        /** Deletes an existing NamedElement container-element */

        public uint deleteNamedElement(uint pIndex)
        {
            return DravoTia.NAXFigure_deleteNamedElement(ref this.mHandler, pIndex);
        }

        // ############ Access Inherited functionality ##################
        // (Same for all objects)

        public void intialize()
        {
            DravoTia.NAXFigure_intialize(ref this.mHandler);
        }

        /// <summary>
        /// Returns the raw handler rather than a typed wrapper, so the caller picks the wrapper
        /// class, for instance through an implicit conversion like the one above.
        /// </summary>
        public NOXHandler getChild(uint pIndex)
        {
            return DravoTia.NAXFigure_getChild(ref this.mHandler, pIndex);
        }

        public uint getNumChilds()
        {
            return DravoTia.NAXFigure_getNumChilds(ref this.mHandler);
        }
    }
}
