/*
 * Builds and drives a skinned on-screen menu dialog whose tree of MenuNode items is assembled in
 * InitializeComponent and shown by a single MenuView. Remote-control keys reach the dialog through
 * SendRcKey, which moves the MenuView selection or activates nodes. Each node's Click or Opening
 * handler then acts through the shared Manager, for example on the current graph, the sleep timer
 * or other OSD dialogs. Opening handlers refresh check marks from live state each time a submenu
 * opens. Per-instance flags make one-time text formatting happen only on the first opening.
 */
using System;
using System.Windows.Forms;
using DaldeRix.Skins;
using DaldeRix.Skins.Menu;
using System.Drawing;
using ProgDvbNet.Win;

namespace ElmeVex
{
    public partial class OSDNewMainDialogForm : OSDDialogWnd
    {
        /// <summary>
        /// Static, so each constructor call in editor mode overwrites it with the newest instance's
        /// MenuView; outside editor mode it keeps its previous value.
        /// </summary>
        public static DaldeRix.Skins.MenuView MenuViewForEditor = null;

        /// <summary>
        /// Always reports true, so code that asks the window whether it is a dialog gets the same
        /// answer for every instance.
        /// </summary>
        public override bool IsDialogWnd()
        {
            return true;
        }

        public OSDNewMainDialogForm() : base()
        {
            // Left null here so that UpdateImformation fetches the current program on first use.
            m_pChannel = null;

            // These flags start false for each new form, so one-time submenu setup runs again for
            // every instance.
            m_bSubtitlesInited = false;
            m_bAudioInited = false;
            m_bOptionsInted = false;

            //
            // Required for Windows Form Designer support
            //
            components = null;
            // Must run before MenuView is read below, because InitializeComponent is what creates
            // it.
            InitializeComponent();

            if (m_bInEditorMode)
                MenuViewForEditor = this.MenuView;
        }

        /// <summary>
        /// Returns the MenuView result for OK and digit keys, and false for navigation keys and any
        /// unlisted key, even after the selection has moved.
        /// </summary>
        public override bool SendRcKey(EKeys key)
        {
            switch (key)
            {
                // Ok
                case EKeys.RC_OK:
                    return MenuView.GotoSelected();

                case EKeys.RC_UP:
                case EKeys.RC_LEFT:
                    MenuView.GotoUp();
                    break;

                case EKeys.RC_DOWN:
                case EKeys.RC_RIGHT:
                    MenuView.GotoDown();
                    break;

                case EKeys.RC_0:
                case EKeys.RC_1:
                case EKeys.RC_2:
                case EKeys.RC_3:
                case EKeys.RC_4:
                case EKeys.RC_5:
                case EKeys.RC_6:
                case EKeys.RC_7:
                case EKeys.RC_8:
                case EKeys.RC_9:
                    // Passes the enum's integer value unchanged, so GotoDigit receives whatever
                    // number each RC_ digit member holds.
                    return MenuView.GotoDigit((int)key);
            }

            return false;
        }

        public override void UpdateImformation()
        {
            // The program is looked up only while the field is null, so after the first successful
            // lookup it stays fixed for this form's lifetime.
            if (m_pChannel == null)
            {
                m_pChannel = FilterGraphTools.GetCurrentProgram();
            }

            base.UpdateImformation();
        }

        private void VideoRatioMenuNode_Opening(object sender, OpeningEventArgs e)
        {
            // When the graph has no video stream configurator, PanScan_16_9 is assumed, so the
            // Auto node shows as checked.
            MPEG2VideoStreamConfigurator.ZoomType Mode = (Manager.OnGetCurrentGraph().GetVideoStreamConfigurator() == null) ? MPEG2VideoStreamConfigurator.ZoomType.PanScan_16_9 : Manager.OnGetCurrentGraph().GetVideoStreamConfigurator().GetAspectRatioMode();

            // Exactly one of the four nodes is checked when Mode matches one of these values, and
            // none is checked for any other value.
            Ratio_Auto_menuNode.IsChecked = (Mode == MPEG2VideoStreamConfigurator.ZoomType.PanScan_16_9);
            Ratio_4_3_menuNode.IsChecked = (Mode == MPEG2VideoStreamConfigurator.ZoomType.Normal_4_3);
            Ration_16_9_menuNode.IsChecked = (Mode == MPEG2VideoStreamConfigurator.ZoomType.Full_16_9);
            Ratio_Free_menuNode.IsChecked = (Mode == MPEG2VideoStreamConfigurator.ZoomType.LetterBox_16_9);
        }

