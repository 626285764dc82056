/*
 * Runs an electronic programme guide scan on an EPGScanner and shows its progress in a fixed
 * dialog. The constructor reads the scanner's total step count once and sets the localized
 * captions. Showing the form starts the scanner and the 250 ms timer. Each tick calls OnTimer,
 * which either finishes the scan, saving the guide storage and closing the form, or refreshes the
 * displayed figures. Any close goes through FormClosing, which stops the scanner.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using BaseTypes;
using BaseEngine;
using IxroTor;
using CPC;
using ElmeVex.CD.EPG;

using PLoc = ElmeVex.PLoc;


namespace ElmeVex.UiEpg
{
	/// <summary>
	/// Summary description for EpgScannerForm.
	/// </summary>
	public class EpgScannerForm : NotMainBaseForm
	{
        GroupBox StateGroupBox1;
        TextBox TransponderTextBox2;
        Label TotalInBaselabel2;
        Label TotalReceivedLabel1;
        ProgressBar progressBar1;
        Button StopButton2;
		Label TimeLeftlabel7;
		Label Elapsedlabel6;
		Label ProgressTrLabel;
        Label QuailityLabel2;
        Label Levellabel1;
        ProgressBar QualityProgressBar;
        ProgressBar LevelProgressBar;
        Label LeftTimeLabel;
        Label ElapsedTimeLabel;
        Label TotalInBaseCounterlabel3;
        Label TotalReceivedCounterlabel4;
        GroupBox SourceGroupBox1;
        System.Windows.Forms.Timer SignalTimer;

		#region Private declarations
        /// <summary>
        /// Set once in the constructor and used by every handler, so the constructor's argument
        /// must not be null.
        /// </summary>
        EPGScanner Scanner = null;
        string SourceFormatString = "";
        string m_ScannedFormat = "";
		/// <summary>
		/// Holds -1 only until the constructor reads the scanner's total. After that it is the
		/// progress bar maximum and the divisor for the time estimate.
		/// </summary>
		int m_TotalStepsCache = -1;
        DateTime m_StartTime = DateTime.Now;
        IContainer components = null;
		#endregion

		#region Public methods

		/// <summary>
		/// The designer controls must exist before the captions, widths and Maximum below are set
		/// on them, so InitializeComponent runs first.
		/// </summary>
		public EpgScannerForm(EPGScanner sc)
			:base()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			AfterInitializeComponent();

			this.Scanner = sc;
			
			// These capture the designer texts, but lines 73-74 overwrite both with plain format
			// strings. The localized caption and label text are therefore not used as formats.
			SourceFormatString = SourceGroupBox1.Text;
			m_ScannedFormat = ProgressTrLabel.Text;

            // The total is read once, when the dialog is built, and is then used for both the bar
            // maximum and the "{0}/{1}" text. If the scanner's step count changes later, the
            // display will not follow it.
            m_TotalStepsCache = this.Scanner.GetTotalSteps();
			progressBar1.Maximum = m_TotalStepsCache;
			
			this.Text = CPC.Loc.g.GetString("Scanner_Caption") ;
			m_ScannedFormat = "{0}/{1}";
			this.SourceFormatString = "{0}";

			// The label is widened to its parent's client width and right-aligned, so the step
			// counter ends at the right edge.
			ProgressTrLabel.Width = ProgressTrLabel.Parent.ClientSize.Width;
			ProgressTrLabel.TextAlign = ContentAlignment.MiddleRight;

			PLoc.SetAutoSizeFromRight(Levellabel1, LevelProgressBar, PLoc.P.GetString("Indicator_Signal_Level") );
			PLoc.SetAutoSizeFromRight(QuailityLabel2, QualityProgressBar, PLoc.P.GetString("Indicator_Signal_Quality") );
			PLoc.SetAutoSizeFromRight(Elapsedlabel6, ElapsedTimeLabel, CPC.Loc.g.GetString("Scanner_Elapsed") );
            PLoc.SetAutoSizeFromRight(TimeLeftlabel7, LeftTimeLabel, CPC.Loc.g.GetString("Scanner_Left") );
            
			PLoc.SetAutoSizeFromRight(TotalReceivedLabel1, this.TotalReceivedCounterlabel4, PLoc.P.GetString("EPG_Total") );
			// The total-in-base caption is given an empty text here.
			PLoc.SetAutoSizeFromRight(TotalInBaselabel2, this.TotalInBaseCounterlabel3, "" );

			// TotalInBaseCounterlabel3 stays hidden, and no code writes to it.
			this.TotalInBaseCounterlabel3.Visible = false;			// нехай буде :)

            // The designer gives this button DialogResult.Abort, so clicking it closes the form
            // when it is shown with ShowDialog. That close reaches FormClosing and stops the scan.
            this.StopButton2.Text = CPC.Loc.g.GetString("Stop");
		}
		//-----------------------------------------------------------------------
		private void EpgScannerForm_Shown(object sender, System.EventArgs e)
		{
            // The scan begins only after the form is shown, and the first refresh happens right
            // away instead of waiting 250 ms for the first timer tick. Passing true forces the
            // transponder fields to fill in.
            Scanner.StartScanner();
            UpdateAllDataByTimer(true);
			SignalTimer.Enabled = true;
		}
		//-----------------------------------------------------------------------
		private void EpgScannerForm_FormClosing(object sender, FormClosingEventArgs e)
		{
            // Every way of closing the form stops the scanner, whether Abort, the close box or the
            // Close() call at the end of a finished scan.
            Scanner.StopScanner();
        }
		//-----------------------------------------------------------------------
		private void UpdateAllDataByTimer(bool IsTransponderChanged)
		{
			// When false, the transponder text, source caption, step bar and step counter keep
			// their last values, because all four are written only in UpdateTransponderParameters.
			if ( IsTransponderChanged )
			{
                UpdateTransponderParameters();
			}

            SignalInfo si = null;
            DeviceID did = Scanner.GetCurrentDeviceID();
            // An empty device ID, or a tuner without a state, resets both signal bars to zero.
            si = ( ! did.IsEmpty() ) ? SignalStatesManager._m.GetTunerState(did) : null;
            if (si != null)
            {
                // The signal bars keep the designer's default 0 to 100 range, so these values must
                // fall inside it, or setting Value throws ArgumentOutOfRangeException.
                LevelProgressBar.Value = si.LevelOrQuality;
                QualityProgressBar.Value = si.QualityOrLevel;
            }
            else
            {
                LevelProgressBar.Value = 0;
                QualityProgressBar.Value = 0;
            }
            // Received counts and times refresh on every call, whether or not the transponder
            // changed.
            UpdateFormDataProc();
		}
		//-----------------------------------------------------------------------
		private void SignalTimer_Tick(object sender, System.EventArgs e)
		{
			bool IsTransponderChanged = false;
            // OnTimer both advances the scan and reports the outcome. A true result means the scan
            // has finished, so the guide storage is saved before the dialog closes. Otherwise the
            // out flag decides whether the transponder fields are read again.
            if (Scanner.OnTimer(out IsTransponderChanged))
			{
                // перезаписываем файл
                EPG.EpgInstance.MainStorage.SaveAll("EpgScanner");
				// The guide is saved before Close, so it is written while the scanner is still
				// running. FormClosing then calls StopScanner.
				Close();
			}
			else
			{
				// Passes on the flag that OnTimer set, so the transponder fields are re-read only
				// when the scanner reports a change.
				UpdateAllDataByTimer(IsTransponderChanged);
			}
		}
		//-----------------------------------------------------------------------
		private void UpdateTransponderParameters()
		{
            // A null transponder clears the text box instead of building a caption.
            TransponderInfo tpd = Scanner.GetCurrentTransponder();
            this.TransponderTextBox2.Text = (tpd == null) ? "" : Tools.TransponderInfoExt.GetTransponderCaption(tpd, Scanner.GetTunerType());
			
			// The format is "{0}" at this point, so the group box shows only the source caption.
			this.SourceGroupBox1.Text = string.Format(this.SourceFormatString, 
						Scanner.GetCurrentSourceCaption() );

			// The bar's Maximum is the cached total, so the scanner's step number has to stay
			// between 0 and that total.
			this.progressBar1.Value = Scanner.GetStepNumber();
			this.ProgressTrLabel.Text = string.Format(this.m_ScannedFormat, Scanner.GetStepNumber(), this.m_TotalStepsCache);
		}
        //-----------------------------------------------------------------------
        private string MyTimeSpanToString(TimeSpan ts)
        {
            // This trims the fraction and then drops everything up to the first colon. For
            // example, "01:02:03.456" becomes "02:03", so the hours and any days are not shown.
            string s = ts.ToString();
            int p = s.IndexOf('.');
            if (p > -1) s = s.Substring(0, p);
            p = s.IndexOf(':');
            if (p > -1) s = s.Substring(p + 1);
            return s;
        }
		//-----------------------------------------------------------------------
        private void UpdateFormDataProc()
		{
            // Shows this scan's received count against the storage's total event count, for
            // example "120/4500".
            this.TotalReceivedCounterlabel4.Text = Scanner.GetReceivedCounter().ToString() + "/" + EPG.EpgInstance.MainStorage.GetTotalEventsCount().ToString() ;

			// m_StartTime is set when the form is constructed, not when the scan starts.
			TimeSpan ts = DateTime.Now - this.m_StartTime;
            this.ElapsedTimeLabel.Text = MyTimeSpanToString( ts );
		
			// This guard also keeps the estimate below from dividing by zero.
			if ( Scanner.GetStepNumber() > 0 ) 
			{
				// Remaining time is the average time per finished step times the steps still left.
				// With 30 s elapsed after 3 of 12 steps this gives 30/3*9 = 90 s. The division
				// happens before the multiplication, so the tick count cannot overflow here.
				// Before the first step finishes, the label keeps its previous text.
				ts = TimeSpan.FromTicks(ts.Ticks / Scanner.GetStepNumber()*(this.m_TotalStepsCache - Scanner.GetStepNumber()));
                this.LeftTimeLabel.Text = MyTimeSpanToString(ts);
			}
		}

		#endregion
		//-----------------------------------------------------------------------
		protected override void Dispose(bool disposing)
		{
			// SignalTimer was created with this container, so disposing the container also
			// disposes the timer.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		//-----------------------------------------------------------------------
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.StateGroupBox1 = new System.Windows.Forms.GroupBox();
            this.TotalInBaseCounterlabel3 = new System.Windows.Forms.Label();
            this.TotalReceivedCounterlabel4 = new System.Windows.Forms.Label();
            this.ProgressTrLabel = new System.Windows.Forms.Label();
            this.TimeLeftlabel7 = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.Elapsedlabel6 = new System.Windows.Forms.Label();
            this.TotalInBaselabel2 = new System.Windows.Forms.Label();
            this.LeftTimeLabel = new System.Windows.Forms.Label();
            this.TotalReceivedLabel1 = new System.Windows.Forms.Label();
            this.ElapsedTimeLabel = new System.Windows.Forms.Label();
            this.TransponderTextBox2 = new System.Windows.Forms.TextBox();
            this.StopButton2 = new System.Windows.Forms.Button();
            this.QuailityLabel2 = new System.Windows.Forms.Label();
            this.Levellabel1 = new System.Windows.Forms.Label();
            this.QualityProgressBar = new System.Windows.Forms.ProgressBar();
            this.LevelProgressBar = new System.Windows.Forms.ProgressBar();
            this.SourceGroupBox1 = new System.Windows.Forms.GroupBox();
            this.SignalTimer = new System.Windows.Forms.Timer(this.components);
            this.StateGroupBox1.SuspendLayout();
            this.SourceGroupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // StateGroupBox1
            // 
            this.StateGroupBox1.Controls.Add(this.TotalInBaseCounterlabel3);
            this.StateGroupBox1.Controls.Add(this.TotalReceivedCounterlabel4);
            this.StateGroupBox1.Controls.Add(this.ProgressTrLabel);
            this.StateGroupBox1.Controls.Add(this.TimeLeftlabel7);
            this.StateGroupBox1.Controls.Add(this.progressBar1);
            this.StateGroupBox1.Controls.Add(this.Elapsedlabel6);
            this.StateGroupBox1.Controls.Add(this.TotalInBaselabel2);
            this.StateGroupBox1.Controls.Add(this.LeftTimeLabel);
            this.StateGroupBox1.Controls.Add(this.TotalReceivedLabel1);
            this.StateGroupBox1.Controls.Add(this.ElapsedTimeLabel);
            this.StateGroupBox1.Location = new System.Drawing.Point(9, 10);
            this.StateGroupBox1.Margin = new System.Windows.Forms.Padding(2);
            this.StateGroupBox1.Name = "StateGroupBox1";
            this.StateGroupBox1.Padding = new System.Windows.Forms.Padding(2);
            this.StateGroupBox1.Size = new System.Drawing.Size(346, 110);
            this.StateGroupBox1.TabIndex = 0;
            this.StateGroupBox1.TabStop = false;
            // 
            // TotalInBaseCounterlabel3
            // 
            this.TotalInBaseCounterlabel3.AutoSize = true;
            this.TotalInBaseCounterlabel3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.TotalInBaseCounterlabel3.Location = new System.Drawing.Point(117, 85);
            this.TotalInBaseCounterlabel3.Name = "TotalInBaseCounterlabel3";
            this.TotalInBaseCounterlabel3.Size = new System.Drawing.Size(37, 13);
            this.TotalInBaseCounterlabel3.TabIndex = 18;
            this.TotalInBaseCounterlabel3.Text = "10000";
            // 
            // TotalReceivedCounterlabel4
            // 
            this.TotalReceivedCounterlabel4.AutoSize = true;
            this.TotalReceivedCounterlabel4.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.TotalReceivedCounterlabel4.Location = new System.Drawing.Point(117, 64);
            this.TotalReceivedCounterlabel4.Name = "TotalReceivedCounterlabel4";
            this.TotalReceivedCounterlabel4.Size = new System.Drawing.Size(31, 13);
            this.TotalReceivedCounterlabel4.TabIndex = 17;
            this.TotalReceivedCounterlabel4.Text = "1232";
            // 
            // ProgressTrLabel
            // 
            this.ProgressTrLabel.AutoSize = true;
            this.ProgressTrLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.ProgressTrLabel.Location = new System.Drawing.Point(16, 12);
            this.ProgressTrLabel.Name = "ProgressTrLabel";
            this.ProgressTrLabel.Size = new System.Drawing.Size(96, 13);
            this.ProgressTrLabel.TabIndex = 12;
            this.ProgressTrLabel.Text = "Scanned {0} of {1}";
            // 
            // TimeLeftlabel7
            // 
            this.TimeLeftlabel7.AutoSize = true;
            this.TimeLeftlabel7.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.TimeLeftlabel7.Location = new System.Drawing.Point(231, 85);
            this.TimeLeftlabel7.Name = "TimeLeftlabel7";
            this.TimeLeftlabel7.Size = new System.Drawing.Size(53, 13);
            this.TimeLeftlabel7.TabIndex = 16;
            this.TimeLeftlabel7.Text = "Time left :";
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(16, 29);
            this.progressBar1.Margin = new System.Windows.Forms.Padding(2);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(314, 19);
            this.progressBar1.TabIndex = 8;
            // 
            // Elapsedlabel6
            // 
            this.Elapsedlabel6.AutoSize = true;
            this.Elapsedlabel6.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.Elapsedlabel6.Location = new System.Drawing.Point(211, 64);
            this.Elapsedlabel6.Name = "Elapsedlabel6";
            this.Elapsedlabel6.Size = new System.Drawing.Size(73, 13);
            this.Elapsedlabel6.TabIndex = 15;
            this.Elapsedlabel6.Text = "Elapsed time :";
            // 
            // TotalInBaselabel2
            // 
            this.TotalInBaselabel2.AutoSize = true;
            this.TotalInBaselabel2.Location = new System.Drawing.Point(38, 85);
            this.TotalInBaselabel2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.TotalInBaselabel2.Name = "TotalInBaselabel2";
            this.TotalInBaselabel2.Size = new System.Drawing.Size(74, 13);
            this.TotalInBaselabel2.TabIndex = 5;
            this.TotalInBaselabel2.Text = "Total in base :";
            // 
            // LeftTimeLabel
            // 
            this.LeftTimeLabel.AutoSize = true;
            this.LeftTimeLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.LeftTimeLabel.Location = new System.Drawing.Point(290, 85);
            this.LeftTimeLabel.Name = "LeftTimeLabel";
            this.LeftTimeLabel.Size = new System.Drawing.Size(34, 13);
            this.LeftTimeLabel.TabIndex = 14;
            this.LeftTimeLabel.Text = "00:00";
            // 
            // TotalReceivedLabel1
            // 
            this.TotalReceivedLabel1.AutoSize = true;
            this.TotalReceivedLabel1.Location = new System.Drawing.Point(31, 64);
            this.TotalReceivedLabel1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.TotalReceivedLabel1.Name = "TotalReceivedLabel1";
            this.TotalReceivedLabel1.Size = new System.Drawing.Size(81, 13);
            this.TotalReceivedLabel1.TabIndex = 4;
            this.TotalReceivedLabel1.Text = "Total received :";
            // 
            // ElapsedTimeLabel
            // 
            this.ElapsedTimeLabel.AutoSize = true;
            this.ElapsedTimeLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.ElapsedTimeLabel.Location = new System.Drawing.Point(290, 64);
            this.ElapsedTimeLabel.Name = "ElapsedTimeLabel";
            this.ElapsedTimeLabel.Size = new System.Drawing.Size(34, 13);
            this.ElapsedTimeLabel.TabIndex = 13;
            this.ElapsedTimeLabel.Text = "00:00";
            // 
            // TransponderTextBox2
            // 
            this.TransponderTextBox2.Location = new System.Drawing.Point(16, 26);
            this.TransponderTextBox2.Margin = new System.Windows.Forms.Padding(2);
            this.TransponderTextBox2.Name = "TransponderTextBox2";
            this.TransponderTextBox2.ReadOnly = true;
            this.TransponderTextBox2.Size = new System.Drawing.Size(314, 20);
            this.TransponderTextBox2.TabIndex = 1;
            this.TransponderTextBox2.TabStop = false;
            this.TransponderTextBox2.WordWrap = false;
            // 
            // StopButton2
            // 
            this.StopButton2.DialogResult = System.Windows.Forms.DialogResult.Abort;
            this.StopButton2.Location = new System.Drawing.Point(280, 241);
            this.StopButton2.Margin = new System.Windows.Forms.Padding(2);
            this.StopButton2.Name = "StopButton2";
            this.StopButton2.Size = new System.Drawing.Size(75, 23);
            this.StopButton2.TabIndex = 3;
            this.StopButton2.Text = "Abort";
            this.StopButton2.UseVisualStyleBackColor = true;
            // 
            // QuailityLabel2
            // 
            this.QuailityLabel2.AutoSize = true;
            this.QuailityLabel2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.QuailityLabel2.Location = new System.Drawing.Point(165, 81);
            this.QuailityLabel2.Name = "QuailityLabel2";
            this.QuailityLabel2.Size = new System.Drawing.Size(45, 13);
            this.QuailityLabel2.TabIndex = 3;
            this.QuailityLabel2.Text = "Quality :";
            // 
            // Levellabel1
            // 
            this.Levellabel1.AutoSize = true;
            this.Levellabel1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.Levellabel1.Location = new System.Drawing.Point(171, 56);
            this.Levellabel1.Name = "Levellabel1";
            this.Levellabel1.Size = new System.Drawing.Size(39, 13);
            this.Levellabel1.TabIndex = 2;
            this.Levellabel1.Text = "Level :";
            // 
            // QualityProgressBar
            // 
            this.QualityProgressBar.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.QualityProgressBar.Location = new System.Drawing.Point(216, 81);
            this.QualityProgressBar.Name = "QualityProgressBar";
            this.QualityProgressBar.Size = new System.Drawing.Size(113, 19);
            this.QualityProgressBar.TabIndex = 1;
            // 
            // LevelProgressBar
            // 
            this.LevelProgressBar.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.LevelProgressBar.Location = new System.Drawing.Point(216, 56);
            this.LevelProgressBar.Name = "LevelProgressBar";
            this.LevelProgressBar.Size = new System.Drawing.Size(113, 19);
            this.LevelProgressBar.TabIndex = 0;
            // 
            // SourceGroupBox1
            // 
            this.SourceGroupBox1.Controls.Add(this.LevelProgressBar);
            this.SourceGroupBox1.Controls.Add(this.QualityProgressBar);
            this.SourceGroupBox1.Controls.Add(this.QuailityLabel2);
            this.SourceGroupBox1.Controls.Add(this.Levellabel1);
            this.SourceGroupBox1.Controls.Add(this.TransponderTextBox2);
            this.SourceGroupBox1.Location = new System.Drawing.Point(9, 125);
            this.SourceGroupBox1.Margin = new System.Windows.Forms.Padding(2);
            this.SourceGroupBox1.Name = "SourceGroupBox1";
            this.SourceGroupBox1.Padding = new System.Windows.Forms.Padding(2);
            this.SourceGroupBox1.Size = new System.Drawing.Size(346, 112);
            this.SourceGroupBox1.TabIndex = 4;
            this.SourceGroupBox1.TabStop = false;
            this.SourceGroupBox1.Text = "Source [{0}]";
            // 
            // SignalTimer
            // 
            this.SignalTimer.Interval = 250;
            this.SignalTimer.Tick += new System.EventHandler(this.SignalTimer_Tick);
            // 
            // EpgScannerForm
            // 
            this.ClientSize = new System.Drawing.Size(368, 272);
            this.Controls.Add(this.SourceGroupBox1);
            this.Controls.Add(this.StopButton2);
            this.Controls.Add(this.StateGroupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EpgScannerForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "EPG Updating";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.EpgScannerForm_FormClosing);
            this.Shown += new System.EventHandler(this.EpgScannerForm_Shown);
            this.StateGroupBox1.ResumeLayout(false);
            this.StateGroupBox1.PerformLayout();
            this.SourceGroupBox1.ResumeLayout(false);
            this.SourceGroupBox1.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion

	}

}
