/*
 * Runs a channel scan from a small dialog, for one transponder the user types in or, in blind
 * mode, for whatever the engine finds by itself. The constructor builds the provider list and the
 * layout. OnScan replaces any earlier ChannelsScannerProcessor and starts a new one with this form
 * as its owner. The processor's AfterFinish callback posts Finish back to the form, which copies
 * the channels into m_ChannelList and enables OK. On close, a leftover processor either applies
 * its blind results or is destroyed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BaseTypes;
using CPC.Scanner;
using Providers;
using L = CPC.Loc.g;

namespace ElmeVex
{
    /// <summary>
    /// Scans one transponder entered by the user through the program's scanner; on OK
    /// m_ChannelList holds the channels found. When the engine can't scan, the status says so.
    /// </summary>
    public class ManualScannerForm : Form, IChannelsScannerProcessorOwner
    {
        public List<Channel> m_ChannelList = new List<Channel>();
        readonly bool _Blind;
        readonly List<Provider> _Provs = new List<Provider>();
        readonly ComboBox _Prov = new ComboBox(), _Pol = new ComboBox();
        readonly NumericUpDown _Freq = new NumericUpDown(), _SR = new NumericUpDown();
        readonly Button _Scan = new Button(), _Ok = new Button();
        readonly Label _Status = new Label();
        /// <summary>
        /// Null until the first scan. Each scan replaces it, and OnFormClosed settles the last one.
        /// </summary>
        ChannelsScannerProcessor _Proc;

        /// <summary>
        /// The public constructor always opens the manual mode, with blind set to false.
        /// </summary>
        public ManualScannerForm(Provider prov, TransponderInfo tr) : this(prov, tr, false) { }

        /// <summary>Blind: no transponder is entered; the engine searches the signals itself.</summary>
        protected ManualScannerForm(Provider prov, TransponderInfo tr, bool blind)
        {
            _Blind = blind;
            Text = L.GetString(blind ? "Blind search" : "Manual search");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            // Only sources that can do manual/blind search (as the menu that opens this dialog).
            foreach (var p in ProvidersManager._m.GetProviders())
                if (p == prov || (p.GetAvailableFunctions() & AvailableFunctions.IsSigma) == AvailableFunctions.IsSigma)
                {
                    _Provs.Add(p);
                    _Prov.Items.Add(p.GetCaption());
                }
            _Prov.DropDownStyle = _Pol.DropDownStyle = ComboBoxStyle.DropDownList;
            _Prov.Width = 220;
            if (_Provs.Count > 0)
                _Prov.SelectedIndex = Math.Max(0, _Provs.IndexOf(prov));
            _Pol.Items.AddRange(new object[] { "H", "V" });
            _Freq.Maximum = 100000;
            _SR.Maximum = 100000;
            if (tr != null)
            {
                // The fields show the stored values divided by 1000 with integer division, so
                // 11766500 shows as 11766. OnScan multiplies by 1000 again, giving 11766000.
                _Freq.Value = tr.m_Frequency / 1000;
                _SR.Value = tr.m_SymbolRate / 1000;
            }
            // Index 1 is "V", which matches m_IsVertPol. With no transponder the choice defaults
            // to "H".
            _Pol.SelectedIndex = tr != null && tr.m_IsVertPol ? 1 : 0;

            var t = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Dock = DockStyle.Fill, Padding = new Padding(8) };
            AddRow(t, "Provider", _Prov);
            // Blind mode leaves out the transponder fields, and OnScan then ignores their values.
            if (!blind)
            {
                AddRow(t, "Frequency", _Freq);
                AddRow(t, "Symbol rate", _SR);
                AddRow(t, "Polarization", _Pol);
            }
            _Status.AutoSize = true;
            t.Controls.Add(_Status);
            t.SetColumnSpan(_Status, 2);
            _Scan.Text = L.GetString("Button_Scan");
            _Scan.Click += OnScan;
            _Ok.Text = L.GetString("OK");
            _Ok.DialogResult = DialogResult.OK;
            _Ok.Enabled = false;
            var close = new Button { Text = L.GetString("Close"), DialogResult = DialogResult.Cancel };
            var b = new FlowLayoutPanel { AutoSize = true };
            b.Controls.AddRange(new Control[] { _Scan, _Ok, close });
            t.Controls.Add(b);
            t.SetColumnSpan(b, 2);
            Controls.Add(t);
            CancelButton = close;
        }

        /// <summary>
        /// Each call adds a localized caption and a control, which fills one row of the two-column
        /// table.
        /// </summary>
        static void AddRow(TableLayoutPanel t, string caption, Control c)
        {
            t.Controls.Add(new Label { Text = L.GetString(caption), AutoSize = true, Anchor = AnchorStyles.Left });
            t.Controls.Add(c);
        }

        void OnScan(object sender, EventArgs e)
        {
            // With nothing selected the scanner gets a null provider, and Start then returns
            // false.
            Provider prov = _Prov.SelectedIndex < 0 ? null : _Provs[_Prov.SelectedIndex];
            var p = new ScannerParams(prov);
            p.m_bBlindSearchMode = p.m_bHardwareBlindSearch = _Blind;
            if (!_Blind)
                p.m_TransponderList = new List<TransponderInfo> { new TransponderInfo { m_Frequency = (int)_Freq.Value * 1000, m_SymbolRate = (int)_SR.Value * 1000, m_IsVertPol = _Pol.SelectedIndex == 1 } };
            // The earlier processor is destroyed before a new scan, so only one exists at a time.
            if (_Proc != null)
                _Proc.Destroy();
            _Proc = new ChannelsScannerProcessor();
            _Proc.OnNewScan(p, this);
            // OK stays off while a scan runs and is turned back on only by Finish.
            _Ok.Enabled = false;
            // Start is false when there is no source or the engine refuses to create its scanner.
            if (!_Proc.Start())
            {
                _Status.Text = L.GetString("Not available");
                return;
            }
            _Scan.Enabled = false;
            _Status.Text = L.GetString("This process can take time");
        }

        void Finish()
        {
            // Cleared first, so a rescan replaces the earlier results instead of adding to them.
            m_ChannelList.Clear();
            for (int i = 0; i < _Proc.ChannelsCount; i++)
                m_ChannelList.Add(_Proc.GetChannel(i));
            _Status.Text = L.GetString("Completed") + " (" + m_ChannelList.Count + ")";
            _Scan.Enabled = true;
            // OK is enabled only when at least one channel was found. For example, 0 channels
            // shows "Completed (0)" with OK still disabled.
            _Ok.Enabled = m_ChannelList.Count > 0;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // A blind search puts what it found into the channel base itself; the manual one
            // leaves m_ChannelList to the caller.
            if (_Proc != null)
            {
                if (_Blind && DialogResult == DialogResult.OK)
                    _Proc.ApplyScannerResult(null);
                else
                    _Proc.Destroy();
            }
            base.OnFormClosed(e);
        }

        /// <summary>
        /// BeginInvoke queues Finish on the thread that owns the form, so the controls are updated
        /// there whichever thread raises this callback.
        /// </summary>
        public void IScannerProcessorOwner_AfterFinish() { BeginInvoke(new Action(Finish)); }
        /// <summary>
        /// The remaining owner callbacks do nothing, because the dialog reports only the final
        /// result.
        /// </summary>
        public void IScannerProcessorOwner_ShowSimpleDeviceListForm() { }
        public void IScannerProcessorOwner_UpdateTranspondersCount(int count) { }
        public void IScannerProcessorOwner_BeforeScanTransponder(TransponderInfo tr) { }
        public void IScannerProcessorOwner_UpdateAfterSkipTransponder() { }
    }
}
