/*
 * Defines a skinned on-screen main menu form that holds one menu view. The view has five top-level
 * nodes: the first has two sub-items, the second is disabled and the fifth has null text. A window
 * helper registers the form under a name, and its CreateForm puts a new instance into the
 * inherited m_Form.
 */
using System.Xml.Serialization;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DaldeRix.Skins;

//*****************************************************************************

namespace ElmeVex
{
    public partial class OSDNewMainDialogForm : OSDForm
    {
        public OSDNewMainDialogForm()
        {
            // This call is required by the Windows Form Designer.
            components = null;
            InitializeComponent();
        }

        //#######################

        protected override void Dispose( bool disposing )	
        {
            if( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        } 

        private void InitializeComponent()
        {
            DaldeRix.Skins.MenuSubNode menuSubNode1 = new DaldeRix.Skins.MenuSubNode();
            DaldeRix.Skins.MenuSubNode menuSubNode2 = new DaldeRix.Skins.MenuSubNode();
            DaldeRix.Skins.MenuNode menuNode1 = new DaldeRix.Skins.MenuNode();
            DaldeRix.Skins.MenuNode menuNode2 = new DaldeRix.Skins.MenuNode();
            DaldeRix.Skins.MenuNode menuNode3 = new DaldeRix.Skins.MenuNode();
            DaldeRix.Skins.MenuNode menuNode4 = new DaldeRix.Skins.MenuNode();
            DaldeRix.Skins.MenuNode menuNode5 = new DaldeRix.Skins.MenuNode();
            this.MainMenu = new DaldeRix.Skins.MenuView();
            this.SuspendLayout();
            // 
            // MainMenu
            // 
            this.MainMenu.Location = new System.Drawing.Point(12, 12);
            this.MainMenu.Name = "MainMenu";
            menuSubNode1.Text = "В записи";
            menuSubNode2.Text = "Или так";
            menuNode1.Nodes.AddRange(new DaldeRix.Skins.MenuSubNode[] {
            menuSubNode1,
            menuSubNode2});
            menuNode1.Text = "Настройки записи";
            menuNode2.Enabled = false;
            menuNode2.Text = "Перейти в архив";
            menuNode3.Text = "Загрузка ДВБ";
            menuNode4.Text = "Загрузка потока";
            menuNode5.Text = null;
            this.MainMenu.Nodes.AddRange(new DaldeRix.Skins.MenuNode[] {
            menuNode1,
            menuNode2,
            menuNode3,
            menuNode4,
            menuNode5});
            this.MainMenu.Padding = new System.Windows.Forms.Padding(8);
            this.MainMenu.Size = new System.Drawing.Size(484, 204);
            this.MainMenu.TabIndex = 0;
            this.MainMenu.Text = "Главное меню";
            // 
            // OSDNewMenuForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(538, 228);
            this.Controls.Add(this.MainMenu);
            this.Name = "OSDNewMenu";
            this.Text = "OSDNewMenu";
            this.ResumeLayout(false);

        }

    }

    //---------------------------------------------------------------------
    class OSDWindowHelper_OSDNewMainDialogForm : OSDWindowHelper
    {
        public override string GetName()
        {
            // The name returned here is not the Name the form gives itself in InitializeComponent
            // ("OSDNewMenu").
            return "OSDNewMainMenuForm";
        }

        public override bool CreateForm()
        {
            m_Form = new OSDNewMainDialogForm();
            return true;
        }
    }
} // end of namespace ProgDvbNet
