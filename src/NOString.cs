using System.Runtime.InteropServices;
using System.Text;

namespace CalbeVik
{
	public class NOString : DravoTia
	{
		public NOString() {
				this.mHandler = NOString_new();
		}

		public NOString(NOVoidHandler pHandler) {
				this.mHandler = pHandler;
		}

		/// <summary>
		/// pIn is taken as raw bytes; callers here pass UTF-8 from Encoding.GetBytes with no
		/// terminator appended.
		/// </summary>
		public NOString(byte[] pIn) {
			this.mHandler = NOString_newWithCString(pIn);
		}

		/// <summary>
		/// The finalizer frees the native string, so a handler copied out with getHandler must not
		/// outlive this object.
		/// </summary>
		~NOString() {
				NOString_delete(ref this.mHandler);
		}

		public NOVoidHandler getHandler() {
				return this.mHandler;
		}

		/// <summary>
		/// Decodes with the ANSI code page despite the name, so non-ASCII UTF-8 text can come back
		/// altered.
		/// </summary>
		public string getUTF8String() {
			return Marshal.PtrToStringAnsi(NOString_c_str(ref this.mHandler));
		}

		public uint size() {
				return NOString_size(ref this.mHandler);
		}

		/// <summary>
		/// Replaces the handler without deleting the previous native string.
		/// </summary>
		public void initializeFrom(NOString pArgument) {
				string currString = pArgument.getUTF8String();
				this.mHandler = NOString_newWithCString(System.Text.Encoding.UTF8.GetBytes(currString));
		}

	  public NOString(NOString pArgument) {
				this.initializeFrom(pArgument);
		}


		public NOVoidHandler mHandler;
	}
}
