/*
 * Fetches a VOD list through the API manager, turns the reply into lightweight Channel records and
 * imports them as engine channels into the shared channel list without a dialog. Subclasses supply
 * the request URL through MakeUrl and the parsing through ParseText. The base versions return an
 * empty string and null, so on their own they import no channels. ICustomUpdateProcess_Start
 * pushes the command onto the manager's stack, Do requests the download, and ApplyResult parses
 * and imports. The owning task set through ICustomUpdateProcess_SetCustomByProviderTask is told it
 * finished on both the error path and the result path.
 */
using System;
using System.Collections.Generic;
using ElmeVex.ExchangeHub;
using ElmeVex.ChList;

namespace ElmeVex.Providers.CydanorBase
{
	class GetVodListBaseCommand : ApiCommand
	{
		/// <summary>
		/// Parsed VOD entry as filled by ParseText, before conversion to an engine channel.
		/// </summary>
		protected class Channel
		{
      internal string ID = "";
      internal string Name = "";
      internal bool IsTV = true;
      internal string IconUrl = "";
      internal string Language = ""; //"en",
      internal string Categories = "";
      internal string EpgProgName = "";
      internal DateTime EpgStart = DateTime.MinValue;
      internal DateTime EpgStop = DateTime.MinValue;
      internal int Bitrate;
      internal Group Group;
      internal bool IsProtected;
      internal bool IsHD;

      /// <summary>
      /// Builds the engine channel. The network and provider name come from the Group name, or from
      /// Categories when no group is set. One audio stream with PID 101 is created, and the video
      /// PID is 100 for TV entries and 0 otherwise.
      /// </summary>
      public BaseTypes.Channel GetAsEngineChannel(int index, BaseTypes.ChannelID chID, EpgChannelsRelations.FileID epgFileID, string rootUrl)
			{
				BaseTypes.Channel Ch = new BaseTypes.Channel();
				if (Group != null) Ch.m_NetworkName = Group.Name;
				else Ch.m_NetworkName = Categories;

				Ch.m_Caption = Name;
				Ch.m_ProviderName = Ch.m_NetworkName;
				Ch.m_Url = BaseTypes.Channel.GetDelayedUrl();// would return Url later

        // lng streams массив оставляем по умолчанию
        Ch.m_LngStreams = new BaseTypes.ChannelLngStream[1];
				{
          Ch.m_LngStreams[0].m_StreamType = BaseTypes.EStreamTypes.LNG_STREAM_TYPE_AUDIO;
          Ch.m_LngStreams[0].m_SubType = -1;
					Ch.m_LngStreams[0].m_Pid = 101;
				}
        Ch.SetAudioIndex(0); // полагаемся, что порядок идентичен

        Ch.m_VideoPID = (ushort)(IsTV ? 100 : 0);
				Ch.m_VideoFormat = BaseTypes.EVideoFormatType.VIDEO_FORMAT_4_3;

				Ch.m_IndexInSourceList = (ushort)index;
				Ch.SetFlag(BaseTypes.EChFlags.CH_FLAG_CA, IsProtected); 
        Ch.SetFlag(BaseTypes.EChFlags.CH_FLAG_FTA, IsProtected);//! нужно сохранить

        Ch.m_LogoName2 = Logos.UpdateLogoUrl(Name, IconUrl, rootUrl);
				Ch.LogoSourceType = BaseTypes.EChangesSourceType.CH_FILE_TYPE2;

				Ch.EpgAliasSourceType = BaseTypes.EChangesSourceType.CH_FILE_TYPE2;
        Ch.m_EpgAlias = EpgChannelsRelations.MakeFullAlias(epgFileID, Name);

        Ch.m_ID = chID;

        
        return Ch;
			}
		}
		
    protected class Group
    {
			internal string ID = "";
			internal string Name = "";
			internal string Color;
		}
 
		
		protected ElmeVex.ExchangeHub.ICustomByProviderTask m_Task;
		int m_Progress100;


