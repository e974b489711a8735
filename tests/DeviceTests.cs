using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace CoreAudioApi.Tests
{
    public class DeviceTests : JobTest
    {
        [Fact]
        public void ControlsLockWhileThePlaybackDeviceIsGoneAndOpenWhenItReturns()
        {
            Playback = "playback active 1 0.5";
            Sessions[Start("musicplayer")] = "active 0.8 0";
            WriteMixer();
            ZaltanexDucker window = Open();
            Playback = "playback unplugged 1 0.5";
            WriteMixer();
            // Pump returns false when it times out, so wrapping it in Assert.True makes a window
            // that never reacts fail the test instead of passing silently.
            Assert.True(Pump(() => Get<Panel>(window, "Notice1").Visible));
            Pump(100);
            Assert.Equal("No audio playback device!", Get<Label>(window, "Noaudiodevice").Text);
            // Every direct child control of the window must be disabled, not only the trackbar and
            // boxes checked after the device returns.
            Assert.DoesNotContain(window.Controls.Cast<Control>(), c => c.Enabled);

            Playback = "playback active 1 0.5";
            WriteMixer();
            Assert.True(Pump(() => !Get<Panel>(window, "Notice1").Visible));
            Assert.True(Get<TrackBar>(window, "tbMaster").Enabled && Get<ComboBox>(window, "outputTrigger1").Enabled);
            // The device that returns is a new endpoint: its sessions, and new ones, are followed.
            Sessions[Start("browser")] = "active 0.5 0";
            WriteMixer();
            Assert.True(Pump(() => Get<ComboBox>(window, "outputTrigger1").Items.Cast<string>().SequenceEqual(new[] { "None", "musicplayer", "browser" })));
        }

        [Fact]
        public void StartWithoutDevicesLocksTheControlsUntilTheyArePluggedIn()
        {
            Playback = "playback unplugged 1 0";
            Capture = "capture unplugged 0";
            Sessions[Start("musicplayer")] = "active 0.8 0";
            WriteMixer();
            ZaltanexDucker window = Open();
            Assert.True(Get<Panel>(window, "Notice1").Visible);
            // With capture unplugged, the input box holds only its None entry; Microphone appears
            // once capture is reported active.
            Assert.Single(Get<ComboBox>(window, "inputTrigger").Items);
            Playback = "playback active 1 0";
            Capture = "capture active 0";
            WriteMixer();
            Assert.True(Pump(() => !Get<Panel>(window, "Notice1").Visible && Get<ComboBox>(window, "outputTrigger1").Items.Contains("musicplayer")));
            Assert.True(Pump(() => Get<ComboBox>(window, "inputTrigger").Items.Contains("Microphone")));
        }

        [Fact]
        public void MicrophoneThatGoesAwayLeavesTheInputBoxAtNoneDisabled()
        {
            WriteMixer();
            ZaltanexDucker window = Open();
            ComboBox box = Get<ComboBox>(window, "inputTrigger");
            Choose(box, "Microphone");
            Capture = "capture unplugged 0";
            WriteMixer();
            Assert.True(Pump(() => box.Items.Count == 1));
            // The item count drops first; the extra 100 ms lets the selection and the Enabled
            // state settle before they are read.
            Pump(100);
            Assert.Equal("None", box.SelectedItem);
            Assert.False(box.Enabled);
        }
    }
}
