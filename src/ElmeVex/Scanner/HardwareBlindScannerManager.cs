/*
 * Runs a hardware blind search for transponders in a modal dialog, then passes the transponders it
 * found to a normal channel scan. Start remembers the current channel, starts the scanner with the
 * dialog as its target and shows the dialog; only an OK result stops the scanner and runs the
 * channel scan, which then switches back to the remembered channel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CPC.Engines;
using BaseTypes;
using CPC.Scanner;
using Logging.Implements;
using UIC.PlatformDepended;
using UIC.PlatformDepended.API;
using Logging;
using System.Windows.Forms;
using DaldeRix.Skins;

namespace ElmeVex.Scanner
{
    public class HardwareBlindScannerManager
    {
        private BaseTypes.Channel _LastChannel;
        private HardwareBlindSearchForm _Form = null;
        private System.Windows.Forms.IWin32Window _Owner;
        private HardwareTransponderScanner _Scanner = new HardwareTransponderScanner();
        public HardwareTransponderScanner Scanner { get { return _Scanner; } }

        public bool Start(IWin32Window owner, Providers.Provider prov, List<DvbHardwareScannerBand> presets)
        {
            _Owner = owner;
            _Form = new HardwareBlindSearchForm(this, prov);
            _LastChannel = CPC.Engines.CurrentChannelStore.UI_GetCurrent_Channel();
            // The scanner is started before the dialog is shown, so it is already running while
            // the dialog is open.
            _Scanner.Start(_Form, prov, presets);

            // Any result other than OK skips the channel scan; the method returns true either way.
            if (_Form.ShowDialog(owner) == DialogResult.OK)
            {
                Stop();
                DoNormalScanOfTransponder();
            }
            return true;
        }

        public void DoNormalScanOfTransponder()
        {
            List<TransponderInfo> trs = _Scanner.GetTransponders();
            // With no transponders, only an error sound plays: no channel scan runs and the
            // channel is not restored.
            if (trs.Count < 1)
                UiSounds.PlayError();//user canceled or some error ocured
            else
            {
                ChannelsScannerParams chScanParams = new ChannelsScannerParams(_Scanner.Provider);
                chScanParams.m_NitScanMode = CPC.Engines.Settings.EnginesSettings.DVBEngine.m_NitMode;
                chScanParams.m_TransponderList = _Scanner.GetTransponders();
                ScannerForm fr = new ScannerForm(chScanParams, new CPC.Scanner.ChannelsScannerProcessor());
                // Results are applied for any result except Cancel.
                if (fr.ShowDialog(_Owner) != DialogResult.Cancel)
                {
                    fr.ApplyResultAfterScanner(_Owner, true);
                }
                // Runs whether or not the scan was cancelled, switching back to the channel
                // remembered in Start.
                if (_LastChannel != null)
                    Main.SetCurrentChannel(new SetChannelParams(_LastChannel, false));
            }
        }

        public void Stop()
        {
            _Scanner.Stop();
        }
    }
}
