/*
 * Checks that settings survive a restart of the window, that a saved position off the screen is
 * moved into the working area, and that the settings upgrade runs only on the first start. Values
 * are set through the controls, and the window is closed so it saves them. Reload then reads them
 * back from disk before a new window is built.
 */
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace CoreAudioApi.Tests
{
    public class SettingsTests : JobTest
    {
        [Fact]
        public void SettingsComeBackOnTheNextStart()
        {
            Sessions[Start("voicechat")] = "active 1 0";
            WriteMixer();
            ZaltanexDucker window = Open();
            Settings options = Get<Settings>(window, "set");
            Get<NumericUpDown>(window, "duckedVolume").Value = 30;
            Get<NumericUpDown>(window, "duckingTime").Value = 2.5m;
            Get<NumericUpDown>(window, "duckingTime2").Value = 3;
            Get<NumericUpDown>(window, "fadeInTime").Value = 4;
            Get<NumericUpDown>(options, "trigPeakIntervalChanger").Value = 25;
            Get<NumericUpDown>(options, "trigPeakSensitivity").Value = 1.2m;
            Get<CheckBox>(options, "twoDuckingTimesCB").Checked = true;
            Get<CheckBox>(options, "checkForUpdatesCB").Checked = true;
            Choose(Get<ComboBox>(window, "inputTrigger"), "Microphone");
            Choose(Get<ComboBox>(window, "outputTrigger2"), "voicechat");
            Get<TrackBar>(window, "inputThreshold").Value = 200;
            Get<TrackBar>(window, "outputThreshold2").Value = 300;
            window.DesktopLocation = new Point(150, 120);
            Pump(100);
            // The location is read back after pumping rather than taken from the requested point,
            // and then compared with where the new window opens.
            Point location = window.DesktopLocation;
            window.Close();

            // Reload drops the in-memory values, so the new window reads what Close saved.
            Properties.Settings.Default.Reload();
            window = Open();
            options = Get<Settings>(window, "set");
            Assert.Equal(new object[] { 30m, 2.5m, 3m, 4m }, new object[] { Get<NumericUpDown>(window, "duckedVolume").Value,
                Get<NumericUpDown>(window, "duckingTime").Value, Get<NumericUpDown>(window, "duckingTime2").Value, Get<NumericUpDown>(window, "fadeInTime").Value });
            Assert.Equal(25, Get<Timer>(window, "peakTimer").Interval);
            Assert.Equal(1.2, Get<double>(window, "trigPeakTuning"), 5);
            // Turning on two ducking times also makes the second ducking-time box visible.
            Assert.True(Get<CheckBox>(options, "twoDuckingTimesCB").Checked && Get<NumericUpDown>(window, "duckingTime2").Visible);
            Assert.True(Get<CheckBox>(options, "checkForUpdatesCB").Checked);
            Assert.Equal("Microphone", Get<ComboBox>(window, "inputTrigger").SelectedItem);
            Assert.Equal("voicechat", Get<ComboBox>(window, "outputTrigger2").SelectedItem);
            Assert.Equal(200, Get<TrackBar>(window, "inputThreshold").Value);
            Assert.Equal(300, Get<TrackBar>(window, "outputThreshold2").Value);
            Assert.Equal(location, window.DesktopLocation);
        }

        [Fact]
        public void SavedPositionOffTheScreenIsBroughtBackOnIt()
        {
            // 5000, -300 lies beyond the right edge and above the top of the screen.
            Properties.Settings.Default.Position = new Point(5000, -300);
            Properties.Settings.Default.Save();
            WriteMixer();
            ZaltanexDucker window = Open();
            Assert.True(Screen.GetWorkingArea(window).Contains(window.DesktopBounds), window.DesktopBounds.ToString());
        }

        [Fact]
        public void UpgradeRunsOnceAndTurnsUpdateNoticesOnAgain()
        {
            Properties.Settings.Default.updateNotification = false;
            Properties.Settings.Default.Save();
            WriteMixer();
            Open().Close();
            // After the first start, upgradeSettings is false and updateNotification has been set
            // back to true.
            Assert.False(Properties.Settings.Default.upgradeSettings);
            Assert.True(Properties.Settings.Default.updateNotification);

            Properties.Settings.Default.updateNotification = false;
            Properties.Settings.Default.Save();
            // On a second start the upgrade does not run again, so the false saved just before
            // stays.
            Open().Close();
            Assert.False(Properties.Settings.Default.updateNotification);
        }
    }
}
