/*
 * Hosts one UIC dialog panel, chosen by an ELeftSideMode, inside a WinForms Panel used as an
 * options page. The panel is made lazily: the first time _MainLayout gets a parent, or RefreshSize
 * or SetFilter is called, TryInit builds the Host, fills it and sizes its elements, while later
 * calls only resize. ModelContext stays null until that first build.
 */
using System;
using System.Windows.Forms;
using ElmeVex.CD.UICWrapper;
using UIC.AppWindows;
using UIC.DialogPanels;
using UIC.DialogPanels.TVSourcesDlgPanel;
using UIC.LeftSide;

namespace ElmeVex.CD.Options
{
    class UICWrapperOptionsPage
    {
        /// <summary>The dialog panel of the page's mode, made by DlgPanelsFactory.</summary>
        class Host : UicDialogPanelBase
        {
            readonly ELeftSideMode _Mode;
            BaseDlgPanel _Model;

            public Host(ELeftSideMode mode, int border, Control parent) : base(border, parent)
            {
                _Mode = mode;
            }

            internal override BaseDlgPanel ModelContext { get { return _Model; } }

            /// <summary>
            /// Asks the factory for the page's panel on the current application window. If it
            /// returns null, an empty BaseDlgPanel on the same create params keeps the model
            /// non-null.
            /// </summary>
            protected override void RefreshDataImp()
            {
                var imps = new DlgPanelInitParams();
                var cp = new DlgPanelsFactory.CreateParams(_Mode, imps, null, _Creator, AppWindowsManager.CurrentWindow, false, 0);
                _Model = DlgPanelsFactory.Create(cp, imps) ?? new BaseDlgPanel(cp.cp);
            }
        }

        private Host _UicDialogPanel;
        private ELeftSideMode _Mode;
        public string Caption;
        public int Level;

        public BaseDlgPanel ModelContext
        {
            get { return _UicDialogPanel == null ? null : _UicDialogPanel.ModelContext; }
        }
        public Panel _MainLayout = new Panel();

        public UICWrapperOptionsPage(ELeftSideMode mode, string caption, int level = 0)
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
            if (_UicDialogPanel == null)
            {
                // The 14-DIP border is converted to pixels for the current display density.
                int shadowSize = CPC.UI.DisplayState.DipToPixels(14);
                _UicDialogPanel = new Host(_Mode, shadowSize, _MainLayout);

                // Layout is suspended while the panel is filled so the new controls are laid out
                // once.
                _MainLayout.SuspendLayout();
                _UicDialogPanel.RefreshData();
                _UicDialogPanel.UpdateElementsHeight();
                _MainLayout.ResumeLayout();
            }
            else
            {
                _UicDialogPanel.UpdateElementsHeight();
            }
        }

        public void RefreshSize()
        {
            TryInit();
        }

        /// <summary>
        /// Shows only the sources of the given kind; the panel rebuilds its elements itself.
        /// </summary>
        public void SetFilter(TvSourcesDevicesSorter.EFilter filter)
        {
            TryInit();
            // TryInit runs first so the panel exists before the filter command is sent to it.
            ModelContext.SendSimpleCommand(EUICSimpleCommands.TvSourceFilter, new TvSourcesRootMenu.UICFilterCommandsArgs() { Filter = filter });
        }
    }
}
