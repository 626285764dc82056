/*
 * Edits a local media folder source: the folder path, a caption and three checkboxes for how file
 * names are shown. ApplyProviderParams writes each value to the provider. It returns true when the
 * folder or caption changed, or when any checkbox returned Stop.
 */
using System;

using UIC.UIElementModels;
using Providers;

namespace UIC.DialogPanels.TVSourcesDlgPanels.ProvidersDlg
{
    public class LocalFolderProperties : BaseProviderProperties
    {
        UIC.UIElementModels.Folder.SimplePath _FolderPanel;
        TextBoxModel _CaptionTextBox;
        CheckBox.MyMediaCaptionFromTags _MyMediaCaptionFromTags;
        CheckBox.MyMediaHideExt _MyMediaHideExt;
        CheckBox.MyMediaHideNumber _MyMediaHideNumber;

        public LocalFolderProperties(BaseDlgPanel.ContextParams cp, DlgPanelInitParams imps) : base(cp, imps)
        {
            var provider = _Provider as Providers.LocalFiles.MyMusicFolderProvider;

            _FolderPanel = new UIC.UIElementModels.Folder.SimplePath(this, "Folder", provider.m_Folder, "path", "");
            _CaptionTextBox = new TextBox.CaptionTextBox(this, Creator.RootGroup, _Provider.GetCaption());

            UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
            _MyMediaCaptionFromTags = new CheckBox.MyMediaCaptionFromTags(this, provider);
            _MyMediaHideExt = new CheckBox.MyMediaHideExt(this, provider);
            _MyMediaHideNumber = new CheckBox.MyMediaHideNumber(this, provider);

            UIElementModelsViewCreator.Factory.CreateVerticalDivForButtonsView(Creator.RootGroup);
            // Unlike most panels here, this one adds the disable button without checking the init
            // params flag.
            new OptionsDisableTvSourceButton2(this, _Provider == null ? null : _Provider.GetProviderType().DeviceInfo, _ResultAction);
        }
        public override string GetCustomButtonCaptionOrNull()
        {
            return null;
        }
        protected override bool ApplyProviderParams()
        {
            var provider = _Provider as Providers.LocalFiles.MyMusicFolderProvider;

            // Set when the path differs from the stored one; the new path is written either way.
            bool bRetValUnchanged = provider.m_Folder != _FolderPanel.GetValueFromUI();
            provider.m_Folder = _FolderPanel.GetValueFromUI();

            var old = _Provider.GetCaption();
            // Only trailing whitespace is trimmed, so a stored "Music" and a typed "Music  "
            // compare equal and no caption is set.
            var cap = _CaptionTextBox.GetValueFromUI().TrimEnd();

            // Each checkbox runs its OnOK, and a Stop result from any of them marks the panel as
            // changed.
            if (_MyMediaCaptionFromTags.OnOK() == UIC.DialogPanels.OptionsPanels.OptionsTextAndMediaPanel.OptionsCheckOKResult.Stop)
            {
                bRetValUnchanged = true;
            }
            if (_MyMediaHideExt.OnOK() == UIC.DialogPanels.OptionsPanels.OptionsTextAndMediaPanel.OptionsCheckOKResult.Stop)
            {
                bRetValUnchanged = true;
            }
            if (_MyMediaHideNumber.OnOK() == UIC.DialogPanels.OptionsPanels.OptionsTextAndMediaPanel.OptionsCheckOKResult.Stop)
            {
                bRetValUnchanged = true;
            }

            if (old != cap)
            {
                _Provider.SetUserCaption(cap);
                bRetValUnchanged = true;
            }

            return bRetValUnchanged;
        }
        /// <summary>
        /// Adds nothing to the base state.
        /// </summary>
        public override void OnSaveInstanceState(UIC.UIElementModels.MyBundle v)
        {
            base.OnSaveInstanceState(v);
        }

    }
}
