using System;
using System.Collections.Generic;
using System.Text;
using UIC.DialogPanels;

namespace ElmeVex.CD.Options.UICElementsForMeldaTra
{
	class ToolTipsEpg : UIC.UIElementModels.CheckBox.BaseModel
	{
		public ToolTipsEpg(BaseDlgPanel context)
			: base(context, null)
		{
		}

		/// <summary>
		/// Writes the option only when it changed; returns None when unchanged, so nothing is
		/// reapplied.
		/// </summary>
		public override EApplyDialogResult OnOK()
		{
			if (CMyOptions._m.UI.m_bShowHints == this.GetValueFromUI())
				return EApplyDialogResult.None;
			CMyOptions._m.UI.m_bShowHints = this.GetValueFromUI();
			return EApplyDialogResult.NeedApplyToFullScreen;
		}

		#region BaseModel Members

		protected override bool GetValue()
		{
			return CMyOptions._m.UI.m_bShowHints;
		}
		protected override string GetValueName()
		{
			return "Options_tooltips";
		}
		protected override string GetCaption()
		{
			return PLoc.P.GetString("ChList Tooltips");
		}
		#endregion
	}

	class ColorProfiles : UIC.UIElementModels.ComboBox.BaseModel
	{
		string _CurrentID;
		string _CurrentSystemID;
		string _Old;
		List<string> _List = new List<string>();

		public ColorProfiles(BaseDlgPanel context): base(context)
		{
			// The profile shown starts as the system profile; a stored ICC file name replaces it
			// with just its file name.
			_CurrentSystemID = CommonWin32.Win32Gui.ColorProfiles_GetSystemColorProfile();
			_CurrentID = _CurrentSystemID;
			if (!string.IsNullOrEmpty(CPC.Engines.Settings.EnginesSettings.AV.m_IccFileName))
			{
				_CurrentID = System.IO.Path.GetFileName(CPC.Engines.Settings.EnginesSettings.AV.m_IccFileName);
			}
			GetListOfProfiles();
			// _Old is taken after GetListOfProfiles, which may have swapped an unknown profile for
			// "None".
			_Old = _CurrentID;
			CreateView(context, null);
			SetMinWidthID(UIC.UIElementModels.ESetMinWidthIDParam.TextBoxLongWidth);
		}
		private void GetListOfProfiles()
		{
			// Entry 0 is always the localized "None", which is also the fallback when the current
			// profile is not in the list.
			_List.Add(CPC.Loc.g.GetString("None"));
			_List.AddRange(CommonWin32.Win32Gui.GetColorProfiles().ToArray());
			if(_List.IndexOf(_CurrentID)<0)
				_CurrentID = _List[0];
		}
		#region ComboBox.BaseModel Members

		protected override string GetValue()
		{
			return _CurrentID;
		}
		protected override string GetValueName()
		{
			return "ColorProf";
		}
		protected override string GetCaption()
		{
			return PLoc.P.GetString("Color profile");
		}
		#endregion

		#region BaseModel Members

		public override EApplyDialogResult OnOK()
		{
			string v = this.GetValueFromUI();
			if (v != _Old)
			{
				// The path is cleared first, so choosing "None" leaves no ICC file; any other
				// choice is rebuilt from the profiles directory and the file name.
				CPC.Engines.Settings.EnginesSettings.AV.m_IccFileName = "";
				// Compared against the localized text, so it must match the string added in
				// GetListOfProfiles.
				if (v != CPC.Loc.g.GetString("None"))
				{
					CPC.Engines.Settings.EnginesSettings.AV.m_IccFileName = CommonWin32.Win32Gui.ColorProfiles_GetColorProfilesDirectory() + @"\" + v;
				}
				return EApplyDialogResult.CausePlayingChannel;
			}
			else
				return EApplyDialogResult.None;
		}

		#endregion

		#region BaseModel Members

		public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
		{
			list.AddRange(_List);
			// Gives -1 when currentValue is not in the list.
			current = list.IndexOf(currentValue);
		}

