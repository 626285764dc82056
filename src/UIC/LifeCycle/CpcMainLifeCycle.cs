/*
 * Ties the main screen's start, resume, pause and stop steps to channel history storage, the
 * record scheduler and record state events. OnStart and OnStop load and store channel history
 * through the common ini. OnResume subscribes two record handlers and resumes the scheduler, while
 * OnPause removes them and pauses it. Resume and pause must alternate, or the handlers would run
 * twice.
 */
using BaseTypes;
using CPC.Engines;
using CPC.Engines.Storage;
using CPC.Scheduler;

namespace UIC.LifeCycle
{
	/// <summary>
	/// Contains main fragment of MainActivity life cycle
	/// </summary>
	public class CpcMainLifeCycle
	{
		public PauseResumeUiStateManager PauseResumeUiStateManager = new PauseResumeUiStateManager();

		public virtual void OnStart()
		{
			// Storage with history for channels, LNB info, etc
			ChannelsHistory._m.OnStart( Options.CommonIni );
		}

		public virtual void OnResume()
		{
			StaticEngineEvents.UpdateRecordState += OnUpdateRecordStateProc;
			StaticEngineEvents.UpdateRecordState += CPCScheduler._m.OnUpdateRecordStateProc;

			CPCScheduler._m.Resume();
		}

		public virtual void OnPause()
		{
			StaticEngineEvents.UpdateRecordState -= OnUpdateRecordStateProc;
			StaticEngineEvents.UpdateRecordState -= CPCScheduler._m.OnUpdateRecordStateProc;

			CPCScheduler._m.Pause();
	
		}

		public virtual void OnStop()
		{
			
			ChannelsHistory._m.OnExit( Options.CommonIni );
		}

		/// <summary>
		/// Only a Finished update refreshes the recorded files list; other states are ignored.
		/// </summary>
		private static void OnUpdateRecordStateProc( BaseEngine.RecordProcessID recID, BaseEngine.ERecordUpdateType state,string fname,ESchedulerCommand finishComand)
		{
			switch( state )
			{
			case BaseEngine.ERecordUpdateType.Finished:
				Providers.LocalFiles.RecordedFilesProvider.CreateListOrRefreshIfNeed();
				break;
			}
		}
	}
}
