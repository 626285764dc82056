/*
 * Native dialog service built on callbacks. The defaults show nothing and never invoke the
 * callbacks, and the methods that return bool report false, meaning the dialog is not available. A
 * platform subclass overrides the dialogs it has and calls the matching delegate with the user's
 * choice.
 */
#region 
using BaseTypes;
using CPC;
using CPC.Helpers;
using System.Collections.Generic;
using CPC.Engines;
using System.Windows;
using UIC.UIElementModels;
using CPC.Engines.Settings;
using UIC.PlatformDepended;
using UIC.AppWindows;
using UIC.Actions;
using NoPCL;
using UIC.Helpers;
using System.IO;

#endregion

namespace UIC.PlatformDepended
{
    public class IPlatformDialogs
    {
        /// <summary>
        /// Receives a file URI or a stream, either of which may be null by the parameter names,
        /// plus a caption.
        /// </summary>
        public delegate void SelectFileEventHandler(string FileUriOrNull, Stream streamOrNull, string fileCaption);
        public delegate void SelectFolderEventHandler(string folder);
        public delegate void SelectChannelEventHandler(ChannelID ch);
        public delegate void SelectItemEventHandler(int index);
        public delegate void RenameEventHandler(string newText, object tag);
        public delegate void SelectMultiFileEventHandler(List< string> fnames);

        public virtual void PopupBaseUIElementsDlg(LeftSide.ELeftSideMode id, DialogPanels.DlgPanelInitParams pip)
        {
        }

        public virtual void MessageBox_WithCustom(string caption, string text, SimpleEventHandler evOk, string custom, SimpleEventHandler evCustom)
        {
        }

        public virtual void ShowCustomListDlg(List<string> list, int current, string caption, SelectItemEventHandler onSelect, bool notReturnFocusAfterSelect = false)
        {
        }

        public virtual void OpenFileDialog(string folder, string extMask, string extMaskList, SelectFileEventHandler SelectFileEvent, bool notReturnFocusAfterSelect = false)
        {}

        /// <summary>
        ///  открыть системный диалог создания файла
        /// </summary>
        /// <param name="SelectFileEvent"></param>
        /// <returns></returns>
        public virtual bool OsCreateFileDialog(string folder, string defFileName, SelectFileEventHandler SelectFileEvent)
        {
            return false;
        }

        /// <summary>
        /// The selected folder comes back only through the callback, not as a return value.
        /// </summary>
        public virtual void SelectFolderDialogAsync(string inFolder, SelectFolderEventHandler SelectFileEvent)
        {}

        public virtual void CreateFileDlg(string folder, string defFileName, SelectFileEventHandler SelectFileEvent)
        {}

        public virtual void ShowChannelSelectionDlg(ChannelID chID, SelectChannelEventHandler SelectChannelEvent)
        {}

        /// <summary>
        /// На текущий момент реализован только для ПК 
        /// </summary>
        public virtual bool ShowPromptDialog(string text)
        {
            // The default false means no prompt was shown.
            return false;
        }

        /// <summary>
        /// 2.85 diaID
        /// </summary>
        public virtual void OsOpenMultiFiles(string extMaskList, SelectMultiFileEventHandler ev)
        {
        }
        /// <summary>
        /// Reports whether OsOpenMultiFiles does anything; both defaults agree that it does not.
        /// </summary>
        public virtual bool IsOsOpenMultiFilesPossible()
        {
            return false;
        }
    }
}
