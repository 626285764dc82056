/*
 * Defines the main OSD menu form, a MenuView with five top-level entries (the first holding two
 * sub-entries, the second disabled, the last with null text), plus a helper that creates the form
 * under a fixed name.
 */
using System.Collections.Generic;



using System.Windows.Forms;
using System.Drawing;

namespace ElmeVex
{
    public partial class OSDNewMainDialogForm : DVBSetup.OSDBaseForm
    {
        public OSDNewMainDialogForm()
        {
            InitializeComponent();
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
            DaldeRix.Skins.MenuNode menuNode13 = new DaldeRix.Skins.MenuNode();
            DaldeRix.Skins.MenuSubNode menuSubNode1 = new DaldeRix.Skins.MenuSubNode();
            DaldeRix.Skins.MenuSubNode menuSubNode2 = new DaldeRix.Skins.MenuSubNode();
            DaldeRix.Skins.MenuNode menuNode14 = new DaldeRix.Skins.MenuNode();
            DaldeRix.Skins.MenuNode menuNode15 = new DaldeRix.Skins.MenuNode();
            DaldeRix.Skins.MenuNode menuNode16 = new DaldeRix.Skins.MenuNode();
            DaldeRix.Skins.MenuNode menuNode17 = new DaldeRix.Skins.MenuNode();
            this.MainMenu = new DaldeRix.Skins.MenuView();
            this.SuspendLayout();
            // 
            // MainMenu
            // 
            this.MainMenu.Location = new System.Drawing.Point(12, 12);
            this.MainMenu.Name = "MainMenu";
            menuNode13.Nodes.AddRange(new DaldeRix.Skins.MenuSubNode[] {
            menuSubNode1,
            menuSubNode2});
            menuSubNode1.Text = "OptionsSystemMode";
            menuSubNode2.Text = "OptionsAudioMode";
            menuNode13.Text = "OSD";
            menuNode14.Enabled = false;
            menuNode14.Text = "Lokale Aufnahme";
            menuNode15.Text = "Planungen";//Schedules
            menuNode16.Text = "Manager und Fernzugriffe";//Manager and Remote
            menuNode17.Text = null;
            this.MainMenu.Nodes.AddRange(new DaldeRix.Skins.MenuNode[] {
            menuNode13,
            menuNode14,
            menuNode15,
            menuNode16,
            menuNode17});
            this.MainMenu.Padding = new System.Windows.Forms.Padding(8);
            this.MainMenu.Size = new System.Drawing.Size(484, 204);
            this.MainMenu.TabIndex = 0;
            this.MainMenu.Text = "menuView1";
            // 
            // OSDNewMainDialogForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(538, 228);
            this.Controls.Add(this.MainMenu);
            this.Name = "OSDNewMainDialogForm";
            this.Text = "OSDNewMainDialogForm";
            this.ResumeLayout(false);

        }

    }

    class OSDWindowHelper_OSDNewMainDialogForm : DVBSetup.OSDWindowHelper
    {
        public override string GetName()
        {
            return "ProgDvb_NewSystem";
        }
        public override bool CreateForm()
        {
            m_Form = new ElmeVex.OSDNewMainDialogForm();

            return true;
        }
    }
}
