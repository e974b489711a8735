/*
 * Checks the peak meters and the two meter options in the settings window. The meters, on a scale
 * up to 1000, follow the playback peak, the microphone peak and the session picked in
 * outputTrigger3. The options set the meter timer's interval and the window's trigPeakTuning field
 * directly.
 */
using System.Windows.Forms;
using Xunit;

namespace CoreAudioApi.Tests
{
    public class PeakMeterTests : JobTest
    {
        [Fact]
        public void MetersFollowPlaybackMicrophoneAndTheSelectedSession()
        {
            Playback = "playback active 1 0.5";
            Capture = "capture active 0.01";
            Sessions[Start("musicplayer")] = "active 0.8 0";
            Sessions[Start("voicechat")] = "active 1 0.3";
            WriteMixer();
            ZaltanexDucker window = Open();
            Choose(Get<ComboBox>(window, "inputTrigger"), "Microphone");
            Choose(Get<ComboBox>(window, "outputTrigger3"), "voicechat");
            // Waits until the meters fed by peaks of 0.5 and 0.3 reach 495 and 295; a timeout is
            // not asserted here, so the range checks below report it.
            Pump(() => Get<VerticalProgressBar>(window, "pkMaster").Value >= 495 && Get<VerticalProgressBar>(window, "triggerPeak4").Value >= 295);

            Assert.InRange(Get<VerticalProgressBar>(window, "pkMaster").Value, 495, 500);
            // A peak of 1 % is lifted by the fourth-root curve to 4 %, that is 40 of 1000.
            Assert.InRange(Get<VerticalProgressBar>(window, "triggerPeak1").Value, 35, 40);
            Assert.Equal(0, Get<VerticalProgressBar>(window, "triggerPeak2").Value);
            // A session peak of 0.3 shows as about 300, the same linear scale as the playback
            // meter's 0.5 to 500.
            Assert.InRange(Get<VerticalProgressBar>(window, "triggerPeak4").Value, 295, 300);
        }

        [Fact]
        public void OptionsSetTheMeterIntervalAndSensitivity()
        {
            WriteMixer();
            ZaltanexDucker window = Open();
            Settings options = Get<Settings>(window, "set");
            Get<NumericUpDown>(options, "trigPeakIntervalChanger").Value = 40;
            Get<NumericUpDown>(options, "trigPeakSensitivity").Value = 1.0m;
            // The value 40 goes straight to the timer, in milliseconds.
            Assert.Equal(40, Get<Timer>(window, "peakTimer").Interval);
            Assert.Equal(1.0, Get<double>(window, "trigPeakTuning"));
        }
    }
}
