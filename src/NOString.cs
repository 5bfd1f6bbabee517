/*
 * Owns one native string handle: constructors create it empty or from bytes, the finalizer deletes
 * it, and getUTF8String copies size() bytes from the native buffer and decodes them as UTF-8.
 */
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

		public NOString(byte[] pIn) {
			this.mHandler = NOString_newWithCString(pIn);
		}

		~NOString() {
				NOString_delete(ref this.mHandler);
		}

		/// <summary>
		/// Returns a copy of the struct, so the caller and this object hold the same native
		/// pointer.
		/// </summary>
		public NOVoidHandler getHandler() {
				return this.mHandler;
		}

		public string getUTF8String() {
			// A size of 0 copies nothing and yields an empty string.
			byte[] lBytes = new byte[this.size()];
			Marshal.Copy(NOString_c_str(ref this.mHandler), lBytes, 0, lBytes.Length);
			return Encoding.UTF8.GetString(lBytes);
		}

		public uint size() {
				return NOString_size(ref this.mHandler);
		}

		/// <summary>
		/// Deletes the previous native string and replaces the handler with a copy of pArgument's.
		/// </summary>
		public void initializeFrom(NOString pArgument) {
				string currString = pArgument.getUTF8String();
				NOString_delete(ref this.mHandler);
				// The text is re-encoded with an explicit trailing zero before the new native
				// string is made.
				this.mHandler = NOString_newWithCString(System.Text.Encoding.UTF8.GetBytes(currString + "\0"));
		}

	  public NOString(NOString pArgument) {
				this.initializeFrom(pArgument);
		}


		public NOVoidHandler mHandler;
	}
}
