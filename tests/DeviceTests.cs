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
            Assert.True(Pump(() => Get<Panel>(window, "Notice1").Visible));
            Pump(100);
            Assert.Equal("No audio playback device!", Get<Label>(window, "Noaudiodevice").Text);
            Assert.DoesNotContain(window.Controls.Cast<Control>(), c => c.Enabled);

            Playback = "playback active 1 0.5";
            WriteMixer();
            Assert.True(Pump(() => !Get<Panel>(window, "Notice1").Visible));
            Assert.True(Get<TrackBar>(window, "tbMaster").Enabled && Get<ComboBox>(window, "outputTrigger1").Enabled);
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
            Pump(100);
            Assert.Equal("None", box.SelectedItem);
            Assert.False(box.Enabled);
        }
    }
}
