/*
 * An OSD dialog that marks the active subtitle stream by giving the matching label a single
 * border. The constructor runs InitForm early only outside editor mode and when no second skin is
 * loaded. Otherwise the Skined handler runs InitForm if no channel is held, then FillForm. Load
 * also runs that handler when Stream1Label has no Tag yet. UpdateImformation rereads the current
 * channel on each call and compares each stream label's Tag with m_Current.
 */
using System;



using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace ElmeVex
{
    public partial class OSDSubtitlesStreamsForm : DVBSetup.OSDBaseForm
    {
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OSDSubtitlesStreamsForm));
            this.Stream1Label = new DaldeRix.Skins.SkinLabel();
            this.skinLabel2 = new DaldeRix.Skins.SkinLabel();
            this.DisabledLabel = new DaldeRix.Skins.SkinLabel();
            this.SuspendLayout();
            // 
            // Stream1Label
            // 
            resources.ApplyResources(this.Stream1Label, "Stream1Label");
            this.Stream1Label.Name = "Stream1Label";
            // 
            // skinLabel2
            // 
            this.skinLabel2.BackColor = System.Drawing.Color.DeepSkyBlue;
            resources.ApplyResources(this.skinLabel2, "skinLabel2");
            this.skinLabel2.Name = "skinLabel2";
            // 
            // DisabledLabel
            // 
            resources.ApplyResources(this.DisabledLabel, "DisabledLabel");
            this.DisabledLabel.Name = "DisabledLabel";
            // 
            // OSDMainForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.DisabledLabel);
            this.Controls.Add(this.Stream1Label);
            this.Controls.Add(this.skinLabel2);
            this.Left = 450;
            this.Name = "OSDMainForm";
            this.Top = 80;
            this.Load += new System.EventHandler(this.OSDSubtitlesStreamsForm_Load);
            this.Skined += new DaldeRix.Skins.SkinedHandler(this.OSDSubtitlesStreamsForm_Skined);
            this.ResumeLayout(false);

        }

        public OSDSubtitlesStreamsForm()
        {
            InitializeComponent();
            if (m_bInEditorMode)
                return;

            if (DVBSetup.OSDManager.manager.m_CurrentSkin2 == null)
            {
                InitForm();
            }
        }

        void OSDSubtitlesStreamsForm_Load(object sender, EventArgs e)
        {
            if (Stream1Label.Tag == null)
            {
                OSDSubtitlesStreamsForm_Skined(null, null);
            }

            UpdateImformation();
        }

        sbyte Get(sbyte value, bool enabled)
        {
            // The conditional is computed as int, so a disabled stream gives 0xFF, which the cast
            // in the default unchecked context turns into -1.
            return (sbyte)(enabled ? value : 0xFF);
        }

        public override void UpdateImformation()
        {
            m_pChannel = EngineApiWrapper.ChannelsNet.m_CurrentChannel;

            // m_Current is reset only when the channel's value differs from the last one seen;
            // otherwise m_Current keeps whatever value it already holds.
            if (m_LastChannelCurrent != Get(m_pChannel.m_SubtitleCurrent, EngineApiWrapper.Tuner.IsSubtitlesEnabled()))
                m_LastChannelCurrent = m_Current = m_LastChannelCurrent = Get(m_pChannel.m_SubtitleCurrent, EngineApiWrapper.Tuner.IsSubtitlesEnabled());


            int Streams;

            foreach (DaldeRix.Skins.SkinLabel label in m_StreamsLabels)
            {
                // Each label in m_StreamsLabels must carry a boxed int Tag, or the unboxing cast
                // throws.
                Streams = (int)label.Tag;
                label.BorderStyle = (m_Current == Streams) ? System.Windows.Forms.BorderStyle.FixedSingle : System.Windows.Forms.BorderStyle.None;
            }
            base.UpdateImformation();
        }

        public override bool IsDialogWnd()
        {
            return true;
        }

        private void OSDSubtitlesStreamsForm_Skined(object sender, EventArgs e)
        {
            if (m_pChannel == null)
                InitForm();

            FillForm();
        }
    }

    class OSDWindowHelper_OSDSubtitlesStreamsForm : DVBSetup.OSDWindowHelper
    {
        public override string GetName()
        {
            return "SubtitlesStreamsForm";
        }
        public override bool CreateForm()
        {
            m_Form = new ElmeVex.OSDSubtitlesStreamsForm();

            return true;
        }
    }
}
