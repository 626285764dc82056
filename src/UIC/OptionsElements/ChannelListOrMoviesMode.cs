/*
 * Tracks whether the UI is in channel or movies (VOD) mode, persisted as the Movies flag of the UI
 * section in CpcEnginesOptions.Ini. The constructor starts from the saved flag and subscribes to
 * left-side menu mode changes and to Main.OnSetChannelOrFile. Both handlers funnel into SetState.
 * The shown transitions use only Channels and MoviesOverRestart.
 */
using BaseTypes;
using CPC.Engines;
using CPC.Engines.Settings;
using Providers.Devices;
using UIC.AppWindows;
using UIC.LeftSide;

namespace UIC.OptionsElements
{
	public class ChannelListOrMoviesMode
	{
		/// <summary>
		/// Only MoviesOverRestart is saved as true. Movies counts as movies mode for bMoviesMode
		/// but is stored as false.
		/// </summary>
		private enum EMoviesStatus
		{
			Channels = 0,
			Movies = 1,
			MoviesOverRestart = 2,
		}

		private EMoviesStatus _MoviesStatus = EMoviesStatus.Channels;
		/// <summary>
		/// Whether the last played item was VOD. It keeps its previous value when neither branch in
		/// Main_OnSetChannelOrFile applies.
		/// </summary>
		private bool _bIsVODFile = false;

		public bool bIsVODDialog { get { return _MoviesStatus == EMoviesStatus.MoviesOverRestart; } }

		public bool bMoviesMode { get { return _MoviesStatus != EMoviesStatus.Channels; } }

		public ChannelListOrMoviesMode(LeftSideManager LeftSideManager)
		{
			_MoviesStatus = CpcEnginesOptions.Ini.ReadBool("UI", "Movies", false) ? EMoviesStatus.MoviesOverRestart : EMoviesStatus.Channels;
			LeftSideManager.OnChangeMenuMode += OnSwitchMode;
			Main.OnSetChannelOrFile += Main_OnSetChannelOrFile;
		}

		private void Main_OnSetChannelOrFile(Channel channel, string fname, BaseEngine.ESetChildChannelMode mode)
		{
			// Non-zero set modes are ignored. Example: forced VOD playback sets the flag to true.
			// A non-empty file name without forced VOD leaves the flag unchanged but still
			// reapplies the state from it.
			if(mode != 0) return;
			if(CurrentChannelStore.CurrentPlaybackChannelParams != null && CurrentChannelStore.CurrentPlaybackChannelParams.bForceVodMode)
			{
				_bIsVODFile = true;
			}
			else if(string.IsNullOrEmpty(fname) && channel != null)
			{
				_bIsVODFile = NetProviders.IsVodDeviceID(channel.m_ID.m_DevID);
			}
			SetState(_bIsVODFile ? EMoviesStatus.MoviesOverRestart : EMoviesStatus.Channels);
		}

		private void SetState(EMoviesStatus v)
		{
			// The ini is written only when crossing the MoviesOverRestart boundary. For example, a
			// change from Movies to Channels stores nothing, because both save as false.
			if(_MoviesStatus == v) return;
			if((_MoviesStatus == EMoviesStatus.MoviesOverRestart) != (v == EMoviesStatus.MoviesOverRestart))
			{
				CpcEnginesOptions.Ini.WriteBool("UI", "Movies", v == EMoviesStatus.MoviesOverRestart);
			}
			_MoviesStatus = v;
		}

		private void OnSwitchMode(ELeftSideMode panelmode)
		{
			// VOD panels force movies mode and channel-list panels force channel mode. Any other
			// panel falls back to whether the last played item was VOD.
			if(panelmode == ELeftSideMode.VOD || panelmode == ELeftSideMode.VODInfo)
			{
				SetState(EMoviesStatus.MoviesOverRestart);
			}
			else if(panelmode == ELeftSideMode.ChannelList_TvRadio || panelmode == ELeftSideMode.ChannelList_Undelete)
			{
				SetState(EMoviesStatus.Channels);
			}
			else
			{
				SetState(_bIsVODFile ? EMoviesStatus.MoviesOverRestart : EMoviesStatus.Channels);
			}
		}
	}
}
