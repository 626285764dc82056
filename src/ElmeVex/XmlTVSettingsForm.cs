/*
 * Edits up to three XmlTV source addresses and a proxy held in XmlTVThreadManager._m. The
 * constructor loads the settings into the controls; the static Show opens the form modally and,
 * only on OK, writes the controls back, resets the last-import time, saves and recreates the
 * threads. CheckLinks tests each non-blank link either by opening it with WebClient or by checking
 * that the file exists.
 */
using System;
using System.IO;
using System.Net;
using System.Windows.Forms;

namespace ElmeVex
{
    public partial class XmlTVSettingsForm : Form
    {
        public XmlTVSettingsForm()
        {
            InitializeComponent();
            LoadSettingsToControls();
        }

        public static new void Show(IWin32Window parent)
        {
            XmlTVSettingsForm form = new XmlTVSettingsForm();
            if (form.ShowDialog(parent) == DialogResult.OK)
            {
                form.SaveControlsToSettings();
                // new DateTime(0) is the earliest DateTime value, so the stored last import lies
                // before any real time.
                XmlTVThreadManager._m.m_lastXmlTVImporting = new DateTime(0);
                XmlTVThreadManager._m.SaveSettings();
                XmlTVThreadManager._m.CreateThreads();
            }
        }

        /// <summary>
        /// A link is treated as remote when its lowercased text starts with RemoteLinkPrefix; it is
        /// opened and closed, and any exception counts as a failure. Other links are file paths.
        /// Each failure shows its own message, and the success message appears only when none
        /// failed.
        /// </summary>
        public static void CheckLinks(IWin32Window parent, string[] links)
        {
            bool allValid = true;
            WebClient client = new WebClient();
            foreach (string link in links)
            {
                if (link.Trim() == "")
                    continue;
                if (link.ToLower().StartsWith(ResourceKeys.RemoteLinkPrefix()))
                {
                    Stream stream = null;
                    try
                    {
                        stream = client.OpenRead(link);
                    }
                    catch (Exception)
                    {
                        allValid = false;
                        MessageBox.Show(parent, ResourceKeys.CannotOpenLinkMessage() + link, ResourceKeys.CheckLinksErrorCaption(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                    finally
                    {
                        if (stream != null)
                            stream.Close();
                    }
                }
                else if (!File.Exists(link))
                {
                    allValid = false;
                    MessageBox.Show(parent, ResourceKeys.FileNotFoundMessage() + link, ResourceKeys.CheckLinksErrorCaption(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
            if (allValid)
            {
                MessageBox.Show(parent, ResourceKeys.LinksValidMessage(), ResourceKeys.CheckLinksCaption(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        protected void LoadSettingsToControls()
        {
            // Fills only as many boxes as there are stored addresses; with fewer than three, the
            // rest keep their designer text.
            if (XmlTVThreadManager._m.m_XmlTVAddresses.Count > 0)
                XmlTV1.Text = (string)XmlTVThreadManager._m.m_XmlTVAddresses[0];
            if (XmlTVThreadManager._m.m_XmlTVAddresses.Count > 1)
                XmlTV2.Text = (string)XmlTVThreadManager._m.m_XmlTVAddresses[1];
            if (XmlTVThreadManager._m.m_XmlTVAddresses.Count > 2)
                XmlTV3.Text = (string)XmlTVThreadManager._m.m_XmlTVAddresses[2];
            XmlTVProxy.Text = XmlTVThreadManager._m.m_ProxyURI;
        }

        protected void SaveControlsToSettings()
        {
            // Always stores exactly three entries, empty ones included, so the next load fills all
            // three boxes.
            XmlTVThreadManager._m.m_XmlTVAddresses.Clear();
            XmlTVThreadManager._m.m_XmlTVAddresses.Add(XmlTV1.Text);
            XmlTVThreadManager._m.m_XmlTVAddresses.Add(XmlTV2.Text);
            XmlTVThreadManager._m.m_XmlTVAddresses.Add(XmlTV3.Text);
            XmlTVThreadManager._m.m_ProxyURI = XmlTVProxy.Text;
        }

        private void XmlTVChannelsButtonClick(object sender, EventArgs e)
        {
            ChannelRelationsForm form = new ChannelRelationsForm(XmlTVChannelRelations._m);
            form.ShowDialog(this);
            // The relations are saved after the dialog closes, whatever it returned.
            XmlTVChannelRelations._m.Save();
        }

        private void CheckLinksBtnClick(object sender, EventArgs e)
        {
            string[] links = new string[3];
            links[0] = XmlTV1.Text;
            links[1] = XmlTV2.Text;
            links[2] = XmlTV3.Text;
            CheckLinks(this, links);
        }
    }
}
