/*
 * Flags shared by the channel info models: the last error state, which a channel change clears,
 * and the recording state.
 */
namespace UIC.OSD.ChannelInfo
{
	class ChannelInfoModelState
	{
		public bool bLastErrorState { get { return _bLastErrorState; } }
		public bool _bLastErrorState = false;
		public bool bRecording = false;

		public void OnSetChannel()
		{
			_bLastErrorState = false;
		}

		public void OnError(bool error)
		{
			_bLastErrorState = error;
		}
	}
}
