/*
 * A tabbed settings window that both edits peak-meter and ducking options and displays running
 * statistics. Data flows two ways: the owner pushes values in through the internal setters,
 * counters and properties, and user edits to the interval spinner, the sensitivity spinner or the
 * two-times checkbox go out through three events. The statistics labels double as the only storage
 * for their counters, which parse their own text to increment. A user close only hides the window
 * so it can be shown again.
 */
using System;
using System.Windows.Forms;

namespace CoreAudioApi

{
	public class Settings : Form
	{
		// variables
		// ----------------------
		public delegate void IntervalChangedDelegate(int newInterval);

		public delegate void SensitivityChangedDelegate(double newSensitivity);

		public delegate void TwoTimesChangedDelegate(bool twoDuckingTimes);

		/// <summary>
		/// Holds the subscribers combined by the matching event accessors; null means nobody
		/// subscribed, which each change handler checks before invoking.
		/// </summary>
		private IntervalChangedDelegate _onIntervalChanged;

		private SensitivityChangedDelegate _onSensitivityChanged;

		private TwoTimesChangedDelegate _onTwoDuckingTimesCBChanged;

		private CheckBox checkForUpdatesCB;

		private Label Interval;

		private NumericUpDown trigPeakIntervalChanger;

		private NumericUpDown trigPeakSensitivity;

		private Label PeakSpeed;

		private CheckBox twoDuckingTimesCB;

		private Label tl5;

		private Label duckedSessionCount;

		private Label duckedSessionNames;

		private Label SAI;

		private Label sessions;

		private Label refreshTimerStatus;

		private Label tryCount;

		private Label expiredSessions;

		private Label triggerListRefreshCount;

		private Label duckingMeanTime;

		private Label fadeInMeanTime;

		private TabControl tabControl1;

		private TabPage internet;

		private TabPage ducking;

		private TabPage peakmeters;

		private TabPage data;

		private Label label4;

		private Label label5;

		private Label label6;

		private Label label7;

		private Label label8;

		// constructor
		// ---------------------
		public Settings()
		{
			this.InitializeComponent();
		}

		// misc
		// --------------------------
		public event Settings.IntervalChangedDelegate OnIntervalChanged
		{
			add { this._onIntervalChanged = (Settings.IntervalChangedDelegate)Delegate.Combine(this._onIntervalChanged, value); }
			remove { this._onIntervalChanged = (Settings.IntervalChangedDelegate)Delegate.Remove(this._onIntervalChanged, value); }
		}

		public event Settings.SensitivityChangedDelegate OnSensitivityChanged
		{
			add { this._onSensitivityChanged = (Settings.SensitivityChangedDelegate)Delegate.Combine(this._onSensitivityChanged, value); }
			remove { this._onSensitivityChanged = (Settings.SensitivityChangedDelegate)Delegate.Remove(this._onSensitivityChanged, value); }
		}

		public event Settings.TwoTimesChangedDelegate OnTwoDuckingTimesCBChanged
		{
			add { this._onTwoDuckingTimesCBChanged = (Settings.TwoTimesChangedDelegate)Delegate.Combine(this._onTwoDuckingTimesCBChanged, value); }
			remove { this._onTwoDuckingTimesCBChanged = (Settings.TwoTimesChangedDelegate)Delegate.Remove(this._onTwoDuckingTimesCBChanged, value); }
		}

		internal void addToRefreshCount()
		{
			// The count lives only in the label text, so that text must stay a plain integer; it
			// starts at "0" from the designer, and "4" becomes "5".
			this.triggerListRefreshCount.Text = (Convert.ToInt32(this.triggerListRefreshCount.Text) + 1).ToString();
		}

		internal void setExpiredWhenDuckedCount(int count)
		{
			this.expiredSessions.Text = count.ToString();
		}

		internal void setDuckedCount(int count)
		{
			this.duckedSessionCount.Text = count.ToString();
		}

		internal void setDuckedSessionNames(string duckedSessions)
		{
			// Assigns only when the text differs, so repeating the same names leaves the label
			// untouched.
			if (this.duckedSessionNames.Text != duckedSessions)
			{
				this.duckedSessionNames.Text = duckedSessions;
			}
		}

		internal void setDuckingMeanTime(string meanTime)
		{
			this.duckingMeanTime.Text = meanTime;
		}

		internal void setFadeInMeanTime(string meanTime)
		{
			this.fadeInMeanTime.Text = meanTime;
		}

		internal void setSessionCounts(string counts)
		{
			this.sessions.Text = counts;
		}

