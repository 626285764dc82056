/*
 * Settings page for a local media folder source. It shows the folder path, a display caption and
 * three checkboxes for how item captions are built, plus a disable-source button.
 * ApplyProviderParams writes the folder and caption to the MyMusicFolderProvider and lets each
 * checkbox commit. It returns true if any of these changed.
 */
using System;
using CPC.Loc;
using UIC.LeftSide;
using UIC.UIElementModels;
using static UIC.AppWindows.AppWindow;
using Providers;
using UIC.AppElements;
using UIC.RightSide;
using UIC.UIElementModels.Folder;
using UIC.UIElementModels.TextBox;
using Providers.LocalFiles;
using Providers.LocalFiles.FoldersIndexer;
using UIC.UIElementModels.CheckBox;

namespace UIC.TVSources
{
    public class LocalFolderProperties : BaseProviderProperties
    {
        SimplePath _FolderPanel;
        TextBoxModel _CaptionTextBox;

        private MyMediaCaptionFromTags _MyMediaCaptionFromTags;
        private MyMediaHideExt _MyMediaHideExt;
        private MyMediaHideNumber _MyMediaHideNumber;

        public LocalFolderProperties(object parentView, ContextParams cp, LeftSideInitParams imps) : base(cp, imps)
        {
            // This assumes _Provider is a MyMusicFolderProvider; otherwise provider is null and
            // the folder panel line throws.
            MyMusicFolderProvider provider = _Provider as MyMusicFolderProvider;

            _FolderPanel = new UIC.UIElementModels.Folder.SimplePath(this, "Folder", provider.m_Folder, "path", "");
            _CaptionTextBox = new UIC.UIElementModels.TextBox.CaptionTextBox(this, Creator.RootGroup, _Provider.GetCaption());

            UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);

            _MyMediaCaptionFromTags = new UIC.UIElementModels.CheckBox.MyMediaCaptionFromTags(this, provider);
            _MyMediaHideExt = new UIC.UIElementModels.CheckBox.MyMediaHideExt(this, provider);
            _MyMediaHideNumber = new UIC.UIElementModels.CheckBox.MyMediaHideNumber(this, provider);


            UIElementModelsViewCreator.Factory.CreateVerticalDivForButtonsView(Creator.RootGroup);

            // This button is added without the bHideDisableSource check used on the other pages.
            new UIC.UIElementModels.OptionsDisableTvSourceButton2(this, _Provider == null ? null : _Provider.GetProviderType().DeviceInfo, _ResultAction);
        }

        public override string GetCustomButtonCaptionOrNull()
        {
            return null;
        }

        protected override bool ApplyProviderParams()
        {
            MyMusicFolderProvider prov = _Provider as MyMusicFolderProvider;

            // The folder change is judged against the raw UI value before it is stored.
            bool bRes = (prov.m_Folder != _FolderPanel.GetValueFromUI());

            prov.m_Folder = _FolderPanel.GetValueFromUI();        

            var old = _Provider.GetCaption();
            // Trailing whitespace is removed before comparing, so "News " against a stored "News"
            // counts as unchanged.
            var New = _CaptionTextBox.GetValueFromUI().TrimEnd();

            // Every checkbox's OnOK runs whatever earlier results were, since each one commits its
            // own value.
            if (_MyMediaCaptionFromTags.OnOK() == EModify.Changed)
                bRes = true;

            if (_MyMediaHideExt.OnOK() == EModify.Changed)
                bRes = true;
            if (_MyMediaHideNumber.OnOK() == EModify.Changed)
                bRes = true;

            if (old != New)
            {
                _Provider.SetUserCaption(New, true);
                bRes = true;
            }

            return bRes;
        }

        /// <summary>
        /// Only defers to the base; nothing page-specific is saved.
        /// </summary>
        public override void OnSaveInstanceState(MyBundle v)
        {
            base.OnSaveInstanceState(v);
        }

    }
}
