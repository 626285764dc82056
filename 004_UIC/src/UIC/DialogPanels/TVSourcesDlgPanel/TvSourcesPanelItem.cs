/*
 * Holds one device row of the TV-sources settings list. It derives caption, description, checked
 * state and error colour from the device wrapper and its resolved provider type, then pushes them
 * into a view made by the UI factory. The provider type is cached in m_ProviderTypeOrNull and
 * resolved again through TvSourcesManager whenever it is null. caption_Click decides, from the
 * device's dialog mode, network kind and enabled state, whether to disable the device, open the
 * add-provider dialog, open the edit dialog, or enable the device and open its dialog later. The
 * two nested result actions react when those dialogs close and refresh the row.
 */
using System;
using CPC.Customization;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using BaseEngine;
using BaseTypes;
using Providers;
using Providers.Devices;
using Providers.Satellite.Objects;
using Tools;
using UIC.UIElementModels;
using Loc = CPC.Loc;

namespace UIC.DialogPanels.TVSourcesDlgPanel
{
	/// <summary>
	/// Tv sources list item (start new provider dialog)
	/// </summary>
	public class TvSourcesPanelItem
	{
		private ITvSourcesMenuPanelItemView _View;
		private ProviderType m_ProviderTypeOrNull;
		internal TvSourcesSettingsDlgPanel m_ParentPage;
		internal DeviceInfoWrapper m_DeviceInfo;
		#region Public Properties
		/// <summary>
		/// Two network provider IDs get fixed captions before the provider type is asked. The
		/// device name is the last fallback.
		/// </summary>
		public string Caption
		{
			get
			{
				switch (m_DeviceInfo.m_ID.m_ID.NetProviderID)
				{
					case Providers.Devices.ENetProvID.InternetProvider:
						return InternetTVProvider.GetCaption(m_DeviceInfo.m_ID.m_ID);
					case Providers.Devices.ENetProvID.SatIpProvider:
						return SatIpProviderType.stGetCaption();
				}

				if (m_ProviderTypeOrNull != null)
				{
					return m_ProviderTypeOrNull.GetCaption();
				}

				return m_DeviceInfo.Name;
			}
		}
		public string Description
		{
			get
			{
				// An error state overrides every other description.
				if (m_DeviceInfo.m_State == DeviceInfo.EState.Error)
				{
					return Loc.g.GetString("Network_State_Error");
				}

				// DVB tuner providers use their own description only when the customization flag
				// allows it. An empty description falls back to the caption of the tuner type.
				if ((m_ProviderTypeOrNull as DvbTunerProviderType) != null &&
				     CpcEnginesCustomManager.Current.GetDefault_BoolValue(ECpcBool.SettingsPage_EnableNaturalDvbTvSourceDesc))
				{
					DvbTunerProviderType ptBaseOrRoot = (DvbTunerProviderType)m_ProviderTypeOrNull;
						string strOrNull = ptBaseOrRoot.GetDesctionForTVSources();
					if (string.IsNullOrEmpty(strOrNull))
					{
						strOrNull = Loc.GetTunerTypeCaption(((ProviderType)ptBaseOrRoot).GetTunerType());
					}
						return strOrNull;
				}

				if (m_DeviceInfo != null && m_DeviceInfo.m_ID.m_ID.IsNetDevice == true)
				{
					switch (m_DeviceInfo.m_ID.m_ID.NetProviderID)
					{
						case ENetProvID.InternetProvider:
							return Loc.g.GetString("InternetTVToolTip");
						case ENetProvID.VodProvider:
							// For these providers a hint is shown only while the device is
							// disabled. Once enabled, the description is empty.
							return m_DeviceInfo.Enabled ? "" : Loc.g.GetString("VodListTooltip");
						case ENetProvID.M3uProvider:
						case ENetProvID.M3uProvider_v1_v2:
							return m_DeviceInfo.Enabled ? "" : Loc.g.GetString("CustomM3uListHint");
						case ENetProvID.M3uProviderTemplate:
							{
								string sComment = Providers.TvSourcesTemplates.TvSourcesTemplateManager.GetProviderComment(m_DeviceInfo.m_ID.m_ID);
								return Loc.g.GetStringOrOriginal(sComment);
							}
						case ENetProvID.TvstMagentaPlus: return "Huge list of free channels from all over the world. But half of channels not work.";

						case ENetProvID.MeldaTraClient_V3:
							return Loc.g.GetStringApp("MeldaTraClientHint");
						
						case ENetProvID.TorrentTvProvider:
							return Loc.g.GetStringApp("TorrentTVClientHint");

						case ENetProvID.CydanorTvClientApi_V3:
							return CydanorTvProviderType.GetProvidersTextList();
						case ENetProvID.FileTeleportProvider:
							return FileTeleportProviderType.GetProvidersTextList();
					}
				}
				return "";
			}
		}
		public bool IsChecked
		{
			get
			{
				return m_DeviceInfo.Enabled;
			}
		}
		public void DisableDevice()
		{
			// Clearing the cached provider type makes the next caption_Click or view refresh
			// resolve it again for the now-disabled device.
			m_ProviderTypeOrNull = null;
			OptionsDisableTvSourceButton2.
				DisableDevice(m_ParentPage.OwnerAppWindow, m_DeviceInfo);
			SetUpdateAllViewData();
		}
		/// <summary>
		/// Red text appears only for an enabled device whose provider still requests setup.
		/// SetUpdateAllViewData uses a different rule: it also colours error-state devices,
		/// whatever their checked state.
		/// </summary>
		public bool IsErrorTextColor
		{
			get
			{
				bool bNoErrors = true;
				if (IsChecked)
				{
					if (m_ProviderTypeOrNull != null)
					{
						//delay first lincl creation
						bNoErrors = !m_ProviderTypeOrNull.IsRequestSetup();
					}
				}
				return !bNoErrors;
			}
		}
		public DeviceID GetDeviceID()
		{
			// The second constructor leaves m_DeviceInfo null, so DeviceID.Empty stands for the
			// absence of a device.
			return (m_DeviceInfo == null) ? DeviceID.Empty : m_DeviceInfo.m_ID.m_ID;
		}
		#endregion
		#region Init
		/// <summary>
		/// Every other member reads m_DeviceInfo, so a row that will be shown or clicked needs this
		/// constructor. CreateView resolves the provider type a second time after the view exists.
		/// </summary>
		public TvSourcesPanelItem(TvSourcesSettingsDlgPanel a, DeviceInfoWrapper devInfo)
		{
			m_ParentPage = a;
			m_DeviceInfo = devInfo;
			m_ProviderTypeOrNull = TvSourcesManager._m.GetTunerForDevice(devInfo.m_ID.m_ID);
			CreateView(a);
		}
		public TvSourcesPanelItem(TvSourcesSettingsDlgPanel a)
		{
			m_ParentPage = a;
			m_DeviceInfo = null;
			m_ProviderTypeOrNull = null;
			CreateView(a);
		}
		/// <summary>
		/// The view is always created. Without a device, though, no data is pushed into it and the
		/// method returns false.
		/// </summary>
		private bool CreateView(BaseDlgPanel context)
		{
			_View = UIElementModelsViewCreator.Factory.CreateTvSourcesMenuPanelItemView(context.Creator.RootGroup, this);

			if (m_DeviceInfo == null)
			{
				return false;
			}

			m_ProviderTypeOrNull = TvSourcesManager._m.GetTunerForDevice(m_DeviceInfo.m_ID.m_ID);

			SetUpdateAllViewData();
			return true;
		}
		/// <summary>
		/// Reads all four derived values and sends them to the view. It is called after every state
		/// change, including from the dialog result actions.
		/// </summary>
		private void SetUpdateAllViewData()
		{
			_View.ITvSourcesMenuPanelItemView_SetDesription(Description);
			_View.ITvSourcesMenuPanelItemView_SetCaption(Caption);
			_View.ITvSourcesMenuPanelItemView_SetChecked(IsChecked);
			_View.ITvSourcesMenuPanelItemView_SetTextColor((m_DeviceInfo.m_State == DeviceInfo.EState.Error) ||
				(m_ProviderTypeOrNull != null && m_ProviderTypeOrNull.IsRequestSetup()));
		}
		#endregion

