/*
 * Hosts one left-menu page inside a scrollable WinForms panel. The constructor sizes and attaches
 * the panel and a view creator bound to it, and RefreshData rebuilds the page model and its
 * controls from scratch. BeforeDestroy hands the current model its teardown call. The model
 * context exists only after RefreshData, so RefreshData must run before BeforeDestroy or any read
 * of ModelContext. UpdateElementsHeight lets the layout helper recompute control heights within
 * the panel.
 */
using CPC.UI;
using System.Windows.Forms;
using ElmeVex.CD.UICWrapper.UIElements;
using CPC.CpcApi;
using UIC.LeftMenuPages;
using UIC.UIElemetModels;

namespace ElmeVex.CD.UICWrapper
{
    class UicDialogPanel
    {
        Panel _RootPanel = new Panel();

        internal Panel RootPanel
        {
            get { return _RootPanel; }
        }
        ElmeVex.CD.UICWrapper.UIElements.UIElemetModelsViewCreatorWinForms _Creater;

        internal ElmeVex.CD.UICWrapper.UIElements.UIElemetModelsViewCreatorWinForms Creater
        {
            get { return _Creater; }
        }

        UIC.LeftMenuPages.LeftMenuPageModelContext _ModelContext;

        internal UIC.LeftMenuPages.LeftMenuPageModelContext ModelContext
        {
            get { return _ModelContext; }
        }

        ELeftPanelMode _Mode;
        MenuPanelInitParams _Imps = null;

        internal CPC.UI.ELeftPanelMode Mode
        {
            get { return _Mode; }
        }

        public UicDialogPanel(ELeftPanelMode mode,
            MenuPanelInitParams imps,
            int border, Control parent
            )
        {
            _Mode = mode;
            _Imps = imps;

            // Insets the panel by the border on every side of the parent's client area. For
            // example, border 8 in a 400×300 client gives a 384×284 panel at (8,8). The four
            // anchors then keep that inset when the parent resizes.
            _RootPanel.Left = border;
            _RootPanel.Top = border;
            _RootPanel.Width = parent.ClientSize.Width - border * 2;
            _RootPanel.Height = parent.ClientSize.Height - border * 2;
            parent.Controls.Add(_RootPanel);

            _RootPanel.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top | AnchorStyles.Bottom;
            _RootPanel.AutoScroll = true;

            _Creater = new UIElements.UIElemetModelsViewCreatorWinForms(_RootPanel);
            // The creator acts as its own root group.
            _Creater.RootGroup = _Creater;
        }

        public void BeforeDestroy()
        {
            _ModelContext.BeforeDestory();
        }



        internal void RefreshData()
        {
            _RootPanel.SuspendLayout();
            // Old page controls are removed before the new model creates fresh ones, so repeated
            // refreshes don't stack pages.
            _RootPanel.Controls.Clear();
            // Passed by ref to Create and then discarded, so every refresh starts the count at
            // zero.
            int BackBtnPressedCount = 0;

            _ModelContext = LeftMenuPageModelContext.Create(_Mode, _RootPanel, null,
                            _Creater,
                            _Imps, ref BackBtnPressedCount
                            );
            // The model is created and then both after-hooks run, in this order, while layout is
            // suspended, so the panel lays out once at ResumeLayout.
            _ModelContext.AfterCreateLeftPanel();
            _ModelContext.AfterFinishAnimation();
            _RootPanel.ResumeLayout();
        }



        public int UpdateElementsHeight()
        {
            return MyGroupWFLayout.PanelUpdateElementsHeight(_RootPanel);
        }
    }


}
