using System.Runtime.ConstrainedExecution;
namespace CalbeVik
{
		public class NOProgressReporter : DravoTia
		{
				
				public NOProgressReporter() {
				}

				~NOProgressReporter() {
				}

				/// <summary>
				/// Both members are left zeroed, so native calls receive null function and handler
				/// pointers.
				/// </summary>
				private NOProgressReporterHandler getHandler() {
						return this.mHandler;
				}

				/// <summary>
				/// Empty: progress updates reach this method and are ignored.
				/// </summary>
				public void UpdateStatus(uint pValue) {
				}

				public NOProgressReporterHandler mHandler;
		}
}