		/// <summary>
		/// Only the view's checkbox is set here, not the device. caption_Click therefore still
		/// branches on the device's real Enabled state.
		/// </summary>
		internal void DoEnableAndClick()
		{
			_View.ITvSourcesMenuPanelItemView_SetChecked(true);
			caption_Click();
		}

		#region UI handlers
		public void caption_Click(bool forceHideDisableOfSource = false)
		{
			// The branch order matters. No-dialog devices are toggled directly. Disabled network
			// providers open the add dialog. Enabled devices open the edit dialog. Disabled local
			// tuners are enabled first and get their dialog asynchronously.
			bool bNoDialog = ProvidersManager.IsNoDialog(m_DeviceInfo.m_ID.m_ID);
			if (bNoDialog )
			{
				if (IsChecked)
				{
					//!!Отключение non-dlg устройств
					DisableDevice();
				}
				else
				{
					ProvidersManager.ShowDialogForAddNewProvider(new CPC.PEWrapper.DialogOwner(null),
						m_DeviceInfo, "", new MyAddNewProviderAction(this, _View));
				}
			}
			else if (m_DeviceInfo.IsNetProvider && IsChecked == false)
			{
				//!!!диалоги - сначала включить
				ProvidersManager.ShowDialogForAddNewProvider(new CPC.PEWrapper.DialogOwner(null),
					m_DeviceInfo, "", new MyAddNewProviderAction(this, _View));
			}
			else if (IsChecked)
			{
				if (m_ProviderTypeOrNull == null)
				{
					m_ProviderTypeOrNull = TvSourcesManager._m.GetTunerForDevice(m_DeviceInfo.m_ID.m_ID);
				}

				if (m_ProviderTypeOrNull != null)
				{
					ProviderType.ShowBasicDialogParams p = new ProviderType.ShowBasicDialogParams(new CPC.PEWrapper.DialogOwner(null),
						new MyProviderResultActionEdit(this, _View, null));
					// forceHideDisableOfSource is passed inverted as BoolParam to the provider's
					// basic dialog.
					p.BoolParam = !forceHideDisableOfSource;
					m_ProviderTypeOrNull.ShowBasicDialog(p);
				}
				else
				{
					// An enabled device with no resolvable provider type is switched off rather
					// than left enabled with no dialog.
					m_DeviceInfo.Enabled = false;
				}
			}
			else
			{
						{
						m_ParentPage.OwnerAppWindow.MouseManager.SetWaitingCursor(true);
						// Enabled is set before the background task runs, so SendEnabledList
						// inside it sends the device as enabled.
						m_DeviceInfo.Enabled = true;
						Task.Run(() =>
						{
							// After a 50 ms pause on a worker thread, everything else goes back to
							// the UI thread through UIRunAsync. The waiting cursor is cleared at
							// the end of that UI callback.
							System.Threading.Thread.Sleep(50);
							CPC.PlatformDepended.Sync.UIRunAsync(() =>
							{
								m_ParentPage.SendEnabledList(true, false);
								if (m_DeviceInfo.m_ID.m_TunerType == ETunerType.Satellite)
								{
									m_ProviderTypeOrNull = TvSourcesManager._m.GetTunerForDevice(m_DeviceInfo.m_ID.m_ID);
									Lnb l = (m_ProviderTypeOrNull != null) ? new Lnb(m_ProviderTypeOrNull) : null;
									// A satellite tuner whose port 0 is empty gets a new Lnb built
									// from the provider type, with 130 passed to SetFirstPosition.
									// The tree is then saved and its objects updated.
									if (l != null && m_ProviderTypeOrNull.GetPort(0) == null)
									{
										l.SetFirstPosition(new List<int>(), 130);
										m_ProviderTypeOrNull.SetPort(0, l);
										TvSourcesManager._m.SaveTree(null, null);
										TvSourcesManager._m.UpdateTreeObjects();
									}

								}

								if (m_ProviderTypeOrNull == null)
								{
									m_ProviderTypeOrNull = TvSourcesManager._m.GetTunerForDevice(m_DeviceInfo.m_ID.m_ID);
								}

								if (m_ProviderTypeOrNull != null)
								{
									ProviderType.ShowBasicDialogParams p = new ProviderType.ShowBasicDialogParams(new CPC.PEWrapper.DialogOwner(null),
										new MyAddNewProviderAction(this, _View));
									p.BoolParam = !forceHideDisableOfSource;
									m_ProviderTypeOrNull.ShowBasicDialog(p);
								}

								m_ParentPage.OwnerAppWindow.MouseManager.SetWaitingCursor(false);
							});
						});
					}
			}
						// This runs right away in every branch, before any asynchronous dialog
						// opens. The result actions refresh the row again once a dialog closes.
						SetUpdateAllViewData();
		}
		#endregion
		#region Dialog result
		/// <summary>
		/// Handles closing the edit dialog. prev is null as constructed here, so base.Action gets
		/// nothing to chain to from this class.
		/// </summary>
		private class MyProviderResultActionEdit : ProvidersEngine.DialogResultAction
		{
			private ITvSourcesMenuPanelItemView _View;
			private TvSourcesPanelItem TvSourcesPanel;
			public MyProviderResultActionEdit(TvSourcesPanelItem p, ITvSourcesMenuPanelItemView c, 
				ProvidersEngine.DialogResultAction prev)
				: base(prev)
			{
				_View = c;
				TvSourcesPanel = p;
			}
			public override void Action(bool result)
			{
				//hiden device = dosable
					if (CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.GlobalCPC.ECpcPlatform.LG_WebOS_WebApp &&
						TvSourcesPanel.m_DeviceInfo != null && 
						TvSourcesDialogState._m.IsDisabledDevice(TvSourcesPanel.m_DeviceInfo.m_ID.m_ID))
				{
					//if we get deviceinfo there ve are
					TvSourcesPanel.DisableDevice();
					// Only on the WebOS web-app platform: if the dialog state now reports the
					// device disabled, the row disables it and the parent page rebuilds the list
					// and switches source.
					TvSourcesPanel.m_ParentPage.RecreateTvSourcesAndSwitchToSource();
				}
				try
				{
					// Exceptions from refreshing the view are caught and ignored, so base.Action
					// still runs.
					TvSourcesPanel.SetUpdateAllViewData();
				}
				catch
				{
				}
				base.Action(result);
			}
		}
		private class MyAddNewProviderAction : ProvidersManager.MyProviderResultAction
		{
			private ITvSourcesMenuPanelItemView _View;
			private TvSourcesPanelItem TvSourcesPanel;
			public MyAddNewProviderAction(TvSourcesPanelItem p, ITvSourcesMenuPanelItemView c)
				: base(null, null)
			{
				TvSourcesPanel = p;
				_View = c;
			}
			public override void Action(bool result)
			{
				//if from mainpage
				bool forceEnableDeviceMenu = (TvSourcesPanel.m_ParentPage.OwnerAppWindow != AppWindows.AppWindowsManager.MainWindow);
				if (CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.GlobalCPC.ECpcPlatform.LG_WebOS_WebApp)
				{
					forceEnableDeviceMenu = true;
				}
				

				// On success the enabled list is sent to the parent page. On failure or cancel the
				// device is disabled again, and the list is rebuilt only when the menu is forced.
				if (result)
				{
					//Send enabledlist
					TvSourcesPanel.m_ParentPage.SendEnabledList(false, forceEnableDeviceMenu);
				}
				else
				{
					TvSourcesPanel.DisableDevice();
					if (forceEnableDeviceMenu)
					{
						TvSourcesPanel.m_ParentPage.RecreateTvSourcesAndSwitchToSource();
					}
				}
				base.Action(result);
			}
		}
		#endregion

	}
}
