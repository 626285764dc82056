/*
 * Lays out the scheduler list and its buttons inside a panel, takes sizes and captions from
 * resources, and routes double-click to the edit handler.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ElmeVex
{
	partial class SchedulerForm
	{
	    /// <summary>
	    /// Required designer variable.
	    /// </summary>
	    private System.ComponentModel.IContainer components;
	
	    /// <summary>
	    /// Clean up any resources being used.
	    /// </summary>
	    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
	    protected override void Dispose( bool disposing )
	    {
	        // Disposes the designer container only on explicit disposal, not from the finalizer.
	        if( disposing && components != null)
	        {
	            components.Dispose();
	        }
	        base.Dispose( disposing );
	    }

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SchedulerForm));
			this.listView1 = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.Addbutton1 = new System.Windows.Forms.Button();
			this.Editbutton1 = new System.Windows.Forms.Button();
			this.DeleteButton1 = new System.Windows.Forms.Button();
			this.ClearButton = new System.Windows.Forms.Button();
			this.ExecuteButton1 = new System.Windows.Forms.Button();
			this.Okbutton1 = new System.Windows.Forms.Button();
			this.CAnbutton2 = new System.Windows.Forms.Button();
			this.panel1 = new System.Windows.Forms.Panel();
			this.ToEPGButton = new System.Windows.Forms.Button();
			this.addRecordButton = new System.Windows.Forms.Button();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// listView1
			// 
			resources.ApplyResources(this.listView1, "listView1");
			this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3});
			this.listView1.FullRowSelect = true;
			this.listView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.listView1.HideSelection = false;
			this.listView1.MultiSelect = false;
			this.listView1.Name = "listView1";
			this.listView1.UseCompatibleStateImageBehavior = false;
			this.listView1.View = System.Windows.Forms.View.Details;
			this.listView1.DoubleClick += new System.EventHandler(this.Editbutton1Click);
			this.listView1.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.listView1_ItemSelectionChanged);
			// 
			// columnHeader1
			// 
			resources.ApplyResources(this.columnHeader1, "columnHeader1");
			// 
			// columnHeader2
			// 
			resources.ApplyResources(this.columnHeader2, "columnHeader2");
			// 
			// columnHeader3
			// 
			resources.ApplyResources(this.columnHeader3, "columnHeader3");
			// 
			// Addbutton1
			// 
			resources.ApplyResources(this.Addbutton1, "Addbutton1");
			this.Addbutton1.Name = "Addbutton1";
			this.Addbutton1.UseVisualStyleBackColor = true;
			this.Addbutton1.Click += new System.EventHandler(this.AddButton1Click);
			// 
			// Editbutton1
			// 
			resources.ApplyResources(this.Editbutton1, "Editbutton1");
			this.Editbutton1.Name = "Editbutton1";
			this.Editbutton1.UseVisualStyleBackColor = true;
			this.Editbutton1.Click += new System.EventHandler(this.Editbutton1Click);
			// 
			// DeleteButton1
			// 
			resources.ApplyResources(this.DeleteButton1, "DeleteButton1");
			this.DeleteButton1.Name = "DeleteButton1";
			this.DeleteButton1.UseVisualStyleBackColor = true;
			this.DeleteButton1.Click += new System.EventHandler(this.DeleteButton1Click);
			// 
			// ClearButton
			// 
			resources.ApplyResources(this.ClearButton, "ClearButton");
			this.ClearButton.Name = "ClearButton";
			this.ClearButton.UseVisualStyleBackColor = true;
			this.ClearButton.Click += new System.EventHandler(this.ClearButton_Click);
			// 
			// ExecuteButton1
			// 
			resources.ApplyResources(this.ExecuteButton1, "ExecuteButton1");
			this.ExecuteButton1.Name = "ExecuteButton1";
			this.ExecuteButton1.UseVisualStyleBackColor = true;
			this.ExecuteButton1.Click += new System.EventHandler(this.ExecuteButton1Click);
			// 
			// Okbutton1
			// 
			resources.ApplyResources(this.Okbutton1, "Okbutton1");
			this.Okbutton1.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.Okbutton1.Name = "Okbutton1";
			this.Okbutton1.UseVisualStyleBackColor = true;
			this.Okbutton1.Click += new System.EventHandler(this.Okbutton1_Click);
			// 
			// CAnbutton2
			// 
			resources.ApplyResources(this.CAnbutton2, "CAnbutton2");
			this.CAnbutton2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CAnbutton2.Name = "CAnbutton2";
			this.CAnbutton2.UseVisualStyleBackColor = true;
			this.CAnbutton2.Click += new System.EventHandler(this.CAnbutton2_Click);
			// 
			// panel1
			// 
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Controls.Add(this.ToEPGButton);
			this.panel1.Controls.Add(this.addRecordButton);
			this.panel1.Controls.Add(this.Addbutton1);
			this.panel1.Controls.Add(this.ExecuteButton1);
			this.panel1.Controls.Add(this.CAnbutton2);
			this.panel1.Controls.Add(this.DeleteButton1);
			this.panel1.Controls.Add(this.ClearButton);
			this.panel1.Controls.Add(this.Editbutton1);
			this.panel1.Controls.Add(this.Okbutton1);
			this.panel1.Name = "panel1";
			// 
			// ToEPGButton
			// 
			resources.ApplyResources(this.ToEPGButton, "ToEPGButton");
			this.ToEPGButton.Name = "ToEPGButton";
			this.ToEPGButton.UseVisualStyleBackColor = true;
			this.ToEPGButton.Click += new System.EventHandler(this.ToEPGButton_Click);
			// 
			// addRecordButton
			// 
			resources.ApplyResources(this.addRecordButton, "addRecordButton");
			this.addRecordButton.Name = "addRecordButton";
			this.addRecordButton.UseVisualStyleBackColor = true;
			this.addRecordButton.Click += new System.EventHandler(this.addRecordButton_Click);
			// 
			// SchedulerForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.listView1);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SchedulerForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.SchedulerForm_Load);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.SchedulerFormClosed);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
