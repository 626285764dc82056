/*
 * Shows a dialog OSD that lists subtitle streams as labels and marks the current one with a
 * border. The constructor applies the default skin when the manager has no current skin, except in
 * editor mode. UpdateImformation reads the current channel and computes the selected subtitle
 * stream, using -1 when subtitles are disabled. It then borders the label whose Tag equals that
 * index. The Skined handler falls back to the default skin before the channel has been read, then
 * calls SetSkin.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DaldeRix.Skins;

//*****************************************************************************

namespace ElmeVex
{
    //-------------------------------------------------------------------------

    public partial class OSDSubtitlesStreamsForm : OSDForm
    {
        #region Designer generated code

        protected override void Dispose( bool disposing )	
        {
            if( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        } 

        //---------------------------------------------------------------------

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
            // OSDSubtitlesStreamsForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.DisabledLabel);
            this.Controls.Add(this.Stream1Label);
            this.Controls.Add(this.skinLabel2);
            this.Left = 450;
            this.Name = "OSDSubtitlesStreamsForm";
            this.Top = 80;
            this.Load += new System.EventHandler(this.OSDSubtitlesStreamsForm_Load);
            this.Skined += new DaldeRix.Skins.SkinedHandler(this.OSDSubtitlesStreamsForm_Skined);
            this.ResumeLayout(false);

        }

        #endregion

        //---------------------------------------------------------------------

        public OSDSubtitlesStreamsForm()
        {
            // This call is required by the Windows Form Designer.
            components = null;
            InitializeComponent();

            // In editor mode the form is built without touching the manager's skin.
            if (m_bInEditorMode)
                return;

            if (LocalVideoWindowItem.manager.m_CurrentSkin2 == null)
            {
                SetDefaultSkin();
            }
        }

        //---------------------------------------------------------------------

        private void OSDSubtitlesStreamsForm_Load(object sender, EventArgs e)
        {
            // If Stream1Label has no Tag yet, the skin handler is run directly before updating,
            // because UpdateImformation casts each stream label's Tag to int.
            if (Stream1Label.Tag == null)
            {
                this.OSDSubtitlesStreamsForm_Skined(null, null);
            }
            UpdateImformation();
        }

        TPtsChannel m_pChannel = null;
        int m_DeltaHeight = 0;
        sbyte m_Current = 0;
        sbyte m_LastChannelCurrent = 0;

        /// <summary>
        /// Returns value when cond holds and -1 otherwise, so a disabled subtitle OSD selects no
        /// stream index.
        /// </summary>
        private sbyte pass_cond(sbyte value, bool cond)
        {
            return cond ? value : (sbyte)-1;
        }

        // -----

        public override void UpdateImformation()
        {
            m_pChannel = TSHelperTools.ConvertChannel();

            // m_Current is overwritten only when the computed value differs from the last one
            // seen. For example, stream 2 with subtitles enabled gives 2, and disabling the
            // subtitles gives -1.
            if (m_LastChannelCurrent != pass_cond(m_pChannel.CurrentStreamSubtitle, LocalVideoWindowItem.manager.osdSubtitle.m_bEnabled)) 
                m_LastChannelCurrent = m_Current = pass_cond(m_pChannel.CurrentStreamSubtitle, LocalVideoWindowItem.manager.osdSubtitle.m_bEnabled);

            foreach (SkinLabel Stream in m_StreamsLabels)
            {
                int i = (int)Stream.Tag;
                // Exactly the label whose Tag equals m_Current gets a single border; every other
                // label's border is removed.
                Stream.BorderStyle = ((m_Current == i) ? BorderStyle.FixedSingle : BorderStyle.None);
            }

            base.UpdateImformation();
        }

        // -----

        public override bool IsDialogWnd()
        {
            return true;
        }

        // -----

        private void OSDSubtitlesStreamsForm_Skined(object sender, EventArgs e)
        {
            // Before UpdateImformation has read a channel, the default skin is applied first.
            if (m_pChannel == null)
                SetDefaultSkin();

            SetSkin();
        }
    }

    // -----------------------------------------------------------------------

    class OSDWindowHelper_OSDSubtitlesStreamsForm : OSDWindowHelper
    {
        public override string GetName()
        {
            return "OSDSubtitlesStreamsForm";
        }

        public override bool CreateForm()
        {
            // Each call builds a new form instance into the inherited m_Form.
            m_Form = new OSDSubtitlesStreamsForm();
            return true;
        }
    }

    //-------------------------------------------------------------------------

}
