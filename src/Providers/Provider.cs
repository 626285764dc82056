using System;
using System.Collections.Generic;
using BaseTypes;

namespace Providers
{
	/// <summary>One TV source: the channels of one device input or of one service or playlist.</summary>
	public class Provider
	{
		/// <summary>State of a provider, compared before and after an update of the sources.</summary>
		public class DetectChangesForUpdateData
		{
			public Provider Provider;
			public string Caption;
			public string Url;

			public bool IsSameProvider(DetectChangesForUpdateData o) { return o != null && o.Provider.GetDeviceID().All == Provider.GetDeviceID().All; }
			public bool IsChanged(DetectChangesForUpdateData o) { return o == null || o.Caption != Caption || o.Url != Url; }
		}

		/// <summary>How channel names and folders of a playlist are cleaned on import.</summary>
		public class Enhancers
		{
			public bool bCutVertDiv;
			public bool b3HashAsFolder;
			public bool bMergeChannelsWithSameName;
		}

		/// <summary>Functions of the program part that runs the sources.</summary>
		[Flags]
		public enum EPFuncs : long { None = 0, SupportChnumbFromSid = 1L << 41 }

		protected ProviderType m_ProviderType;
		protected DeviceIDWT m_DeviceID;
		protected string m_Caption;
		public bool m_bProviderNameByUser;
		public Enhancers EnhancersSettings = new Enhancers();
		/// <summary>What the engine needs to open the source's channels (login, LNB, network).</summary>
		public BaseEngine.ProviderParams ProviderParams = new BaseEngine.ProviderParams();

		public Provider()
		{
		}
		public Provider(DeviceIDWT devID, ProviderType type)
		{
			m_DeviceID = devID;
			m_ProviderType = type;
		}

		public virtual ProviderType GetProviderType() { return m_ProviderType; }
		public virtual DeviceID GetDeviceID() { return m_DeviceID.m_ID; }
		public DeviceIDWT GetDeviceIDWT() { return m_DeviceID; }
		public virtual ETunerTypes GetTunerType() { return m_DeviceID.m_TunerType; }

		public virtual string GetCaption()
		{
			if (!string.IsNullOrEmpty(m_Caption)) return m_Caption;
			return m_ProviderType == null ? "" : m_ProviderType.GetCaption();
		}
		/// <summary>Sets the caption; whether it is a name of the user's own (m_bProviderNameByUser) is
		/// the dialog's to say, a playlist's caption follows its url until then.</summary>
		public virtual void SetUserCaption(string caption, bool byUser)
		{
			m_Caption = caption;
		}

		public virtual ShortProviderID GetShortProviderID()
		{
			return new ShortProviderID { m_DeviceID = GetDeviceID(), m_TunerType = GetTunerType() };
		}

		public virtual Satellite.CTransponderListID GetTransponderListID() { return Satellite.CTransponderListID.Empty; }
		public virtual void SetTransponderID(Satellite.CTransponderListID id) { }
		/// <summary>True when an update needs no scan (the list is read at once).</summary>
		public virtual bool IsQuickUpdate() { return !(this is DvbTunerProvider); }
		public virtual bool IsRequestEpgAliases() { return this is CustomListProvider; }

		/// <summary>The time span of the channel's archive (catch-up); false if it has none.</summary>
		public virtual bool GetArchiveBounds(ChannelID id, ref DateTime utcBegin, ref DateTime utcEnd)
		{
			var ch = ChList.ChannelList._m == null ? null : ChList.ChannelList._m.FindChannel(id);
			if (ch == null || ch.m_CatchupType == ECatchupType.None || ch.ArchiveRecordTime <= TimeSpan.Zero) return false;
			utcEnd = DateTime.UtcNow;
			utcBegin = ch.ArchiveRecordTime == TimeSpan.MaxValue ? DateTime.MinValue : utcEnd - ch.ArchiveRecordTime;
			return true;
		}

		/// <summary>The source's automatic update, or null if it has none.</summary>
		public virtual IAutoUpdateInterface GetAutoUpdateInterface() { return null; }
		/// <summary>Progress text while the provider renews a channel link; null: none of its own.</summary>
		public virtual string GetUpdateLinkState() { return null; }

		public virtual AvailableFunctions GetAvailableFunctions() { return AvailableFunctions.EFlags.None; }
		public virtual bool IsRadioOrAudioFilesOnly() { return false; }

		public virtual DetectChangesForUpdateData GetDetectChangesForUpdateData()
		{
			return new DetectChangesForUpdateData { Provider = this, Caption = GetCaption() };
		}

		/// <summary>Adds the download tasks that refresh this source's channels.</summary>
		public virtual void GetTaskListForProviderUpdate(List<ExchangeHub.Task> tasks)
		{
		}
		public void GetTaskListForProviderUpdate(ExchangeHub.UpdateProviderRequestParams p)
		{
			GetTaskListForProviderUpdate(p.Result);
		}

		/// <summary>Starts an update of the source's channels; false if it has none to update.</summary>
		public virtual bool ScanOrUpdate(ProvidersEngine.MyDialogOwner owner, List<ExchangeHub.Task> tasks, bool silent)
		{
			int n = tasks.Count;
			GetTaskListForProviderUpdate(tasks);
			return tasks.Count > n;
		}

		/// <summary>Gets the playable url of a channel whose url is made on demand.</summary>
		public virtual bool UpdateDynamicUrlBeforeOpenChannel(OTTBase.GetUrlBaseParams prms, OTTBase.IGetUrlBaseCommandResult resultApi, bool forceNewSession)
		{
			return false;
		}

		public virtual void Save(ProvidersConfigFile ini, string key)
		{
			ini.WriteString(key, "Caption", m_Caption ?? "");
			ini.WriteString(key, "CaptionByUser", m_bProviderNameByUser ? "1" : "0");
		}
		public virtual void Load(ProvidersConfigFile ini, string key)
		{
			var c = ini.ReadString(key, "Caption", "");
			if (c.Length > 0) SetUserCaption(c, true);
			m_bProviderNameByUser = ini.ReadString(key, "CaptionByUser", "0") == "1";
		}
	}
}
