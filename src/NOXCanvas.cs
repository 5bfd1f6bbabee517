using System;

namespace CalbeVik
{
    // --------------------------------- Canvas
    public class NOXCanvas : DravoTia
    {
        /// <summary>
        /// A canvas wrapper owns its handle copy. Nested canvases returned below each get a
        /// separate copy.
        /// </summary>
        private DravoTia.NOXHandler mHandler;

        public NOXCanvas()
        {
            // This gives an unbound canvas with a zero document pointer.
            mHandler.mDoc = IntPtr.Zero;
            mHandler.mType = 0;
            mHandler.mCursor = 0;
            mHandler.mError = 0;
        }

        public NOXCanvas(DravoTia.NOXHandler pHandler)
        {
            this.mHandler = pHandler;
        }

        public static implicit operator NOXCanvas(DravoTia.NOXHandler lHandler)
        {
            return new CalbeVik.NOXCanvas(lHandler);
        }

        /** Access CanvasResources container-element */

        public NOXCP_Resources getCanvasResources(uint pIndex)
        {
            // Property-element children such as resources, transform, clip and opacity mask are
            // reached through typed wrappers by index, like ordinary children.
            return DravoTia.NAXCanvas_getCanvasResources(ref this.mHandler, pIndex);
        }

        /** Get count CanvasResources container-element */

        public uint getNumCanvasResources()
        {
            return DravoTia.NAXCanvas_getNumCanvasResources(ref this.mHandler);
        }

        /** Create new CanvasResources container-element */

        public NOXCP_Resources createCanvasResources(uint pIndex)
        {
            return DravoTia.NAXCanvas_createCanvasResources(ref this.mHandler, pIndex);
        }

        /** Deletes an existing CanvasResources container-element */

        public uint deleteCanvasResources(uint pIndex)
        {
            return DravoTia.NAXCanvas_deleteCanvasResources(ref this.mHandler, pIndex);
        }

        /** Access CanvasRenderTransform container-element */

        public NOXCP_Transform getCanvasRenderTransform(uint pIndex)
        {
            // The CanvasRenderTransform child is separate from the RenderTransform attribute
            // handled further down.
            return DravoTia.NAXCanvas_getCanvasRenderTransform(ref this.mHandler, pIndex);
        }

        /** Get count CanvasRenderTransform container-element */

        public uint getNumCanvasRenderTransform()
        {
            return DravoTia.NAXCanvas_getNumCanvasRenderTransform(ref this.mHandler);
        }

        /** Create new CanvasRenderTransform container-element */

        public NOXCP_Transform createCanvasRenderTransform(uint pIndex)
        {
            return DravoTia.NAXCanvas_createCanvasRenderTransform(ref this.mHandler, pIndex);
        }

        /** Deletes an existing CanvasRenderTransform container-element */

        public uint deleteCanvasRenderTransform(uint pIndex)
        {
            return DravoTia.NAXCanvas_deleteCanvasRenderTransform(ref this.mHandler, pIndex);
        }

        /** Access CanvasClip container-element */

        public NOXCP_Geometry getCanvasClip(uint pIndex)
        {
            // The CanvasClip child is separate from the Clip attribute string.
            return DravoTia.NAXCanvas_getCanvasClip(ref this.mHandler, pIndex);
        }

        /** Get count CanvasClip container-element */

        public uint getNumCanvasClip()
        {
            return DravoTia.NAXCanvas_getNumCanvasClip(ref this.mHandler);
        }

        /** Create new CanvasClip container-element */

        public NOXCP_Geometry createCanvasClip(uint pIndex)
        {
            return DravoTia.NAXCanvas_createCanvasClip(ref this.mHandler, pIndex);
        }

        /** Deletes an existing CanvasClip container-element */

        public uint deleteCanvasClip(uint pIndex)
        {
            return DravoTia.NAXCanvas_deleteCanvasClip(ref this.mHandler, pIndex);
        }

        /** Access CanvasOpacityMask container-element */

        public NOXCP_Brush getCanvasOpacityMask(uint pIndex)
        {
            // The opacity mask child is typed as a brush wrapper, NOXCP_Brush.
            return DravoTia.NAXCanvas_getCanvasOpacityMask(ref this.mHandler, pIndex);
        }

        /** Get count CanvasOpacityMask container-element */

        public uint getNumCanvasOpacityMask()
        {
            return DravoTia.NAXCanvas_getNumCanvasOpacityMask(ref this.mHandler);
        }

