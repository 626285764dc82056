/*
 * Tracks whether the left panel is in channel mode or movie mode, and stores the movie state in
 * the "UI/Movies" ini key. The state follows two inputs: left-panel mode switches and channel or
 * file changes that report OK_NotUsedEngine. A file-change notice also records whether the playing
 * item is video on demand, and a panel switch to a neutral mode falls back to that recorded value.
 */
using CPC.Engines;
using CPC.Engines.Settings;
using UIC.AppWindows;
using UIC.LeftSide;
using UIC.Providers.Devices;

namespace UIC.OptionsElements
{
	public class ChannelListOrMoviesMode
	{
		private EMoviesStatus _MoviesStatus;
		private bool          _bIsVODFile;

		/// <summary>
		/// Only MoviesOverRestart is written to the ini, so only this state carries over a restart.
		/// </summary>
		public bool bIsVODDialog
		{
			get { return _MoviesStatus == EMoviesStatus.MoviesOverRestart; }
		}

		public bool bMoviesMode
		{
			get { return _MoviesStatus != EMoviesStatus.Channels; }
		}
	
		private enum EMoviesStatus
		{
			Channels                          = 0,
			Movies                            = 1,
			MoviesOverRestart                 = 2,
				
		}
		public ChannelListOrMoviesMode(LeftSideManager LeftSideManager)
		{
			// At startup the saved flag maps to MoviesOverRestart or to Channels.
			_MoviesStatus = CpcEnginesOptions.CommonIni.ReadBool("UI", "Movies", false) ? EMoviesStatus.MoviesOverRestart : EMoviesStatus.Channels;
			LeftSideManager.OnChangeMenuMode+=OnSwitchMode;
			Main.OnSetChannelOrFile+=Main_OnSetChannelOrFile;
		}



		private void Main_OnSetChannelOrFile(BaseTypes.Channel channel,string fname,BaseEngine.ESetChildChannelMode mode)
		{
			// All other child-channel modes leave the state unchanged.
			if (mode!=BaseEngine.ESetChildChannelMode.OK_NotUsedEngine)
				return;
			if (CurrentChannelStore.CurrentPlaybackChannelParams!=null && CurrentChannelStore.CurrentPlaybackChannelParams.bForceVodMode)
				_bIsVODFile=true;
			else 
			if (string.IsNullOrEmpty(fname) && channel!=null)
				_bIsVODFile=NetProviders.IsVodDeviceID(channel.m_ID.m_DevID);

			SetState(_bIsVODFile ? EMoviesStatus.MoviesOverRestart : EMoviesStatus.Channels);
		}

		private void SetState(EMoviesStatus v)
		{
			if (_MoviesStatus==v)
				return;

			// The ini is written only when the state moves into or out of MoviesOverRestart.
			if ((_MoviesStatus==EMoviesStatus.MoviesOverRestart)!=(v==EMoviesStatus.MoviesOverRestart))
				CpcEnginesOptions.CommonIni.WriteBool("UI", "Movies", v==EMoviesStatus.MoviesOverRestart);

			_MoviesStatus=v;
		}

		private void OnSwitchMode(LeftSide.ELeftSideMode panelmode)
		{
			if (panelmode==LeftSide.ELeftSideMode.VOD || panelmode==LeftSide.ELeftSideMode.VODInfo)
			{
				SetState(EMoviesStatus.MoviesOverRestart);
				return;
			}

			if (panelmode==LeftSide.ELeftSideMode.ChannelList_TvRadio ||
			    panelmode==LeftSide.ELeftSideMode.ChannelList_Undelete)
			{
				SetState(EMoviesStatus.Channels);
				return;
			}

			// Panel modes other than VOD and the channel lists follow the kind of item last
			// played.
			SetState(_bIsVODFile ? EMoviesStatus.MoviesOverRestart : EMoviesStatus.Channels);
		}
	}
}
