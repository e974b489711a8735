using System.Collections.Generic;
using System.Windows.Forms;
using Xunit;

namespace CoreAudioApi.Tests
{
    public class DuckingTests : JobTest
    {
        /// <summary>
        /// Process ids of the three sleep copies, filled by OpenWithChatAsTrigger before any test
        /// reads them.
        /// </summary>
        private uint music, chat, browser;

        /// <summary>
        /// Starts three programs at volumes 0.8, 1 and 0.5, all quiet enough not to trigger, and
        /// picks voicechat as the first output trigger; tests then raise chat's peak to 0.9 to
        /// start ducking.
        /// </summary>
        private ZaltanexDucker OpenWithChatAsTrigger()
        {
            music = Start("musicplayer");
            chat = Start("voicechat");
            browser = Start("browser");
            Sessions[music] = "active 0.8 0.2";
            Sessions[chat] = "active 1 0";
            Sessions[browser] = "active 0.5 0.1";
            WriteMixer();
            ZaltanexDucker window = Open();
            Choose(Get<ComboBox>(window, "outputTrigger1"), "voicechat");
            return window;
        }

        [Fact]
        public void LoudTriggerLowersTheOthersToTheirShareForAsLongAsItStaysLoud()
        {
            ZaltanexDucker window = OpenWithChatAsTrigger();
            Sessions[chat] = "active 1 0.9";
            WriteMixer();
            // Waiting only for the volume to fall below 0.5 keeps the test independent of how
            // quickly the level drops.
            Assert.True(Pump(() => Volume(window, music) < 0.5f));
            // Past the one-second ducking time, and with every tick taking the level from the
            // stored original, the share stays 15 % of it.
            Pump(1500);
            // 0.8 × 0.15 = 0.12 and 0.5 × 0.15 = 0.075, checked to three decimals; the trigger
            // itself stays at 1.
            Assert.Equal(0.12f, Volume(window, music), 3);
            Assert.Equal(0.075f, Volume(window, browser), 3);
            Assert.Equal(1f, Volume(window, chat));
        }

        [Fact]
        public void SecondSessionOfAProgramChosenAsTriggerIsNotDuckedItself()
        {
            uint first = Start("musicplayer"), second = Start("musicplayer");
            Sessions[first] = "active 0.8 0";
            Sessions[second] = "active 0.6 0";
            WriteMixer();
            ZaltanexDucker window = Open();
            ComboBox box = Get<ComboBox>(window, "outputTrigger1");
            // Both sessions are named musicplayer, so IndexOf in Choose would find the first;
            // index 2 is set directly to pick the second, with None at index 0.
            box.SelectedIndex = 2;
            Call(box, "OnSelectionChangeCommitted", System.EventArgs.Empty);
            Sessions[second] = "active 0.6 0.9";
            WriteMixer();
            Assert.True(Pump(() => Volume(window, first) < 0.5f));
            Assert.Equal(0.6f, Volume(window, second));
        }

        [Fact]
        public void AfterTheDuckingTimeVolumesFadeBackAndEntriesAreDropped()
        {
            ZaltanexDucker window = OpenWithChatAsTrigger();
            Sessions[chat] = "active 1 0.9";
            WriteMixer();
            Assert.True(Pump(() => Volume(window, music) < 0.5f));
            Sessions[chat] = "active 1 0";
            WriteMixer();
            // 500 ms after the trigger falls quiet is still inside the one-second ducking time, so
            // music is expected to stay at its 0.12 share.
            Pump(500);
            Assert.Equal(0.12f, Volume(window, music), 3);
            Assert.True(Pump(() => Volume(window, music) > 0.13f && Volume(window, music) < 0.79f));
            // volumes holds a (process id, original volume) pair for each ducked session; it must
            // empty once all of them have faded back, allowed up to 3 s.
            Assert.True(Pump(() => Get<List<KeyValuePair<uint, float>>>(window, "volumes").Count == 0, 3000));
            Assert.Equal(0.8f, Volume(window, music));
            Assert.Equal(0.5f, Volume(window, browser));
        }

