using System;
using System.Windows.Forms;
using CommonWin32;
using CPC;
using CPC.Engines;
using CPC.UI;
using DaldeRix;
using MPEG;
using Providers;
using ElmeVex.CD.UICWrapper;
using UIC.LeftMenuPages;
using UIC.UIElemetModels;
using UIC.UIElementModels;

namespace ElmeVex.CD.Options
{
    /// <summary>
    /// Hosts one settings page panel, which is built lazily the first time the page gets a parent
    /// or is shown.
    /// </summary>
    class UICWrapperOptionsPage : UIC.UIElemetModels.UIElemetModelsViewCreator.ILeftMenuPageOwnerApi
    {
        private UicDialogPanel _UicDialogPanel;
        private ELeftPanelMode _Mode;
        public string Caption;
        public int Level;

        public UIC.LeftMenuPages.LeftMenuPageModelContext ModelContext
        {
            // Null until the page has been initialised.
            get { return _UicDialogPanel == null ? null : _UicDialogPanel.ModelContext; }
        }
        public Panel _MainLayout = new Panel();

        public UICWrapperOptionsPage(ELeftPanelMode mode, string caption, int level = 0)
        {
            _Mode = mode;
            Level = level;
            Caption = caption;
            _MainLayout.ParentChanged += new EventHandler(_MainLayout_ParentChanged);
        }

        void _MainLayout_ParentChanged(object sender, EventArgs e)
        {
            TryInit();
        }

        void TryInit()
        {
            // First call builds the panel, later calls only recompute the element heights.
            if (_UicDialogPanel == null)
            {
                int shadowSize = CPC.UI.DisplayState.DipToPixels(14);
                _UicDialogPanel = new UicDialogPanel(_Mode, new MenuPanelInitParams(), shadowSize, _MainLayout);
                _UicDialogPanel.Creater.LeftMenuPageOwnerApi = this;

                RefreshData();

                // Applies a simple mode set earlier through SimpleMode, which may have happened
                // before the panel existed.
                _UicDialogPanel.ModelContext.SwitchSimpleMode(_SaveSimpleValue, _LastAvailableFunctions);
            }
            else
            {
                _UicDialogPanel.UpdateElementsHeight();
            }
        }

        internal void RefreshData()
        {
            // Layout is suspended on the outer and inner panels so the refresh and height update
            // cause one layout pass.
            _MainLayout.SuspendLayout();
            _UicDialogPanel.RootPanel.SuspendLayout();
            _UicDialogPanel.RefreshData();
            _UicDialogPanel.UpdateElementsHeight();
            _UicDialogPanel.RootPanel.ResumeLayout();
            _MainLayout.ResumeLayout();

        }

        public bool SetSettings(bool isDefault, AllSettings s)
        {
            // Settings that arrive before the panel exists are skipped. The panel reads its values
            // when it is built.
            if (_UicDialogPanel != null)
            {
                _UicDialogPanel.ModelContext.UpdateSettingsOnUI(s);
            }
            return true;
        }

        public void SwitchToThisPage()
        {
            TryInit();
        }

        public EApplyDialogResult GetSettings(AllSettings s)
        {
            // A page that was never opened has nothing to apply.
            if (_UicDialogPanel == null) return EApplyDialogResult.eadrcrNotChanged;

            EApplyDialogResult r = _UicDialogPanel.ModelContext.ApplyOptions();
            return r;
        }

        public EApplyDialogResult AnyChangesForApply(AllSettings s)
        {
            return EApplyDialogResult.eadrcrNotChanged;
        }

        bool _SaveSimpleValue;
        AvailableFunctions _LastAvailableFunctions;
        /// <summary>
        /// The values are stored so that a panel built later starts in the same mode.
        /// </summary>
        public void SimpleMode(bool simple, AvailableFunctions af)
        {
            _LastAvailableFunctions = af;
            _SaveSimpleValue = simple;
            if (_UicDialogPanel != null)
            {
                _UicDialogPanel.ModelContext.SwitchSimpleMode(simple, af);
            }
        }

        #region ILeftMenuPageOwnerApi Members

        public void ILeftMenuPageOwnerApi_SetFocus(int index)
        {

        }

        public void ILeftMenuPageOwnerApi_UpdateAfterVisibleChange()
        {
            // Assumes the panel exists, because the call comes from elements that live inside it.
            _UicDialogPanel.UpdateElementsHeight();
        }

        public void ILeftMenuPageOwnerApi_AddButtonsTo(UIC.LeftMenuPages.LeftMenuPageModelContext context, IGroup panel)
        {

        }
        #endregion
    }
}
