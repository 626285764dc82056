namespace ElmeVex.CD
{
    partial class ModulesAndPluginsForm
    {
	   /// <summary>
	   /// Designer variable used to keep track of non-visual components.
	   /// </summary>
	   private System.ComponentModel.IContainer components = null;
	   
	   /// <summary>
	   /// Disposes resources used by the form.
	   /// </summary>
	   /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
	   protected override void Dispose(bool disposing)
	   {
		  if (disposing)
		  {
			 if (components != null)
			 {
				components.Dispose();
			 }
		  }
		  base.Dispose(disposing);
	   }
	   
	   /// <summary>
	   /// This method is required for Windows Forms designer support.
	   /// Do not change the method contents inside the source code editor. The Forms designer might
	   /// not be able to load this method if it was changed manually.
	   /// </summary>
	   private void InitializeComponent()
	   {
		  this.listView1 = new System.Windows.Forms.ListView();
		  this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
		  this.CloseButton1 = new System.Windows.Forms.Button();
		  this.PropertiesButton2 = new System.Windows.Forms.Button();
		  this.SuspendLayout();
		  // 
		  // listView1
		  // 
		  this.listView1.AllowDrop = true;
		  this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
		  this.listView1.FullRowSelect = true;
		  this.listView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
		  this.listView1.HideSelection = false;
		  this.listView1.Location = new System.Drawing.Point(9, 10);
		  this.listView1.Margin = new System.Windows.Forms.Padding(2);
		  this.listView1.MultiSelect = false;
		  this.listView1.Name = "listView1";
		  this.listView1.Size = new System.Drawing.Size(263, 281);
		  this.listView1.TabIndex = 0;
		  this.listView1.UseCompatibleStateImageBehavior = false;
		  this.listView1.View = System.Windows.Forms.View.Details;
		  this.listView1.DoubleClick += new System.EventHandler(this.PropertiesButton2_Click);
		  this.listView1.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.listView1_ItemSelectionChanged);
		  // 
		  // columnHeader1
		  // 
		  this.columnHeader1.Width = 250;
		  // 
		  // CloseButton1
		  // 
		  this.CloseButton1.Location = new System.Drawing.Point(276, 37);
		  this.CloseButton1.Margin = new System.Windows.Forms.Padding(2);
		  this.CloseButton1.Name = "CloseButton1";
		  this.CloseButton1.Size = new System.Drawing.Size(74, 23);
		  this.CloseButton1.TabIndex = 2;
		  this.CloseButton1.Text = "Close";
		  this.CloseButton1.UseVisualStyleBackColor = true;
		  this.CloseButton1.Click += new System.EventHandler(this.button1_Click);
		  // 
		  // PropertiesButton2
		  // 
		  this.PropertiesButton2.Enabled = false;
		  this.PropertiesButton2.Location = new System.Drawing.Point(276, 11);
		  this.PropertiesButton2.Margin = new System.Windows.Forms.Padding(2);
		  this.PropertiesButton2.Name = "PropertiesButton2";
		  this.PropertiesButton2.Size = new System.Drawing.Size(74, 23);
		  this.PropertiesButton2.TabIndex = 1;
		  this.PropertiesButton2.Text = "Properties";
		  this.PropertiesButton2.UseVisualStyleBackColor = true;
		  this.PropertiesButton2.Click += new System.EventHandler(this.PropertiesButton2_Click);
		  // 
		  // ModulesAndPluginsForm
		  // 
		  this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		  this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		  this.ClientSize = new System.Drawing.Size(361, 302);
		  this.Controls.Add(this.PropertiesButton2);
		  this.Controls.Add(this.CloseButton1);
		  this.Controls.Add(this.listView1);
		  this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		  this.Margin = new System.Windows.Forms.Padding(2);
		  this.MaximizeBox = false;
		  this.MinimizeBox = false;
		  this.Name = "ModulesAndPluginsForm";
		  this.ShowIcon = false;
		  this.ShowInTaskbar = false;
		  this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
		  this.Text = "Modules and plugins";
		  this.Shown += new System.EventHandler(this.ModulesAndPluginsForm_Shown);
		  this.ResumeLayout(false);

	   }

	   private System.Windows.Forms.ListView listView1;
	   private System.Windows.Forms.ColumnHeader columnHeader1;
	   private System.Windows.Forms.Button CloseButton1;
	   private System.Windows.Forms.Button PropertiesButton2;
    }
}
