using System;
using System.ComponentModel;
using System.Windows.Forms;
using DaldeRix.SkinEditor.Design;

namespace DaldeRix.SkinEditor
{
	/// <summary>
	/// Lists the skinned components of the shown form, also those a click cannot reach (menu
	/// items, context menus), and selects the chosen one in the form.
	/// </summary>
	public class SelectComponentDialog : System.Windows.Forms.Form
	{
		FormHost _host;

		private System.Windows.Forms.ListBox listBox;

		public SelectComponentDialog()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The form whose components are listed; null empties the list.
		/// </summary>
		public FormHost Host
		{
			get
			{
				return _host;
			}
			set
			{
				_host = value;
				this.listBox.Items.Clear();
				if (_host == null) {
					return;
				}
				foreach (Component component in _host.GetSkinComponents()) {
					this.listBox.Items.Add(new Item(component));
				}
			}
		}

		/// <summary>
		/// A list entry: the component's name and type.
		/// </summary>
		class Item
		{
			public Component Component;

			public Item(Component component)
			{
				Component = component;
			}

			public override string ToString()
			{
				string name = null;
				if (Component is Control) {
					name = ((Control)Component).Name;
				} else if (Component is ToolStripItem) {
					name = ((ToolStripItem)Component).Name;
				} else if (Component.Site != null) {
					name = Component.Site.Name;
				}
				return name + " [" + Component.GetType().FullName + "]";
			}
		}

		private void listBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			Item item = this.listBox.SelectedItem as Item;
			if (item != null && _host != null) {
				_host.SelectedComponent = item.Component;
			}
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			// The dialog is reused, so closing by the user only hides it.
			if (e.CloseReason == CloseReason.UserClosing) {
				e.Cancel = true;
				Hide();
			}
			base.OnFormClosing(e);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.listBox = new System.Windows.Forms.ListBox();
			this.SuspendLayout();
			// 
			// listBox
			// 
			this.listBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listBox.IntegralHeight = false;
			this.listBox.SelectedIndexChanged += new System.EventHandler(this.listBox_SelectedIndexChanged);
			// 
			// SelectComponentDialog
			// 
			this.ClientSize = new System.Drawing.Size(300, 400);
			this.Controls.Add(this.listBox);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Select Component";
			this.ResumeLayout(false);
		}

		#endregion
	}
}
