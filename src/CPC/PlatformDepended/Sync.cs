using System;

namespace CPC
{
	public static partial class PlatformDepended
	{
		/// <summary> the UI thread runner; InitUIC clears it in a release build made with the debug flag </summary>
		public static SyncFunctions Sync = new SyncFunctions();

		/// <summary>
		/// Runs code on the UI thread through the program's sync controller (its main window); before
		/// it is set the code runs at once on the calling thread.
		/// </summary>
		public class SyncFunctions
		{
			static System.ComponentModel.ISynchronizeInvoke UI { get { return PEMain.st?.InitParameters?.SyncController as System.ComponentModel.ISynchronizeInvoke; } }

			/// <summary>
			/// Runs at once when called on the UI thread, else waits until the UI thread ran it.
			/// </summary>
			public void UIRun(Action a)
			{
				var ui = UI;
				if (ui != null && ui.InvokeRequired)
					ui.Invoke(a, null);
				else
					a();
			}

			public void UIRunSyncAndWait(Action a)
			{
				UIRun(a);
			}

			/// <summary>
			/// Runs at once when called on the UI thread, else queues the code for it without waiting.
			/// </summary>
			public void AsyncUIRun(Action a)
			{
				var ui = UI;
				if (ui != null && ui.InvokeRequired)
					ui.BeginInvoke(a, null);
				else
					a();
			}

			public void UIRunAsync(Action a)
			{
				AsyncUIRun(a);
			}

			/// <summary>
			/// Queued even when called on the UI thread, so it runs after the current code.
			/// </summary>
			public void AlwaysAsyncUIRun(Action a)
			{
				var ui = UI;
				if (ui != null)
					ui.BeginInvoke(a, null);
				else
					a();
			}
		}
	}
}
