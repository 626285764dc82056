using System;
using System.Windows.Forms;

namespace ElmeVex.CD
{
    public partial class DownloadingProgressForm : Form
    {
        AutoUpdater.ERequestData m_RequestData;

        public DownloadingProgressForm()
        {
            InitializeComponent();
            bc.DialogPositionStore.Registration(this);
        }

        private void DownloadingProgressForm_Shown(object sender, EventArgs e)
        {
            Statelabel1.Text = "";
            Urllabel1.Text = "";
            // Subscribe before Start so no step is missed; FormClosing removes the handler again.
            AutoUpdater._m.OnProgressStep += new AutoUpdater.ProgressStepEventHandler(ProgressStepEvent);
            int nSteps = AutoUpdater._m.CalcStepsCounter(m_RequestData);
            progressBar1.Maximum = nSteps;
            // If Start returns false, the dialog closes here instead of waiting for an End step.
            if (!AutoUpdater._m.Start(true, m_RequestData))
            {
                Close();
            }
        }

        private void ProgressStepEvent(object sender, AutoUpdater.ERequestData step, string url)
        {
            // Stops one short of Maximum so Value stays in range: with Maximum 4 the bar reaches 3
            // and stays there until End.
            if (progressBar1.Value + 1 < progressBar1.Maximum)
            {
                progressBar1.Value += 1;
            }

            if (step == AutoUpdater.ERequestData.End)
            {
                Close();
                return;
            }

            Urllabel1.Text = url;

            switch (step)
            {
                case AutoUpdater.ERequestData.Epg:
                    Statelabel1.Text = "Guide";
                    break;

                case AutoUpdater.ERequestData.IptvChannels:
                    Statelabel1.Text = "IPTV channel lists";
                    break;

                case AutoUpdater.ERequestData.Version:
                    Statelabel1.Text = "Versions history";
                    break;

                case AutoUpdater.ERequestData.Files:
                    Statelabel1.Text = "Application files";
                    break;
            }
        }

        private void DownloadingProgressForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A new delegate over the same method and target removes the earlier subscription.
            AutoUpdater._m.OnProgressStep -= new AutoUpdater.ProgressStepEventHandler(ProgressStepEvent);
        }

        private void CancelButton1_Click(object sender, EventArgs e)
        {
            AutoUpdater._m.Stop();
        }

        public static void MyShowDialog(AutoUpdater.ERequestData rd, IWin32Window parent)
        {
            DownloadingProgressForm form = new DownloadingProgressForm();
            form.m_RequestData = rd;
            // Show returns at once; DoEvents handles pending messages so the form can paint before
            // the caller continues.
            form.Show(parent);
            Application.DoEvents();
        }


    }
}
