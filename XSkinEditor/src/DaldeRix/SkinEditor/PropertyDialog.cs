/*
 * Shows a list of copied skin properties and lets the user remove entries before confirming with
 * OK or Cancel. Assigning Properies stores the collection returned by Clone and fills the list
 * with one row per object, its name and value type, each row's Tag holding that object. The Delete
 * key and the delete button both call DeleteProperty, which removes the selected row and its
 * object together, so the list and the stored collection stay in step. GetValue turns a skin
 * object into a runtime value, recursing into array and item objects.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using DaldeRix.Skins;

namespace DaldeRix.SkinEditor
{
	public class PropertyDialog : System.Windows.Forms.Form
	{
		#region Fields ---------------------

		/// <summary>
		/// Holds the result of Clone rather than the assigned instance; null until a collection is
		/// assigned or after null is assigned.
		/// </summary>
		SkinObjectCollection	_skinProperties;

		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Button deleteButton;
		private System.Windows.Forms.ListView listView;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.ComponentModel.IContainer components;

		#endregion

		#region Constructor ---------------------

		public PropertyDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		#endregion

		#region Public properties ---------------------

		public SkinObjectCollection Properies
		{
			get
			{
				return _skinProperties;
			}
			set
			{
				// Compared with the stored clone, so assigning the original collection again still
				// rebuilds the list; assigning null clears the list and the field.
				if (_skinProperties != value) {
					this.listView.Items.Clear();

					if (value == null) {
						_skinProperties = null;
						return;
					}

					_skinProperties = value.Clone();
					// The list sorts ascending, so row order can differ from collection order; the
					// Tag is what links each row back to its object.
					foreach (SkinObject skinObject in _skinProperties) {
						ListViewItem item = new ListViewItem(skinObject.Name);
						item.SubItems.Add(skinObject.ValueType.FullName);
						item.Tag = skinObject;
						this.listView.Items.Add(item);
					}
				}
			}
		}

		private void DeleteProperty()
		{
			// MultiSelect is off, so at most one row is selected; with none selected nothing
			// happens.
			if (this.listView.SelectedItems.Count == 0) {
				return;
			}

			ListViewItem item = this.listView.SelectedItems[0];
			SkinObject	so = (SkinObject)item.Tag;

			this.listView.Items.Remove(item);
			this._skinProperties.Remove(so);
		}

		/// <summary>
		/// Array and item objects become object[] of recursively converted elements, empty when
		/// they have none; an unrecognized subclass throws.
		/// </summary>
		static object GetValue(SkinObject so)
		{
			if (so is SkinArrayObject) {
				SkinArrayObject soa = (SkinArrayObject)so;

				if (soa.Length <= 0) {
					return new object[0];
				}

				List<object> values = new List<object>();
				foreach (SkinObject soSub in soa) {
					values.Add(GetValue(soSub));
				}
				return values.ToArray();
			} else if (so is SkinColorObject) {
				SkinColorObject skinColor = (SkinColorObject)so;
				return skinColor.Color;
			} else if (so is SkinControlObject) {
				SkinControlObject soc = (SkinControlObject)so;
				// Creates a new instance of ValueType through its own assembly by full name, then
				// applies the stored properties; the cast throws if the created object is not a
				// Control.
				Control c = (Control)soc.ValueType.Assembly.CreateInstance(soc.ValueType.FullName);
				SkinObject.SetSkinProperties(soc.ValueType, c, soc.Items);
				return c;
			} else if (so is SkinFontObject) {
				SkinFontObject skinFont = (SkinFontObject)so;
				return skinFont.Font;
			} else if (so is SkinImageListObject) {
				SkinImageListObject skinImages = (SkinImageListObject)so;
				return skinImages.ImageList;
			} else if (so is SkinItemsObject) {
				SkinItemsObject soItems = (SkinItemsObject)so;

				if (soItems.Items.Count <= 0) {
					return new object[0];
				}

				List<object> items = new List<object>();
				foreach (SkinObject soSub in soItems.Items) {
					items.Add(GetValue(soSub));
				}
				return items.ToArray();
			} else if (so is SkinNullObject) {
				return null;
			} else if  (so is SkinPropertyObject) {
				SkinPropertyObject sp = (SkinPropertyObject)so;
				return sp.Value;
			} else {
				throw new Exception("Skin type '" + so.GetType().FullName + "' not found");
			}

		}


		#endregion

		#region Events --------------------

		private void PropertyDialog_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// KeyPreview is on, so the form sees Delete even while the list has focus.
			if (e.KeyCode == Keys.Delete) {
				DeleteProperty();
			}
		}

		private void listView_Resize(object sender, System.EventArgs e)
		{
			if (this.listView.Columns.Count > 1) {
				// 30 pixels are reserved and the rest is split evenly; at width 268 each column
				// gets (268 - 30) / 2 = 119.
				int width = (this.listView.Width -30 ) / 2;
				this.listView.Columns[0].Width = width;
				this.listView.Columns[1].Width = width;
			}
		}

		private void listView_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (this.listView.SelectedItems.Count > 0) {
				SkinObject so = (SkinObject)this.listView.SelectedItems[0].Tag;
				this.deleteButton.Enabled = true;
				this.deleteButton.Text = "Delete '" + so.Name + "'";
			} else {
				this.deleteButton.Enabled = false;
				this.deleteButton.Text = "Delete";
			}
		}

		private void deleteButton_Click(object sender, System.EventArgs e)
		{
			DeleteProperty();
		}

		#endregion

		#region Dispose ----------------------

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

		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.deleteButton = new System.Windows.Forms.Button();
			this.listView = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			// 
			// okButton
			// 
			this.okButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point(44, 320);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(100, 30);
			this.okButton.TabIndex = 1;
			this.okButton.Text = "OK";
			this.okButton.UseVisualStyleBackColor = true;
			// 
			// cancelButton
			// 
			this.cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(154, 320);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(100, 30);
			this.cancelButton.TabIndex = 2;
			this.cancelButton.Text = "Cancel";
			this.cancelButton.UseVisualStyleBackColor = true;
			// 
			// deleteButton
			// 
			this.deleteButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.deleteButton.Enabled = false;
			this.deleteButton.Location = new System.Drawing.Point(12, 278);
			this.deleteButton.Name = "deleteButton";
			this.deleteButton.Size = new System.Drawing.Size(268, 25);
			this.deleteButton.TabIndex = 3;
			this.deleteButton.Text = "Delete";
			this.deleteButton.UseVisualStyleBackColor = true;
			this.deleteButton.Click += new System.EventHandler(this.deleteButton_Click);
			// 
			// listView
			// 
			this.listView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
			this.listView.FullRowSelect = true;
			this.listView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.listView.HideSelection = false;
			this.listView.LabelWrap = false;
			this.listView.Location = new System.Drawing.Point(12, 12);
			this.listView.MultiSelect = false;
			this.listView.Name = "listView";
			this.listView.Size = new System.Drawing.Size(268, 260);
			this.listView.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.listView.TabIndex = 4;
			this.listView.UseCompatibleStateImageBehavior = false;
			this.listView.View = System.Windows.Forms.View.Details;
			this.listView.Resize += new System.EventHandler(this.listView_Resize);
			this.listView.SelectedIndexChanged += new System.EventHandler(this.listView_SelectedIndexChanged);
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "Name";
			this.columnHeader1.Width = 120;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "Type";
			this.columnHeader2.Width = 120;
			// 
			// PropertyDialog
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(292, 366);
			this.Controls.Add(this.listView);
			this.Controls.Add(this.deleteButton);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(300, 400);
			this.Name = "PropertyDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Text = "Copied Properties";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.PropertyDialog_KeyDown);
			this.ResumeLayout(false);

		}
		#endregion

	}
}
