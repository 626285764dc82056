/*
 * Lets the user choose scan points to remove from the channel base. The constructor adds one
 * unticked checkbox per scan point found in all channels, with that point's channel count as its
 * description. DoSelfOK collects the ticked points and asks for confirmation before removing them.
 * The dictionary maps each checkbox to its scan point.
 */
using CPC;
using ChList;
using ChList.Storage;
using CPC.Customization;
using CPC.Engines.Storage;
using CPC.ParserEvents;
using CPC.PlatformDepended;
using CPC.Settings;
using Providers;
using Providers.Devices;
using System.Collections.Generic;
using System.Threading.Tasks;
using UIC;
using UIC.AppWindows;
using UIC.LeftMenuPages.ChListModel;
using UIC.PlatformDepended.API;
using UIC.PlatformDepended.VLC;
using UIC.PopupDialogs;
using UIC.TVSources;
using UIC.UIElementModels;
using UIC.UIElementModels.CheckBox;
using BaseTypes;
using CPC.Loc;

namespace UIC.LeftMenuPages
{
	internal class RemoveChannelsFromBaseMode : LeftMenuPageModelContext
	{
		public RemoveChannelsFromBaseMode(object parentView, LeftMenuPageModelContext.ContextParams cp, MenuPanelInitParams imps) : base(cp)
		{
			foreach(InfoFunctions.ShortProviderIDAndCounter shortProviderIDAndCounter in InfoFunctions.GetScanPointsAndCount(ChannelList._m.GetSubChannelListProc(ESubListType.All, null, null)))
			{
				ShortProviderID id = shortProviderIDAndCounter.ID;
				string name = ProvidersManager.stGetProviderCaptionByShortProviderID(id);
				// Without a provider caption, the name is built from the device ID as eight hex
				// digits and either "net" or the tuner type caption; e.g. ID value 0x1A2B on a
				// network device gives "XX 00001A2B - net".
				if(string.IsNullOrEmpty(name))
				{
					name = string.Format("XX {0:X8} - {1}", id.m_DeviceID.All, id.m_DeviceID.IsNetDevice ? "net" : DeviceInfoWrapper.GetDeviceTypeCaption(id.m_TunerType));
				}
				BaseModel2 baseModel2 = new BaseModel2(this, name, false, shortProviderIDAndCounter.Counter.ToString() + " " + g.GetString("FolderInfo_channels"));
				m_CheckBoxs[baseModel2] = id;
			}
		}

		public override string GetCaption()
		{
			return g.GetString("Remove channel from base");
		}

		public override LeftMenuPageModelContext.EResult DoSelfOK(bool isHardwareKey)
		{
			List<BaseTypes.ShortProviderID> forRemove = new List<BaseTypes.ShortProviderID>();
			foreach(KeyValuePair<BaseModel2, BaseTypes.ShortProviderID> keyValuePair in m_CheckBoxs)
			{
				if (keyValuePair.Key.GetValueFromUI())
				{
					forRemove.Add(keyValuePair.Value);
				}
			}
			// With nothing ticked no dialog appears. Otherwise the confirmation is posted to the
			// UI thread from a worker, so this method returns Normal before the user answers, and
			// the removal runs only on confirm.
			if (forRemove.Count > 0)
			{
				Task.Run(delegate()
				{
					Sync.UIRunAsync(delegate()
					{
						NoPCL.SimpleEventHandler r = delegate()
						{
							DiseqTreeComparer.StopChannelAndRemoveScanPointsFromBase(forRemove);
							return;
						};
						MessageBox.ShowMessageBox(g.GetString("Caption_Confirmation"), g.GetString("Confirmation_Delete"), r, this.OwnerAppWindow);
					});
				});
			}
			return LeftMenuPageModelContext.EResult.Normal;
		}

		private Dictionary<BaseModel2, BaseTypes.ShortProviderID> m_CheckBoxs = new Dictionary<BaseModel2, BaseTypes.ShortProviderID>();
	}
}
