using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DaldeRix.Skins;
using MinoBex;

namespace ElmeVex
{
#if DUPLICATE // built from src/ElmeVex/OSDPasswordForm.cs, src/ElmeVex/OSDWindowHelper_OSDNewSmallMainDialogForm.cs
    internal class OSDPasswordForm : OSDBaseForm
    {
        private IContainer components = null;
        private SkinLabel TextLabel1;
        private SkinLabel skinLabel2;
        private SkinLabel NumberTextBox;
        private System.Windows.Forms.Timer timer1;
        private OSDWindowHelper_OSDPasswordForm m_helper;

        public OSDPasswordForm(OSDWindowHelper_OSDPasswordForm helper)
        {
            m_helper = helper;
            InitializeComponent();
        }

        public override bool IsDialogWnd()
        {
            return true;
        }
        public override bool SendRcKey(EKeys key)
        {
            // A disabled NumberTextBox marks the failed state, so every key is ignored after a
            // wrong PIN.
            if (NumberTextBox.Enabled == false)
                return false;

            switch (key)
            {
                case EKeys.Key_0:
                case EKeys.Key_1:
                case EKeys.Key_2:
                case EKeys.Key_3:
                case EKeys.Key_4:
                case EKeys.Key_5:
                case EKeys.Key_6:
                case EKeys.Key_7:
                case EKeys.Key_8:
                case EKeys.Key_9:
                    {
                            // Appends the key's numeric enum value as text, so the typed PIN
                            // matches the digits only if Key_0 through Key_9 have the values 0
                            // through 9.
                            NumberTextBox.Text += ((Int32)key).ToString();
                            RaiseDrawOSD();
                    }
                    break;
                case EKeys.Key_Backspace:
                    {
                        // Backspace on an empty PIN does nothing and causes no redraw.
                        if (NumberTextBox.Text.Length > 0)
                        {
                            NumberTextBox.Text = NumberTextBox.Text.Substring(0, NumberTextBox.Text.Length - 1);
                            RaiseDrawOSD();
                            
                        }
                    }
                    break;
                case EKeys.Key_Enter:
                case EKeys.Key_Play:
                    {
                        if (MyGlobal.m_ParentControl.IsPasswordCorrect(NumberTextBox.Text) == true)
                        {
                            // The box stays enabled, so FormClosed checks the PIN again and
                            // switches to m_NewChannel.
                            return true;
                        }
                    
                        TextLabel1.Text = PublicStrings.GetString("PASSWORD_NOT_CORRECT");
                        // This also serves as the failure flag that timer1_Tick and
                        // OSDPasswordForm_FormClosed read.
                        NumberTextBox.Enabled = false;
                        // The interval is 1000 ms, so the message stays visible for about a second
                        // before the dialog hides.
                        timer1.Enabled = true;

                        return false;
                    }
            }
            return false;
        }
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (NumberTextBox.Enabled == false)
            {
                manager.osdPassword.Hide();
            }
        }

        private void OSDPasswordForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Closing without a correct PIN counts as a failure too, even if no wrong PIN was
            // entered.
            if (NumberTextBox.Enabled == false || MyGlobal.m_ParentControl.IsPasswordCorrect(NumberTextBox.Text) == false)
            {
                if (myStreamControl.stream.IsTVShown() == true)
                {
                    myStreamControl.stream.StartDiseqc(1);
                }
                else
                {
                    MyGlobal.myServer.OnChannelChangeByID(new CChannelID(), ESetChildChannelMode.CHILD_DONT_SHOW);
                }
            }
            else
            {
                MyGlobal.myServer.OnChannelChangeByID(m_helper.m_NewChannel , ESetChildChannelMode.CHILD_DONT_SHOW);

            }
        }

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OSDPasswordForm));
            this.TextLabel1 = new DaldeRix.Skins.SkinLabel();
            this.skinLabel2 = new DaldeRix.Skins.SkinLabel();
            this.NumberTextBox = new DaldeRix.Skins.SkinLabel();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // TextLabel1
            // 
            resources.ApplyResources(this.TextLabel1, "TextLabel1");
            this.TextLabel1.Name = "TextLabel1";
            // 
            // skinLabel2
            // 
            this.skinLabel2.BackColor = System.Drawing.Color.DeepSkyBlue;
            resources.ApplyResources(this.skinLabel2, "skinLabel2");
            this.skinLabel2.Name = "skinLabel2";
            // 
            // NumberTextBox
            // 
            this.NumberTextBox.BackColor = System.Drawing.Color.White;
            this.NumberTextBox.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.NumberTextBox, "NumberTextBox");
            this.NumberTextBox.Name = "NumberTextBox";
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // OSDPasswordForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.NumberTextBox);
            this.Controls.Add(this.skinLabel2);
            this.Controls.Add(this.TextLabel1);
            this.Left = 235;
            this.Name = "OSDPasswordForm";
            this.Top = 230;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OSDPasswordForm_FormClosed);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
#endif

    class OSDWindowHelper_OSDPasswordForm : OSDWindowHelper
    {
        public CChannelID m_NewChannel;

        public override string GetName() { return "OSDPasswordForm"; }
        public override bool CreateForm()
        {
            m_Form = new OSDPasswordForm(this);
            return true;
        }
    }
#if DUPLICATE // built from src/ElmeVex/OSDPasswordForm.cs, src/ElmeVex/OSDWindowHelper_OSDNewSmallMainDialogForm.cs
    class OSDWindowHelper_OSDNewSmallMainDialogForm : OSDWindowHelper
    {
        public override string GetName() { return "OSDNewSmallMainDialogForm"; }
        public override bool CreateForm()
        {
            m_Form = new OSDNewSmallMainDialogForm();
            return true;
        }
    }
#endif
}
