/*
 * Drives the main ZaltanexDucker window through JobTest helpers: resetting triggers and
 * thresholds, the master slider and playback volume following each other, the options form, and
 * hiding to the tray. Device and session state is set through Playback and Sessions and written
 * with WriteMixer, before Open or later to push a change. Conditions that come about later are
 * wrapped in Pump and asserted true, rather than checked once straight away.
 */
using System.Windows.Forms;
using Xunit;

namespace CoreAudioApi.Tests
{
    public class WindowTests : JobTest
    {
        [Fact]
        public void ResetPutsTriggersBackToNoneAndThresholdsTo500()
        {
            Sessions[Start("musicplayer")] = "active 0.8 0";
            WriteMixer();
            ZaltanexDucker window = Open();
            Choose(Get<ComboBox>(window, "inputTrigger"), "Microphone");
            Choose(Get<ComboBox>(window, "outputTrigger2"), "musicplayer");
            // Both values are moved away from 500 so the reset has something to undo.
            Get<TrackBar>(window, "inputThreshold").Value = 100;
            Get<TrackBar>(window, "outputThreshold2").Value = 900;
            Get<Button>(window, "resetButton").PerformClick();
            foreach (string threshold in new[] { "inputThreshold", "outputThreshold1", "outputThreshold2", "outputThreshold3" })
            {
                Assert.Equal(500, Get<TrackBar>(window, threshold).Value);
            }
            AssertAllTriggersNone(window);
            // Neither a list refresh nor a restart brings the old triggers back.
            Sessions[Start("browser")] = "active 0.6 0";
            WriteMixer();
            // Waits until the new session is listed, so the refresh has happened before the
            // triggers are checked again.
            Assert.True(Pump(() => Get<ComboBox>(window, "outputTrigger1").Items.Contains("browser")));
            AssertAllTriggersNone(window);
            window.Close();
            // A new window after Close shows that the reset state also holds across a restart.
            AssertAllTriggersNone(Open());
        }

        private static void AssertAllTriggersNone(ZaltanexDucker window)
        {
            foreach (string box in new[] { "inputTrigger", "outputTrigger1", "outputTrigger2", "outputTrigger3" })
            {
                Assert.Equal("None", Get<ComboBox>(window, box).SelectedItem);
            }
        }

        [Fact]
        public void SliderSetsThePlaybackVolumeAndFollowsChangesMadeElsewhere()
        {
            Playback = "playback active 0.7 0";
            WriteMixer();
            ZaltanexDucker window = Open();
            TrackBar slider = Get<TrackBar>(window, "tbMaster");
            // A scalar of 0.7 shows as 70, so the slider runs from 0 to 100 against 0.0 to 1.0.
            Assert.Equal(70, slider.Value);
            slider.Value = 30;
            // Setting Value from code does not raise Scroll, so OnScroll is called to act as a
            // user drag; 30 should give a scalar of exactly 0.3f.
            Call(slider, "OnScroll", System.EventArgs.Empty);
            Assert.Equal(0.3f, Get<MMDevice>(window, "playback").AudioEndpointVolume.MasterVolumeLevelScalar);
            Playback = "playback active 0.6 0";
            WriteMixer();
            // An outside change to 0.6 should move the slider to 60 without any user input.
            Assert.True(Pump(() => slider.Value == 60));
        }

        [Fact]
        public void OptionsOpenAtTheCursorAndClosingHidesThem()
        {
            WriteMixer();
            ZaltanexDucker window = Open();
            Settings options = Get<Settings>(window, "set");
            Get<Button>(window, "button2").PerformClick();
            Assert.True(options.Visible);
            Assert.Equal(Cursor.Position, options.DesktopLocation);
            options.Close();
            // Closing by the user only hides the form, so the second click shows the same instance
            // again.
            Assert.False(options.Visible || options.IsDisposed);
            Get<Button>(window, "button2").PerformClick();
            Assert.True(options.Visible);
            FormClosingEventArgs shutdown = new FormClosingEventArgs(CloseReason.WindowsShutDown, false);
            Call(options, "OnFormClosing", shutdown);
            // For a Windows shutdown the close must not be cancelled, or the form would block the
            // shutdown.
            Assert.False(shutdown.Cancel);
        }

        [Fact]
        public void MinimizingHidesToTheTrayAndOpenOrDoubleClickShowsAgain()
        {
            WriteMixer();
            ZaltanexDucker window = Open();
            NotifyIcon icon = Get<NotifyIcon>(window, "notifyIcon1");
            MouseEventArgs click = new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0);
            // Each way of showing the window is tried after minimizing it afresh: the first tray
            // menu item, then a double click on the tray icon.
            foreach (System.Action show in new System.Action[] {
                () => window.cMenu1.MenuItems[0].PerformClick(),
                () => { Call(icon, "OnMouseDoubleClick", click); Call(icon, "OnMouseUp", click); } })
            {
                window.WindowState = FormWindowState.Minimized;
                Assert.True(Pump(() => icon.Visible && !window.Visible));
                show();
                // Mono maps a window hidden while minimized as minimized again, so there the first
                // request only restores its state and a second one shows it.
                if (!Pump(() => window.Visible, 300))
                {
                    show();
                }
                Assert.True(Pump(() => window.Visible && window.WindowState == FormWindowState.Normal && !icon.Visible));
            }
            // The third tray menu item closes the window for good, disposing it instead of hiding
            // it.
            window.cMenu1.MenuItems[2].PerformClick();
            Assert.True(window.IsDisposed);
        }
    }
}
