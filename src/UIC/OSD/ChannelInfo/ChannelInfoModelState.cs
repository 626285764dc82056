/*
 * Holds the small state shared between the channel-info model parts: the last error flag, which
 * OnSetChannel clears and OnError sets, and whether recording is active.
 */
using BaseTypes;
using CPC.Engines;
using static CPC.PlatformDepended;
using EPG.Data;
using UIC.Actions.Items;
using UIC.AppWindows;
using UIC.ChannelList;
using UIC.MultiChannel;
using UIC.OSD.GuideInfo;

namespace UIC.OSD.ChannelInfo
{
	/// <summary>
	/// Конечный автомат, контролирующий состояние рекордера
	/// </summary>
	internal class ChannelInfoModelState
	{
		public bool bLastErrorState { get { return _bLastErrorState; } }
		public void OnSetChannel()
		{
			_bLastErrorState = false;
		}
		public void OnError(bool error)
		{
			_bLastErrorState = error;
		}

		public bool _bLastErrorState = false;
		
		/// <summary>
		/// SetRecordMode in the record-info model writes this flag, and that model reads it back
		/// when it is created.
		/// </summary>
		public bool bRecording = false;
	}
}