		internal void setRefreshTimerBool(bool enabled)
		{
			// Shows "True" or "False".
			this.refreshTimerStatus.Text = enabled.ToString();
		}

		internal void addTry()
		{
			// Same parse-and-increment as addToRefreshCount, starting from the designer's "0".
			this.tryCount.Text = (Convert.ToInt32(this.tryCount.Text) + 1).ToString();
		}

		private void trigPeakIntervalChanger_ValueChanged(object sender, EventArgs e)
		{
			if (this._onIntervalChanged != null)
			{
				this._onIntervalChanged((int)this.trigPeakIntervalChanger.Value);
			}
		}

		internal void setTrigPeakTimerInterval(int interval)
		{
			// Setting Value raises ValueChanged when it differs, so OnIntervalChanged subscribers
			// also receive pushed values. The designer minimum is 1 and the maximum is left at the
			// control's default of 100; a value outside that range makes the control throw.
			this.trigPeakIntervalChanger.Value = interval;
		}

		private void trigPeakSensitivity_ValueChanged(object sender, EventArgs e)
		{
			if (this._onSensitivityChanged != null)
			{
				this._onSensitivityChanged((double)this.trigPeakSensitivity.Value);
			}
		}

		internal void setTriggerPeakSensitivity(double trigPeakTuning)
		{
			// The designer limits this spinner to 0.1 through 2.0 in steps of 0.1, and a value
			// outside that range throws. A changed value also raises OnSensitivityChanged through
			// the ValueChanged handler.
			this.trigPeakSensitivity.Value = (decimal)trigPeakTuning;
		}

		internal bool checkForUpdates
		{
			get { return this.checkForUpdatesCB.Checked; }
			set
			{
				// No handler is attached to this checkbox, so setting it notifies nobody.
				this.checkForUpdatesCB.Checked = value;
			}
		}

		internal bool twoDuckingTimes
		{
			get { return this.twoDuckingTimesCB.Checked; }
			set
			{
				// A change of Checked fires CheckedChanged, which raises
				// OnTwoDuckingTimesCBChanged.
				this.twoDuckingTimesCB.Checked = value;
			}
		}

		private void twoDuckingTimesCB_CheckedChanged(object sender, EventArgs e)
		{
			if (this._onTwoDuckingTimesCBChanged != null)
			{
				this._onTwoDuckingTimesCBChanged(this.twoDuckingTimesCB.Checked);
			}
		}

		private void Settings_FormClosing(object sender, FormClosingEventArgs e)
		{
			this.Hide();
			// Cancelling the user's close keeps the form and its controls alive, so the statistics
			// labels stay valid and the window can be shown again. An application exit or a Windows
			// shutdown is let through.
			e.Cancel = e.CloseReason == CloseReason.UserClosing;
		}

