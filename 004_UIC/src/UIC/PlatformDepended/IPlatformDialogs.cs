/*
 * Dialog hooks that deliver results through the delegate callbacks declared here rather than
 * through return values. Every method is a no-op or returns false by default, so without a
 * platform override no dialog appears and no callback runs. The optional notReturnFocusAfterSelect
 * flags default to false.
 */
using System.Collections.Generic;
using UIC.Actions;
using BaseTypes;
using CPC.Helpers;
using System.IO;
using UIC.LeftSide;
using UIC.DialogPanels;
using CPC.Engines.Settings;
using CPC.Loc;
using UIC.UIElementModels.SearchPanel;
using UIC.PopupDialogs;
using UIC.Display_and_GUI_Management;

namespace UIC.PlatformDepended
{
	public class IPlatformDialogs
	{
    public delegate void RenameEventHandler(string newText, object tag);
		/// <summary>
		/// Receives either a file URI or an open stream, either of which may be null, plus a file
		/// caption.
		/// </summary>
		public delegate void SelectFileEventHandler (string FileUriOrNull, Stream streamOrNull, string fileCaption);
		public delegate void SelectFolderEventHandler (string folder);
		public delegate void SelectItemEventHandler (int index);

		public delegate void SelectChannelEventHandler (ChannelID ch);

		public delegate void SelectMultiFileEventHandler (System.Collections.Generic.List<string> fnames);

        public virtual void PopupBaseUIElementsDlg (ELeftSideMode id, DlgPanelInitParams pip)
		{
		}

		public virtual void MessageBox_WithCustom (string caption, string text, NoPCL.SimpleEventHandler evOk, string custom, NoPCL.SimpleEventHandler evCustom)
		{
		}

		public virtual void ShowCustomListDlg (List<string> list, int current, string caption, SelectItemEventHandler onSelect, bool notReturnFocusAfterSelect = false)
		{
		}

		public virtual void OpenFileDialog (string folder, string extMask, string extMaskList, SelectFileEventHandler SelectFileEvent, bool notReturnFocusAfterSelect = false)
		{
		}

		/// <summary>
		/// Unlike CreateFileDlg, this returns a bool, which is false by default.
		/// </summary>
		public virtual bool OsCreateFileDialog (string folder, string defFileName, SelectFileEventHandler SelectFileEvent)
		{
			return false;
		}

		public virtual void SelectFolderDialogAsync (string inFolder, SelectFolderEventHandler SelectFileEvent)
		{
		}

		public virtual void CreateFileDlg (string folder, string defFileName, SelectFileEventHandler SelectFileEvent)
		{
		}

		public virtual void ShowChannelSelectionDlg (ChannelID chID, SelectChannelEventHandler SelectChannelEvent)
		{
		}

		public virtual bool ShowPromptDialog (string text)
		{
			return false;
		}

		public virtual void OsOpenMultiFiles (string extMaskList, SelectMultiFileEventHandler ev)
		{
		}

		/// <summary>
		/// Defaults to false, matching OsOpenMultiFiles doing nothing by default.
		/// </summary>
		public virtual bool IsOsOpenMultiFilesPossible ()
		{
			return false;
		}
	}
}