        /** Create new CanvasOpacityMask container-element */

        public NOXCP_Brush createCanvasOpacityMask(uint pIndex)
        {
            return DravoTia.NAXCanvas_createCanvasOpacityMask(ref this.mHandler, pIndex);
        }

        /** Deletes an existing CanvasOpacityMask container-element */

        public uint deleteCanvasOpacityMask(uint pIndex)
        {
            return DravoTia.NAXCanvas_deleteCanvasOpacityMask(ref this.mHandler, pIndex);
        }

        /** Access Path container-element */

        public NOXPath getPath(uint pIndex)
        {
            return DravoTia.NAXCanvas_getPath(ref this.mHandler, pIndex);
        }

        /** Get count Path container-element */

        public uint getNumPath()
        {
            return DravoTia.NAXCanvas_getNumPath(ref this.mHandler);
        }

        /** Create new Path container-element */

        public NOXPath createPath(uint pIndex)
        {
            return DravoTia.NAXCanvas_createPath(ref this.mHandler, pIndex);
        }

        /** Deletes an existing Path container-element */

        public uint deletePath(uint pIndex)
        {
            return DravoTia.NAXCanvas_deletePath(ref this.mHandler, pIndex);
        }

        /** Access Glyphs container-element */

        public NOXGlyphs getGlyphs(uint pIndex)
        {
            return DravoTia.NAXCanvas_getGlyphs(ref this.mHandler, pIndex);
        }

        /** Get count Glyphs container-element */

        public uint getNumGlyphs()
        {
            return DravoTia.NAXCanvas_getNumGlyphs(ref this.mHandler);
        }

        /** Create new Glyphs container-element */

        public NOXGlyphs createGlyphs(uint pIndex)
        {
            return DravoTia.NAXCanvas_createGlyphs(ref this.mHandler, pIndex);
        }

        /** Deletes an existing Glyphs container-element */

        public uint deleteGlyphs(uint pIndex)
        {
            return DravoTia.NAXCanvas_deleteGlyphs(ref this.mHandler, pIndex);
        }

        /** Access Canvas-Node container-element */

        public NOXCanvas getCanvas(uint pIndex)
        {
            // Canvases nest, so this returns another NOXCanvas wrapper whose handle copy is
            // independent of this one.
            return DravoTia.NAXCanvas_getCanvas(ref this.mHandler, pIndex);
        }

        /** Get count Canvas-Node container-element */

        public uint getNumCanvas()
        {
            // This counts only nested canvases, not paths or glyphs.
            return DravoTia.NAXCanvas_getNumCanvas(ref this.mHandler);
        }

        /** Create new Canvas-Node container-element */

        public NOXCanvas createCanvas(uint pIndex)
        {
            return DravoTia.NAXCanvas_createCanvas(ref this.mHandler, pIndex);
        }

        /** Deletes an existing Canvas-Node container-element */

        public uint deleteCanvas(uint pIndex)
        {
            return DravoTia.NAXCanvas_deleteCanvas(ref this.mHandler, pIndex);
        }

        /** Get value of attribute RenderTransform */

        public void getRenderTransform(NOString pString)
        {
            // The string's handler is copied into a local before the call, and any native change
            // to that copy is not stored back into pString. A null pString throws before the
            // native call is made.
            DravoTia.NOVoidHandler lStringHandle = pString.getHandler();
            DravoTia.NAXCanvas_getRenderTransform(ref this.mHandler, ref lStringHandle);
        }

        /** Check existence of optional attribute RenderTransform */

        public uint hasRenderTransform()
        {
            // String-valued attributes have no default getter here. Check presence with this
            // before reading.
            return DravoTia.NAXCanvas_hasRenderTransform(ref mHandler);
        }

        /** Remove optional attribute RenderTransform (Attribute will be defined as default) */

        public uint removeRenderTransform()
        {
            // The uint result from the library is passed through unchecked.
            return DravoTia.NAXCanvas_removeRenderTransform(ref mHandler);
        }

        /** Set value of Attribute RenderTransform */

        public void setRenderTransform(DravoTia.NOVoidHandler pObject)
        {
            // The value is passed as a raw void handler rather than an NOString.
            DravoTia.NAXCanvas_setRenderTransform(ref mHandler, pObject);
        }

        /** Get value of attribute Clip */

