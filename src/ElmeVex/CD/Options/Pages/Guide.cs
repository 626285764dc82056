/*
 * Edits up to four guide source links, each a URL box paired with an alias box, and starts a guide
 * update from them. SetSettings copies the shared TaskManager._m.Settings.m_EpgLinks list into the
 * boxes. GetEpgLingsList reads the boxes back, skipping empty rows, and IsSame compares that list
 * with the stored one. GetSettings and the update button both store the box contents through
 * GetAutoUpdateSettings, which saves only when the list differs. Handlers on
 * TaskReportManager._m's finish and error events re-enable the buttons or show errors, and
 * OnFormClosing detaches them.
 */
namespace ElmeVex.CD.Options.Pages
{
    using CD.Utils;
    using CPC.Engines;
    using EPG;
    using ExchangeHub;
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;

    internal class Guide : BaseClass
    {
        /// <summary>
        /// A finish event plays a notification beep only while this is false. Updater_OnFinish sets
        /// it to true afterwards, and GuideUpdateButton1_Click clears it before each update, so
        /// each click re-arms a single beep.
        /// </summary>
        bool m_bDisabledUpdateOnStart;
        /// <summary>
        /// Localized URL tooltip, loaded by SetToolTips and reapplied to a link box by each
        /// SetUrlText call. It stays null until SetToolTips has run.
        /// </summary>
        string m_UrlToolTip;
        public Guide(AudioVideoSettingsForm f)
            : base(f)
        {
            // Both handlers stay attached for the life of the page and are removed in
            // OnFormClosing.
            TaskReportManager._m.OnFinishEvent += new TaskReportManager.FinishEventHandler(Updater_OnFinish);
            TaskReportManager._m.OnErrorEvent += new TaskReportManager.ErrorEventHandler(Updater_OnError);

            m_Form.GuideUpdateButton1.Enabled = true;
            if (m_Form.GuideUpdateButton1.Enabled == false)
                m_bDisabledUpdateOnStart = true;
        }

        public override void SetToolTips()
        {
            m_UrlToolTip = Loc.GetToolTips("Options_EpgUpdateLink1textBox1");
            m_Form.ToolTip1.SetToolTip(m_Form.LinksGroupBox11, m_UrlToolTip);
            m_Form.ToolTip1.SetToolTip(m_Form.GuideChannelsButton, Loc.GetToolTips("Options_EpgChannelsButton2"));
            m_Form.ToolTip1.SetToolTip(m_Form.GuideUpdateButton1, Loc.GetToolTips("Options_AutoUpdatebutton1"));
            m_Form.ToolTip1.SetToolTip(m_Form.GuideProxyButton, Loc.GetToolTips("Options_ProxyButton"));

            m_Form.ToolTip1.SetToolTip(m_Form.GuideAlias1TextBox, Loc.GetToolTips("Options_Aliases"));
            m_Form.ToolTip1.SetToolTip(m_Form.GuideAlias2TextBox, Loc.GetToolTips("Options_Aliases"));
            m_Form.ToolTip1.SetToolTip(m_Form.GuideAlias3TextBox, Loc.GetToolTips("Options_Aliases"));
            m_Form.ToolTip1.SetToolTip(m_Form.GuideAlias4TextBox, Loc.GetToolTips("Options_Aliases"));
        }

        public override EChanged GetSettings(CPC.Engines.AllSettings s)
        {
            // The change status is taken before GetAutoUpdateSettings overwrites the stored list.
            // Computed afterwards, it would report NoChanges because the stored list would already
            // equal the boxes.
            EChanged ec = AnyChangesForApply(s);

            GetAutoUpdateSettings();

            return ec;
        }

        public override EChanged AnyChangesForApply(CPC.Engines.AllSettings s)
        {
            // Any difference in count, URL or alias gives Changed. This page never asks for a
            // restart or a channel reset.
            List<ExchangeHub.XmlTvSource> new_sources = GetEpgLingsList();
            if (!IsSame(new_sources, ExchangeHub.TaskManager._m.Settings.m_EpgLinks))
                return EChanged.Changed;

            return EChanged.NoChanges;
        }


