/*
 * A small tool window shown at a screen point the caller gives, saying a newer version exists. OK
 * just closes it; the second button also turns updateNotification off and saves it before closing.
 */
using System;
using System.Windows.Forms;

namespace CoreAudioApi
{
	/// <summary>
	/// Shown by versionChecker at the main window's corner when a newer version is available. The
	/// notices can be turned off here; an upgrade turns them on again (loadSettings).
	/// </summary>
	public class UpdateForm : Form
	{
		private Label notice;

		private Button okButton;

		private Button noNoticesButton;

		public UpdateForm(int x, int y)
		{
			this.InitializeComponent();
			// Takes effect because InitializeComponent sets StartPosition to Manual; set
			// afterwards so the designer code cannot override it.
			this.Location = new System.Drawing.Point(x, y);
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void noNoticesButton_Click(object sender, EventArgs e)
		{
			Properties.Settings.Default.updateNotification = false;
			Properties.Settings.Default.Save();
			this.Close();
		}

		private void InitializeComponent()
		{
			this.notice = new System.Windows.Forms.Label();
			this.okButton = new System.Windows.Forms.Button();
			this.noNoticesButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// notice
			// 
			this.notice.Location = new System.Drawing.Point(12, 12);
			this.notice.Name = "notice";
			this.notice.Size = new System.Drawing.Size(290, 30);
			this.notice.TabIndex = 0;
			this.notice.Text = "A newer version is available.";
			// 
			// okButton
			// 
			this.okButton.Location = new System.Drawing.Point(108, 50);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(60, 23);
			this.okButton.TabIndex = 1;
			this.okButton.Text = "OK";
			this.okButton.UseVisualStyleBackColor = true;
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// noNoticesButton
			// 
			this.noNoticesButton.Location = new System.Drawing.Point(174, 50);
			this.noNoticesButton.Name = "noNoticesButton";
			this.noNoticesButton.Size = new System.Drawing.Size(128, 23);
			this.noNoticesButton.TabIndex = 2;
			this.noNoticesButton.Text = "Don\'t tell me again";
			this.noNoticesButton.UseVisualStyleBackColor = true;
			this.noNoticesButton.Click += new System.EventHandler(this.noNoticesButton_Click);
			// 
			// UpdateForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(314, 85);
			this.Controls.Add(this.notice);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.noNoticesButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "UpdateForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Update available";
			this.ResumeLayout(false);
		}
	}
}
