using System;


namespace ElmeVex
{
    partial class UsalsForm
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button OkButton;
        private System.Windows.Forms.Button CanButton;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.TextBox LongitudeTextBox;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox LatitudeTextBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox CityListComboBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox EnableUsalsCheckBox;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UsalsForm));
            this.OkButton = new System.Windows.Forms.Button();
            this.CanButton = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.LongitudeTextBox = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.LatitudeTextBox = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.CityListComboBox = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.EnableUsalsCheckBox = new System.Windows.Forms.CheckBox();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // OkButton
            // 
            this.OkButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.OkButton, ConstantStrings.GetTextAt924Len16());
            this.OkButton.Name = ConstantStrings.GetTextAt924Len16();
            this.OkButton.UseVisualStyleBackColor = true;
            this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // CanButton
            // 
            this.CanButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.CanButton, ConstantStrings.GetTextAt720Len18());
            this.CanButton.Name = ConstantStrings.GetTextAt720Len18();
            this.CanButton.UseVisualStyleBackColor = true;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.LongitudeTextBox);
            this.groupBox3.Controls.Add(this.label3);
            this.groupBox3.Controls.Add(this.LatitudeTextBox);
            this.groupBox3.Controls.Add(this.label2);
            this.groupBox3.Controls.Add(this.CityListComboBox);
            this.groupBox3.Controls.Add(this.label1);
            this.groupBox3.Controls.Add(this.EnableUsalsCheckBox);
            resources.ApplyResources(this.groupBox3, ConstantStrings.GetTextAt482Len18());
            this.groupBox3.Name = ConstantStrings.GetTextAt482Len18();
            this.groupBox3.TabStop = false;
            // 
            // LongitudeTextBox
            // 
            resources.ApplyResources(this.LongitudeTextBox, ConstantStrings.GetTextAt198Len32());
            this.LongitudeTextBox.Name = ConstantStrings.GetTextAt198Len32();
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, ConstantStrings.GetTextAt518Len12());
            this.label3.Name = ConstantStrings.GetTextAt518Len12();
            // 
            // LatitudeTextBox
            // 
            resources.ApplyResources(this.LatitudeTextBox, ConstantStrings.GetTextAt940Len30());
            this.LatitudeTextBox.Name = ConstantStrings.GetTextAt940Len30();
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, ConstantStrings.GetTextAt506Len12());
            this.label2.Name = ConstantStrings.GetTextAt506Len12();
            // 
            // CityListComboBox
            // 
            this.CityListComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CityListComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.CityListComboBox, ConstantStrings.GetTextAt770Len32());
            this.CityListComboBox.Name = ConstantStrings.GetTextAt770Len32();
            this.CityListComboBox.SelectedIndexChanged += new System.EventHandler(this.CityListComboBox_SelectedIndexChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, ConstantStrings.GetTextAt156Len12());
            this.label1.Name = ConstantStrings.GetTextAt156Len12();
            // 
            // EnableUsalsCheckBox
            // 
            resources.ApplyResources(this.EnableUsalsCheckBox, ConstantStrings.GetTextAt40Len38());
            this.EnableUsalsCheckBox.Name = ConstantStrings.GetTextAt40Len38();
            this.EnableUsalsCheckBox.UseVisualStyleBackColor = true;
            this.EnableUsalsCheckBox.CheckedChanged += new System.EventHandler(this.EnableUsalsCheckBox_CheckedChanged);
            // 
            // UsalsForm
            // 
            resources.ApplyResources(this, ConstantStrings.GetTextAt146Len10());
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.OkButton);
            this.Controls.Add(this.CanButton);
            this.Controls.Add(this.groupBox3);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = ConstantStrings.GetTextAt856Len18();
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Shown += new System.EventHandler(this.UsalsForm_Shown);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
