/*
 * Combo box for the logging mode, chosen from three ELogMode values. Captions come from
 * Enum2Caption, and the current value comes from CpcEnginesOptions.LogEnabled. OnOK applies a new
 * mode through CpcEnginesOptions first, then through the engine platform API. The tooltip shows
 * the log folder, with rules that depend on the platform.
 */
using System;
using System.Collections.Generic;
using UIC.LeftMenuPages;
using UIC.UIElements.LeftMenuWidgets;
using CPC.Engines.Settings;
using CPC.Engines.ProgEngine;
using CPC.Helpers;
using CPC.Customization;
using CPC.Engines;

namespace UIC.UIElemetModels.ComboBox
{
	///
	/// Combobox for selecting logging mode
	///	
	internal class LogsMode : BaseModel
	{
		private BaseEngine.ELogMode[] _Modes =
			new BaseEngine.ELogMode[3] { BaseEngine.ELogMode.c_None, BaseEngine.ELogMode.c_Heap, BaseEngine.ELogMode.c_File };

		public LogsMode(LeftMenuPageModelContext context)
						: base(context)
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
			return CPC.Loc.g.GetString("Logging");
		}
		protected override string GetToolTip()
		{
			// Empty when no public log path is known or the path is empty.
			if (Tools.MyFolders.PublicLogPath == null)
				return "";
			string path = Tools.MyFolders.PublicLogPath.GetPath();
			if (String.IsNullOrEmpty(path))
				return "";
			
			switch (GlobalCPC.CpcPlatform)
			{
				// On Windows the path is hidden when it lies strictly under the data path. For
				// example, data path "D" with log path "D\Logs" gives an empty tooltip, while
				// identical paths are shown.
				case ECpcPlatform.AnyWindows:
					string datapath = Tools.MyFolders.GetDataPath().GetPath();
					if (path.Length > datapath.Length && path.Substring(0, datapath.Length) == datapath)
						return "";
					else return path;
				case ECpcPlatform.AnyAndroid:
				case ECpcPlatform.AnyChromium:
				case ECpcPlatform.AnyLinux:
					return path;
				// On PCL a fixed localized tooltip is shown instead of the path.
				case ECpcPlatform.AnyPCL:
					return CPC.Loc.g.GetStringApp("LogsPathIOSTooltip");
			}
			return "";
		}

		/// <summary>
		/// Only an unchanged selection returns NoChanged. EnginePlatformApiCPCImp.EnableLog runs
		/// only when CpcEnginesOptions.EnableLog returns true. Every other path, including no
		/// match, reaches the returns below.
		/// </summary>
		public override EApplyDialogResult OnOK()
		{
			
			string val = GetValueFromUI();
			foreach (var m in _Modes)
			{
				if (val == Enum2Caption.ELogMode(m))
				{
					if (m == CpcEnginesOptions.LogEnabled)
						return EApplyDialogResult.NoChanged;
					if (!CpcEnginesOptions.EnableLog(m))
						break;

					EnginePlatformApiCPCImp.EnableLog(m);
					break;
				}
			}
			// On Win64 the result asks for the app to be restarted.
			if (GlobalCPC.CpcPlatform == ECpcPlatform.AnyWin64)
				return EApplyDialogResult.ChangedNeedRefreshRestartApp;
			
			return EApplyDialogResult.Changed;
		}

		public override void OpenPopupMenuHelper(string currentValue, System.Collections.Generic.List<string> list, ref int current)
		{
			foreach (var m in _Modes)
			{
				string mode = Enum2Caption.ELogMode(m);
				if (mode == currentValue)
					current = list.Count;
				list.Add(mode);
			}
		}

	}
}
