/*
 * Shared base for the wrapper classes. It declares the blittable handler structs passed to and
 * from the native calls; each carries a pointer, an ID, type or cursor, and a uint error field. It
 * also holds the rectangle and matrix value types and two small helpers. The native functions
 * belong to this partial class, so every subclass calls them unqualified.
 */
using System;
using System.IO;
using System.Text;

namespace CalbeVik
{
	public partial class DravoTia
	{
		public struct NOHandler
		{
			public IntPtr mPackage;
			public uint mID;
			public uint mType;
			public uint mError;
		}


		public struct NOVoidHandler
		{
			/// <summary>
			/// Lets a C# string stand wherever a NOVoidHandler is expected, by creating a native
			/// string from its UTF-8 bytes and returning that string's handler.
			/// </summary>
			public static implicit operator NOVoidHandler(string lString)
			{
				return NOString_newWithCString(Encoding.UTF8.GetBytes(lString));
			}


			public IntPtr mPtr;
			public uint mError;
		}

		public struct NOProgressReporterHandler
		{
			public IntPtr mFunction;
			public IntPtr mHandler;
		}


		public struct NOContentStreamNavigatorHandler
		{
			public IntPtr mPackage;
			public uint mID;
			public uint mCursor;
			public uint mError;
		}

		public struct NOSelectionHandler
		{
			public IntPtr mPtr;
			public uint mError;
		}

		public struct NOXHandler
		{
			public IntPtr mDoc;
			public uint mType;
			public uint mCursor;
			public uint mError;
		}

		public struct NOVectorHandler
		{
			public IntPtr mPackage;
			public IntPtr mPtr;
			public uint mError;
		}

		public struct UInt32RectC
		{
			public uint mTop;
			public uint mLeft;
			public uint mBottom;
			public uint mRight;
		}

		public struct doubleRectC
		{

			/// <summary>
			/// Mutates this value to the overlap and returns a copy of it; e.g. {Top 0, Left 0,
			/// Bottom 10, Right 10} with {Top 5, Left 2, Bottom 20, Right 8} gives Left max(0,2)=2,
			/// Right min(10,8)=8, Top max(0,5)=5, Bottom min(10,20)=10.
			/// </summary>
			public doubleRectC intersect(doubleRectC pRect) {
					this.mLeft = this.mLeft > pRect.mLeft ? this.mLeft : pRect.mLeft;
					this.mRight = this.mRight < pRect.mRight ? this.mRight : pRect.mRight;
					this.mTop = this.mTop > pRect.mTop ? this.mTop : pRect.mTop;
					this.mBottom = this.mBottom < pRect.mBottom ? this.mBottom : pRect.mBottom;
					return this;
			}

			/// <summary>
			/// Every side is compared strictly, so a rectangle does not surround an equal one.
			/// </summary>
			public bool surrounds(doubleRectC pRect) {
					return this.mLeft < pRect.mLeft && this.mRight > pRect.mRight && this.mTop < pRect.mTop && this.mBottom > pRect.mBottom;
			}

			/// <summary>
			/// Disjoint rectangles run through intersect end with Bottom &lt;= Top or Right &lt;=
			/// Left, and so test empty here.
			/// </summary>
			public bool isEmpty() {
					return this.mBottom <= this.mTop || this.mRight <= this.mLeft;
			}

			public double mTop;

			public double mLeft;

			public double mBottom;

			public double mRight;
		}

		public struct doubleMatrixC
		{
			public double xx;

			public double yx;

			public double xy;

			public double yy;

			public double x0;

			public double y0;
		}
		
		public static long getFileSizeOf(string pFile)
		{
			return new System.IO.FileInfo(pFile).Length;
		}
		
		/// <summary>
		/// length must not exceed array.Length, or the loop throws IndexOutOfRangeException.
		/// </summary>
		public static void memset(byte[] array, byte defaultValue, uint length)
    {
			for (int i = 0; i < length; i++)
	    {
		array[i] = defaultValue;
	    }
    }
	}
}
