/*
 * Combo box model for the logging level, offering Off, Errors and Full with captions from
 * Enum2Caption.ELogMode. OnOK enables the chosen level in the options first and, if that succeeds,
 * in the engine platform API. The tooltip shows the log folder on the platforms that allow it.
 */
using CPC.Loc;
using System.Collections.Generic;
using Tools;

namespace UIC.UIElementModels.ComboBox
{
    class LogsMode : BaseModel
    {
        private BaseEngine.ELogMode[] _Modes = new BaseEngine.ELogMode[] {
            BaseEngine.ELogMode.Off,
            BaseEngine.ELogMode.Errors,
            BaseEngine.ELogMode.Full
        };

        #region Constructor
        public LogsMode(UIC.DialogPanels.BaseDlgPanel context)
            : base(context)
        {
            CreateView(context);
        }
        #endregion

        #region Private methods
        protected override string GetValue()
        {
            // The shown value comes from CpcEnginesOptions.LogEnabled, the same field OnOK
            // compares against.
            return CPC.Helpers.Enum2Caption.ELogMode(CPC.Engines.Settings.CpcEnginesOptions.LogEnabled);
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
            // The tooltip is empty when there is no public log path or the path is an empty
            // string.
            if (MyFolders.PublicLogPath == null)
            {
                return "";
            }
            string path = MyFolders.PublicLogPath.GetPath();
            if (string.IsNullOrEmpty(path))
            {
                return "";
            }

            switch (CPC.Customization.GlobalCPC.CpcPlatform)
            {
                case CPC.Customization.ECpcPlatform.Win32Custom:
                    string dataFolder = MyFolders.GetDataPath().GetPath();
                    // On Win32Custom the log path is hidden when it starts with the data folder
                    // path and is longer than it. For example, data "C:\D" and log "C:\D\Logs"
                    // give an empty tooltip, while an equal path is still shown. The prefix test
                    // is an exact, case-sensitive comparison.
                    if ((path.Length > dataFolder.Length) && (path.Substring(0, dataFolder.Length) == dataFolder)) 
                    { 
                        // Don't show tooltip if data folder is sub folder
                        return "";
                    }
                    return path;
                case CPC.Customization.ECpcPlatform.Win32:
                case CPC.Customization.ECpcPlatform.Android:
                case CPC.Customization.ECpcPlatform.MacOS:
                    return path;
                case CPC.Customization.ECpcPlatform.iPad:
                case CPC.Customization.ECpcPlatform.iTouch:
                    // iPad and iTouch get a fixed app string instead of the path; platforms not
                    // listed get an empty tooltip.
                    return g.GetStringApp("LogsPathIOSTooltip");
            }
            return "";
        }

        public override UIC.DialogPanels.EApplyDialogResult OnOK()
        {
            string cur = GetValueFromUI();
            foreach (var mode in _Modes)
            {
                if (cur == CPC.Helpers.Enum2Caption.ELogMode(mode))
                {
                    // Choosing the current level returns NoChanged before anything is enabled.
                    if (mode == CPC.Engines.Settings.CpcEnginesOptions.LogEnabled)
                    {
                        return UIC.DialogPanels.EApplyDialogResult.NoChanged;
                    }
                    // If the options refuse the level, the engine API call is skipped.
                    if (!CPC.Engines.Settings.CpcEnginesOptions.EnableLog(mode))
                    {
                        break;
                    }
                    CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.EnableLog(mode);
                    break;
                }
            }
            // After the loop the result depends only on the platform: AndroidTVFull asks for an
            // app restart and the others report Changed. This also holds when no caption matched
            // or the level was refused.
            if (CPC.Customization.GlobalCPC.CpcPlatform != CPC.Customization.ECpcPlatform.AndroidTVFull)
            {
                return UIC.DialogPanels.EApplyDialogResult.Changed;
            }
            else
            {
                return UIC.DialogPanels.EApplyDialogResult.ChangedNeedRefreshRestartApp;
            }
        }

        public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
        {
            foreach (var mode in _Modes)
            {
                string caption = CPC.Helpers.Enum2Caption.ELogMode(mode);
                if (caption == currentValue)
                {
                    current = list.Count;
                }
                list.Add(caption);
            }
        }
        #endregion
    }
}
