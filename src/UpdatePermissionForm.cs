/*
 * A fixed dialog centred on screen that asks for permission to check for updates. Either button
 * passes the answer to one method, which stores it, marks the question answered and saves.
 */
using System;
using System.Windows.Forms;

namespace CoreAudioApi
{
	/// <summary>
	/// Asked on the first start, before the main window: may the program check the internet for
	/// updates. The answer is kept and the question is not asked again.
	/// </summary>
	public class UpdatePermissionForm : Form
	{
		private Label question;

		private Button yesButton;

		private Button noButton;

		public UpdatePermissionForm()
		{
			this.InitializeComponent();
		}

		private void yesButton_Click(object sender, EventArgs e)
		{
			this.answer(true);
		}

		private void noButton_Click(object sender, EventArgs e)
		{
			this.answer(false);
		}

		private void answer(bool permission)
		{
			// The main window reads the answer in loadSettings and zaltanexDucker_Load, and the
			// Options' Internet tab can change it later.
			Properties.Settings.Default.updateCheckPermission = permission;
			// Cleared together with the answer, so both are written by the one Save below.
			Properties.Settings.Default.permissionForm = false;
			// Without this the answer would live only in memory and be lost when the program
			// exits.
			Properties.Settings.Default.Save();
			this.Close();
		}

		private void InitializeComponent()
		{
			this.question = new System.Windows.Forms.Label();
			this.yesButton = new System.Windows.Forms.Button();
			this.noButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// question
			// 
			this.question.Location = new System.Drawing.Point(12, 12);
			this.question.Name = "question";
			this.question.Size = new System.Drawing.Size(290, 45);
			this.question.TabIndex = 0;
			this.question.Text = "May this program check the internet for updates?\nIt only reads the number of the newest version.";
			// 
			// yesButton
			// 
			this.yesButton.Location = new System.Drawing.Point(146, 65);
			this.yesButton.Name = "yesButton";
			this.yesButton.Size = new System.Drawing.Size(75, 23);
			this.yesButton.TabIndex = 1;
			this.yesButton.Text = "Yes";
			this.yesButton.UseVisualStyleBackColor = true;
			this.yesButton.Click += new System.EventHandler(this.yesButton_Click);
			// 
			// noButton
			// 
			this.noButton.Location = new System.Drawing.Point(227, 65);
			this.noButton.Name = "noButton";
			this.noButton.Size = new System.Drawing.Size(75, 23);
			this.noButton.TabIndex = 2;
			this.noButton.Text = "No";
			this.noButton.UseVisualStyleBackColor = true;
			this.noButton.Click += new System.EventHandler(this.noButton_Click);
			// 
			// UpdatePermissionForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(314, 100);
			this.Controls.Add(this.question);
			this.Controls.Add(this.yesButton);
			this.Controls.Add(this.noButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "UpdatePermissionForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Updates";
			this.ResumeLayout(false);
		}
	}
}