        public void getClip(NOString pString)
        {
            // The handler is copied into a local the same way as in getRenderTransform. A null
            // pString throws before the native call.
            DravoTia.NOVoidHandler lStringHandle = pString.getHandler();
            DravoTia.NAXCanvas_getClip(ref this.mHandler, ref lStringHandle);
        }

        /** Check existence of optional attribute Clip */

        public uint hasClip()
        {
            return DravoTia.NAXCanvas_hasClip(ref mHandler);
        }

        /** Remove optional attribute Clip (Attribute will be defined as default) */

        public uint removeClip()
        {
            return DravoTia.NAXCanvas_removeClip(ref mHandler);
        }

        /** Set value of Attribute Clip */

        public void setClip(DravoTia.NOVoidHandler pObject)
        {
            DravoTia.NAXCanvas_setClip(ref mHandler, pObject);
        }

        /** Get value of attribute Opacity */

        public double getOpacity()
        {
            // The value starts at 0.0 and is returned unchanged if nothing is written. Compare
            // with hasOpacity to tell a real value from an absent one.
            double lValue = 0;
            DravoTia.NAXCanvas_getOpacity(ref this.mHandler, ref lValue);
            return lValue;
        }

        /** Check existence of optional attribute Opacity */

        public uint hasOpacity()
        {
            return DravoTia.NAXCanvas_hasOpacity(ref mHandler);
        }

        /** Remove optional attribute Opacity (Attribute will be defined as default) */

        public uint removeOpacity()
        {
            return DravoTia.NAXCanvas_removeOpacity(ref mHandler);
        }

        /** Set value of Attribute Opacity */

        public void setOpacity(double pObject)
        {
            DravoTia.NAXCanvas_setOpacity(ref mHandler, pObject);
        }

        /** Get value of Attribute Opacity set by schema as default */

        public double getDefaultOpacity()
        {
            // This is shared by all canvases because no handler is passed.
            return DravoTia.NAXCanvas_getDefaultOpacity();
        }

        /** Get value of attribute OpacityMask */

        public void getOpacityMask(NOString pString)
        {
            // The handler is copied into a local, so pString's own handler is not updated by the
            // call.
            DravoTia.NOVoidHandler lStringHandle = pString.getHandler();
            DravoTia.NAXCanvas_getOpacityMask(ref this.mHandler, ref lStringHandle);
        }

        /** Check existence of optional attribute OpacityMask */

        public uint hasOpacityMask()
        {
            return DravoTia.NAXCanvas_hasOpacityMask(ref mHandler);
        }

        /** Remove optional attribute OpacityMask (Attribute will be defined as default) */

        public uint removeOpacityMask()
        {
            return DravoTia.NAXCanvas_removeOpacityMask(ref mHandler);
        }

        /** Set value of Attribute OpacityMask */

        public void setOpacityMask(DravoTia.NOVoidHandler pObject)
        {
            DravoTia.NAXCanvas_setOpacityMask(ref mHandler, pObject);
        }

        /** Get value of attribute Name */

        public void getName(NOString pString)
        {
            // The name is read through a copy of pString's handler. A null pString throws first.
            DravoTia.NOVoidHandler lStringHandle = pString.getHandler();
            DravoTia.NAXCanvas_getName(ref this.mHandler, ref lStringHandle);
        }

        /** Check existence of optional attribute Name */

        public uint hasName()
        {
            return DravoTia.NAXCanvas_hasName(ref mHandler);
        }

        /** Remove optional attribute Name (Attribute will be defined as default) */

        public uint removeName()
        {
            return DravoTia.NAXCanvas_removeName(ref mHandler);
        }

        /** Set value of Attribute Name */

        public void setName(DravoTia.NOVoidHandler pObject)
        {
            DravoTia.NAXCanvas_setName(ref mHandler, pObject);
        }

        /** Get value of attribute RenderOptionsEdgeMode */

        public int getRenderOptionsEdgeMode()
        {
            // This returns zero if the call writes nothing. There is no default getter for this
            // attribute here.
            int lValue = 0;
            DravoTia.NAXCanvas_getRenderOptionsEdgeMode(ref this.mHandler, ref lValue);
            return lValue;
        }

        /** Check existence of optional attribute RenderOptionsEdgeMode */

        public uint hasRenderOptionsEdgeMode()
        {
            return DravoTia.NAXCanvas_hasRenderOptionsEdgeMode(ref mHandler);
        }

        /** Remove optional attribute RenderOptionsEdgeMode (Attribute will be defined as default) */