		/// <summary>
		/// The starting spinner values (interval 15, sensitivity 1.6) are assigned before their
		/// ValueChanged handlers are attached, so construction raises no events. The Data tab
		/// labels start as "0", "0, 0, 0", "0.000s (0)" and "None"; the counters and setters
		/// overwrite these.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Settings));
			this.checkForUpdatesCB = new System.Windows.Forms.CheckBox();
			this.Interval = new System.Windows.Forms.Label();
			this.trigPeakIntervalChanger = new System.Windows.Forms.NumericUpDown();
			this.trigPeakSensitivity = new System.Windows.Forms.NumericUpDown();
			this.PeakSpeed = new System.Windows.Forms.Label();
			this.twoDuckingTimesCB = new System.Windows.Forms.CheckBox();
			this.tl5 = new System.Windows.Forms.Label();
			this.duckedSessionCount = new System.Windows.Forms.Label();
			this.duckedSessionNames = new System.Windows.Forms.Label();
			this.SAI = new System.Windows.Forms.Label();
			this.sessions = new System.Windows.Forms.Label();
			this.refreshTimerStatus = new System.Windows.Forms.Label();
			this.tryCount = new System.Windows.Forms.Label();
			this.expiredSessions = new System.Windows.Forms.Label();
			this.triggerListRefreshCount = new System.Windows.Forms.Label();
			this.duckingMeanTime = new System.Windows.Forms.Label();
			this.fadeInMeanTime = new System.Windows.Forms.Label();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.internet = new System.Windows.Forms.TabPage();
			this.ducking = new System.Windows.Forms.TabPage();
			this.peakmeters = new System.Windows.Forms.TabPage();
			this.data = new System.Windows.Forms.TabPage();
			this.label8 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.trigPeakIntervalChanger)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trigPeakSensitivity)).BeginInit();
			this.tabControl1.SuspendLayout();
			this.internet.SuspendLayout();
			this.ducking.SuspendLayout();
			this.peakmeters.SuspendLayout();
			this.data.SuspendLayout();
			this.SuspendLayout();
			// 
			// checkForUpdatesCB
			// 
			this.checkForUpdatesCB.AutoSize = true;
			this.checkForUpdatesCB.Location = new System.Drawing.Point(8, 17);
			this.checkForUpdatesCB.Name = "checkForUpdatesCB";
			this.checkForUpdatesCB.Size = new System.Drawing.Size(113, 17);
			this.checkForUpdatesCB.TabIndex = 0;
			this.checkForUpdatesCB.Text = "Check for updates";
			this.checkForUpdatesCB.UseVisualStyleBackColor = true;
			// 
			// Interval
			// 
			this.Interval.AutoSize = true;
			this.Interval.Location = new System.Drawing.Point(17, 13);
			this.Interval.Name = "Interval";
			this.Interval.Size = new System.Drawing.Size(64, 13);
			this.Interval.TabIndex = 51;
			this.Interval.Text = "Interval (ms)";
			// 
			// trigPeakIntervalChanger
			// 
			this.trigPeakIntervalChanger.Location = new System.Drawing.Point(19, 31);
			this.trigPeakIntervalChanger.Margin = new System.Windows.Forms.Padding(5);
			this.trigPeakIntervalChanger.Minimum = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.trigPeakIntervalChanger.Name = "trigPeakIntervalChanger";
			this.trigPeakIntervalChanger.Size = new System.Drawing.Size(60, 20);
			this.trigPeakIntervalChanger.TabIndex = 50;
			this.trigPeakIntervalChanger.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.trigPeakIntervalChanger.Value = new decimal(new int[] {
			15,
			0,
			0,
			0});
			this.trigPeakIntervalChanger.ValueChanged += new System.EventHandler(this.trigPeakIntervalChanger_ValueChanged);
			// 
			// trigPeakSensitivity
			// 
			this.trigPeakSensitivity.DecimalPlaces = 1;
			this.trigPeakSensitivity.Increment = new decimal(new int[] {
			1,
			0,
			0,
			65536});
			this.trigPeakSensitivity.Location = new System.Drawing.Point(19, 101);
			this.trigPeakSensitivity.Margin = new System.Windows.Forms.Padding(5);
			this.trigPeakSensitivity.Maximum = new decimal(new int[] {
			2,
			0,
			0,
			0});
			this.trigPeakSensitivity.Minimum = new decimal(new int[] {
			1,
			0,
			0,
			65536});
			this.trigPeakSensitivity.Name = "trigPeakSensitivity";
			this.trigPeakSensitivity.Size = new System.Drawing.Size(61, 20);
			this.trigPeakSensitivity.TabIndex = 49;
			this.trigPeakSensitivity.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.trigPeakSensitivity.Value = new decimal(new int[] {
			16,
			0,
			0,
			65536});
			this.trigPeakSensitivity.ValueChanged += new System.EventHandler(this.trigPeakSensitivity_ValueChanged);
			// 
			// PeakSpeed
			// 
			this.PeakSpeed.AutoSize = true;
			this.PeakSpeed.Location = new System.Drawing.Point(16, 83);
			this.PeakSpeed.Name = "PeakSpeed";
			this.PeakSpeed.Size = new System.Drawing.Size(66, 13);
			this.PeakSpeed.TabIndex = 52;
			this.PeakSpeed.Text = "Peak Speed";
			// 
			// twoDuckingTimesCB
			// 
			this.twoDuckingTimesCB.AutoSize = true;
			this.twoDuckingTimesCB.Location = new System.Drawing.Point(8, 17);
			this.twoDuckingTimesCB.Name = "twoDuckingTimesCB";
			this.twoDuckingTimesCB.Size = new System.Drawing.Size(248, 17);
			this.twoDuckingTimesCB.TabIndex = 53;
			this.twoDuckingTimesCB.Text = "Different ducking time for mic and other triggers";
			this.twoDuckingTimesCB.UseVisualStyleBackColor = true;
			this.twoDuckingTimesCB.CheckedChanged += new System.EventHandler(this.twoDuckingTimesCB_CheckedChanged);
			// 
			// tl5
			// 
			this.tl5.AutoSize = true;
			this.tl5.Location = new System.Drawing.Point(8, 145);
			this.tl5.Name = "tl5";
			this.tl5.Size = new System.Drawing.Size(90, 13);
			this.tl5.TabIndex = 56;
			this.tl5.Text = "Ducked Sessions";
			// 
			// duckedSessionCount
			// 
			this.duckedSessionCount.AutoSize = true;
			this.duckedSessionCount.Location = new System.Drawing.Point(108, 145);
			this.duckedSessionCount.Name = "duckedSessionCount";
			this.duckedSessionCount.Size = new System.Drawing.Size(13, 13);
			this.duckedSessionCount.TabIndex = 55;
			this.duckedSessionCount.Text = "0";
			// 
			// duckedSessionNames
			// 
			this.duckedSessionNames.AutoSize = true;
			this.duckedSessionNames.Location = new System.Drawing.Point(8, 163);
			this.duckedSessionNames.Name = "duckedSessionNames";
			this.duckedSessionNames.Size = new System.Drawing.Size(33, 13);
			this.duckedSessionNames.TabIndex = 54;
			this.duckedSessionNames.Text = "None";
			// 
			// SAI
			// 
			this.SAI.AutoSize = true;
			this.SAI.Location = new System.Drawing.Point(20, 10);
			this.SAI.Name = "SAI";
			this.SAI.Size = new System.Drawing.Size(132, 26);
			this.SAI.TabIndex = 60;
			this.SAI.Text = "              Sessions\nAt startup, Active, Inactive";
			// 
			// sessions
			// 
			this.sessions.AutoSize = true;
			this.sessions.Location = new System.Drawing.Point(68, 48);
			this.sessions.Name = "sessions";
			this.sessions.Size = new System.Drawing.Size(37, 13);
			this.sessions.TabIndex = 59;
			this.sessions.Text = "0, 0, 0";
			// 
			// refreshTimerStatus
			// 
			this.refreshTimerStatus.AutoSize = true;
			this.refreshTimerStatus.Location = new System.Drawing.Point(455, 102);
			this.refreshTimerStatus.Name = "refreshTimerStatus";
			this.refreshTimerStatus.Size = new System.Drawing.Size(13, 13);
			this.refreshTimerStatus.TabIndex = 62;
			this.refreshTimerStatus.Text = "0";
			// 
			// tryCount
			// 
			this.tryCount.AutoSize = true;
			this.tryCount.Location = new System.Drawing.Point(518, 102);
			this.tryCount.Name = "tryCount";
			this.tryCount.Size = new System.Drawing.Size(13, 13);
			this.tryCount.TabIndex = 61;
			this.tryCount.Text = "0";
			// 
			// expiredSessions
			// 
			this.expiredSessions.AutoSize = true;
			this.expiredSessions.Location = new System.Drawing.Point(80, 101);
			this.expiredSessions.Name = "expiredSessions";
			this.expiredSessions.Size = new System.Drawing.Size(13, 13);
			this.expiredSessions.TabIndex = 66;
			this.expiredSessions.Text = "0";
			// 
			// triggerListRefreshCount
			// 
			this.triggerListRefreshCount.AutoSize = true;
			this.triggerListRefreshCount.Location = new System.Drawing.Point(487, 48);
			this.triggerListRefreshCount.Name = "triggerListRefreshCount";
			this.triggerListRefreshCount.Size = new System.Drawing.Size(13, 13);
			this.triggerListRefreshCount.TabIndex = 65;
			this.triggerListRefreshCount.Text = "0";
			// 
			// duckingMeanTime
			// 
			this.duckingMeanTime.AutoSize = true;
			this.duckingMeanTime.Location = new System.Drawing.Point(258, 48);
			this.duckingMeanTime.Name = "duckingMeanTime";
			this.duckingMeanTime.Size = new System.Drawing.Size(54, 13);
			this.duckingMeanTime.TabIndex = 64;
			this.duckingMeanTime.Text = "0.000s (0)";
			// 
			// fadeInMeanTime
			// 
			this.fadeInMeanTime.AutoSize = true;
			this.fadeInMeanTime.Location = new System.Drawing.Point(258, 102);
			this.fadeInMeanTime.Name = "fadeInMeanTime";
			this.fadeInMeanTime.Size = new System.Drawing.Size(54, 13);
			this.fadeInMeanTime.TabIndex = 63;
			this.fadeInMeanTime.Text = "0.000s (0)";
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.internet);
			this.tabControl1.Controls.Add(this.ducking);
			this.tabControl1.Controls.Add(this.peakmeters);
			this.tabControl1.Controls.Add(this.data);
			this.tabControl1.Location = new System.Drawing.Point(1, 1);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(606, 215);
			this.tabControl1.TabIndex = 67;
			// 
			// internet
			// 
			this.internet.BackColor = System.Drawing.Color.White;
			this.internet.Controls.Add(this.checkForUpdatesCB);
			this.internet.Location = new System.Drawing.Point(4, 22);
			this.internet.Name = "internet";
			this.internet.Padding = new System.Windows.Forms.Padding(3);
			this.internet.Size = new System.Drawing.Size(598, 189);
			this.internet.TabIndex = 0;
			this.internet.Text = "Internet";
			// 
			// ducking
			// 
			this.ducking.Controls.Add(this.twoDuckingTimesCB);
			this.ducking.Location = new System.Drawing.Point(4, 22);
			this.ducking.Name = "ducking";
			this.ducking.Padding = new System.Windows.Forms.Padding(3);
			this.ducking.Size = new System.Drawing.Size(598, 189);
			this.ducking.TabIndex = 1;
			this.ducking.Text = "Ducking";
			this.ducking.UseVisualStyleBackColor = true;
			// 
			// peakmeters
			// 
			this.peakmeters.Controls.Add(this.trigPeakIntervalChanger);
			this.peakmeters.Controls.Add(this.PeakSpeed);
			this.peakmeters.Controls.Add(this.trigPeakSensitivity);
			this.peakmeters.Controls.Add(this.Interval);
			this.peakmeters.Location = new System.Drawing.Point(4, 22);
			this.peakmeters.Name = "peakmeters";
			this.peakmeters.Size = new System.Drawing.Size(598, 189);
			this.peakmeters.TabIndex = 2;
			this.peakmeters.Text = "Peak Meters";
			this.peakmeters.UseVisualStyleBackColor = true;
			// 
			// data
			//
			data.Controls.Add(label8);
			data.Controls.Add(label7);
			data.Controls.Add(label6);
			data.Controls.Add(label5);
			data.Controls.Add(label4);
			data.Controls.Add(tl5);
			data.Controls.Add(expiredSessions);
			data.Controls.Add(duckedSessionNames);
			data.Controls.Add(triggerListRefreshCount);
			data.Controls.Add(duckingMeanTime);
			data.Controls.Add(duckedSessionCount);
			data.Controls.Add(fadeInMeanTime);
			data.Controls.Add(SAI);
			data.Controls.Add(sessions);
			data.Controls.Add(refreshTimerStatus);
			data.Controls.Add(tryCount);
			data.Location = new System.Drawing.Point(4, 22);
			data.Name = "data";
			data.Size = new System.Drawing.Size(598, 189);
			data.TabIndex = 3;
			data.Text = "Data";
			data.UseVisualStyleBackColor = true;
			// 
			// label8
			// 
			label8.AutoSize = true;
			label8.Location = new System.Drawing.Point(442, 76);
			label8.Name = "label8";
			label8.Size = new System.Drawing.Size(109, 13);
			label8.TabIndex = 71;
			label8.Text = "Do stuff and try count";
			// 
			// label7
			// 
			label7.AutoSize = true;
			label7.Location = new System.Drawing.Point(436, 23);
			label7.Name = "label7";
			label7.Size = new System.Drawing.Size(120, 13);
			label7.TabIndex = 70;
			label7.Text = "Trigger list refresh count";
			// 
			// label6
			// 
			label6.AutoSize = true;
			label6.Location = new System.Drawing.Point(198, 23);
			label6.Name = "label6";
			label6.Size = new System.Drawing.Size(174, 13);
			label6.TabIndex = 69;
			label6.Text = "Ducking time average (duck count)";
			// 
			// label5
			// 
			label5.AutoSize = true;
			label5.Location = new System.Drawing.Point(8, 76);
			label5.Name = "label5";
			label5.Size = new System.Drawing.Size(154, 13);
			label5.TabIndex = 68;
			label5.Text = "Sessions expired when ducked";
			// 
			// label4
			// 
			label4.AutoSize = true;
			label4.Location = new System.Drawing.Point(197, 76);
			label4.Name = "label4";
			label4.Size = new System.Drawing.Size(177, 13);
			label4.TabIndex = 67;
			label4.Text = "Fade in time average (fade in count)";
			//
			// Settings
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(605, 215);
			this.Controls.Add(this.tabControl1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "Settings";
			this.Text = "Selvetix's Ducker Settings";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Settings_FormClosing);
			((System.ComponentModel.ISupportInitialize)(this.trigPeakIntervalChanger)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trigPeakSensitivity)).EndInit();
			this.tabControl1.ResumeLayout(false);
			this.internet.ResumeLayout(false);
			this.internet.PerformLayout();
			this.ducking.ResumeLayout(false);
			this.ducking.PerformLayout();
			this.peakmeters.ResumeLayout(false);
			this.peakmeters.PerformLayout();
			this.data.ResumeLayout(false);
			this.data.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
