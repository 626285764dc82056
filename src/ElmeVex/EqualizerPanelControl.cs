/*
 * Shows one vertical slider per equalizer band, plus a context menu of presets. InitPanel rebuilds
 * the sliders each time the control becomes visible and after a preset is picked. Each slider's
 * Scroll event writes its band value back to the equalizer. In skin design mode GetEqualizer
 * returns null, so the panel shows ten sliders that change nothing, with a range of -10 to 10, and
 * the preset menu never opens.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using BaseEngine;

namespace ElmeVex
{
    /// <summary>
    /// The equalizer panel of the main window: one slider a band, and the presets on its context menu.
    /// </summary>
    public class EqualizerPanelControl : UserControl
    {
        internal ContextMenuStrip PresetsContextMenuStrip = new ContextMenuStrip();
        readonly bool m_bSkinDesign;
        readonly FlowLayoutPanel m_Bands = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false, AutoScroll = true };

        public EqualizerPanelControl(bool isSkinDesign)
        {
            m_bSkinDesign = isSkinDesign;
            Controls.Add(m_Bands);
            ContextMenuStrip = m_Bands.ContextMenuStrip = PresetsContextMenuStrip;
            // The menu is cancelled when FillPresets returns false, which happens when there is no
            // equalizer or no presets, so an empty menu is never shown.
            PresetsContextMenuStrip.Opening += (o, e) => e.Cancel = !FillPresets();
            // shown: the sliders take the current channel's equalizer
            VisibleChanged += (o, e) => { if (Visible) InitPanel(); };
        }

        IEqualizerImplementation GetEqualizer()
        {
            if (m_bSkinDesign) return null;
            bool panel;
            return CPC.Engines.Main.GetEqualizer(true, out panel);
        }

        /// <summary>Creates the band sliders from the current equalizer (ten empty bands in the skin editor).</summary>
        public void InitPanel()
        {
            m_Bands.Controls.Clear();
            var eq = GetEqualizer();
            // With no equalizer there are ten zero frequencies, and min and max keep -10 and 10.
            List<int> freqs = eq != null ? eq.GetBandsFreq() : new List<int>(new int[10]);
            short min = -10, max = 10;
            List<short> values = eq != null ? eq.GetBandsValues(out min, out max) : null;
            for (int i = 0; i < freqs.Count; i++)
            {
                // A per-iteration copy, so each Scroll handler captures its own band index rather
                // than the loop variable.
                short band = (short)i;
                var tb = new TrackBar { Orientation = Orientation.Vertical, Minimum = min, Maximum = max, TickStyle = TickStyle.None, Width = 30 };
                tb.Height = m_Bands.ClientSize.Height > 40 ? m_Bands.ClientSize.Height - 8 : 80;
                // Clamped because TrackBar.Value throws outside Minimum..Maximum; for example, a
                // value of 15 with a range of -10..10 becomes 10.
                if (values != null && i < values.Count) tb.Value = System.Math.Max(min, System.Math.Min(max, (int)values[i]));
                if (eq != null) tb.Scroll += (o, e) => eq.SetBand(band, (short)tb.Value);
                // For example, 1000 becomes "1 kHz" and 250 becomes "250 Hz".
                new ToolTip().SetToolTip(tb, freqs[i] >= 1000 ? (freqs[i] / 1000f) + " kHz" : freqs[i] + " Hz");
                m_Bands.Controls.Add(tb);
            }
        }

        bool FillPresets()
        {
            PresetsContextMenuStrip.Items.Clear();
            var eq = GetEqualizer();
            if (eq == null) return false;
            short current;
            foreach (var p in eq.GetPressets(out current))
            {
                short id = p.ID;
                var item = new ToolStripMenuItem(p.Name) { Checked = id == current };
                // The sliders are rebuilt so they show the preset's band values.
                item.Click += (o, e) => { eq.SetPreset(id); InitPanel(); };
                PresetsContextMenuStrip.Items.Add(item);
            }
            return PresetsContextMenuStrip.Items.Count > 0;
        }
    }
}
