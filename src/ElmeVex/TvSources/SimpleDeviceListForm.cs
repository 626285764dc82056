/*
 * Lists the detected tuner devices one row per device, copying the geometry of the designer
 * template rows: SatPanel gives the main column and panel2 gives the column for the two
 * network-module file types. On Load it fetches the device list, saves the scan-position status
 * and builds the rows. Ticking or clearing a row's checkbox changes that device's state, sends the
 * enabled set back, reloads the list and the manager tree, and rebuilds every row. The static
 * ShowDiseqDialog switches between this form and AdvancedDeviceListForm on Retry, reopens the
 * dialog while OK leaves the tree incomplete, and restores the saved state on Cancel.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ProPlugin;
using MeldaTraEngine;
using ElmeVex.Diseq;
using ElmeVex.bc;

namespace ElmeVex.TvSources
{
    public partial class SimpleDeviceListForm : Form
    {
        /// <summary>
        /// Filled by CDeviceInfo.GetList on Load and again after each enable change; InitPanel
        /// sorts it in place.
        /// </summary>
        List<CDeviceInfo> m_Devices = new List<CDeviceInfo>();
        /// <summary>
        /// One entry per row currently on MainPanel; InitPanel removes all of them before it builds
        /// the rows again.
        /// </summary>
        List<CTunerPanel> m_TunerPanel = new List<CTunerPanel>();
        /// <summary>
        /// Its status is saved on Load before anything can change, and it is checked again in the
        /// OK handler.
        /// </summary>
        CScanPostions m_ScanPositions = new CScanPostions();

        public SimpleDeviceListForm()
        {
            InitializeComponent();
            DialogPositionStore.Registration(this);
        }

        /// <summary>
        /// Runs when a row's checkbox no longer matches its device state. It passes every device
        /// whose state counts as enabled to CDeviceInfo.Set, fetches the list again, reloads the
        /// tree and rebuilds all rows, so the row whose handler called this is replaced.
        /// </summary>
        void SendEnabledList()
        {
            Cursor tempCursor = Cursor;
            Cursor = Cursors.WaitCursor;
            List<CDeviceInfo> enabled_list = new List<CDeviceInfo>();
            foreach (CDeviceInfo x in m_Devices)
            {
                if (Action.IsDeviceEnabled(x.m_State))
                    enabled_list.Add(x);
            }
            CDeviceInfo.Set(enabled_list);
            CDeviceInfo.GetList(m_Devices, false);
            CManager._m.LoadTree(null);

            InitPanel();
            Cursor = tempCursor;
        }

        /// <summary>
        /// Case-insensitive: itv.device gives 0, progmediaclient.device gives 1 for SubID 4 and 2
        /// for SubID 0, and anything else gives -1, so ordinary devices sort ahead of the network
        /// modules.
        /// </summary>
        static int GetSortIndex(CDeviceInfo x)
        {
            string fileName = x.m_FileName.ToLower();
            if (fileName == "itv.device")
                return 0;
            if (fileName == "progmediaclient.device")
            {
                if (x.m_ID.m_SubID == 4u)
                    return 1;
                if (x.m_ID.m_SubID == 0u)
                    return 2;
            }
            return -1;
        }

        /// <summary>
        /// Orders by GetSortIndex, then puts API version 200 or above first, then file name, then
        /// m_Name2. Example: two ordinary devices with API 150 and 210 give 0 - 1 = -1, and the
        /// method returns 1, so the 210 device comes first.
        /// </summary>
        static int stCompareDevices(CDeviceInfo x, CDeviceInfo y)
        {
            int iSortX = GetSortIndex(x);
            int iSortY = GetSortIndex(y);
            int iSort = iSortX - iSortY;
            if (iSort != 0)
                return iSort;

            int xNewApi = (x.m_ApiVersion < 200) ? 0 : 1;
            int yNewApi = (y.m_ApiVersion < 200) ? 0 : 1;
            int newApi = xNewApi - yNewApi;
            if (newApi != 0)
                return -newApi;

            if (x.m_FileName != y.m_FileName)
                return string.Compare(x.m_FileName, y.m_FileName);
            return string.Compare(x.m_Name2, y.m_Name2);
        }

        /// <summary>
        /// Stacks the rows in each column from SatPanel.Top in steps of SatPanel.Height + 2. With
        /// Top 20 and Height 30, the rows sit at 20, 52 and 84.
        /// </summary>
        void InitPanel()
        {
            m_Devices.Sort(stCompareDevices);

            while (m_TunerPanel.Count > 0)
            {
                MainPanel.Controls.Remove(m_TunerPanel[0].m_Panel);
                m_TunerPanel.RemoveAt(0);
            }

            int iTop = SatPanel.Top;
            int iTopIptv = SatPanel.Top;
            foreach (CDeviceInfo x in m_Devices)
            {
                // Takes the type from the manager's live tuner, because the row constructor picks
                // the LNB button text and visibility from m_ID.m_Type.
                if (x.m_State == EDeviceState.torunningstate)
                {
                    CTuner tuner = CManager._m.GetTunerForDevice(x.m_ID);
                    if (tuner != null)
                        x.m_ID.m_Type = tuner.m_DeviceID.m_Type;
                }

                // Devices that fail IsGoodDeviceForSimple or are not present get no row.
                if (CManager.IsGoodDeviceForSimple(x) &&
                    (x.m_State != EDeviceState.notpresentstate))
                {
                    CTunerPanel tunerPanel = new CTunerPanel(this, x);
                    bool netModule = IsNetModule(x);

                    if (netModule)
                    {
                        // Only network modules are moved to panel2's column; other rows keep the
                        // Left copied from SatPanel's bounds.
                        tunerPanel.m_Panel.Left = panel2.Left;
                        tunerPanel.m_Panel.Top = iTopIptv;
                        iTopIptv += SatPanel.Height + 2;
                    }
                    else
                    {
                        tunerPanel.m_Panel.Top = iTop;
                        iTop += SatPanel.Height + 2;
                    }
                    MainPanel.Controls.Add(tunerPanel.m_Panel);
                    m_TunerPanel.Add(tunerPanel);
                }
            }

            // The template panels stay on the form, hidden, because each new row reads its bounds
            // and texts from them.
            SatPanel.Visible = false;
            panel2.Visible = false;
            {
                // Tab order is given first to rows in panel2's column and then to the rest, each
                // group in sorted order; the column is known by comparing Left with panel2.Left.
                int index = 0;
                foreach (CTunerPanel x in m_TunerPanel)
                {
                    if (x.m_Panel.Left == panel2.Left)
                        x.m_Panel.TabIndex = index++;
                }
                foreach (CTunerPanel x in m_TunerPanel)
                {
                    if (x.m_Panel.Left != panel2.Left)
                        x.m_Panel.TabIndex = index++;
                }
            }
        }

        /// <summary>
        /// Matches the same two file names that GetSortIndex ranks, whatever the SubID.
        /// </summary>
        private static bool IsNetModule(CDeviceInfo info)
        {
            string sFileName = info.m_FileName.ToLower();
            return (sFileName == "itv.device") || (sFileName == "progmediaclient.device");
        }

        private void SimpleDeviceListForm_Load(object sender, EventArgs e)
        {
            CDeviceInfo.GetList(m_Devices, false);
            m_ScanPositions.SaveStatus();
            InitPanel();
        }

        /// <summary>
        /// Saves the tree before the scan-position check; the button's DialogResult of OK closes
        /// the dialog after this handler returns.
        /// </summary>
        private void OkButton11_Click(object sender, EventArgs e)
        {
            CManager._m.SaveTree(null);
            m_ScanPositions.CheckAndAddNewChannel(this);
        }

        /// <summary>
        /// Runs on every close, whatever the result, so the next ShowDiseqDialog reads Mode 2 when
        /// it chooses the form.
        /// </summary>
        private void SimpleDeviceListForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            IniFiles.CIniFile iniFile = new IniFiles.CIniFile(CMyOptions.GetConfigName());
            iniFile.WriteInt("NewDeviceList", "Mode", 2);
        }

        /// <summary>
        /// When if_need is true and the tree is already complete, it returns false without showing
        /// anything; in every other case it returns true.
        /// </summary>
        public static bool ShowDiseqDialog(IWin32Window owner, bool if_need)
        {
            // check any LNB is not tuned
            if (if_need && CManager._m.IsTreeComplited())
                return false;

            CSaveDeviceAndDiseqState state = new CSaveDeviceAndDiseqState();
            state.Save();

            IniFiles.CIniFile iniFile = new IniFiles.CIniFile(CMyOptions.GetConfigName());
            AdvancedDeviceListForm.EMode mode = (AdvancedDeviceListForm.EMode)iniFile.ReadInt("NewDeviceList", "Mode", 0);
            // A missing key reads as 0. The simple form is chosen only if the stored mode is not
            // Advanced and the manager accepts simple mode.
            bool bSimple = (mode != AdvancedDeviceListForm.EMode.Advanced) && CManager._m.IsGoodForSimple();

            DialogResult dr;
            // The dialog opens again after Retry, which switches the form kind, and after OK while
            // the tree is still incomplete, keeping the same form kind.
            do
            {
                Form tunerListForm;
                if (!bSimple)
                {
                    tunerListForm = new AdvancedDeviceListForm();
                }
                else
                    tunerListForm = new SimpleDeviceListForm();
                dr = tunerListForm.ShowDialog(owner);
                tunerListForm.Dispose();

                if (dr == DialogResult.Retry)
                    bSimple = !bSimple;
            }
            while ((dr == DialogResult.Retry) || ((dr == DialogResult.OK) && !CManager._m.IsTreeComplited()));

            // Closing with the title-bar close box also returns Cancel, so it also restores the
            // state saved before the loop.
            if (dr == DialogResult.Cancel)
                state.Restore();

            return true;
        }

        /// <summary>
        /// One device row: a checkbox, an LNB or multiplex button and an options button, with
        /// bounds and texts copied from the designer template controls.
        /// </summary>
        class CTunerPanel
        {
            SimpleDeviceListForm m_owner;
            public CheckBox m_Caption;
            public Button m_OptionsButton;
            public Button m_LnbButton;
            public Panel m_Panel;
            public CLnb m_Lnb;
            public CTuner m_Tuner;
            CDeviceInfo m_DeviceInfo;

            public CTunerPanel(SimpleDeviceListForm form, CDeviceInfo devInfo)
            {
                m_owner = form;
                m_DeviceInfo = devInfo;

                m_Caption = new CheckBox();
                m_Caption.Bounds = form.SatelliteCheckBox.Bounds;
                m_Caption.Text = devInfo.m_Name2;
                m_Caption.Checked = Action.IsDeviceEnabled(devInfo.m_State);
                // The handler is attached after Checked is set, so setting the first value does
                // not trigger SendEnabledList.
                m_Caption.CheckedChanged += SatelliteCheckBox_CheckedChanged;

                m_LnbButton = new Button();
                m_LnbButton.Bounds = form.LnbButton.Bounds;
                m_LnbButton.Click += Lnb_Click;
                // DVB-S uses the template's LNB text, other types use the multiplex-list label,
                // and ATSC or Unknown hide the button.
                if (m_DeviceInfo.m_ID.m_Type == ETunerTypes.DVBS)
                    m_LnbButton.Text = form.LnbButton.Text;
                else
                    m_LnbButton.Text = GlobalResources.Strings.GetString("NewDeviceTree_Actions_Multiplexs");
                m_LnbButton.Visible = (m_DeviceInfo.m_ID.m_Type != ETunerTypes.ATSC) &&
                    (m_DeviceInfo.m_ID.m_Type != ETunerTypes.Unknown);

                m_OptionsButton = new Button();
                m_OptionsButton.Bounds = form.SatOptionsButton.Bounds;
                m_OptionsButton.Click += Options_Click;
                m_OptionsButton.Text = form.SatOptionsButton.Text;

                m_Panel = new Panel();
                m_Panel.Bounds = form.SatPanel.Bounds;
                m_Panel.Controls.Add(m_Caption);
                m_Panel.Controls.Add(m_LnbButton);
                m_Panel.Controls.Add(m_OptionsButton);

                // Network modules hide the LNB button and move Options into its place.
                if (IsNetModule(m_DeviceInfo))
                {
                    m_LnbButton.Visible = false;
                    m_OptionsButton.Left = m_LnbButton.Left;
                }

                // A device with no tuner gets an unparented CTuner, so later calls on m_Tuner need
                // no null check.
                m_Tuner = CManager._m.GetTunerForDevice(devInfo.m_ID);
                if (m_Tuner == null)
                    m_Tuner = new CTuner(null /* parent */);

                // Only DVB-S rows get m_Lnb, reusing a CLnb already on port 0; Lnb_Click treats a
                // null m_Lnb as the cable path.
                if (devInfo.m_ID.m_Type == ETunerTypes.DVBS)
                {
                    if ((m_Tuner.GetPort(0) != null) && (m_Tuner.GetPort(0) is CLnb))
                        m_Lnb = (CLnb)m_Tuner.GetPort(0);
                    else
                        m_Lnb = new CLnb(m_Tuner);
                }

                // Called directly to set the buttons' enabled state and colour; when the checkbox
                // already matches the state, SendEnabledList is not called.
                SatelliteCheckBox_CheckedChanged(null, null);
                UpdateColor();
            }

            void Options_Click(object sender, EventArgs e)
            {
                BDASettingsForm.ShowDeviceDialog(m_owner, m_DeviceInfo.m_ID, false);
                UpdateColor();
            }

            /// <summary>
            /// On the satellite path an accepted dialog attaches the LNB to port 0 only if that
            /// port is empty. The tree is saved even when either dialog is cancelled.
            /// </summary>
            void Lnb_Click(object sender, EventArgs e)
            {
                if (m_Lnb != null)
                {
                    if (m_Lnb.ShowDialog(m_owner) &&
                        (m_Tuner.GetPort(0) == null))
                        m_Tuner.SetPort(0, m_Lnb);
                }
                else // cable
                {
                    CableTrListForm dlg = new CableTrListForm(m_Tuner);
                    dlg.m_TransponderListID = m_Tuner.GetTranspondersListFile(false);
                    if (dlg.ShowDialog(m_owner) == DialogResult.OK)
                    {
                        m_Tuner.SetTranspondersListFile(dlg.m_TransponderListID);
                    }
                    dlg.Dispose();
                }
                CManager._m.SaveTree(null);
                UpdateColor();
            }

            void SatelliteCheckBox_CheckedChanged(object sender, EventArgs e)
            {
                // Changes state only on a mismatch: checked means torunningstate, cleared means
                // offstate.
                if (m_Caption.Checked != Action.IsDeviceEnabled(m_DeviceInfo.m_State))
                {
                    if (m_Caption.Checked)
                        m_DeviceInfo.m_State = EDeviceState.torunningstate;
                    else
                        m_DeviceInfo.m_State = EDeviceState.offstate;

                    m_owner.SendEnabledList();
                }

                m_OptionsButton.Enabled = m_Caption.Checked;
                m_LnbButton.Enabled = m_Caption.Checked;

                UpdateColor();
            }

            /// <summary>
            /// Test-type devices colour the options button and others the LNB button; a hidden
            /// button is left unchanged. Red means checked with an incomplete tuner tree, and
            /// cleared rows always use the form's colour.
            /// </summary>
            void UpdateColor()
            {
                Button btn = m_LnbButton;
                if (m_DeviceInfo.m_ID.m_Type == ETunerTypes.Test)
                    btn = m_OptionsButton;

                if (!btn.Visible)
                    return;

                bool iValid = true;
                if (m_Caption.Checked)
                    iValid = m_Tuner.IsTreeComplited();

                btn.ForeColor = iValid ? m_owner.ForeColor : System.Drawing.Color.Red;
            }
        }
    }
}
