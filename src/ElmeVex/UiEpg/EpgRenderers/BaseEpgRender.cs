/*
 * Provides the base control that every EPG renderer derives from, along with a factory that
 * creates the concrete renderer for an ERender value. Init stores the shared channel-list
 * parameters and subscribes to the storage's change events right away. When the window handle is
 * destroyed, the control releases its GDI resources and unsubscribes. Data-change notifications
 * are queued in m_UpdateList under a lock. Most virtual members are empty defaults that renderers
 * override.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using EPG.Data;
using Tools;
using BaseTypes;
using DaldeRix.Skins;
using System.Drawing.Imaging;
using static BaseTypes.Channel0;

namespace ElmeVex.UiEpg.EpgRenderers
{
	public class BaseEpgRender : SkinUserControl
	{
		/// <summary>
		/// Set this before Init and keep it unchanged until the handle is destroyed, because
		/// subscribing and unsubscribing both read it to decide on the scheduler-list event.
		/// </summary>
		public bool SchedulerFunctions
		{
			get
			{
				return m_schedulerFunctions;
			}
			set
			{
				m_schedulerFunctions = value;
			}
		}
		/// <summary>Set by the OSD windows while the skin editor edits them.</summary>
		public static bool MyDesignMode = false;
		public bool DescriptionAutoSize { get { return m_DescriptionAutoSize; } set { m_DescriptionAutoSize = value; } }

		protected bool m_schedulerFunctions = false;
		protected bool m_DescriptionAutoSize = true;
		protected EPGChannelListHelperParams EPGChannelListHelperParams = null;

		public delegate void SelectionChangedEvent(BaseEpgRender render, EpgEvent ev);
		public event SelectionChangedEvent SelectionChanged = null;
		public ContextMenuStrip EventContextMenu = null;

		public ImageList ChannelTypesImageList = null;

		protected LanguageID m_DefaultLanguageID = LanguageID.Default();
		/// <summary>
		/// Items are added while holding a lock on this list, so any reader should lock the same
		/// object.
		/// </summary>
		protected List<EpgDataChangedEventArgs> m_UpdateList = new List<EpgDataChangedEventArgs>();

		/// <summary>
		/// Only handle destruction is wired here; the storage subscriptions are made by Init, not
		/// on handle creation.
		/// </summary>
		public BaseEpgRender()
		{
			HandleDestroyed += new EventHandler(EpgTable_HandleDestroyed);
		}
        
		protected virtual void DestroyAllGdiResources()
		{
            
		}

		internal void RaiseSelectionChangedEvent(EpgEvent ev)
		{
			if (SelectionChanged != null)
				SelectionChanged(this, ev);
		}

		public virtual ERender GetRenderType()
		{
			return ERender.None;
		}

		/// <summary>
		/// Any value not listed, including None, yields null.
		/// </summary>
		public static BaseEpgRender CreateByID(ERender render)
		{
			switch (render)
			{
				case ERender.EpgCaptionsList:
					return new MagazineListDesctiptionEpgRender();
				case ERender.Grid:
					return new GridEpgRender();
				case ERender.EpgMagazineList:
					return new MagazineListEpgRender();
			}
			return null;
		}

		/// <summary>
		/// Calls the handle-created handler directly so the subscriptions exist at once; if p or
		/// its Storage is null, subscribing throws and the exception is discarded.
		/// </summary>
		public virtual void Init(EPGChannelListHelperParams p)
		{
			EPGChannelListHelperParams = p;
			EpgTable_HandleCreated(null, null);
		}

		public virtual void GetSettingsForSave(NetIniFile ini)
		{

		}

		public virtual void SetSettingForLoad(NetIniFile ini)
		{

		}

		public ChannelID CurrentChannelID
		{
			get
			{
				// Needs a non-null storage from Init, because lock on a null reference throws
				// ArgumentNullException.
				lock (EpgStorage)
				{

					// default(ChannelID) means no channel is current.
					return GetCurrentEpgChannel() != null ? GetCurrentEpgChannel().OrigenalChannel.m_ID : default(ChannelID);
				}
			}
		}

		public DateTime CurrentEpgEventTime
		{
			get
			{
				lock (EpgStorage)
				{
					// DateTime.MinValue means no event is current.
					return GetCurrentEpgEvent() == null ? DateTime.MinValue : GetCurrentEpgEvent().UtcTimeAsDT;
				}
			}
		}

		public virtual void Goto(ChannelID id, DateTime time)
		{

		}

		public virtual void SendKey(Keys keyData, ref bool request_close)
		{

		}

		public LanguageID GetDefaultLanguageID()
		{
			return m_DefaultLanguageID;
		}

		public virtual void SetDefaultLanguageID(LanguageID id)
		{
			m_DefaultLanguageID = id;
		}

		public virtual void SetZoom(int percent)
		{

		}

		public virtual EpgChannel GetCurrentEpgChannel()
		{
			return null;
		}

		public virtual EpgEvent GetCurrentEpgEvent()
		{
			return null;
		}

		public virtual void UpdateChannelList(EPGChannelListHelperParams p)
		{
			EPGChannelListHelperParams = p;
		}

		/// <summary>Shows the channels the filter selects.</summary>
		public virtual void AfterSetFilter(EChannelsFilter filter)
		{
			// Before Init there are no parameters, so the filter is ignored.
			if (EPGChannelListHelperParams == null)
				return;
			EPGChannelListHelperParams.ChannelsFilter = filter;
			UpdateChannelList(EPGChannelListHelperParams);
		}

		public virtual List<EpgChannel> GetEpgChannelList()
		{
			return null;
		}

		public virtual bool FindText(string text, bool IgnoreCase, bool bNext)
		{
			return false;
		}
		
		[SkinProperty(false)]
		public EpgDataStorage EpgStorage { get { return EPGChannelListHelperParams != null ? EPGChannelListHelperParams.Storage : null; } }
		/// <summary>
		/// The setter discards the value, so the storage can only come from the parameters object.
		/// </summary>
		[SkinProperty(false)]
		public object SourceEpgStorage { get { return EpgStorage; } set {  } }

		public virtual void GetParameters(RParams p)
		{

		}

		public virtual void SetParameters(RParams p)
		{
		}

		private void AssignEventHandlers()
		{
			// These subscriptions must mirror UnAssignEventHandlers, and both read the same
			// scheduler flag.
			EpgStorage.DataChangedEvent += OnUpdateEpgEvent;
			EpgStorage.ActiveTelecastChanged += OnChannelChangedEvent;
			if (m_schedulerFunctions)
			{
				CPC.Scheduler.SchedulerProcessor.OnUpdateSchedulerList += new EventHandler(OnSchedulerListChanged);
			}
		}

		private void UnAssignEventHandlers()
		{
			EpgStorage.DataChangedEvent -= OnUpdateEpgEvent;
			EpgStorage.ActiveTelecastChanged -= OnChannelChangedEvent;
            
			if (m_schedulerFunctions)
			{
				// A new delegate instance still removes the earlier one, because delegate equality
				// compares target and method.
				CPC.Scheduler.SchedulerProcessor.OnUpdateSchedulerList -= new EventHandler(OnSchedulerListChanged);
			}
		}

		private void EpgTable_HandleCreated(object sender, EventArgs e)
		{
			try
			{
				AssignEventHandlers();
			}
			catch (Exception) { }
		}

		private void EpgTable_HandleDestroyed(object sender, EventArgs e)
		{
			// GDI resources are freed first, so they are released even if unsubscribing throws.
			DestroyAllGdiResources();
			try
			{
				UnAssignEventHandlers();
			}
			catch (Exception) { }
		}

		protected virtual void OnUpdateEpgEvent(EpgDataStorage storage, EpgDataChangedEventArgs e)
		{
			lock (m_UpdateList)
			{
				// The base class only queues the change; overrides can react at once or read the
				// queue later.
				m_UpdateList.Add(e);
			}
		}

		protected virtual void OnChannelChangedEvent(EpgDataStorage storage, EpgDataChangedEventArgs args)
		{

		}

		protected virtual void OnSchedulerListChanged(object sender, EventArgs e)
		{
		}
		
	}
}