        /// <summary>
        /// Shows one stored source in a URL box and its alias box. A null source clears both boxes
        /// and the URL box's Tag. Only a non-null source copies the URL box's Enabled state to the
        /// alias box.
        /// </summary>
        void SetUrlText(TextBox tb, TextBox tb_alias, ExchangeHub.XmlTvSource sr)
        {
            if (sr == null)
            {
                tb.Text = "";
                tb.Tag = "";
                tb_alias.Text = "";
                m_Form.ToolTip1.SetToolTip(tb, m_UrlToolTip);
                return;
            }
            tb.Text = sr.Url;
            tb_alias.Text = sr.GetAlias();
            tb_alias.Enabled = tb.Enabled;
            m_Form.ToolTip1.SetToolTip(tb, m_UrlToolTip);
            return;
        }

        /// <summary>
        /// An empty URL box gives null, so that row is skipped. Text made only of spaces is not
        /// empty, so it yields a source whose Url is "" after Trim. The alias is taken as typed,
        /// without trimming.
        /// </summary>
        ExchangeHub.XmlTvSource GetXmlTvSource(TextBox tb, TextBox tbalias)
        {
            if (String.IsNullOrEmpty(tb.Text))
                return null;
            return new ExchangeHub.XmlTvSource { Url = tb.Text.Trim(), Alias = tbalias.Text };
        }

        public override bool SetSettings(bool isDefault, CPC.Engines.AllSettings s)
        {
            // The boxes are filled from the first four stored links. A slot past the end of the
            // list gets null and is cleared; with two links, for example, boxes 3 and 4 end up
            // empty.
            SetUrlText(m_Form.GuideLink1TextBox, m_Form.GuideAlias1TextBox, (ExchangeHub.TaskManager._m.Settings.m_EpgLinks.Count > 0) ? ExchangeHub.TaskManager._m.Settings.m_EpgLinks[0] : null);
            SetUrlText(m_Form.GuideLink2TextBox, m_Form.GuideAlias2TextBox, (ExchangeHub.TaskManager._m.Settings.m_EpgLinks.Count > 1) ? ExchangeHub.TaskManager._m.Settings.m_EpgLinks[1] : null);
            SetUrlText(m_Form.GuideLink3TextBox, m_Form.GuideAlias3TextBox, (ExchangeHub.TaskManager._m.Settings.m_EpgLinks.Count > 2) ? ExchangeHub.TaskManager._m.Settings.m_EpgLinks[2] : null);
            SetUrlText(m_Form.GuideLink4TextBox, m_Form.GuideAlias4TextBox, (ExchangeHub.TaskManager._m.Settings.m_EpgLinks.Count > 3) ? ExchangeHub.TaskManager._m.Settings.m_EpgLinks[3] : null);
            return true;
        }

        public override void SwitchToThisPage()
        {
        }

        /// <summary>
        /// Reads the four rows in order and drops empty ones, so the list is compacted. With box 1
        /// empty and box 2 filled, the result has one entry, which SetSettings later shows in box
        /// 1.
        /// </summary>
        List<ExchangeHub.XmlTvSource> GetEpgLingsList()
        {
            List<ExchangeHub.XmlTvSource> new_sources = new List<ExchangeHub.XmlTvSource>();
            TextBox[] tbox_and_alias =
            {
                m_Form.GuideLink1TextBox, m_Form.GuideLink2TextBox, m_Form.GuideLink3TextBox, m_Form.GuideLink4TextBox
            };
            TextBox[] talias =
            {
                m_Form.GuideAlias1TextBox, m_Form.GuideAlias2TextBox, m_Form.GuideAlias3TextBox, m_Form.GuideAlias4TextBox
            };

            for (int i = 0; i < tbox_and_alias.Length; i++)
            {
                ExchangeHub.XmlTvSource sr = GetXmlTvSource(tbox_and_alias[i], talias[i]);
                if (sr != null)
                    new_sources.Add(sr);
            }
            return new_sources;
        }

        /// <summary>
        /// Matches on Url and Alias regardless of order: the counts must be equal and every entry
        /// of a must be found somewhere in b. Entries of b are not consumed, so a = [x, x] and b =
        /// [x, y] count as the same.
        /// </summary>
        bool IsSame(List<ExchangeHub.XmlTvSource> a, List<ExchangeHub.XmlTvSource> b)
        {
            if (a.Count != b.Count) return false;
            foreach (ExchangeHub.XmlTvSource sr in a)
            {
                bool found = false;
                foreach (ExchangeHub.XmlTvSource bsr in b)
                {
                    if (sr.Url == bsr.Url && sr.Alias == bsr.Alias)
                    { found = true; break; }
                }
                if (!found) return false;
            }
            return true;
        }

