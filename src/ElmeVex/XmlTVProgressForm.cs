/*
 * Shows a modeless progress window with one bar for long work done on the UI thread. CreateAndShow
 * sets the caption and maximum, shows the form owned by the parent, then sets progress to zero.
 * Each Progress assignment pumps the message queue so the bar can repaint. OnIncProcess adds one
 * per event.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace ElmeVex
{
	public class XmlTVProgressForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ProgressBar progressBar;
		private System.ComponentModel.IContainer components;

		public static XmlTVProgressForm CreateAndShow
		(
			IWin32Window parent,
			string		 caption,
			int			 max
		)
		{
			XmlTVProgressForm form = new XmlTVProgressForm();
			form.Text = caption;
			// Max is set before any Progress value, because the designer's maximum of 5 would
			// reject larger values.
			form.Max = max;

			form.Show(parent);
			form.Progress = 0;

			return form;
		}

		public XmlTVProgressForm()
		{
			InitializeComponent();
		}

		public int Progress
		{
			get
			{
				return progressBar.Value;
			}
			set
			{
				progressBar.Value = value;
				// DoEvents lets the window repaint while the caller keeps the UI thread busy.
				Application.DoEvents();
			}
		}

		public int Max
		{
			get
			{
				return progressBar.Maximum;
			}
			set
			{
				progressBar.Maximum = value;
			}
		}

		/// <summary> one step of an import that reports its steps by event </summary>
		public void OnIncProcess(object sender, EventArgs e)
		{
			// Going past Max makes the ProgressBar setter throw ArgumentOutOfRangeException.
			Progress++;
		}

		private void OnLoad(object sender, EventArgs e)
		{
			// Runs on Load, after Show(parent) has set the owner to center on.
			CenterToParent();
		}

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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(XmlTVProgressForm));
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // progressBar
            // 
            resources.ApplyResources(this.progressBar, "progressBar");
            this.progressBar.Maximum = 5;
            this.progressBar.Name = "progressBar";
            // 
            // XmlTVProgressForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.progressBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "XmlTVProgressForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.OnLoad);
            this.ResumeLayout(false);
        }
	}
}
