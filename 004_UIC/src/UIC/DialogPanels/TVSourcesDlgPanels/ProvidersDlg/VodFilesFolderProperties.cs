/*
 * Edits a local VOD folder source. A folder path picker and a caption box are filled from the
 * provider, and a button for disabling the source follows them. ApplyProviderParams writes the
 * folder and caption back and always reports a change.
 */
using UIC;
using UIC.UIElementModels;
using NoPCL;
using Tools;
using Providers;
using VOD.VodSources.VodFilesFolder;

namespace UIC.DialogPanels.TVSourcesDlgPanels.ProvidersDlg
{
	public class VodFilesFolderProperties : BaseProviderProperties
	{
		UIC.UIElementModels.Folder.SimplePath _FolderPanel;
		
		UIC.UIElementModels.TextBoxModel _CaptionTextBox;

		public VodFilesFolderProperties(BaseDlgPanel.ContextParams cp, DlgPanelInitParams imps) : base(cp, imps)
		{
			VodFilesFolderProvider cur = _Provider as VodFilesFolderProvider;
			_FolderPanel = new UIC.UIElementModels.Folder.SimplePath(this, "Folder", cur.m_Folder, "path", "");
			_CaptionTextBox = new UIC.UIElementModels.TextBox.CaptionTextBox(this, Creator.RootGroup, _Provider.GetCaption());

			UIElementModelsViewCreator.Factory.CreateVerticalDivForButtonsView(Creator.RootGroup);
			
			// The disable button gets the provider type's device info, or null when no provider is
			// set, together with the pending result action.
			new UIC.UIElementModels.OptionsDisableTvSourceButton2(this, _Provider == null ? null : _Provider.GetProviderType().DeviceInfo, _ResultAction);
			
		}
		
		/// <summary>
		/// Null means no custom button on this panel.
		/// </summary>
		public override string GetCustomButtonCaptionOrNull()
		{
			return null;
		}

		protected override bool ApplyProviderParams()
		{
			VodFilesFolderProvider cur = _Provider as VodFilesFolderProvider;
			cur.m_Folder = _FolderPanel.GetValueFromUI();
			cur.SetUserCaption(_CaptionTextBox.GetValueFromUI(), true);
			return true;
		}
	}
}
