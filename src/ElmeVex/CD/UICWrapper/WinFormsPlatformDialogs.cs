using System.Collections.Generic;
using System.Windows.Forms;
using UIC.PlatformDepended;

namespace ElmeVex.CD.UICWrapper
{
	/// <summary>
	/// The desktop's system dialogs for the UIC layer (File→Open file, Local folder).
	/// </summary>
	class WinFormsPlatformDialogs : IPlatformDialogs
	{
		public override bool IsOsOpenMultiFilesPossible()
		{
			return true;
		}

		public override void OsOpenMultiFiles(string extMaskList, SelectMultiFileEventHandler ev)
		{
			using (OpenFileDialog dlg = new OpenFileDialog())
			{
				dlg.Multiselect = true;
				if (!string.IsNullOrEmpty(extMaskList)) dlg.Filter = extMaskList;
				if (dlg.ShowDialog(UIApi._m.ActionList_GetDialogParent()) == DialogResult.OK)
					ev(new List<string>(dlg.FileNames));
			}
		}

		/// <summary>The open dialog (a source's Select file, TV sources Import); folder is the last file.</summary>
		public override void OpenFileDialog(string folder, string extMask, string extMaskList, SelectFileEventHandler SelectFileEvent, bool notReturnFocusAfterSelect = false)
		{
			using (OpenFileDialog dlg = new OpenFileDialog())
			{
				dlg.FileName = folder;
				if (dlg.ShowDialog(UIApi._m.ActionList_GetDialogParent()) == DialogResult.OK)
					SelectFileEvent(dlg.FileName, null, System.IO.Path.GetFileName(dlg.FileName));
			}
		}

		public override void SelectFolderDialogAsync(string inFolder, SelectFolderEventHandler SelectFileEvent)
		{
			using (FolderBrowserDialog dlg = new FolderBrowserDialog())
			{
				dlg.SelectedPath = inFolder;
				if (dlg.ShowDialog(UIApi._m.ActionList_GetDialogParent()) == DialogResult.OK)
					SelectFileEvent(dlg.SelectedPath);
			}
		}

		/// <summary>A pick list (a DVB-S page's Scan with several satellites...): the index of the line clicked goes to onSelect.</summary>
		public override void ShowCustomListDlg(List<string> list, int current, string caption, SelectItemEventHandler onSelect, bool notReturnFocusAfterSelect = false)
		{
			ContextMenuStrip menu = new ContextMenuStrip();
			foreach (string s in list) menu.Items.Add(s, null, (o, e) => onSelect(menu.Items.IndexOf((ToolStripItem)o)));
			menu.Show(Cursor.Position);
		}

		/// <summary>The save dialog (File→Save playlist, the options' exports).</summary>
		public override void CreateFileDlg(string folder, string defFileName, SelectFileEventHandler SelectFileEvent)
		{
			using (SaveFileDialog dlg = new SaveFileDialog())
			{
				dlg.InitialDirectory = folder;
				dlg.FileName = defFileName;
				if (dlg.ShowDialog(UIApi._m.ActionList_GetDialogParent()) == DialogResult.OK)
					SelectFileEvent(dlg.FileName, null, System.IO.Path.GetFileName(dlg.FileName));
			}
		}
	}
}
