/*
 * Builds a settings panel for a local media folder provider. The constructor creates a path box, a
 * caption box, three display checkboxes and a disable button, each seeded from the provider. On
 * apply, ApplyProviderParams writes back the folder path, lets each checkbox store its own value
 * and stores the trimmed caption. It returns true if any of these changed. No custom button is
 * shown, and saving instance state only defers to the base.
 */
using System;
using Providers.LocalFiles;
using UIC.UIElementModels;
using static CPC.Loc;
using CheckBox = UIC.UIElementModels.CheckBox;
using Folder = UIC.UIElementModels.Folder;

namespace UIC.DialogPanels.TVSourcesDlgPanels.ProvidersDlg
{
    /// <summary>
    /// Settings panel for a local media folder: path, caption and tag/extension/number display
    /// options.
    /// </summary>
    public class LocalFolderProperties : BaseProviderProperties
    {
        /// <summary>
        /// Seeded from the provider's m_Folder; its UI value is written back to m_Folder on apply.
        /// </summary>
        Folder.SimplePath _FolderPanel;
        UIElementModels.TextBoxModel _CaptionTextBox;

        CheckBox.MyMediaCaptionFromTags _MyMediaCaptionFromTags;
        CheckBox.MyMediaHideExt _MyMediaHideExt;
        CheckBox.MyMediaHideNumber _MyMediaHideNumber;

        public LocalFolderProperties(BaseDlgPanel.ContextParams cp, DlgPanelInitParams imps)
          : base(cp, imps)
        {
            // The provider is read through an as-cast to MyMusicFolderProvider and used directly,
            // so this panel works only with that provider type.
            var provider = _Provider as MyMusicFolderProvider;
            _FolderPanel = new Folder.SimplePath(this, "Folder", provider.m_Folder, "path", "");
            _CaptionTextBox = new UIElementModels.TextBox.CaptionTextBox(this, Creator.RootGroup, _Provider.GetCaption());

            // Divider between the path and caption boxes and the three display checkboxes.
            UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
            _MyMediaCaptionFromTags = new CheckBox.MyMediaCaptionFromTags(this, provider);
            _MyMediaHideExt = new CheckBox.MyMediaHideExt(this, provider);
            _MyMediaHideNumber = new CheckBox.MyMediaHideNumber(this, provider);

            UIElementModelsViewCreator.Factory.CreateVerticalDivForButtonsView(Creator.RootGroup);

            // Here the disable button is added unconditionally, not gated by
            // imps.bShowDisableTvSource.
            new OptionsDisableTvSourceButton2(this, _Provider == null ? null : _Provider.GetProviderType().DeviceInfo, _ResultAction);
        }

        public override String GetCustomButtonCaptionOrNull()
        {
            return null;
        }

        protected override bool ApplyProviderParams()
        {
            var provider = _Provider as MyMusicFolderProvider;
            // Compares the UI value with the stored folder before overwriting it, so bRet reflects
            // a real change.
            bool bRet = provider.m_Folder != _FolderPanel.GetValueFromUI();
            provider.m_Folder = _FolderPanel.GetValueFromUI();

            var s = provider.GetCaption();
            // TrimEnd with an empty array trims trailing whitespace.
            var sc = _CaptionTextBox.GetValueFromUI().TrimEnd(new char[] {});
            // Each OnOK runs in its own statement, so all three checkboxes are stored even once
            // bRet is already true. Example: folder unchanged and only HideExt toggled gives bRet
            // false, then true here.
            if (_MyMediaCaptionFromTags.OnOK() != EApplyDialogResult.NoChanged) bRet = true;
            if (_MyMediaHideExt.OnOK() != EApplyDialogResult.NoChanged) bRet = true;
            if (_MyMediaHideNumber.OnOK() != EApplyDialogResult.NoChanged) bRet = true;
            // The user caption is stored only when it differs from the provider's current caption.
            if (s != sc)
            {
              provider.SetUserCaption(sc, true);
              bRet = true;
            }

            // True when the folder, any checkbox or the caption changed.
            return bRet;
        }

        /// <summary>
        /// Adds no panel-specific state; only the base state is saved.
        /// </summary>
        public override void OnSaveInstanceState(MyBundle v)
        {
            base.OnSaveInstanceState(v);
        }

    }
}