		#endregion
	}

#if DUPLICATE // built from src/ElmeVex/CD/Options/UICElementsForProgDVB/Watch.cs
	class ChWithoutPlayback : UIC.UIElementModels.CheckBox.BaseModel
	{
		public ChWithoutPlayback(LeftMenuPageModelContext context) : base(context, null) { }
		public override EApplyDialogResult OnOK()
		{
			if (CMyOptions._m.bConfigNoGraphMode == GetValueFromUI())
				return EApplyDialogResult.None;
			CMyOptions._m.bConfigNoGraphMode = GetValueFromUI();
			return EApplyDialogResult.NewNoGraphHappend;
		}
		protected override bool GetValue() { return CMyOptions._m.bConfigNoGraphMode; }
		protected override string GetValueName() { return "Playback_CHWP"; }
		protected override string GetCaption() { return PLoc.P.GetString("Open channels without playback"); }
		protected override string GetToolTip() { return PLoc.P.GetString("NoGraph hint"); }
	}
#endif

#if DUPLICATE // built from src/ElmeVex/CD/Options/UICElementsForProgDVB/Watch.cs
	class DualTuner : UIC.UIElementModels.CheckBox.BaseModel
	{
		public DualTuner(LeftMenuPageModelContext context) : base(context, null) { }
		public override EApplyDialogResult OnOK()
		{
			if (CMyOptions._m.MultiChannel.m_bDualTunerEnabled == GetValueFromUI())
				return EApplyDialogResult.None;
			CMyOptions._m.MultiChannel.m_bDualTunerEnabled = GetValueFromUI();
			return EApplyDialogResult.CausePlayingChannel;
		}
		protected override bool GetValue() { return CMyOptions._m.MultiChannel.m_bDualTunerEnabled; }
		protected override string GetValueName() { return "Playback_DT"; }
		protected override string GetCaption() { return PLoc.P.GetString("Dual tuner"); }
	}
#endif

#if DUPLICATE // built from src/ElmeVex/CD/Options/UICElementsForProgDVB/Watch.cs
	class CloseChannelWhenFile : UIC.UIElementModels.CheckBox.BaseModel
	{
		public CloseChannelWhenFile(LeftMenuPageModelContext context):base(context, null){}
		/// <summary>
		/// The checkbox shows the inverse of m_bOpenFileAndChannelInSameTime, so reads and writes
		/// both negate it.
		/// </summary>
		public override EApplyDialogResult OnOK()
		{
			if (CPC.Engines.Settings.EnginesSettings.Other.m_bOpenFileAndChannelInSameTime == !GetValueFromUI())
				return EApplyDialogResult.None;
			CPC.Engines.Settings.EnginesSettings.Other.m_bOpenFileAndChannelInSameTime = !GetValueFromUI();
			return EApplyDialogResult.NeedApplyToFullScreen;
		}
		protected override bool GetValue() { return !CPC.Engines.Settings.EnginesSettings.Other.m_bOpenFileAndChannelInSameTime; }
		protected override string GetValueName() { return "Playback_CHF"; }
		protected override string GetCaption() { return PLoc.P.GetString("Close channel when file"); }
	}
#endif

#if DUPLICATE // built from src/ElmeVex/CD/Options/UICElementsForProgDVB/Watch.cs
	class PipWindowSize : UIC.UIElementModels.NumberUpDownPanel.BaseModel
	{
		public PipWindowSize(LeftMenuPageModelContext context)
			: base(context, context.Creater.RootGroup)
		{
		}
		public override EApplyDialogResult OnOK()
		{
			// Value is a percentage limited to 10..100 in steps of 1 by the overrides below.
			if (!(CMyOptions._m.MultiChannel.SmallWindowPercentSize == GetValueFromUI()))
			{
				CMyOptions._m.MultiChannel.SmallWindowPercentSize = GetValueFromUI();
				return EApplyDialogResult.NeedApplyToFullScreen;
			}
			else
				return EApplyDialogResult.None;
		}
		protected override int GetStepValue() { return 1; }
		protected override int GetValue() { return CMyOptions._m.MultiChannel.SmallWindowPercentSize; }
		protected override int GetMaxValue() { return 100; }
		protected override int GetMinValue() { return 10; }
		protected override string GetValueName() { return "PipSize"; }
		protected override string GetCaption(int p) { return PLoc.P.GetString("Small windows size"); }
	}
#endif

#if DUPLICATE // built from src/ElmeVex/CD/Options/UICElementsForProgDVB/AdvVideoRenderer.cs
	class VideoRendererHint:UIC.UIElemetModels.LabelModel
	{
		public VideoRendererHint(LeftMenuPageModelContext context):
			base(context, context.Creater.RootGroup,
				PLoc.P.GetString("VideoRendererHint1")+"\n"+
				PLoc.P.GetString("VideoRendererHint2")+"\n"+
				PLoc.P.GetString("VideoRendererHint3")+"\n"+
				PLoc.P.GetString("VideoRendererHint4")+"\n"+
				PLoc.P.GetString("VideoRendererHint5")+"\n"+
				PLoc.P.GetString("VideoRendererHint6")
			, true, true, false)
		{
		}
	}
#endif

#if DUPLICATE // built from src/ElmeVex/CD/Options/UICElementsForProgDVB/AdvVideoRenderer.cs
	class VideoPostProcessorHint : UIC.UIElemetModels.LabelModel
	{
		public VideoPostProcessorHint(LeftMenuPageModelContext context) :
			base(context, context.Creater.RootGroup, PLoc.P.GetString("VideoPostProcessorHint")
			, true, true, false)
		{
		}
	}
#endif

#if DUPLICATE // built from src/ElmeVex/CD/Options/UICElementsForProgDVB/SetParentControlPassword.cs
	class SetParentControlPassword : UIC.UIElemetModels.ButtonModel
	{
		public SetParentControlPassword(LeftMenuPageModelContext context) :
			base(context, context.Creater.RootGroup, PLoc.P.GetString("Set password"), "", null, false, false)
		{
		}

		public override void OnClick()
		{
			UICWrapper.UicDialogsManager._m.ShowDialog(CPC.UI.ELeftPanelMode.SetParentControlPassword, CPC.UI.EVideoPanelMode.Video, new CPC.UI.MenuPanelInitParams());
        }

    }
#endif
}
