/*
 * Edits the folder and caption of a VOD files-folder source and adds a button for disabling that
 * source.
 */
using System.Windows.Forms;

using UIC.UIElementModels.TextBox;

using VOD.VodSources;
using VOD.VodSources.VodFilesFolder;
using UIC.UIElementModels;
using UIC.UIElementModels.Folder;

using Providers;

namespace UIC.DialogPanels.TVSourcesDlgPanels.ProvidersDlg
{
public class VodFilesFolderProperties : BaseProviderProperties
{
	SimplePath						_FolderPanel = null;
	TextBoxModel					_CaptionTextBox = null;
	public VodFilesFolderProperties(ContextParams cp, DlgPanelInitParams imps):base(cp, imps)
	{
		VodFilesFolderProvider prov = _Provider as VodFilesFolderProvider;

		// The folder panel starts from the folder stored in the provider's settings.
		_FolderPanel = new SimplePath( this, "Folder", prov.Settings.m_Folder, "path", "");

		_CaptionTextBox = new CaptionTextBox(this, Creator.RootGroup, _Provider.GetCaption());


		UIElementModelsViewCreator.Factory.CreateVerticalDivForButtonsView(Creator.RootGroup);
		// The disable button gets the provider type's device info and the pending result action.
		new OptionsDisableTvSourceButton2(this, _Provider == null ? null : _Provider.GetProviderType().DeviceInfo, _ResultAction);

	}

	/// <summary>
	/// Returns null, so no custom button is shown.
	/// </summary>
	public override string GetCustomButtonCaptionOrNull() {return null;}

	protected override bool ApplyProviderParams()
	{
		VodFilesFolderProvider prov = _Provider as VodFilesFolderProvider;
		prov.Settings.m_Folder = _FolderPanel.GetValueFromUI();
		// Folder and caption are written straight into the provider; returns true regardless of
		// whether anything changed.
		prov.SetUserCaption( _CaptionTextBox.GetValueFromUI(), true);
		return true;
	}
}}
