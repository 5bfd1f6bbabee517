using System.Runtime.CompilerServices;

namespace CalbeVik
{
	public class NOPartWithResources : NOXMLPartBased
	{
#region Constructor
		public NOPartWithResources()
		{
		}

		public NOPartWithResources(NOHandler pHandler) : base(pHandler)
		{
		}

		~NOPartWithResources()
		{
		}
#endregion

#region Member Functions
        /// <summary>
        /// NOPackage.hasThumbnail hides this by name without override, so the method called depends on
        /// the static type of the reference.
        /// </summary>
        public uint hasThumbnail() {
			uint result = NOPartWithResources_hasThumbnail(ref this.mHandler);
			if (this.mHandler.mError != 0U) {
					throw new NOException(this.mHandler);
			}
			return result;
        }

		/// <summary>
		/// The thumbnail is wrapped in a new handler; errors recorded in this part's handler raise
		/// NOException.
		/// </summary>
		public NOThumbnail getThumbnail() {
			NOHandler result = NOPartWithResources_getThumbnail(ref this.mHandler);
			if (this.mHandler.mError != 0U) {
					throw new NOException(this.mHandler);
			}
			return new NOThumbnail(result);
        }
#endregion
	}
}
