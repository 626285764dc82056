/*
 * Shows a folder path and a caption for a VodFilesFolderProvider, followed by a button area
 * holding a disable button tied to the provider's device info. ApplyProviderParams stores the
 * chosen folder and the user caption back on the provider. No custom button caption is offered for
 * this page.
 */
using UIC.Creation;
using UIC.LeftSide;
using UIC.TVSources;
using UIC.UIElementModels;
using UIC.UIElementModels.Folder;
using UIC.UIElementModels.TextBox;
using static UIC.LeftSide.LeftSideBasePage;
using static UIC.TVSources.BaseProviderProperties;
using VOD.VodSources.VodFilesFolder;

namespace UIC.TVSources
{
    public class VodFilesFolderProperties : BaseProviderProperties
    {
        SimplePath _FolderPanel;
        TextBoxModel _CaptionTextBox;

        public VodFilesFolderProperties(object parentView, ContextParams cp, LeftSideInitParams imps) :
            base(cp, imps)
        {
            VodFilesFolderProvider p = _Provider as VodFilesFolderProvider;

            _FolderPanel = new SimplePath(this, "Folder", p.m_Folder, "path", "");
            _CaptionTextBox = new CaptionTextBox(this, Creator.RootGroup, _Provider.GetCaption());
            
            UIElementModelsViewCreator.Factory.CreateVerticalDivForButtonsView(Creator.RootGroup);
            // With a null provider, the button receives null device info instead of dereferencing
            // it.
            new OptionsDisableTvSourceButton2(this, _Provider==null ? null : _Provider.GetProviderType().DeviceInfo,
                _ResultAction);
        }

        public override string GetCustomButtonCaptionOrNull()
        {
            return null;
        }
        protected override bool ApplyProviderParams()
        {
            VodFilesFolderProvider p = _Provider as VodFilesFolderProvider;
            // The folder is stored exactly as entered, and the caption goes through SetUserCaption
            // rather than a field; the method always returns true.
            p.m_Folder = _FolderPanel.GetValueFromUI();
            p.SetUserCaption(_CaptionTextBox.GetValueFromUI());

            return true;
        }
    }
}
