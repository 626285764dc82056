/*
 * Base model for the channel or guide info overlay. It owns a
 * UICGuideModelGuideAndTransponderFields helper and acts as that helper's IGuideFieldsOwner. Its
 * virtual hooks do nothing here, so subclasses supply the logo, the next-event frame and the line
 * mode. On a channel change, it updates the size mode and the logo hook on the calling thread,
 * then fills the EPG fields and caption on the UI thread. Resize events recompute the size mode
 * and the next-event frame.
 */
using System;
using System.Windows.Forms;
using BaseTypes;
using CPC.Customization;
using CPC.Engines;
using static CPC.PlatformDepended;
using EPG.Data;
using UIC.Actions.Items;
using UIC.AppWindows;
using UIC.ChannelList;
using UIC.MultiChannel;
using UIC.RightSide;
using IUICChannelInfoView = UIC.OSD.ChannelInfo.IUICChannelInfoView;

namespace UIC.OSD.GuideInfo
{
	public class UICChannelGuideInfoModel : UICGuideModelGuideAndTransponderFields.IGuideFieldsOwner
	{
		public bool _bWorking { get { return __bWorking; } }
		public bool __bWorking = true;
		public const int MIN_CAPTION_LENGTH_FOR_LONG_MODE = 33; 
		
		protected ChannelInfoSizeMode _SizeMode = new ChannelInfoSizeMode();
		protected IUICChannelInfoView _Views;
		protected AppWindow OwnerAppWindow;
		public bool IsFileMode { get { return CPC.Engines.HybridTimeShift._m.IsFile2; } }
		
		protected bool IsRadioMode
		{
			get
			{
				// When a right-side manager exists, any mode other than Video2 counts as radio.
				// Without one, the playback detector decides.
				if(OwnerAppWindow.RightSideManager != null) return OwnerAppWindow.RightSideManager.RightSideMode != ERightSideMode.Video2;
				return PlaybackChannelTypeDetector.IsCurrentChannelInRadioMode;
			}
		}

		protected UICGuideModelGuideAndTransponderFields _EpgFields;
		public UICGuideModelGuideAndTransponderFields EpgFields { get { return _EpgFields; } }
		
		public UICChannelGuideInfoModel(IUICChannelInfoView views, AppWindow appWindow)
		{
			_EpgFields = new UICGuideModelGuideAndTransponderFields(appWindow, views, this);
			OwnerAppWindow = appWindow;
			_Views = views;
		}
		
		public virtual void OnDestroy()
		{
			_EpgFields.OnDestroy();
		}
		
		public void OnSetChannel(ChList.Node node)
		{
			// Only channel nodes yield a channel; folder-like nodes pass null, so the EPG fields
			// are cleared.
			Channel ch = node != null && node.Type == ChList.Node.EType.Channel ? node.Channel : null;
			UpdateSizeMode();
			GraphStatus status = GraphStatus.g_CurrentStatus;
			LogoModel_OnSetChannel(ch);
			Sync.UIRunAsync(delegate
            {
				if (_bWorking)
				{
					_EpgFields.UIOnSetChannel(ch, false);
					string caption = UIC.OSD.ChannelInfo.ChannelInfoFunctions.PrepareChannelCaption(ch);
					// Non-channel nodes show their own text as the caption. Context and group
					// lists also list up to three child names in the EPG caption line; five
					// children A to E give "A, B, C, ... 5", two give "A, B", and none give "".
					if (node != null && node.Type!=ChList.Node.EType.Channel)
					{
						caption = node.Text;
						if (node.Type == ChList.Node.EType.ContextList || node.Type == ChList.Node.EType.GroupList)
						{
							string s = "";
							int last = Math.Min(2, node.Nodes.Count-1);
							for (int i = 0; i <= last; ++i)
							{
								if (s.Length > 0)
									s += ", ";
								s += node.Nodes[i].Text;
							}

							if (node.Nodes.Count >= 3) s += ", ... " + node.Nodes.Count;
							_Views.SetCurrentEpgCaptionTextAndHideIfEmpty(s, s);
						}
					}
				    // Captions longer than 33 characters switch the caption view to its long mode.
				    _Views.SetChannelCaptionText(caption, caption.Length > MIN_CAPTION_LENGTH_FOR_LONG_MODE);
				}
            });
		}
		
		public void RootViewSizeChanged2(object sender, EventArgs e)
		{
			// The size mode must be recomputed before UpdateSizeMode passes it to the fields. The
			// next-event frame is then checked against the new width.
			_SizeMode.UpdateSizeMode(OwnerAppWindow);
			UpdateSizeMode();
			_EpgFields.UpdateNextEpgFrame();
		}

		protected virtual void LogoModel_OnSetChannel(Channel channel)
		{
			
		}
		
		
		public virtual void UpdateSizeMode()
		{
			GraphStatus status = GraphStatus.g_CurrentStatus;
			bool isError = status != null && status.IsError;
		    _EpgFields.UpdateSizeMode(CurrentChannelStore.UI_GetCurrent_Channel(), isError, _SizeMode.SizeMode);
		}
		
		protected virtual void UiUpdateViewsOnErrorState(bool errorState)
		{
		}
		
		public bool IsRadio()
		{
			return IsRadioMode;
		}

		public bool IsFile()
		{
			return IsFileMode;
		}

		public virtual void SetNextEpgFrameVisible(bool v)
		{
		}

		/// <summary>
		/// By default this reports no resize and no error state.
		/// </summary>
		public virtual bool UpdateLinesMode(bool epg, out bool errorState)
		{
			errorState = false;
			return false;
		}
	}
}
