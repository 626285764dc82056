/*
 * Edits the record folder setting through a combo box whose entries are the display names of the
 * media-store folders. The folder dictionary maps a stored key to its shown name. GetCaption turns
 * the stored key into a name for display, the popup lists every name, and OnOK maps the chosen
 * name back to its key before writing EnginesSettings.Record. A stored key missing from the
 * dictionary is shown as the raw key.
 */
using System.Collections.Generic;
using System.Text;
using CPC.Engines.Settings;
using static CPC.Loc;
using CPC.Customization;
using CPC.Engines.ProgEngine;
using BaseEngine;
using UIC.DialogPanels;
using static UIC.PlatformDepended.API;
using UIC.Managers;
using UIC.LeftSide;
using EApplyDialogResult = UIC.DialogPanels.EApplyDialogResult;

namespace UIC.UIElementModels.ComboBox
{
	internal class AndroidMediaStoreRecordFolder : BaseModel
	{
		/// <summary>
		/// Field initialisers run before the base constructor, so the dictionary already exists
		/// when CreateView or any virtual call made during construction reads it.
		/// </summary>
		protected Dictionary<string, string> _FoldersDict = CPC.PlatformDepended.FileSystem.GetMediaStoreApiFolders();
		public AndroidMediaStoreRecordFolder(UIC.DialogPanels.BaseDlgPanel context)
			: base(context)
		{
			CreateView(context, null);
			SetMinWidthID(ESetMinWidthIDParam.TextBoxLongWidth);
		}

		#region IOnOK
		public override EApplyDialogResult OnOK()
		{
			string folderCaption = GetValueFromUI();
			// The dictionary is keyed by folder key, not by name, so the name has to be found by a
			// linear scan. If two keys share one name, whichever key the enumeration yields first
			// wins.
			foreach (string key in _FoldersDict.Keys)
			{
				if (folderCaption == _FoldersDict[key])
				{
					if (EnginesSettings.Record.m_AndroidMediaStoreRecordFolder != key)
					{
						EnginesSettings.Record.m_AndroidMediaStoreRecordFolder = key;
						return EApplyDialogResult.Changed;
					}
					// The name matched and its key is already stored, so the loop stops and
					// NoChanged is returned.
					break;
				}
			}
			return EApplyDialogResult.NoChanged;
		}
		#endregion

		public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int currentItemInList)
		{

			// Names appear in dictionary enumeration order. list.Count before Add is the index the
			// entry gets, and currentItemInList stays as passed in when no name equals the shown
			// value.
			foreach (string val in _FoldersDict.Values)
			{
				string caption = val;
				if (caption == currentValue) currentItemInList = list.Count;
				list.Add(caption);
			}
		}

		/// <summary>
		/// Shows the folder from the given settings object rather than from EnginesSettings.
		/// </summary>
		public virtual void UpdateValue(AllSettings s)
		{
			_View.SetValue(GetCaption(s.Record));
		}



		#region Supporting functions: ValueName,Caption,Value:
		protected override string GetValue()
		{
			return GetCaption(EnginesSettings.Record);
		}
		protected override string GetValueName()
		{
			return "Options_RecFolder";
		}
		protected override string GetCaption()
		{
			return CPC.Loc.g.GetString("Record folder");
		}
		#endregion

		/// <summary>
		/// A known key yields its display name. An unknown key is returned unchanged, so the view
		/// still shows something.
		/// </summary>
		protected virtual string GetCaption(RecordSettings s)
		{
			string v;
			if (_FoldersDict.TryGetValue(s.m_AndroidMediaStoreRecordFolder, out v)) return v;
			return s.m_AndroidMediaStoreRecordFolder;
		}
	}
}
