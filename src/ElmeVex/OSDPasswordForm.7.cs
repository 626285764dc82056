/*
 * Collects a numeric password from remote-control digit keys and checks it through the parent
 * control when Ok or Right is pressed. A wrong entry shows an error, disables input and starts a
 * one-second timer whose tick hides the form. On close the entry is judged again. A pass switches
 * to the channel held by the helper, and a failure leaves PVR mode or changes to a newly
 * constructed channel key.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using ElmeVex;


namespace ElmeVex
{
	internal partial class OSDPasswordForm : OSDForm
	{
        public OSDPasswordForm(OSDWindowHelper_OSDPasswordForm helper)
        {
		    components = null;
		    InitializeComponent();

            m_helper = helper;
        }
        public override bool IsDialogWnd()
        {
            return true;
        }
        public override bool SendRcKey(Global.EKeys key)
        {
            // Once a wrong password has disabled entry, every key is ignored.
            if (!NumberTextBox.Enabled) return false;

            switch(key)
            {
            case Global.EKeys.RC_1:
            case Global.EKeys.RC_2:
            case Global.EKeys.RC_3:
            case Global.EKeys.RC_4:
            case Global.EKeys.RC_5:
            case Global.EKeys.RC_6:
            case Global.EKeys.RC_7:
            case Global.EKeys.RC_8:
            case Global.EKeys.RC_9:
            case Global.EKeys.RC_0:
			    // Appends the key's numeric enum value as text and redraws the OSD.
			    NumberTextBox.Text += ((int)key).ToString(); 
				RaiseDrawOSD();
				break;
			case Global.EKeys.RC_Left:
				// Left acts as backspace and does nothing on an empty entry.
				if(NumberTextBox.Text.Length > 0)
				{
					NumberTextBox.Text = NumberTextBox.Text.Substring(0,NumberTextBox.Text.Length - 1);
					RaiseDrawOSD();
				}
				break;
			case Global.EKeys.RC_Ok:
			case Global.EKeys.RC_Right:
				if(Global._m.m_ParentControl.OnPasswordCheck(NumberTextBox.Text))
				    return true;
				TextLabel1.Text = ResourceStrings.GetString("PASSWORD_ERROR");
				NumberTextBox.Enabled = false;
				timer1.Enabled = true;
				return false;
            }
			return false;
        }

		//消息处理
		void timer1_Tick(object sender, System.EventArgs e)
		{
			if(!NumberTextBox.Enabled)
			{
				Global.manager.osdPassword.Hide();
			}
		}
        void OSDPasswordForm_FormClosed(object sender, FormClosedEventArgs e)
        {
			// A disabled entry means the password was already rejected. The check is repeated only
			// while entry is still enabled.
			if(!NumberTextBox.Enabled || !Global._m.m_ParentControl.OnPasswordCheck(NumberTextBox.Text))
			{
				if(Global._pvr.IsPvring())
				{
					Global._pvr.ExitPvringMode(true);
				}
				else
				    Global._m.OnChannelChangeByID(new Ctelchannelkey(),Global.CONTROL_OPRATION.NORMAL);
			}
			else
			{
				Global._m.OnChannelChangeByID(m_helper.m_NewChannel,Global.CONTROL_OPRATION.NORMAL);
			}
        }

		#region 代码

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		void InitializeComponent()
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
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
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
		#endregion
	}

    class OSDWindowHelper_OSDPasswordForm : OSDWindowHelper
    {
        public override string GetName()
        {
	        return "Password";
        }
        public override bool CreateForm()
        {
	        m_Form = new OSDPasswordForm(this);
	        return true;
        }

    }
}
