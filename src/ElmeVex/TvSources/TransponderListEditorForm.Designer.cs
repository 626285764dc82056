namespace ElmeVex.TvSources
{
  partial class TransponderListEditorForm
  {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TransponderListEditorForm));
      this.comboBox1 = new System.Windows.Forms.ComboBox();
      this.listView1 = new System.Windows.Forms.ListView();
      this.OKbutton = new System.Windows.Forms.Button();
      this.CancelButton4 = new System.Windows.Forms.Button();
      this.FromBaseButton3 = new System.Windows.Forms.Button();
      this.DeleteButton = new System.Windows.Forms.Button();
      this.Addbutton = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // comboBox1
      // 
      this.comboBox1.FormattingEnabled = true;
      resources.ApplyResources(this.comboBox1, "comboBox1");
      this.comboBox1.Name = "comboBox1";
      this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
      this.comboBox1.Leave += new System.EventHandler(this.comboBox1_Leave);
      // 
      // listView1
      // 
      resources.ApplyResources(this.listView1, "listView1");
      this.listView1.FullRowSelect = true;
      this.listView1.GridLines = true;
      this.listView1.HideSelection = false;
      this.listView1.Name = "listView1";
      this.listView1.UseCompatibleStateImageBehavior = false;
      this.listView1.View = System.Windows.Forms.View.Details;
      this.listView1.Click += new System.EventHandler(this.listView1_Click);
      // 
      // OKbutton
      // 
      resources.ApplyResources(this.OKbutton, "OKbutton");
      this.OKbutton.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.OKbutton.Name = "OKbutton";
      this.OKbutton.UseVisualStyleBackColor = true;
      this.OKbutton.Click += new System.EventHandler(this.OKbutton_Click);
      // 
      // CancelButton4
      // 
      resources.ApplyResources(this.CancelButton4, "CancelButton4");
      this.CancelButton4.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.CancelButton4.Name = "CancelButton4";
      this.CancelButton4.UseVisualStyleBackColor = true;
      // 
      // FromBaseButton3
      // 
      resources.ApplyResources(this.FromBaseButton3, "FromBaseButton3");
      this.FromBaseButton3.Name = "FromBaseButton3";
      this.FromBaseButton3.UseVisualStyleBackColor = true;
      this.FromBaseButton3.Click += new System.EventHandler(this.FromBaseButton3_Click);
      // 
      // DeleteButton
      // 
      resources.ApplyResources(this.DeleteButton, "DeleteButton");
      this.DeleteButton.Name = "DeleteButton";
      this.DeleteButton.UseVisualStyleBackColor = true;
      this.DeleteButton.Click += new System.EventHandler(this.DeleteButton_Click);
      // 
      // Addbutton
      // 
      resources.ApplyResources(this.Addbutton, "Addbutton");
      this.Addbutton.Name = "Addbutton";
      this.Addbutton.UseVisualStyleBackColor = true;
      this.Addbutton.Click += new System.EventHandler(this.Addbutton_Click);
      // 
      // TransponderListEditorForm
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.OKbutton);
      this.Controls.Add(this.CancelButton4);
      this.Controls.Add(this.FromBaseButton3);
      this.Controls.Add(this.DeleteButton);
      this.Controls.Add(this.Addbutton);
      this.Controls.Add(this.comboBox1);
      this.Controls.Add(this.listView1);
      this.MinimizeBox = false;
      this.Name = "TransponderListEditorForm";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.Load += new System.EventHandler(this.TransponderListEditorForm_Load);
      this.ResumeLayout(false);

    }

    #endregion

    private System.Windows.Forms.ComboBox comboBox1;
    private System.Windows.Forms.ListView listView1;
    private System.Windows.Forms.Button OKbutton;
    private System.Windows.Forms.Button CancelButton4;
    private System.Windows.Forms.Button FromBaseButton3;
    private System.Windows.Forms.Button DeleteButton;
    private System.Windows.Forms.Button Addbutton;
  }
}