		internal override bool IsForFastStack()
		{
			return false; //! загружается всего пара десятков килобайт
		}
		internal GetVodListBaseCommand(ApiManagerBase manager)
			: base(manager)
		{
		}
    
		protected virtual string MakeUrl()
		{
			return "";
		}


    public override bool Do()
		{
			// Without a ready session the command fails at once, and OnError also finishes the
			// owning task so it is not left waiting.
			if (!this.ApiManagerBase.IsSessionReady)
			{
				this.ApiManagerBase.m_Log.WriteLine("GetVodListCommand skiped. No Session");
				this.OnError();
				return false;
			}

			this.ApiManagerBase.DownloadRouter(MakeUrl(), this);
			return true;
		}
	 
		public override string GetCaption()
		{
			return "GetVodList";
		}
		
		
		internal override void OnProgress(int ProgressPercentage)
		{
			m_Progress100 = ProgressPercentage;
		}
    public override void OnError()
		{
			// m_Task is null unless ICustomUpdateProcess_SetCustomByProviderTask was called, hence
			// the check.
			if (m_Task != null)	m_Task.ICustomByProviderTask_OnFinish();
			base.OnError();
		}

    public override bool  ApplyResult(string text, out bool repeat)
		{
			base.ApplyResult(text, out repeat);

			// In offline mode the received text is replaced by stored debug text; otherwise the
			// live reply is saved under GetVODList for debugging.
			if (ApiManagerBase.bOfflineMode)
				text = GetDebugXmlText();
			else
				SaveForDebug("GetVODList", text);
			List<Channel> Channels = ParseText(text);

      // ParseText returns null in the base class, so nothing is imported then, but the task is
      // still finished below.
      if (Channels != null)
          ImportChannnels(Channels);

      if (m_Task != null)
        m_Task.ICustomByProviderTask_OnFinish();
      return true;
		}

		protected virtual List<Channel> ParseText(string text)
		{
			return null;
		}
		
		void ImportChannnels(List<Channel> Channels)
		{
			// An empty list returns early, leaving the channel list untouched.
			if (Channels.Count == 0) return;

			EpgChannelsRelations.FileID epgFileID = new EpgChannelsRelations.FileID(this.ApiManagerBase.GetEpgSourceID(), this.ApiManagerBase.GetEpgSourceID());
			string rootUrl = this.ApiManagerBase.GetRootUrl();

			List<BaseTypes.Channel> Psr = new List<BaseTypes.Channel>();
			// Source-list indices start at 1: with three parsed entries the engine channels get 1,
			// 2 and 3.
			int index = 1;
			foreach (Channel Ch in Channels)
      {
				BaseTypes.ChannelID chID = this.ApiManagerBase.MakeEngineChannelID(Ch.ID);
				Psr.Add(Ch.GetAsEngineChannel(index++, chID, epgFileID, rootUrl));
			}

			ChannelList._m.ImportChannels(Psr, this.ApiManagerBase.GetProvider(),null, ChannelList.EUpdateChannelsMode.UpdateWithoutDialog);
		}

		
		#region ICustomUpdateProcess Members

		public void ICustomUpdateProcess_SetCustomByProviderTask(ICustomByProviderTask owner)
		{
			m_Task = owner;
		}

		public bool ICustomUpdateProcess_Start()
		{
			this.ApiManagerBase.PushAndStepRouter(this);
			return true;
		}

    public void ICustomUpdateProcess_Abort()
		{
      this.ApiManagerBase.AboutStackCurrentTaskRouter(this);
		}

		public int ICustomUpdateProcess_GetProgress100()
		{
			return m_Progress100;
		}

    public string ICustomUpdateProcess_UiGetCaption()
		{
			return GetUiCaption();
		}
		protected virtual string GetUiCaption()
		{
			return "VOD list";
		}
		#endregion

	}
}