        public uint removeRenderOptionsEdgeMode()
        {
            return DravoTia.NAXCanvas_removeRenderOptionsEdgeMode(ref mHandler);
        }

        /** Set value of Attribute RenderOptionsEdgeMode */

        public void setRenderOptionsEdgeMode(int pObject)
        {
            DravoTia.NAXCanvas_setRenderOptionsEdgeMode(ref mHandler, pObject);
        }

        /** Get value of attribute FixedPage.NavigateUri */

        public void getFixedPageNavigateUri(NOString pString)
        {
            // The handler is copied before the call, as in the other string getters.
            DravoTia.NOVoidHandler lStringHandle = pString.getHandler();
            DravoTia.NAXCanvas_getFixedPageNavigateUri(ref this.mHandler, ref lStringHandle);
        }

        /** Check existence of optional attribute FixedPage.NavigateUri */

        public uint hasFixedPageNavigateUri()
        {
            return DravoTia.NAXCanvas_hasFixedPageNavigateUri(ref mHandler);
        }

        /** Remove optional attribute FixedPage.NavigateUri (Attribute will be defined as default) */

        public uint removeFixedPageNavigateUri()
        {
            return DravoTia.NAXCanvas_removeFixedPageNavigateUri(ref mHandler);
        }

        /** Set value of Attribute FixedPage.NavigateUri */

        public void setFixedPageNavigateUri(DravoTia.NOVoidHandler pObject)
        {
            DravoTia.NAXCanvas_setFixedPageNavigateUri(ref mHandler, pObject);
        }

        /** Get value of attribute AutomationProperties.Name */

        public void getAutomationPropertiesName(NOString pString)
        {
            // This is the same copy-in pattern. The result reaches pString only through the native
            // library's use of the handler.
            DravoTia.NOVoidHandler lStringHandle = pString.getHandler();
            DravoTia.NAXCanvas_getAutomationPropertiesName(ref this.mHandler, ref lStringHandle);
        }

        /** Check existence of optional attribute AutomationProperties.Name */

        public uint hasAutomationPropertiesName()
        {
            return DravoTia.NAXCanvas_hasAutomationPropertiesName(ref mHandler);
        }

        /** Remove optional attribute AutomationProperties.Name (Attribute will be defined as default) */

        public uint removeAutomationPropertiesName()
        {
            return DravoTia.NAXCanvas_removeAutomationPropertiesName(ref mHandler);
        }

        /** Set value of Attribute AutomationProperties.Name */

        public void setAutomationPropertiesName(DravoTia.NOVoidHandler pObject)
        {
            DravoTia.NAXCanvas_setAutomationPropertiesName(ref mHandler, pObject);
        }

        /** Get value of attribute AutomationProperties.HelpText */

        public void getAutomationPropertiesHelpText(NOString pString)
        {
            // The handler is copied into a local. A null pString throws before the native call.
            DravoTia.NOVoidHandler lStringHandle = pString.getHandler();
            DravoTia.NAXCanvas_getAutomationPropertiesHelpText(ref this.mHandler, ref lStringHandle);
        }

        /** Check existence of optional attribute AutomationProperties.HelpText */

        public uint hasAutomationPropertiesHelpText()
        {
            return DravoTia.NAXCanvas_hasAutomationPropertiesHelpText(ref mHandler);
        }

        /** Remove optional attribute AutomationProperties.HelpText (Attribute will be defined as default) */

        public uint removeAutomationPropertiesHelpText()
        {
            return DravoTia.NAXCanvas_removeAutomationPropertiesHelpText(ref mHandler);
        }

        /** Set value of Attribute AutomationProperties.HelpText */

        public void setAutomationPropertiesHelpText(DravoTia.NOVoidHandler pObject)
        {
            DravoTia.NAXCanvas_setAutomationPropertiesHelpText(ref mHandler, pObject);
        }

        // ############ Access Inherited functionality ##################
        // (Same for all objects)

        public void intialize()
        {
            // This works only on this wrapper's handle copy, as in the other classes.
            DravoTia.NAXCanvas_intialize(ref this.mHandler);
        }

        public NOXHandler getChild(uint pIndex)
        {
            return DravoTia.NAXCanvas_getChild(ref this.mHandler, pIndex);
        }

        public uint getNumChilds()
        {
            // This counts all children, including property elements and nested canvases.
            return DravoTia.NAXCanvas_getNumChilds(ref this.mHandler);
        }
    }
}
