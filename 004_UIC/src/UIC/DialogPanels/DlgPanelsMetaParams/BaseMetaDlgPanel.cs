/*
 * Base for meta-parameter dialog panels, with one virtual hook that reports whether the dialog
 * needs a wide layout.
 */
using BaseTypes;
using CPC.Customization;
using Providers.Devices.NetProviders;
using UIC.ChannelSetBaseDlgPanels.Metatypes;
using UIC.ChannelSetPanelModels;
using UIC.ChannelSetPanels;
using UIC.DialogPanels.GalnoTor;
using UIC.UIElementModels;
using UIC.UIElementModels.ComboBox;
using CPC.Loc;
using CPC;
using CPC.Devices;
using CPC.Devices.AppCtrls;
using CPC.Engines.Settings;
using DirectShow;
using ProgDvbPlayer.Core;
using UIC.ChannelSetPanelModels.SubPanels;
using UIC.DialogPanels.ChListDlgPanels.ChannelProperies.Helpers;
using CPC.Customization.VendorALVERIAInst;
using CPC.Graphs;
using UIC.FilterModels;

namespace UIC.DialogPanels.DlgPanelsMetaParams
{
	public class BaseMetaDlgPanel
	{
		/// <summary>
		/// Virtual so a derived panel can return true; the base answer of false keeps the standard
		/// width.
		/// </summary>
		public virtual bool IsNeedWideDialog()
		{
			return false;
		}
	}
}
