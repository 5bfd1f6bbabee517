/*
 * Wraps one native text-selection handle and passes it by reference to each native query. An
 * instance starts from a new empty selection, from an adopted handle, or from a native copy of
 * another selection. The finalizer deletes whatever handle the instance holds, so an adopted
 * handle becomes owned here.
 */
using System;

namespace CalbeVik
{
	public class NOTextSelection : DravoTia
	{
		public NOVoidHandler mHandler;
		
		public NOTextSelection()
		{
			mHandler = NOTextSelection_new();
		}
		
		public NOTextSelection(NOVoidHandler pIn)
		{
			mHandler = pIn;
		}
		
		public UInt32 getNumberOfSelections()
		{
			return NOTextSelection_getNumberOfSelections(ref mHandler);
		}
		
		public void getSelection(UInt32 pIndex, ref UInt32 pId, ref doubleMatrixC pMatrix, ref doubleRectC pRect)
		{
			doubleMatrixC lMatrix = new doubleMatrixC();
			doubleRectC lRect = new doubleRectC();
			// The matrix and rectangle land in fresh locals and are then copied out, while pId is
			// written directly.
			NOTextSelection_getSelection(ref mHandler, pIndex, ref pId, ref lMatrix, ref lRect);
			pMatrix = lMatrix;
			pRect = lRect;
		}
		
		~NOTextSelection()
		{
			NOTextSelection_delete(ref mHandler);
		}

		public NOTextSelection(NOTextSelection pSelection)
		{
			mHandler = NOTextSelection_new();
			NOTextSelection_copy(ref mHandler, pSelection.mHandler);
		}

		public NOString getSelectedTextPart(UInt32 pIndex)
		{
			return new NOString(NOTextSelection_getSelectedTextPart(ref mHandler, pIndex));
		}
	}
}
