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
				/// Empty, and nothing connects it to mHandler.mFunction, so native progress never reaches it.
				/// </summary>
				public void UpdateStatus(uint pValue) {
				}

				public NOProgressReporterHandler mHandler;
		}
}