        private void ExitMenuNode_Click(object sender, RealClickEventArgs e)
        {
            e.IsRealClick = true;
        }

        private void ServiceEpgMenuNode_Click(object sender, RealClickEventArgs e)
        {
            e.IsRealClick = true;
            if (Manager.ShowEpgDialog != null)
                Manager.ShowEpgDialog();
        }

        private void ServiceTeletextMenuNode_Click(object sender, RealClickEventArgs e)
        {
            e.IsRealClick = true;

            Manager.osdTeletext.Show(m_FromAction);
        }

        private void ServiceRecordmenuNode_Click(object sender, RealClickEventArgs e)
        {
            e.IsRealClick = true;
            Manager.OnAction("Felvétel");
        }

        private void InformationMenuNode_Click(object sender, RealClickEventArgs e)
        {
            e.IsRealClick = true;
            Manager.OnAction("Információ");
        }

        private void MenuView_SelectedNodeChanged(object sender, EventArgs e)
        {
            ((Label)CaptionLabel1).Text = ((MenuView.SelectedNode.Parent == null) ? "TV kézikönyv" : MenuView.SelectedNode.Parent.Text);
        }

        private void MainChannelListMenuNode_Click(object sender, RealClickEventArgs e)
        {
            e.IsRealClick = true;
            Manager.osdChannelList.Show();
        }

        private void PipMenuNode_Click(object sender, RealClickEventArgs e)
        {
            Manager.OnAction("Picture in Picture (PIP)");
        }

        private void VideoZoomMenuNode_Click(object sender, RealClickEventArgs e)
        {
            Manager.osdZoom.Show();
        }

        private void Ratio_Return_MenuNode_Click(object sender, RealClickEventArgs e)
        {
            // Set true only while the small main dialog has a form; this handler is shared by the
            // ratio, audio and subtitles return nodes.
            e.IsRealClick = (Manager.osdSmallMainDialog.m_Form != null);
        }

        /// <summary>
        /// Shared by all four ratio nodes, which tell it apart by sender; a sender matching none of
        /// them keeps the PanScan_16_9 default. Example: a click on Ratio_4_3_menuNode sets
        /// Normal_4_3 and passes it to OnAction together with the current graph.
        /// </summary>
        private void Ratio_Auto_menuNode_Click(object sender, RealClickEventArgs e)
        {
            MPEG2VideoStreamConfigurator.ZoomType ZoomMode = MPEG2VideoStreamConfigurator.ZoomType.PanScan_16_9;

            if (sender == Ratio_Auto_menuNode)
                ZoomMode = MPEG2VideoStreamConfigurator.ZoomType.PanScan_16_9;

            if (sender == Ratio_4_3_menuNode)
                ZoomMode = MPEG2VideoStreamConfigurator.ZoomType.Normal_4_3;

            if (sender == Ration_16_9_menuNode)
                ZoomMode = MPEG2VideoStreamConfigurator.ZoomType.Full_16_9;

            if (sender == Ratio_Free_menuNode)
                ZoomMode = MPEG2VideoStreamConfigurator.ZoomType.LetterBox_16_9;

            e.IsRealClick = true;

            Manager.OnAction(Manager.OnGetCurrentGraph(), ZoomMode);
        }

        ///
        /// Optikons
        ///

        private void TimerMenuNode_Click(object sender, RealClickEventArgs e)
        {
            // Reads the check mark before it changes, so a checked node switches the timer off and
            // an unchecked node switches it on.
            Manager.m_SleepTimer.m_Mode = ((TimerMenuNode.IsChecked) ? Sleeptimer.EMode.SLEEP_OFF : Sleeptimer.EMode.SLEEP_ON);

            e.IsRealClick = true;
        }

        private void OptionsMenuNode_Opening(object sender, OpeningEventArgs e)
        {
            if (!m_bOptionsInted)
            {
                // TimerMenuNode.Text starts as a "{0}" template, and once formatted the
                // placeholder is gone, so the flag stops any later re-format. Example: a minimum
                // delay of 90.5 seconds gives TotalMinutes 1.508, which the int cast truncates to
                // 1.
                TimerMenuNode.Text = string.Format(TimerMenuNode.Text, (int)Manager.m_SleepTimer.m_MinDelay.TotalMinutes);
                m_bOptionsInted = true;
            }

            // Refreshed on every opening, so the check mark follows mode changes made from
            // anywhere else.
            TimerMenuNode.IsChecked = (Manager.m_SleepTimer.m_Mode != Sleeptimer.EMode.SLEEP_OFF);
        }

