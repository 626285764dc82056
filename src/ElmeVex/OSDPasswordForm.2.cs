/*
 * A masked PIN entry dialog for the OSD. Digit keys build the secret string while the label shows
 * one asterisk per digit, and escape or OK checks the code through the parent control. A failed
 * check disables entry and starts a one-second timer that hides the form. Closing the form then
 * decides which channel to tune.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DaldeRix.Skins;
using EngineInterface;
using ProgDvbNet.Win;

namespace ElmeVex
{
	/// <summary>
	/// Summary description for OSDPassword.
	/// </summary>
	internal partial class OSDPasswordForm : OSDFromHelper
	{
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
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
		#endregion

		public OSDPasswordForm(OSDWindowHelper_OSDPasswordForm helper)
		{
			m_Password = "";
			m_helper = helper;

			InitializeComponent();		
		}

		public override Boolean IsDialogWnd() { return true; }			

		public override Boolean SendRcKey(EKeys key)
		{
			// After a wrong PIN has disabled entry, every key is refused until the timer hides the
			// form.
			if(!NumberTextBox.Enabled)
				return false;

			switch(key)
			{
				case EKeys.KEY_0:
				case EKeys.KEY_1:
				case EKeys.KEY_2:
				case EKeys.KEY_3:
				case EKeys.KEY_4:
				case EKeys.KEY_5:
				case EKeys.KEY_6:
				case EKeys.KEY_7:
				case EKeys.KEY_8:
				case EKeys.KEY_9:
                    // Appends the key's integer enum value as text, keeping m_Password in step
                    // with the asterisks.
                    m_Password += ((int)key).ToString();
					NumberTextBox.Text += "*";
					RaiseDrawOSD();
					break;
				case EKeys.KEY_DELETE:
				{
					// The mask length guards both strings because they grow and shrink together,
					// so delete on an empty entry does nothing.
					if(this.NumberTextBox.Text.Length > 0)
					{
						m_Password = m_Password.Substring(0, m_Password.Length-1);
                        NumberTextBox.Text = this.NumberTextBox.Text.Substring(0, this.NumberTextBox.Text.Length - 1);
						RaiseDrawOSD();
					}
					break;
				}
				case EKeys.KEY_ESCAPE:
				case EKeys.KEY_OK:
				{
					// Escape also submits the PIN instead of cancelling, and true is returned only
					// when the code is accepted.
					if(manager.m_ParentControl.ItemChangePincode(m_Password))
					{
						return true;
					}
					else
					{
						TextLabel1.Text = LocRm.GetString("IncorectPinCode");
						NumberTextBox.Enabled = false;
						timer1.Enabled = true;
					}
					return false;
				}
			}
			return false;
		}

		private void timer1_Tick(object sender, EventArgs e)
		{
			if(!NumberTextBox.Enabled)
				manager.osdPassword.Hide();
		}

        private void OSDPasswordForm_FormClosed(object sender, FormClosedEventArgs e)
        {
			// The flag makes the channel choice run only once, even if the close event fires
			// again.
			if(m_closed)
				return;

			m_closed = true;

			// The PIN is checked again here. On failure the previous channel from history is
			// restored, or a default channel id if there is no history.
			if(NumberTextBox.Enabled && manager.m_ParentControl.ItemChangePincode(m_Password))
				api.ActionList_SetChannel(new ChannelSelection(m_helper.m_NewChannel));
			else if(ChannelHistory.Instance.CanGoBack())
				ChannelHistory.Instance.GoBack(1);
			else
				api.ActionList_SetChannel(new ChannelSelection(default(ChannelId)));
        }
	}
}