        void GetAutoUpdateSettings()
        {
            List<ExchangeHub.XmlTvSource> new_sources = GetEpgLingsList();
            // The comparison is made before the assignment, because the stored list is replaced by
            // the box contents in every case.
            bool isSame = IsSame(new_sources, ExchangeHub.TaskManager._m.Settings.m_EpgLinks);
            ExchangeHub.TaskManager._m.Settings.m_EpgLinks = new_sources;
            // Only a real change resets the "GuideLinks" last-update time and saves the settings.
            // An unchanged list is assigned but not saved here.
            if (!isSame)
            {
                ExchangeHub.TaskManager._m.Settings.ResetElementLastUpdateTime2("GuideLinks");
                ExchangeHub.TaskManager._m.Settings.SaveSettings();
            }
        }

        /// <summary>
        /// Re-enables the two buttons that the click handler disabled.
        /// </summary>
        public void Updater_OnFinish()
        {
            m_Form.GuideUpdateButton1.Enabled = true;
            m_Form.CheckUpdatesButton5.Enabled = true;
            if (m_bDisabledUpdateOnStart == false) GuiSounds.NotificationBeep();
            m_bDisabledUpdateOnStart = true;
        }

        void Updater_OnError(string text)
        {
            MessageBox.Show(m_Form, text, Loc.GetString("Error"));
        }

        public void GuideUpdateButton1_Click(object sender, System.EventArgs e)
        {
            // Both update buttons stay disabled until Updater_OnFinish runs.
            m_Form.GuideUpdateButton1.Enabled = false;
            m_Form.CheckUpdatesButton5.Enabled = false;
            m_bDisabledUpdateOnStart = false;
            // The previous subscription is removed first, so only one stays attached and
            // OnFormClosing can remove it.
            ExchangeHub.TaskReportManager._m.OnFinishEvent -= new ExchangeHub.TaskReportManager.FinishEventHandler(Updater_OnFinish);
            ExchangeHub.TaskReportManager._m.OnFinishEvent += new ExchangeHub.TaskReportManager.FinishEventHandler(Updater_OnFinish);

            // Stores the box contents first, so the update below runs against the links currently
            // typed in.
            GetAutoUpdateSettings();

            // !!! Check for updates !!!
            UpdateProviderRequestParams upd_params = new UpdateProviderRequestParams(Task.EForceMode.ShowDialog | Task.EForceMode.ShowError);
            // Requests guide data as part of the update. The task result is then shown in a
            // progress dialog owned by this form.
            upd_params.bNeedEpg = true;
            ExchangeHub.TaskManager._m.GetAllTasks(upd_params);
            DownloadingProgressForm.MyShowDialog(m_Form, upd_params.Result, true);
        }

        public void OnFormClosing()
        {
            // Detaches both TaskReportManager handlers so the shared instance no longer calls into
            // this page after the form closes.
            ExchangeHub.TaskReportManager._m.OnFinishEvent -= new ExchangeHub.TaskReportManager.FinishEventHandler(Updater_OnFinish);
            ExchangeHub.TaskReportManager._m.OnErrorEvent -= new ExchangeHub.TaskReportManager.ErrorEventHandler(Updater_OnError);
        }

        public void EpgChannelsButton1_Click(object sender, System.EventArgs e)
        {
            // Opens the channel relations dialog modally over the options form, passing
            // EpgInstance.g_Relations and an empty device ID. The dialog is disposed when it
            // closes.
            using (XmlTvChannelsRelationsForm g = new XmlTvChannelsRelationsForm(EpgInstance.g_Relations, BaseTypes.DeviceID.Empty()))
            {
                g.ShowDialog(m_Form);
            }
        }

        public void ProxyButton_Click(object sender, System.EventArgs e)
        {
            using (ProxySettingsForm f = new ProxySettingsForm())
                f.ShowDialog(m_Form);
        }
    }
}
