/*
 * Shows a fixed-size About dialog with an icon and text labels, adding the running assembly's
 * version to the second label at construction time. Its one button closes the form and is set as
 * both the Enter and the Escape button.
 */
using System;
using System.Reflection;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SydaTor
{
	public class About : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Button CloseButton;
		private System.Windows.Forms.PictureBox AboutIcon;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public About()
		{
			InitializeComponent();
			label2.Text += ", v"+Assembly.GetExecutingAssembly().GetName().Version;

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose(disposing );
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(About));
			this.label1 = new System.Windows.Forms.Label();
			this.AboutIcon = new System.Windows.Forms.PictureBox();
			this.CloseButton = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			this.label1.Location = new System.Drawing.Point(48, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(208, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "ZalviVio";
			this.AboutIcon.Image = ((System.Drawing.Image)(resources.GetObject("AboutIcon.Image")));
			this.AboutIcon.Location = new System.Drawing.Point(8, 16);
			this.AboutIcon.Name = "AboutIcon";
			this.AboutIcon.Size = new System.Drawing.Size(32, 32);
			this.AboutIcon.TabIndex = 1;
			this.AboutIcon.TabStop = false;
			this.CloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CloseButton.Location = new System.Drawing.Point(64, 96);
			this.CloseButton.Name = "CloseButton";
			this.CloseButton.Size = new System.Drawing.Size(136, 24);
			this.CloseButton.TabIndex = 2;
			this.CloseButton.Text = "Close";
			this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
			this.label2.Location = new System.Drawing.Point(48, 24);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(208, 23);
			this.label2.TabIndex = 3;
			this.label2.Text = "My Turns Notifier";
			this.label3.Location = new System.Drawing.Point(48, 40);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(208, 23);
			this.label3.TabIndex = 4;
			this.label3.Text = "Copyright © 2006, ZalviVio.com";
			this.label4.Location = new System.Drawing.Point(48, 56);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(208, 23);
			this.label4.TabIndex = 5;
			this.label4.Text = "All rights reserved.";
			this.AcceptButton = this.CloseButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.CloseButton;
			this.ClientSize = new System.Drawing.Size(264, 128);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.CloseButton);
			this.Controls.Add(this.AboutIcon);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "About";
			this.Text = "About SydaTor";
			this.ResumeLayout(false);
		}
		#endregion

		private void CloseButton_Click(object sender, System.EventArgs e) {
			Close();
		}
	}
}