        [Fact]
        public void MicrophoneUsesTheSecondDuckingTimeWhenTheOptionIsOn()
        {
            ZaltanexDucker window = OpenWithChatAsTrigger();
            Choose(Get<ComboBox>(window, "inputTrigger"), "Microphone");
            // Both ducking times are set in seconds, while the timer's Interval is checked in
            // milliseconds, so 0.5 s reads as 500.
            Get<NumericUpDown>(window, "duckingTime").Value = 3;
            Get<NumericUpDown>(window, "duckingTime2").Value = 0.5m;
            Get<CheckBox>(Get<Settings>(window, "set"), "twoDuckingTimesCB").Checked = true;
            Assert.True(Get<Label>(window, "Mic").Visible && Get<Label>(window, "Others").Visible);
            Capture = "capture active 0.9";
            WriteMixer();
            Assert.True(Pump(() => Volume(window, music) < 0.5f));
            Assert.Equal(500, Get<Timer>(window, "duckingTimer").Interval);
        }

        [Fact]
        public void EachFadeStepAddsTheOriginalsDuckedShareOverTheFadeTime()
        {
            ZaltanexDucker window = OpenWithChatAsTrigger();
            Get<NumericUpDown>(window, "fadeInTime").Value = 2;
            List<KeyValuePair<uint, float>> volumes = Get<List<KeyValuePair<uint, float>>>(window, "volumes");
            // Puts music at its ducked level and records 0.8 as its original, so a single fadeLoop
            // call can be checked without timers.
            Get<List<AudioSessionControl>>(window, "controlList").Find(s => s.ProcessID == music).SimpleAudioVolume.MasterVolume = 0.12f;
            volumes.Add(new KeyValuePair<uint, float>(music, 0.8f));
            Call(window, "fadeLoop");
            // 0.8 * (1 - 0.15) / (65 * 2) per step.
            Assert.Equal(0.12f + 0.8f * 0.85f / 130, Volume(window, music), 5);
            // 0.797 plus a step of about 0.00523 would pass 0.8, so the test expects the volume to
            // land on exactly 0.8 and the entry to be removed.
            Get<List<AudioSessionControl>>(window, "controlList").Find(s => s.ProcessID == music).SimpleAudioVolume.MasterVolume = 0.797f;
            Call(window, "fadeLoop");
            Assert.Equal(0.8f, Volume(window, music));
            Assert.Empty(volumes);
        }
    
        [Fact]
        public void OffStopsNewDuckingAndTheButtonAndMenuSayWhich()
        {
            ZaltanexDucker window = OpenWithChatAsTrigger();
            Get<Button>(window, "button1").PerformClick();
            Assert.Equal("OFF", Get<Button>(window, "button1").Text);
            Assert.Equal("Ducking is Off", window.donoff.Text);
            Sessions[chat] = "active 1 0.9";
            WriteMixer();
            Pump(300);
            // Chat is loud while ducking is off, yet after 300 ms music is still at its full 0.8.
            Assert.Equal(0.8f, Volume(window, music));
            window.donoff.PerformClick();
            Assert.Equal("ON", Get<Button>(window, "button1").Text);
            Assert.Equal("Ducking is On", window.donoff.Text);
            // Turning ducking back on from the menu item ducks music again, because chat is still
            // loud.
            Assert.True(Pump(() => Volume(window, music) < 0.5f));
        }

        [Fact]
        public void DataTabShowsDuckedSessionsCountsAndMeanTimes()
        {
            ZaltanexDucker window = OpenWithChatAsTrigger();
            Settings options = Get<Settings>(window, "set");
            Sessions[chat] = "active 1 0.9";
            WriteMixer();
            Assert.True(Pump(() => Volume(window, music) < 0.5f));
            Pump(100);
            Assert.Equal("2", Get<Label>(options, "duckedSessionCount").Text);
            Assert.Equal("musicplayer, browser", Get<Label>(options, "duckedSessionNames").Text);
            // Matches three sessions, all active and none inactive.
            Assert.Equal("3, 3, 0", Get<Label>(options, "sessions").Text);
            Assert.NotEqual("0", Get<Label>(options, "triggerListRefreshCount").Text);
            Sessions[chat] = "active 1 0";
            WriteMixer();
            Assert.True(Pump(() => Get<Label>(options, "fadeInMeanTime").Text.EndsWith("s (1)")));
            // Each mean-time label ends with its sample count in brackets. One ducking period of
            // the one-second ducking time, plus the wait for the timer, must read between 1 and
            // 2.999 s with three decimals.
            Assert.Matches(@"^[12]\.\d{3}s \(1\)$", Get<Label>(options, "duckingMeanTime").Text);
            Assert.True(Pump(() => Get<Label>(options, "duckedSessionNames").Text == "None"));
        }
    }
}
