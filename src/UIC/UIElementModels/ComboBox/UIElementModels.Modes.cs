/*
 * Defines combo-box models for settings dialogs, each of which turns a stored value into a
 * caption, fills the popup list, and on OK maps the chosen caption back into the setting. Each
 * model reports the outcome as an EApplyDialogResult. The base model supplies GetValueFromUI with
 * the selected text, and the models match that text by comparing it with the captions they
 * generate, so those captions must be distinct. The DVB position models pick a transponder table
 * from MuxTablesManager and keep it in _CurrentID. LnbType drives the visibility and preset text
 * of the LOF text boxes. DiseqDeviceType rewires the tuner's port tree whenever the selection
 * changes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CPC.Helpers;
using static CPC.Loc;
using Tools;
using CPC.Engines;
using CPC.Engines.Settings;
using static CPC.PlatformDepended;
using BaseTypes;
using BaseEngine;
using Providers;
using Providers.Satellite.Objects;
using Providers.Satellite.TranspondersBase;
using Providers.Satellite;
using CPC.Customization;
using UIC.DialogPanels;
using UIC.LeftSide;
using static UIC.PlatformDepended.API;
using static UIC.PlatformDepended.IPlatformDialogs;
using EApplyDialogResult = UIC.DialogPanels.EApplyDialogResult;

namespace UIC.UIElementModels.ComboBox
{
	using TvSourceItem = global::Providers.TvSourceItem;
	class DeinterlaceOfMpeg2 : BaseModel
	{
		/// <summary>
		/// Only Disabled and Yadif are offered. If the setting already holds Bwdif or W3Fdif,
		/// GetValue still shows its caption, but OnOK finds no match for it and returns NoChanged.
		/// </summary>
		protected EnginesSettings.EDeinterlaceMode[] _Modes = { EnginesSettings.EDeinterlaceMode.Disabled, EnginesSettings.EDeinterlaceMode.Yadif };

		public DeinterlaceOfMpeg2(BaseDlgPanel context): base(context)
		{
			CreateView(context);
		}
		public override EApplyDialogResult OnOK()
		{
			// Maps the selected caption back to a mode by comparing it with each mode's caption.
			// When no caption matches, or the matching mode equals the stored one, the setting is
			// left alone and NoChanged is returned.
			string sel = GetValueFromUI();
			foreach (var a in _Modes)
				if (sel == GetCaption(a))
				{
					if (EnginesSettings.DeinterlaceOfMpeg2 != a)
					{
						EnginesSettings.DeinterlaceOfMpeg2 = a;
						return EApplyDialogResult.ChangedNeedRefreshChannel;
					}
					break;
				}
			return EApplyDialogResult.NoChanged;
		}
		protected override string GetValue()
		{
			return GetCaption(EnginesSettings.DeinterlaceOfMpeg2);
		}
		protected override string GetValueName()
		{
			return "Options_DeinterlaceOfMpeg2";
		}
		protected override string GetCaption()
		{
			return g.GetString("Deinterlace") + " (MPEG-2)";
		}
		protected override string GetToolTip()
		{
			return g.GetString("Only for FFmpeg mode");
		}
		public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
		{
			foreach (var m in _Modes)
			{
				string s = GetCaption(m);
				// list.Count before the Add is the index this caption will get, so current points
				// at the matching row even if the caller already put items in the list. For
				// example, with an empty list and currentValue "YADIF", current becomes 1.
				if (s == currentValue) current = list.Count;
				list.Add(s);
			}
		}

		protected static string GetCaption(EnginesSettings.EDeinterlaceMode mode)
		{
			switch (mode)
			{
			case EnginesSettings.EDeinterlaceMode.Disabled: return g.GetString("TSMode_Disabled");
			case EnginesSettings.EDeinterlaceMode.Bwdif: return "BWDIF";
			case EnginesSettings.EDeinterlaceMode.W3Fdif: return "W3FDIF";
			case EnginesSettings.EDeinterlaceMode.Yadif: return "YADIF";
			}
			// Any mode without an explicit caption falls back to its enum name.
			return mode.ToString();
		}
	}

	/// <summary>
	/// Inherits _Modes, the caption mapping and the popup helper, and only swaps which setting is
	/// read and written and the caption texts.
	/// </summary>
	class DeinterlaceOfH264 : DeinterlaceOfMpeg2
	{
		public DeinterlaceOfH264(BaseDlgPanel context) : base(context){}
		public override EApplyDialogResult OnOK()
		{
			string sel = GetValueFromUI();
			foreach (var a in _Modes)
				if (sel == GetCaption(a))
				{
					if (EnginesSettings.bDeinterlaceOfH264 != a)
					{
						EnginesSettings.bDeinterlaceOfH264 = a;
						return EApplyDialogResult.ChangedNeedRefreshChannel;
					}
					break;
				}
			return EApplyDialogResult.NoChanged;
		}
		protected override string GetValue()
		{
			return GetCaption(EnginesSettings.bDeinterlaceOfH264);
		}
		protected override string GetValueName()
		{
			return "Options_DeinterlaceOfH264";
		}
		protected override string GetCaption()
		{
			return g.GetString("Deinterlace") + " (h.264)";
		}
		protected override string GetToolTip()
		{
			return g.GetString("Deinterlace_CanBeSlow");
		}
	}

	class LogsMode : BaseModel
	{
		private BaseEngineCP.ELogMode[] _Modes = { BaseEngineCP.ELogMode.Disabled, BaseEngineCP.ELogMode.Enabled, BaseEngineCP.ELogMode.Verbose };
		public LogsMode(BaseDlgPanel context):base(context)
		{
			CreateView(context);
		}
		protected override string GetValue()
		{
			return Enum2Caption.ELogMode(CpcEnginesOptions.LogEnabled);
		}
		protected override string GetValueName()
		{
			return "Debug_LogsMode";
		}
		protected override string GetCaption()
		{
			return g.GetString("Logging");
		}
		protected override string GetToolTip()
		{
			// The tooltip is empty when there is no public log folder or its path is empty.
			if (Tools.MyFolders.PublicLogPath == null) return "";
			string s = Tools.MyFolders.PublicLogPath.GetPath();
			if (string.IsNullOrEmpty(s)) return "";

			switch (GlobalCPC.CpcPlatform)
			{
			// On iPhone the log path is shown unless the substring check against the data path
			// returns empty.
			case ECpcPlatform.iPhone:
				string d = Tools.MyFolders.GetDataPath().GetPath();
				if (s.Length > d.Length && s.Substring(d.Length) == d) return "";
				return s;
			case ECpcPlatform.Win:
			case ECpcPlatform.WinVista7:
			case ECpcPlatform.WinStore81:
				return s;
			case ECpcPlatform.Android:
			case ECpcPlatform.AndroidMono:
				// Android shows a localized app string instead of the raw path.
				return g.GetStringApp("LogsPathIOSTooltip");
			}
			return "";
		}
		public override EApplyDialogResult OnOK()
		{
			string s = GetValueFromUI();
			foreach (var a in _Modes)
				if (s == Enum2Caption.ELogMode(a))
				{
					// Reselecting the current mode returns early, so neither EnableLog call runs.
					if (a == CpcEnginesOptions.LogEnabled) return EApplyDialogResult.NoChanged;
					// The engine-level EnableLog is only called when the options layer reports
					// success.
					if (CpcEnginesOptions.EnableLog(a))
					{
						CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.EnableLog(a);
					}
					break;
				}
			// This is also reached when no caption matched. On WP81 the caller is told a program
			// restart is needed, and on other platforms that the value changed.
			return GlobalCPC.CpcPlatform == ECpcPlatform.WP81 ? EApplyDialogResult.NeedRestartProgram : EApplyDialogResult.Changed;
		}
		public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
		{
			foreach (var m in _Modes)
			{
				string s = Enum2Caption.ELogMode(m);
				if (s == currentValue) current = list.Count;
				list.Add(s);
			}
		}
	}


	/// <summary>
	/// Shared base for the tuner-position combos, which keeps the chosen transponder-list ID in
	/// _CurrentID. The view is only created here when trID is non-null, so a subclass that passes
	/// null must call CreateView itself.
	/// </summary>
	internal abstract class DVBPosition : BaseModel
	{
		protected CTransponderListID _CurrentID;
		protected virtual ETunerTypes GetTunerType() { return ETunerTypes.UNKNOW; }

		public DVBPosition(BaseDlgPanel context, CTransponderListID trID, IGroup group) : base(context)
		{
			if (trID != null)
			{
				_CurrentID = trID;

				CreateView(context, group);
				SetMinWidthID(ESetMinWidthIDParam.TextBoxLongWidth);
			}
		}
		public CTransponderListID GetCurrentID()
		{
			return _CurrentID;
		}

		public override bool IsForceUseSelectedAfterGetItemsList()
		{
			return true;
		}

		public virtual void Update()
		{
		}
		protected override string GetCaption()
		{
			return CPC.Loc.GetTunerTypeCaption(GetTunerType());
		}

		protected List<ListInfo> CheckTablesList()
		{
			// Looks up the tables for this tuner type. If none are found, it refreshes
			// MuxTablesManager once and retries; if the list is still empty it shows an error box
			// and returns that empty or null list, which callers treat as having no items.
			List<ListInfo> lst = MuxTablesManager._m.GetListByType(GetTunerType());
			if (lst == null || lst.Count == 0)
			{
				MuxTablesManager._m.Refresh();
				lst = MuxTablesManager._m.GetListByType(GetTunerType());
				if (lst == null || lst.Count == 0)
				{
					UIC.PopupDialogs.MessageBox.ShowErrorMessageBox(g.GetString("There are no tables. Please wait of updating or start update again"), _Context.OwnerAppWindow); 
				}
			}
			return lst;
		}
	}

    internal class Satelitte : DVBPosition
    {
        private Lnb _Lnb;
        private CTransponderListID _TransponderListID;
        protected override ETunerTypes GetTunerType() { return ETunerTypes.DVB_S; }
        private List<int> _SelectedPositionsList = new List<int>();

        public Satelitte(BaseDlgPanel context, CTransponderListID trID, IGroup group) : base(context, trID, group)
        {
            _TransponderListID = trID;
        }

        /// <summary>
        /// The properties button only appears on WP81 and only for a model built around an Lnb.
        /// </summary>
        public override bool IsNeedPropertiesButton() { return GlobalCPC.CpcPlatform == ECpcPlatform.WP81 && _Lnb != null; }

        public override void OnOptionsButtonClick()
        {
            // OnOK first stores the current choice into the Lnb, so the properties panel receives
            // the Lnb with that position applied; Update then re-reads the positions afterwards.
            OnOK();
            DlgPanelInitParams pars = new DlgPanelInitParams();
            pars.ObjectParam = _Lnb;
            _Context.OwnerAppWindow.IUIMainApi_SwitchMode(ELeftSideMode.SatPositionsProperties, UIC.RightSide.ERightSideMode.NoneNone, pars);

            Update();
        }
        /// <summary>
        /// Passes a null ID to the base so the base skips view creation. Update fills _CurrentID
        /// and the value before this constructor creates the view itself.
        /// </summary>
        public Satelitte(BaseDlgPanel context, Lnb lnb, IGroup group) : base(context, null, group)
        {
            _Lnb = lnb;
            Update();

            CreateView(context, group);
			SetMinWidthID(ESetMinWidthIDParam.TextBoxLongWidth);
        }

		internal List<ShortProviderID> GetCurrentrProviders()
		{
			List<ShortProviderID> res = new List<ShortProviderID>();

            List<Providers.Provider> lst = _Lnb.PublicGetProviders(EGetProvidersType.NoDataEPGAndJustSelected_TP);
            // Returns null rather than an empty list when the Lnb yields no providers.
            if (lst.Count == 0) return null;
			foreach (var p in lst)
			{
				ShortProviderID id = p.GetShortProviderID();
				// Each ID is stamped with the current satellite position, cast to ushort.
				id.m_Position = (ushort)_CurrentID.SatPosition;
				res.Add(id);
			}
			return res;
		}

		public override void Update()
		{
            if (_Lnb != null)
            {
                // With an Lnb the position list comes from it, and its first entry becomes the
                // current position.
                _SelectedPositionsList = _Lnb.GetLnbPositionsList();
            }
            else
			{
				_SelectedPositionsList.Add(_TransponderListID.SatPosition);
				_SelectedPositionsList.Add(_TransponderListID.SatPosition);
			}
			// The first listed position becomes current, or position 0 when the list is empty.
			_CurrentID = new CTransponderListID(ETunerTypes.DVB_S, _SelectedPositionsList.Count > 0 ? _SelectedPositionsList[0] : 0);

			SetValue(GetValue());
		}

		protected override string GetValue()
		{
			if (_CurrentID == null) return "";
			int position = _CurrentID.SatPosition;
			// An empty ID is shown as the localized "None".
			if (_CurrentID.IsEmpty()) return g.GetString("None");

			return MuxTablesManager._m.GetSatelliteName(position, false);
		}
		protected override string GetValueName()
		{
			return "Options_Sat";
		}

		public override void OnShowPopupDialog()
		{
			int selected;
			List<string> items = GetItemsList(out selected);
			if (items == null || items.Count == 0) return;
			UIC.PlatformDepended.API.PlatformDialogs.ShowCustomListDlg(items, selected, GetCaption(), (int index) =>
				{
					// Row 0 is the "None" row that GetItemsList inserted, so it maps to the empty
					// ID. Any other row takes the position at the same index in the parallel
					// _SatTotalPositions list.
					_CurrentID = index == 0 ? CTransponderListID.Empty : new CTransponderListID(GetTunerType(), _SatTotalPositions[index]);
					SetValue(GetValue());
				}, false);
		}
		private List<int> _SatTotalPositions;
		private List<string> _SatTotalPositionsCaptions;
		public override List<string> GetItemsList(out int selected)
		{
			selected = -1;
			List<ListInfo> lst = CheckTablesList();
			if (lst == null || lst.Count == 0) return null;

			// GetSatNames returns the captions and fills the matching position list through out.
			// Inserting position 0 and "None" at the front of both keeps them aligned; for
			// example, satellites at 130 and 192 become positions [0,130,192] with captions [None,
			// name, name].
			_SatTotalPositionsCaptions = MuxTablesManager._m.GetSatNames(ETunerTypes.DVB_S, out _SatTotalPositions);
			if (_SatTotalPositions != null)
			{
				_SatTotalPositions.Insert(0, 0);
				_SatTotalPositionsCaptions.Insert(0, g.GetString("None"));
			}
			// Selects the row holding the current position, or row 0 when it is not found.
			int index = _SatTotalPositions.IndexOf(_CurrentID.SatPosition);
			selected = index < 0 ? 0 : index;
			return _SatTotalPositionsCaptions;
		}


		public override EApplyDialogResult OnOK()
		{
            if (_Lnb == null) return EApplyDialogResult.NoChanged;
            // Only the Lnb-based model writes anything: it makes the chosen position first in the
            // Lnb's list and always reports Changed.
            _Lnb.SetFirstPosition(_SelectedPositionsList, GetCurrentID().SatPosition);
			return EApplyDialogResult.Changed;
		}

		public override void OnChanged(string v)
		{
			if(_SatTotalPositionsCaptions == null) return;
			int index = _SatTotalPositionsCaptions.IndexOf(v);
			// An index of 0 (the None row) or -1 (text not found) both give the empty ID.
			_CurrentID = index <= 0 ? CTransponderListID.Empty : new CTransponderListID(GetTunerType(), _SatTotalPositions[index]);
		}
	}
	class Cable : DVBPosition
	{
		private List<ListInfo> _CableList = null;
		private List<string> _SatTotalPositionsCaptions;
		public Cable(BaseDlgPanel context, CTransponderListID trID, IGroup group) : base(context, trID, group){}
		protected override ETunerTypes GetTunerType() { return ETunerTypes.DVB_C; }

		protected override string GetValue()
		{
			// For ATSC with exactly one table, that table's caption is shown whatever _CurrentID
			// holds.
			var lst = MuxTablesManager._m.GetListByType(GetTunerType());
			if (GetTunerType() == ETunerTypes.ATSC)
			{
				if (lst != null && lst.Count == 1)
				{
					return lst[0].Caption;
				}
			}
			if (_CurrentID.IsEmpty()) return g.GetString("None");
			if (lst != null)
			{
				foreach (var a in lst)
					if (a.m_ID.IsSame(_CurrentID)) return a.Caption;
			}
			return g.GetString("Caption_Error");
		}
		protected override string GetValueName()
		{
			return "Options_Cable";
		}

		public override void OnShowPopupDialog()
		{
			int selected;
			List<string> items = GetItemsList(out selected);
			if (items == null || items.Count == 0) return;
			UIC.PlatformDepended.API.PlatformDialogs.ShowCustomListDlg(items, selected, GetCaption(), (int index) =>
				{
					// Index 0 is None, and table i sits at index i+1; the ATSC list has no None row.
					int offset = GetTunerType() == ETunerTypes.ATSC ? 0 : 1;
					_CurrentID = index < offset ? CTransponderListID.Empty : _CableList[index - offset].m_ID;
					SetValue(GetValue());
				}, false);
		}

		public override List<string> GetItemsList(out int selected)
		{
			selected = -1;
			_CableList = CheckTablesList();
			if (_CableList == null || _CableList.Count == 0) return null;
			List<string> lst = new List<string>();
			// ATSC lists have no "None" row, which is why OnShowPopupDialog and OnChanged use an
			// offset of 0 for ATSC and 1 otherwise.
			if (GetTunerType() != ETunerTypes.ATSC) lst.Add(g.GetString("None"));
			foreach (var t in _CableList)
			{
				lst.Add(t.Caption);
				// Marks the row of the current table. selected stays -1 when nothing matches, even
				// though a "None" row may exist.
				if (t.m_ID.IsSame(_CurrentID)) selected = lst.Count - 1;
			}
			// The captions are kept so that OnChanged can map the text back to a row index.
			_SatTotalPositionsCaptions = lst;
			return lst;
		}

		public override void OnChanged(string v)
		{
			if (_SatTotalPositionsCaptions == null) return;
			int index = _SatTotalPositionsCaptions.IndexOf(v);
			int offset = GetTunerType() == ETunerTypes.ATSC ? 0 : 1;
			// For a non-ATSC list, picking the third caption (index 2) selects _CableList[1].
			// Index 0 or -1 gives the empty ID. For ATSC only -1 does, since the offset is 0.
			_CurrentID = index < offset ? CTransponderListID.Empty : _CableList[index - offset].m_ID;
		}
	}

	/// <summary>
	/// Reuses the Cable list behaviour for DVB-T tables, changing only the type, setting name and
	/// caption.
	/// </summary>
	class Terristeral2 : Cable
	{
		public Terristeral2(BaseDlgPanel context, CTransponderListID trID, IGroup group) : base(context, trID, group){}
		protected override ETunerTypes GetTunerType() { return ETunerTypes.DVB_T; }
		protected override string GetValueName()
		{
			return "Options_Ter";
		}
		protected override string GetCaption()
		{
			return g.GetString("Terristeral");
		}
	}
	/// <summary>
	/// Returning ATSC as the tuner type turns on the Cable branches that drop the "None" row and
	/// auto-show a single table.
	/// </summary>
	class ATSC : Cable
	{
		public ATSC(BaseDlgPanel context, CTransponderListID trID, IGroup group) : base(context, trID, group) { }
		protected override ETunerTypes GetTunerType() { return ETunerTypes.ATSC; ; }
		protected override string GetValueName()
		{
			return "Options_ATSC";
		}
		protected override string GetCaption()
		{
			return "ATSC";
		}
	}

	class LnbType : BaseModel
	{
		private Lnb _Lnb;
		private TextBoxModel _Lof1;
		private TextBoxModel _LofSwitch;
		private TextBoxModel _Lof2;
		public LnbType(BaseDlgPanel context, Lnb Lnb, IGroup group):base(context)
		{
			_Lnb = Lnb;
			CreateView(context, group);
		}
		public void SetLofTexts(TextBoxModel Lof1, TextBoxModel LofSwitch, TextBoxModel Lof2)
		{
			_Lof1 = Lof1;
			_LofSwitch = LofSwitch;
			_Lof2 = Lof2;
			UpdateLnbType();
		}
		/// <summary>
		/// The second LOF box is shown for the two dual-oscillator types, StackedCBand and
		/// KuUniversal, and the switch box only for KuUniversal. The page owner is asked to
		/// relayout only when one of these visibilities differs from the last recorded state.
		/// </summary>
		private ELnbTypes UpdateLnbType()
		{
			ELnbTypes t = GetLnbTypeFromUI();
			bool sw = t == ELnbTypes.KuUniversal;
			bool dual = t == ELnbTypes.StackedCBand || t == ELnbTypes.KuUniversal;
			if (_Lof2 != null) _Lof2.SetVisible(dual);
			if (_LofSwitch != null) _LofSwitch.SetVisible(sw);
			if (_bLastLof2Visible != dual || _bLastSWVisible != sw)
			{
				_bLastLof2Visible = dual;
				_bLastSWVisible = sw;
				_Context.Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
			}
			return t;
		}
		public override void OnChanged(string v)
		{
			// Does nothing until SetLofTexts has supplied the text boxes.
			if(_Lof1 == null) return;
			ELnbTypes t = UpdateLnbType();
			// Writes preset frequencies into the boxes for the selected type. Boxes that a type
			// does not set keep their current text.
			switch (t)
			{
			case ELnbTypes.KuUniversal:
				_Lof1.SetUIText("9750");
				_Lof2.SetUIText("10600");
				_LofSwitch.SetUIText("11700");
				break;
			case ELnbTypes.KuCircular:
				_Lof1.SetUIText("10750");
				break;
			case ELnbTypes.CBand:
				_Lof1.SetUIText("5150");
				break;
			case ELnbTypes.StackedCBand:
				_Lof1.SetUIText("5150");
				_Lof2.SetUIText("5750");
				break;
			case ELnbTypes.KaOneBand:
				_Lof1.SetUIText("20250");
				break;
			}
		}
		protected override string GetValue()
		{
			return GetLnbTypeCaption(_Lnb.m_LnbType);
		}
		protected override string GetValueName()
		{
			return "LnbType";
		}
		protected override string GetCaption()
		{
			return g.GetString("Lnb_Type");
		}
		private ELnbTypes GetLnbTypeFromUI()
		{
			string s = GetValueFromUI();
			foreach (var a in _Types)
				if (s == GetLnbTypeCaption(a))
				{
					return a;
				}
			// A caption that matches no type falls back to KuUniversal.
			return ELnbTypes.KuUniversal;
		}
		public override EApplyDialogResult OnOK()
		{
			_Lnb.m_LnbType = GetLnbTypeFromUI();
			return EApplyDialogResult.Changed;
		}
		
		
		private ELnbTypes[] _Types = { ELnbTypes.KuUniversal, ELnbTypes.KuCircular, ELnbTypes.CBand, ELnbTypes.StackedCBand, ELnbTypes.KaOneBand };

		public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
		{
			foreach (var t in _Types)
			{
				string caption = GetLnbTypeCaption(t);
				if (caption == currentValue) current = list.Count;
				list.Add(caption);
			}
		}
		/// <summary>
		/// Both flags start true, so the first update with a single-oscillator type such as CBand
		/// counts as a change and triggers a relayout.
		/// </summary>
		bool _bLastLof2Visible = true;
		bool _bLastSWVisible = true;

		public static string GetLnbTypeCaption(ELnbTypes type)
		{
			switch (type)
			{
			case ELnbTypes.CBand: return g.GetString("LNB_TYPE_C_Band");
			case ELnbTypes.KuCircular: return g.GetString("LNB_TYPE_KU_Circular");
			case ELnbTypes.KuUniversal: return g.GetString("LNB_TYPE_KU_Universal");
			case ELnbTypes.StackedCBand: return g.GetString("LNB_TYPE_C_Band_Bandstacked");
			case ELnbTypes.KaOneBand:
				// Builds the Ka caption from the localized C-band caption: if it begins with "C ",
				// that letter is replaced, so "C band" becomes "KA band". Otherwise the literal
				// "KA band" is used.
				string s1 = g.GetString("LNB_TYPE_C_Band").Trim();
				if (s1.Substring(0, 2) == "C ") return "KA " + s1.Substring(2);
				return "KA band";
			}
			return "";
		}
	}

	//Type of DiseqDevice used in switch menu
	public class DiseqDeviceType : BaseModel
	{
		TvSourceItem _Parent;
		int _PortIndex; //Index in TvSourceItem

		private EDiseqTypes _Current;
		public EDiseqTypes Current { get { return _Current; } }
		

		private EDiseqTypes[] _Types = { EDiseqTypes.DT_NONE, EDiseqTypes.DT_10, EDiseqTypes.DT_11, EDiseqTypes.DT_MutltiSwitch, EDiseqTypes.DT_TONE_BUST, EDiseqTypes.DT_22KHZ, EDiseqTypes.DT_Positioner };
		/// <summary>
		/// The starting type is derived from the device on the port: a Positioner gives
		/// DT_Positioner, a Switch gives its own switch type, and anything else or an empty port
		/// gives DT_NONE.
		/// </summary>
		public DiseqDeviceType(BaseDlgPanel context, TvSourceItem parent, int portIndex) : base(context)
		{
			_Parent = parent;
			_PortIndex = portIndex;
			TvSourceItem sw = _Parent.GetPort(portIndex);
			_Current = EDiseqTypes.DT_NONE;
			if (sw != null)
			{
				switch (sw.GetID())
				{
				case TvSourceItem.EObjID.Positioner:
					_Current = EDiseqTypes.DT_Positioner;
					break;
				case TvSourceItem.EObjID.Switch:
					_Current = ((Switch)sw).GetSwitchType();
					break;
				default:
					_Current = EDiseqTypes.DT_NONE;
					break;
				}
			}
			CreateView(context);
		}
		protected override string GetValue()
		{
			return GetCaption(_Current);
		}
		protected override string GetValueName()
		{
			return "DiseqDeviceType";
		}
		protected override string GetCaption()
		{
			return g.GetString("DiseqDevice");
		}
		public override void OnChanged(string v)
		{
			// The selection is applied to the port tree immediately through OnOK, and only then
			// are listeners notified.
			OnOK();
			//Notify
			if (OnChangeEvent != null)
			{
				OnChangeEvent(0, v); // index not used actually
			}
		}
		private EDiseqTypes GetLnbTypeFromUI()
		{
			string s = GetValueFromUI();
			foreach (var a in _Types)
				if (s == GetCaption(a))
				{
					return a;
				}
			return EDiseqTypes.DT_NONE;
		}

		public override EApplyDialogResult OnOK()
		{
			EDiseqTypes type = GetLnbTypeFromUI();

			// Reselecting the current type changes nothing.
			if (_Current == type) return EApplyDialogResult.NoChanged;
			// If the billing check fails, the combo is reset to None, an error sound plays and
			// Error is returned, leaving the tree as it was.
			if (!AppBilling.CheckAndShowLimitMessage())
			{
				_Current = EDiseqTypes.DT_NONE;
				SetValue(GetValue());
				UiSounds.PlayError();
                return EApplyDialogResult.Error;
			}

			//Parent - old family
			TvSourceItem parent = _Parent; //tuner
			TvSourceItem child = _Parent.GetPort(_PortIndex); // switch or LNB or null
			TvSourceItem child0 = child == null ? null : child.GetPort(0); //Anyway, it's LNB or null
			if (type != EDiseqTypes.DT_NONE && !AppBilling.CheckAndShowLimitMessage())
			{
				//Limited version donn't allow multiswitches etc.
				_Current = EDiseqTypes.DT_NONE;
				SetValue(GetValue());
				return EApplyDialogResult.Changed;
			}
			// If there was no device before, the positioner is inserted between the tuner and the
			// old child. Otherwise it replaces the existing device and takes over that device's
			// first child.
			if (type == EDiseqTypes.DT_Positioner) //Add Positioner
			{
				Positioner positioner = new Positioner(parent);
				if (_Current == EDiseqTypes.DT_NONE)
				{
					parent.SetPort(0, positioner);
					positioner.SetParent(parent);
					positioner.SetPort(0, child); //tuner - [? - positioner - child?]
					if (child != null) child.SetParent(positioner);
				}
				else
				{
					if (child0 != null) child0.SetParent(positioner);
					positioner.SetPort(0, child0);
					positioner.SetParent(parent);
					parent.SetPort(0, positioner);
				}
			}
			else
				if (type == EDiseqTypes.DT_NONE) //Remove Positioner
			{
				// Removing a device links the device's first child straight back to the tuner.
				TvSourceItem child0Child0 = child.GetPort(0);
				parent.SetPort(0, child0Child0);
				if (child0Child0 != null) child0Child0.SetParent(parent);
			}
			else //Add some Switch kind
			{
				// An existing switch is only retyped, so its current port contents are kept.
				if (child is Switch)
				{
					((Switch)child).SetSwitchType(type);
				}
				else
				{
					//Create switch
					Switch newSwitch = new Switch(parent);
					// A new switch goes on tuner port 0. It inherits the positioner's LNB when
					// replacing a positioner, or otherwise the old child, which may be null.
					newSwitch.SetSwitchType(type);

					parent.SetPort(0, newSwitch);
					newSwitch.SetParent(parent);
					if (child is Positioner)
					{
						if (child0 != null)
						{
							newSwitch.SetPort(0, child0);
							child0.SetParent(newSwitch);
						}
					}
					else // child is Lnb or null
					{
						newSwitch.SetPort(0, child);
						//First must be LNB-universal value after switch
						if (!CpcEnginesCustomManager.Current.GetDefault_BoolValue(ECpcBool.setLnbToOutPortsOfSwitch))
						{
                            // When the custom default flag is false, every port after port 0 gets
                            // a fresh Lnb. For example, a switch reporting 4 ports gets new Lnbs
                            // on ports 1 to 3.
                            for (int port = 1; port < newSwitch.GetPortCount(); port++)
                            {
                                newSwitch.SetPort(port, new Lnb(newSwitch));
                            }
						}
						if (child != null) child.SetParent(newSwitch);
					}
				}
			}
			// _Current is updated only after the tree has been rewired.
			_Current = type;
			return EApplyDialogResult.Changed;
		}
		public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
		{
			foreach (var t in _Types)
			{
				string caption = GetCaption(t);
				if (caption == currentValue) current = list.Count;
				list.Add(caption);
			}
        }

        public static string GetCaption(EDiseqTypes type)
		{
			switch (type)
			{
			case EDiseqTypes.DT_NONE: return g.GetString("None");
			case EDiseqTypes.DT_TONE_BUST: return g.GetString("Switch_Bust");
			case EDiseqTypes.DT_22KHZ: return g.GetString("Switch_22");
			case EDiseqTypes.DT_10: return g.GetString("Switch_10");
			case EDiseqTypes.DT_11: return g.GetString("Switch_11");
			case EDiseqTypes.DT_MutltiSwitch: return g.GetString("Switch_Multiswitch");
			case EDiseqTypes.DT_Positioner: return g.GetString("Positioner");
			}
			return "";
		}
	}

	//DVB API Mode (s/t)
	class BdaApiMode : BaseModel
	{
		BDAOptions _BDA;

		public BdaApiMode(BaseDlgPanel context, IGroup group, BDAOptions bda)
			: base(context)
		{
			_BDA = bda;
			CreateView(context, group);
			SetMinWidthID(ESetMinWidthIDParam.TextBoxWidth);
		}

		protected override string GetValue()
		{
			// Shows the mode string at m_ModeIndex. The value is empty when there are no BDA
			// options or the mode list is empty.
			return _BDA != null && _BDA.m_Modes.Count > 0 ? _BDA.m_Modes[_BDA.m_ModeIndex] : "";
		}
		protected override string GetValueName()
		{
			return "BDA_Mode";
		}
		protected override string GetCaption()
		{
			return g.GetString("Additional API");
		}

		protected override string GetToolTip()
		{
			return g.GetString("AddAPI tooltip");
		}

		public override EApplyDialogResult OnOK()
		{
			// Stores the index of the selected text within m_Modes.
			_BDA.m_ModeIndex = _BDA.m_Modes.IndexOf(GetValueFromUI());
			return EApplyDialogResult.Changed;
		}

		public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
		{
			if (_BDA != null)
			{
				list.AddRange(_BDA.m_Modes);
				// The list is filled with every mode, and current becomes the position of the
				// current text within m_Modes.
				current = _BDA.m_Modes.IndexOf(currentValue);
			}
		}
	}
}