        /// <summary>
        /// Disposes the designer's component container, if one was set, before the base class
        /// cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.MainChannelListMenuNode = new DaldeRix.Skins.Menu.MenuNode();
            this.MainInformationMenuNode = new DaldeRix.Skins.Menu.MenuNode();
            this.MainServiceMenuNode = new DaldeRix.Skins.Menu.MenuNode();
            this.ServiceRecordmenuNode = new DaldeRix.Skins.Menu.MenuNode();
            this.ServiceEpgMenuNode = new DaldeRix.Skins.Menu.MenuNode();
            this.ServiceTeletextMenuNode = new DaldeRix.Skins.Menu.MenuNode();
            this.SepMenuNode7 = new DaldeRix.Skins.Menu.MenuNode();
            this.ServiceReturnMenuNode = new DaldeRix.Skins.Menu.MenuNode();
            this.SepMenuNode9 = new DaldeRix.Skins.Menu.MenuNode();
            this.VideoRatioMenuNode = new DaldeRix.Skins.Menu.MenuNode();
            this.Ratio_Auto_menuNode = new DaldeRix.Skins.Menu.MenuNode();
            this.Ratio_4_3_menuNode = new DaldeRix.Skins.Menu.MenuNode();
            this.Ration_16_9_menuNode = new DaldeRix.Skins.Menu.MenuNode();
            this.Ratio_Free_menuNode = new DaldeRix.Skins.Menu.MenuNode();
            this.SepMenuNode15 = new DaldeRix.Skins.Menu.MenuNode();
            this.Ratio_Return_MenuNode = new DaldeRix.Skins.Menu.MenuNode();
            this.VideoZoomMenuNode = new DaldeRix.Skins.Menu.MenuNode();
            this.MainExitMenuNode = new DaldeRix.Skins.Menu.MenuNode();
            this.MenuView = new DaldeRix.Skins.MenuView();
            this.PipMenuNode = new DaldeRix.Skins.Menu.MenuNode();
            this.OpenFileMenuNode = new DaldeRix.Skins.Menu.MenuNode();
            this.MainVideoMenuNode = new DaldeRix.Skins.Menu.MenuNode();
            this.SepMenuNode12 = new DaldeRix.Skins.Menu.MenuNode();
            this.VideoReturnMenuNode1 = new DaldeRix.Skins.Menu.MenuNode();
            this.MainAudioMenuNode = new DaldeRix.Skins.Menu.MenuNode();
            this.SepmenuNode16 = new DaldeRix.Skins.Menu.MenuNode();
            this.AudioAutomaticGainControlmenuNode1 = new DaldeRix.Skins.Menu.MenuNode();
            this.SepmenuNode17 = new DaldeRix.Skins.Menu.MenuNode();
            this.AudioReturnmenuNode1 = new DaldeRix.Skins.Menu.MenuNode();
            this.MainSubtitlesMenuNode = new DaldeRix.Skins.Menu.MenuNode();
            this.SepmenuNode121 = new DaldeRix.Skins.Menu.MenuNode();
            this.SubtitlesDisabledMenuNode = new DaldeRix.Skins.Menu.MenuNode();
            this.SubmenuNode17 = new DaldeRix.Skins.Menu.MenuNode();
            this.SubtitlesReturnMenuNode1 = new DaldeRix.Skins.Menu.MenuNode();
            this.MainOptionsMenuNode = new DaldeRix.Skins.Menu.MenuNode();
            this.TimerMenuNode = new DaldeRix.Skins.Menu.MenuNode();
            this.SepMenuNode14 = new DaldeRix.Skins.Menu.MenuNode();
            this.OptionsReturnMenuNode = new DaldeRix.Skins.Menu.MenuNode();
            this.SepMenuNode1 = new DaldeRix.Skins.Menu.MenuNode();
            this.CaptionLabel1 = new DaldeRix.Skins.SkinLabel();
            this.SuspendLayout();
            // 
            // MainChannelListMenuNode
            // 
            this.MainChannelListMenuNode.Digit = 1;
            this.MainChannelListMenuNode.Name = "MainChannelListMenuNode";
            this.MainChannelListMenuNode.Text = "Csatornalista";
            this.MainChannelListMenuNode.Click += new DaldeRix.Skins.RealClickEventHandler(this.MainChannelListMenuNode_Click);
            // 
            // MainInformationMenuNode
            // 
            this.MainInformationMenuNode.Digit = 4;
            this.MainInformationMenuNode.Name = "MainInformationMenuNode";
            this.MainInformationMenuNode.Text = "Jelenlegi adás info";
            this.MainInformationMenuNode.Click += new DaldeRix.Skins.RealClickEventHandler(this.InformationMenuNode_Click);
            // 
            // MainServiceMenuNode
            // 
            this.MainServiceMenuNode.Digit = 5;
            this.MainServiceMenuNode.Name = "MainServiceMenuNode";
            this.MainServiceMenuNode.Nodes.AddRange(new DaldeRix.Skins.Menu.MenuNode[] {
            this.ServiceRecordmenuNode,
            this.ServiceEpgMenuNode,
            this.ServiceTeletextMenuNode,
            this.SepMenuNode7,
            this.ServiceReturnMenuNode});
            this.MainServiceMenuNode.Text = "Szolgáltatás";
            // 
            // ServiceRecordmenuNode
            // 
            this.ServiceRecordmenuNode.Digit = 1;
            this.ServiceRecordmenuNode.Name = "ServiceRecordmenuNode";
            this.ServiceRecordmenuNode.Text = "Felvétel";
            this.ServiceRecordmenuNode.Click += new DaldeRix.Skins.RealClickEventHandler(this.ServiceRecordmenuNode_Click);
            // 
            // ServiceEpgMenuNode
            // 
            this.ServiceEpgMenuNode.Digit = 2;
            this.ServiceEpgMenuNode.Name = "ServiceEpgMenuNode";
            this.ServiceEpgMenuNode.Text = "Elektronikus műsorújság";
            this.ServiceEpgMenuNode.Click += new DaldeRix.Skins.RealClickEventHandler(this.ServiceEpgMenuNode_Click);
            // 
            // ServiceTeletextMenuNode
            // 
            this.ServiceTeletextMenuNode.Digit = 3;
            this.ServiceTeletextMenuNode.Name = "ServiceTeletextMenuNode";
            this.ServiceTeletextMenuNode.Text = "Teletext szolgálat";
            this.ServiceTeletextMenuNode.Click += new DaldeRix.Skins.RealClickEventHandler(this.ServiceTeletextMenuNode_Click);
            // 
            // SepMenuNode7
            // 
            this.SepMenuNode7.Name = "SepMenuNode7";
            this.SepMenuNode7.Text = "------------------------------------------";
            this.SepMenuNode7.Type = DaldeRix.Skins.Menu.MenuNodeType.Title;
            // 
            // ServiceReturnMenuNode
            // 
            this.ServiceReturnMenuNode.Digit = 0;
            this.ServiceReturnMenuNode.Name = "ServiceReturnMenuNode";
            this.ServiceReturnMenuNode.Text = "Vissza";
            this.ServiceReturnMenuNode.Type = DaldeRix.Skins.Menu.MenuNodeType.Return;
            // 
            // SepMenuNode9
            // 
            this.SepMenuNode9.Name = "SepMenuNode9";
            this.SepMenuNode9.Text = "------------------------------------------";
            this.SepMenuNode9.Type = DaldeRix.Skins.Menu.MenuNodeType.Title;
            // 
            // VideoRatioMenuNode
            // 
            this.VideoRatioMenuNode.Digit = 1;
            this.VideoRatioMenuNode.Name = "VideoRatioMenuNode";
            this.VideoRatioMenuNode.Nodes.AddRange(new DaldeRix.Skins.Menu.MenuNode[] {
            this.Ratio_Auto_menuNode,
            this.Ratio_4_3_menuNode,
            this.Ration_16_9_menuNode,
            this.Ratio_Free_menuNode,
            this.SepMenuNode15,
            this.Ratio_Return_MenuNode});
            this.VideoRatioMenuNode.Text = "Képarány";
            this.VideoRatioMenuNode.Opening += new DaldeRix.Skins.OpeningEventHandler(this.VideoRatioMenuNode_Opening);
            // 
            // Ratio_Auto_menuNode
            // 
            this.Ratio_Auto_menuNode.Digit = 1;
            this.Ratio_Auto_menuNode.Name = "Ratio_Auto_menuNode";
            this.Ratio_Auto_menuNode.Text = "4:3-ban Automata";
            this.Ratio_Auto_menuNode.Click += new DaldeRix.Skins.RealClickEventHandler(this.Ratio_Auto_menuNode_Click);
            // 
            // Ratio_4_3_menuNode
            // 
            this.Ratio_4_3_menuNode.Digit = 2;
            this.Ratio_4_3_menuNode.Name = "Ratio_4_3_menuNode";
            this.Ratio_4_3_menuNode.Text = "4:3 arányban";
            this.Ratio_4_3_menuNode.Click += new DaldeRix.Skins.RealClickEventHandler(this.Ratio_Auto_menuNode_Click);
            // 
            // Ration_16_9_menuNode
            // 
            this.Ration_16_9_menuNode.Digit = 3;
            this.Ration_16_9_menuNode.Name = "Ration_16_9_menuNode";
            this.Ration_16_9_menuNode.Text = "16:9 arányban";
            this.Ration_16_9_menuNode.Click += new DaldeRix.Skins.RealClickEventHandler(this.Ratio_Auto_menuNode_Click);
            // 
            // Ratio_Free_menuNode
            // 
            this.Ratio_Free_menuNode.Digit = 4;
            this.Ratio_Free_menuNode.Name = "Ratio_Free_menuNode";
            this.Ratio_Free_menuNode.Text = "Szabad aránytartás";
            this.Ratio_Free_menuNode.Click += new DaldeRix.Skins.RealClickEventHandler(this.Ratio_Auto_menuNode_Click);
            // 
            // SepMenuNode15
            // 
            this.SepMenuNode15.Name = "SepMenuNode15";
            this.SepMenuNode15.Text = "------------------------------------------";
            this.SepMenuNode15.Type = DaldeRix.Skins.Menu.MenuNodeType.Title;
            // 
            // Ratio_Return_MenuNode
            // 
            this.Ratio_Return_MenuNode.Digit = 0;
            this.Ratio_Return_MenuNode.Name = "Ratio_Return_MenuNode";
            this.Ratio_Return_MenuNode.Text = "Vissza";
            this.Ratio_Return_MenuNode.Type = DaldeRix.Skins.Menu.MenuNodeType.Return;
            this.Ratio_Return_MenuNode.Click += new DaldeRix.Skins.RealClickEventHandler(this.Ratio_Return_MenuNode_Click);
            // 
            // VideoZoomMenuNode
            // 
            this.VideoZoomMenuNode.Digit = 2;
            this.VideoZoomMenuNode.Name = "VideoZoomMenuNode";
            this.VideoZoomMenuNode.Text = "Kép nagyítás";
            this.VideoZoomMenuNode.Click += new DaldeRix.Skins.RealClickEventHandler(this.VideoZoomMenuNode_Click);
            // 
            // MainExitMenuNode
            // 
            this.MainExitMenuNode.Digit = 0;
            this.MainExitMenuNode.Name = "MainExitMenuNode";
            this.MainExitMenuNode.Text = "Minden tv nézés leáll. Kilépés";
            this.MainExitMenuNode.Click += new DaldeRix.Skins.RealClickEventHandler(this.ExitMenuNode_Click);
            // 
            // MenuView
            // 
            this.MenuView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MenuView.Location = new System.Drawing.Point(0, 23);
            this.MenuView.Name = "MenuView";
            this.MenuView.Nodes.AddRange(new DaldeRix.Skins.Menu.MenuNode[] {
            this.MainChannelListMenuNode,
            this.PipMenuNode,
            this.OpenFileMenuNode,
            this.MainInformationMenuNode,
            this.MainServiceMenuNode,
            this.SepMenuNode9,
            this.MainVideoMenuNode,
            this.MainAudioMenuNode,
            this.MainSubtitlesMenuNode,
            this.MainOptionsMenuNode,
            this.SepMenuNode1,
            this.MainExitMenuNode});
            this.MenuView.Size = new System.Drawing.Size(380, 452);
            this.MenuView.Style.MainMenu.Disabled.DigitFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
            this.MenuView.Style.MainMenu.Disabled.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.MenuView.Style.MainMenu.Disabled.Shadow = false;
            this.MenuView.Style.MainMenu.Normal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
            this.MenuView.Style.MainMenu.Normal.Shadow = false;
            this.MenuView.Style.MainMenu.Selected.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
            this.MenuView.Style.MainMenu.Selected.Shadow = false;
            this.MenuView.Style.SmallMenu.Disabled.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.MenuView.Style.SmallMenu.Disabled.Shadow = false;
            this.MenuView.Style.SubMenu.Disabled.DigitColor = System.Drawing.SystemColors.ControlText;
            this.MenuView.Style.SubMenu.Disabled.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.MenuView.Style.SubMenu.Disabled.Shadow = false;
            this.MenuView.Style.SubMenu.Normal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
            this.MenuView.Style.SubMenu.Normal.Shadow = false;
            this.MenuView.Style.SubMenu.Selected.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
            this.MenuView.Style.SubMenu.Selected.Shadow = false;
            this.MenuView.TabIndex = 0;
            this.MenuView.Text = "MenuView";
            this.MenuView.SelectedNodeChanged += new System.EventHandler(this.MenuView_SelectedNodeChanged);
            // 
            // PipMenuNode
            // 
            this.PipMenuNode.Digit = 2;
            this.PipMenuNode.Name = "PipMenuNode";
            this.PipMenuNode.Text = "Picture in Picture (PIP)";
            this.PipMenuNode.Click += new DaldeRix.Skins.RealClickEventHandler(this.PipMenuNode_Click);
            // 
            // OpenFileMenuNode
            // 
            this.OpenFileMenuNode.Digit = 3;
            this.OpenFileMenuNode.IsDisabled = true;
            this.OpenFileMenuNode.Name = "OpenFileMenuNode";
            this.OpenFileMenuNode.Text = "Fájl megnyitása - hamarosan";
            // 
            // MainVideoMenuNode
            // 
            this.MainVideoMenuNode.Digit = 6;
            this.MainVideoMenuNode.Name = "MainVideoMenuNode";
            this.MainVideoMenuNode.Nodes.AddRange(new DaldeRix.Skins.Menu.MenuNode[] {
            this.VideoRatioMenuNode,
            this.VideoZoomMenuNode,
            this.SepMenuNode12,
            this.VideoReturnMenuNode1});
            this.MainVideoMenuNode.Text = "Videó";
            // 
            // SepMenuNode12
            // 
            this.SepMenuNode12.Name = "SepMenuNode12";
            this.SepMenuNode12.Text = "------------------------------------------";
            this.SepMenuNode12.Type = DaldeRix.Skins.Menu.MenuNodeType.Title;
            // 
            // VideoReturnMenuNode1
            // 
            this.VideoReturnMenuNode1.Digit = 0;
            this.VideoReturnMenuNode1.Name = "VideoReturnMenuNode1";
            this.VideoReturnMenuNode1.Text = "Vissza";
            this.VideoReturnMenuNode1.Type = DaldeRix.Skins.Menu.MenuNodeType.Return;
            // 
            // MainAudioMenuNode
            // 
            this.MainAudioMenuNode.Digit = 7;
            this.MainAudioMenuNode.Name = "MainAudioMenuNode";
            this.MainAudioMenuNode.Nodes.AddRange(new DaldeRix.Skins.Menu.MenuNode[] {
            this.SepmenuNode16,
            this.AudioAutomaticGainControlmenuNode1,
            this.SepmenuNode17,
            this.AudioReturnmenuNode1});
            this.MainAudioMenuNode.Text = "Hang";
            this.MainAudioMenuNode.Opening += new DaldeRix.Skins.OpeningEventHandler(this.MainAudioMenuNode_Opening);
            // 
            // SepmenuNode16
            // 
            this.SepmenuNode16.Name = "SepmenuNode16";
            this.SepmenuNode16.Text = "------------------------------------------";
            this.SepmenuNode16.Type = DaldeRix.Skins.Menu.MenuNodeType.Title;
            // 
            // AudioAutomaticGainControlmenuNode1
            // 
            this.AudioAutomaticGainControlmenuNode1.Digit = 9;
            this.AudioAutomaticGainControlmenuNode1.Name = "AudioAutomaticGainControlmenuNode1";
            this.AudioAutomaticGainControlmenuNode1.Text = "Autom. hangerő-szabályozás";
            // 
            // SepmenuNode17
            // 
            this.SepmenuNode17.Name = "SepmenuNode17";
            this.SepmenuNode17.Text = "------------------------------------------";
            this.SepmenuNode17.Type = DaldeRix.Skins.Menu.MenuNodeType.Title;
            // 
            // AudioReturnmenuNode1
            // 
            this.AudioReturnmenuNode1.Digit = 0;
            this.AudioReturnmenuNode1.Name = "AudioReturnmenuNode1";
            this.AudioReturnmenuNode1.Text = "Vissza";
            this.AudioReturnmenuNode1.Type = DaldeRix.Skins.Menu.MenuNodeType.Return;
            this.AudioReturnmenuNode1.Click += new DaldeRix.Skins.RealClickEventHandler(this.Ratio_Return_MenuNode_Click);
            // 
            // MainSubtitlesMenuNode
            // 
            this.MainSubtitlesMenuNode.Digit = 8;
            this.MainSubtitlesMenuNode.Name = "MainSubtitlesMenuNode";
            this.MainSubtitlesMenuNode.Nodes.AddRange(new DaldeRix.Skins.Menu.MenuNode[] {
            this.SepmenuNode121,
            this.SubtitlesDisabledMenuNode,
            this.SubmenuNode17,
            this.SubtitlesReturnMenuNode1});
            this.MainSubtitlesMenuNode.Text = "Felirat";
            this.MainSubtitlesMenuNode.Opening += new DaldeRix.Skins.OpeningEventHandler(this.MainSubtitlesMenuNode_Opening);
            // 
            // SepmenuNode121
            // 
            this.SepmenuNode121.Name = "MainChannelListMenuNode";
            this.SepmenuNode121.Text = "------------------------------------------";
            this.SepmenuNode121.Type = DaldeRix.Skins.Menu.MenuNodeType.Title;
            // 
            // SubtitlesDisabledMenuNode
            // 
            this.SubtitlesDisabledMenuNode.Digit = 9;
            this.SubtitlesDisabledMenuNode.Name = "SubtitlesDisabledMenuNode";
            this.SubtitlesDisabledMenuNode.Text = "Letiltás";
            this.SubtitlesDisabledMenuNode.Click += new DaldeRix.Skins.RealClickEventHandler(this.SubtitlesDisabledMenuNode_Click);
            // 
            // SubmenuNode17
            // 
            this.SubmenuNode17.Name = "SubmenuNode17";
            this.SubmenuNode17.Text = "------------------------------------------";
            this.SubmenuNode17.Type = DaldeRix.Skins.Menu.MenuNodeType.Title;
            // 
            // SubtitlesReturnMenuNode1
            // 
            this.SubtitlesReturnMenuNode1.Digit = 0;
            this.SubtitlesReturnMenuNode1.Name = "SubtitlesReturnMenuNode1";
            this.SubtitlesReturnMenuNode1.Text = "Vissza";
            this.SubtitlesReturnMenuNode1.Type = DaldeRix.Skins.Menu.MenuNodeType.Return;
            this.SubtitlesReturnMenuNode1.Click += new DaldeRix.Skins.RealClickEventHandler(this.Ratio_Return_MenuNode_Click);
            // 
            // MainOptionsMenuNode
            // 
            this.MainOptionsMenuNode.Digit = 9;
            this.MainOptionsMenuNode.Name = "MainOptionsMenuNode";
            this.MainOptionsMenuNode.Nodes.AddRange(new DaldeRix.Skins.Menu.MenuNode[] {
            this.TimerMenuNode,
            this.SepMenuNode14,
            this.OptionsReturnMenuNode});
            this.MainOptionsMenuNode.Text = "Opciók";
            this.MainOptionsMenuNode.Opening += new DaldeRix.Skins.OpeningEventHandler(this.OptionsMenuNode_Opening);
            // 
            // TimerMenuNode
            // 
            this.TimerMenuNode.Digit = 1;
            this.TimerMenuNode.Name = "TimerMenuNode";
            this.TimerMenuNode.Text = "{0} percenkénti ki-bekapcsolás";
            this.TimerMenuNode.Click += new DaldeRix.Skins.RealClickEventHandler(this.TimerMenuNode_Click);
            // 
            // SepMenuNode14
            // 
            this.SepMenuNode14.Name = "SepMenuNode14";
            this.SepMenuNode14.Text = "------------------------------------------";
            this.SepMenuNode14.Type = DaldeRix.Skins.Menu.MenuNodeType.Title;
            // 
            // OptionsReturnMenuNode
            // 
            this.OptionsReturnMenuNode.Digit = 0;
            this.OptionsReturnMenuNode.Name = "OptionsReturnMenuNode";
            this.OptionsReturnMenuNode.Text = "Vissza";
            this.OptionsReturnMenuNode.Type = DaldeRix.Skins.Menu.MenuNodeType.Return;
            // 
            // SepMenuNode1
            // 
            this.SepMenuNode1.Name = "SepMenuNode1";
            this.SepMenuNode1.Text = "------------------------------------------";
            this.SepMenuNode1.Type = DaldeRix.Skins.Menu.MenuNodeType.Title;
            // 
            // CaptionLabel1
            // 
            this.CaptionLabel1.BackColor = System.Drawing.Color.DeepSkyBlue;
            this.CaptionLabel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.CaptionLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.25F, System.Drawing.FontStyle.Bold);
            this.CaptionLabel1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.CaptionLabel1.Location = new System.Drawing.Point(0, 0);
            this.CaptionLabel1.Name = "CaptionLabel1";
            this.CaptionLabel1.Size = new System.Drawing.Size(380, 23);
            this.CaptionLabel1.TabIndex = 5;
            this.CaptionLabel1.Text = " Beállítások";
            this.CaptionLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // OSDNewMainDialogForm
            // 
            this.ClientSize = new System.Drawing.Size(380, 475);
            this.Controls.Add(this.MenuView);
            this.Controls.Add(this.CaptionLabel1);
            this.Left = 170;
            this.Name = "OSDNewMainDialogForm";
            this.Top = 50;
            this.ResumeLayout(false);

        }

        #endregion

        #region Designer
        /// <summary>
        /// Designer-created nodes; a node's position in its parent's Nodes array sets its display
        /// order, and its Digit value pairs it with a digit key handled through GotoDigit.
        /// </summary>
        DaldeRix.Skins.Menu.MenuNode MainChannelListMenuNode;
        DaldeRix.Skins.Menu.MenuNode MainInformationMenuNode;
        DaldeRix.Skins.Menu.MenuNode MainServiceMenuNode;
        DaldeRix.Skins.Menu.MenuNode ServiceRecordmenuNode;
        DaldeRix.Skins.Menu.MenuNode ServiceEpgMenuNode;
        DaldeRix.Skins.Menu.MenuNode ServiceTeletextMenuNode;
        DaldeRix.Skins.Menu.MenuNode SepMenuNode7;
        DaldeRix.Skins.Menu.MenuNode ServiceReturnMenuNode;
        DaldeRix.Skins.Menu.MenuNode SepMenuNode9;
        /// <summary>
        /// Its Opening handler re-syncs the four ratio check marks each time this submenu is
        /// entered.
        /// </summary>
        DaldeRix.Skins.Menu.MenuNode VideoRatioMenuNode;
        DaldeRix.Skins.Menu.MenuNode Ratio_Auto_menuNode;
        DaldeRix.Skins.Menu.MenuNode Ratio_4_3_menuNode;
        DaldeRix.Skins.Menu.MenuNode Ration_16_9_menuNode;
        DaldeRix.Skins.Menu.MenuNode Ratio_Free_menuNode;
        DaldeRix.Skins.Menu.MenuNode SepMenuNode15;
        DaldeRix.Skins.Menu.MenuNode Ratio_Return_MenuNode;
        DaldeRix.Skins.Menu.MenuNode VideoZoomMenuNode;
        DaldeRix.Skins.Menu.MenuNode MainExitMenuNode;
        DaldeRix.Skins.Menu.MenuNode OpenFileMenuNode;
        DaldeRix.Skins.Menu.MenuNode PipMenuNode;
        DaldeRix.Skins.Menu.MenuNode MainVideoMenuNode;
        DaldeRix.Skins.Menu.MenuNode SepMenuNode12;
        DaldeRix.Skins.Menu.MenuNode VideoReturnMenuNode1;
        DaldeRix.Skins.Menu.MenuNode MainAudioMenuNode;
        DaldeRix.Skins.Menu.MenuNode SepmenuNode16;
        DaldeRix.Skins.Menu.MenuNode AudioAutomaticGainControlmenuNode1;
        DaldeRix.Skins.Menu.MenuNode SepmenuNode17;
        DaldeRix.Skins.Menu.MenuNode AudioReturnmenuNode1;
        DaldeRix.Skins.Menu.MenuNode MainSubtitlesMenuNode;
        DaldeRix.Skins.Menu.MenuNode SepmenuNode121;
        DaldeRix.Skins.Menu.MenuNode SubtitlesDisabledMenuNode;
        DaldeRix.Skins.Menu.MenuNode SubmenuNode17;
        DaldeRix.Skins.Menu.MenuNode SubtitlesReturnMenuNode1;
        DaldeRix.Skins.Menu.MenuNode MainOptionsMenuNode;
        /// <summary>
        /// Its Text is rewritten in place by OptionsMenuNode_Opening, so the designer value must
        /// keep its {0} placeholder.
        /// </summary>
        DaldeRix.Skins.Menu.MenuNode TimerMenuNode;
        DaldeRix.Skins.Menu.MenuNode SepMenuNode14;
        DaldeRix.Skins.Menu.MenuNode OptionsReturnMenuNode;
        DaldeRix.Skins.Menu.MenuNode SepMenuNode1;
        /// <summary>
        /// Declared as SkinLabel but cast to Label by MenuView_SelectedNodeChanged, which replaces
        /// its text with the parent node's caption, or with a fixed title at the top level.
        /// </summary>
        DaldeRix.Skins.SkinLabel CaptionLabel1;
        #endregion
    }
}
