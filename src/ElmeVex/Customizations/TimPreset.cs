/*
 * Customizes the application for one preset: four feature flags answer true, the main menu is cut
 * down after skinning to a single manual-search command, and background recording panels get a
 * playback extension. A registration checker runs from AfterSkin until the main form starts
 * closing.
 */
using System;
using System.Text;
using UIC.PD;

namespace ElmeVex.Customizations
{
    class TimPreset : CustomPreset
    {
        
        /// <summary>
        /// Created with the preset, started in AfterSkin and stopped from the main form's
        /// FormClosing handler.
        /// </summary>
        public UIC.PD.WinLicense.RuntimeRegistrationChecker _RuntimeRegistrationChecker = new UIC.PD.WinLicense.RuntimeRegistrationChecker();


        public TimPreset()
            : base()
        {


        }
        /// <summary>
        /// Each listed flag gets result set to true and returns true as answered; any other flag
        /// returns false and leaves result unchanged.
        /// </summary>
        public override bool GetFlag(Customization.EFlags name_id, bool def, ref bool result)
        {
            switch (name_id)
            {
                case Customization.EFlags.DeleteDoDeleteChannelsFromBase:
                    return result = true;

                case Customization.EFlags.NoGraphMode:
                    return result = true;

                case Customization.EFlags.ShowTransponderInGuide:
                    return result = true;



                case Customization.EFlags.NdiHideFieldsInManualScaner:
                    return result = true;

                default:
                    break;
            }
            return false;
        }


        public override void AfterSkin()
        {
            MainForm._m.editToolStripMenuItem.Visible = false;
            MainForm._m.navigationToolStripMenuItem.Visible = false;

          
            // The File item loses its submenu, so clicking it runs the manual scan directly.
            MainForm._m.fileToolStripMenuItem.DropDownItems.Clear();

            MainForm._m.fileToolStripMenuItem.Text = UIC.MenuModels.TopMenus.UicHelpMenu.PLoc.GetString("MF_MM_ChList_Manual Search"); 
            ((MainForm)MainForm._m).fileToolStripMenuItem.Click += new EventHandler((object sender,EventArgs ev)=>Menu.ChannelListMainMenu.DoManualScan());
            ((MainForm)MainForm._m).fileToolStripMenuItem.DropDownOpening += new EventHandler(FileToolStripMenuItem_DropDownOpening);
            MainForm._m.FormClosing += new System.Windows.Forms.FormClosingEventHandler(_m_FormClosing);
            _RuntimeRegistrationChecker.Start();

        }
        void _m_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            _RuntimeRegistrationChecker.Stop();
        }

        void FileToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            // Cleared again on every opening, so items added to the File menu after AfterSkin
            // never appear.
            MainForm._m.fileToolStripMenuItem.DropDownItems.Clear();
        }

        public override void OnBackgroundRecordPanel(VideoPanels.BackGroundChannelStatePanel mainpanel)
        {
            // A panel whose _CustomizationExt is already set gets no second extension.
            if (mainpanel._CustomizationExt != null) return;

            PlaybackPanelExtension pe = new PlaybackPanelExtension();
            pe.Create(mainpanel);
        }



        public override void UpdateAppCaption(ref string caption)
        {
        }
    }
}
