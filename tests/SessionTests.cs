/*
 * Covers how ducked sessions get their volume back when a session ends, goes inactive, or is still
 * ducked when the window closes. Ended or inactive sessions are kept in expiredWhenDucked as a
 * program name with its original volume, and the next active session of that name is set back to
 * it. At exit, the still-ducked entries are saved in volumeString as name.value; pairs. The tests
 * also pin the session counters and the string round trip.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Xunit;

namespace CoreAudioApi.Tests
{
    public class SessionTests : JobTest
    {
        private uint music, chat;

        /// <summary>
        /// Leaves music ducked by a loud voicechat trigger, with 0.8 recorded as its original
        /// volume.
        /// </summary>
        private ZaltanexDucker OpenDuckedByChat()
        {
            music = Start("musicplayer");
            chat = Start("voicechat");
            Sessions[music] = "active 0.8 0";
            Sessions[chat] = "active 1 0";
            WriteMixer();
            ZaltanexDucker window = Open();
            Choose(Get<ComboBox>(window, "outputTrigger1"), "voicechat");
            Sessions[chat] = "active 1 0.9";
            WriteMixer();
            Assert.True(Pump(() => Volume(window, music) < 0.5f));
            return window;
        }

        private static List<KeyValuePair<string, float>> Expired(ZaltanexDucker window)
        {
            return Get<List<KeyValuePair<string, float>>>(window, "expiredWhenDucked");
        }

        [Fact]
        public void EndedDuckedSessionsVolumeIsGivenBackToTheProgramsNextSession()
        {
            ZaltanexDucker window = OpenDuckedByChat();
            Sessions.Remove(music);
            Sessions[chat] = "active 1 0";
            WriteMixer();
            Assert.True(Pump(() => Expired(window).Count == 1));
            Assert.Equal(new KeyValuePair<string, float>("musicplayer", 0.8f), Expired(window)[0]);

            uint again = Start("musicplayer");
            // The new session starts at the ducked 0.12 under a new process id, so the window must
            // match it to the stored 0.8 by program name.
            Sessions[again] = "active 0.12 0";
            WriteMixer();
            Assert.True(Pump(() => Volume(window, again) == 0.8f));
            Assert.Empty(Expired(window));
        }

        [Fact]
        public void SessionGoingInactiveWhileDuckedGetsItsVolumeBackWhenActiveAgain()
        {
            ZaltanexDucker window = OpenDuckedByChat();
            Sessions[music] = "inactive 0.12 0";
            Sessions[chat] = "active 1 0";
            WriteMixer();
            Assert.True(Pump(() => Expired(window).Count == 1));
            Sessions[music] = "active 0.12 0";
            WriteMixer();
            Assert.True(Pump(() => Volume(window, music) == 0.8f));
            Assert.Empty(Expired(window));
        }

        [Fact]
        public void SessionsStillDuckedAtExitAreGivenBackByNameOnTheNextStart()
        {
            ZaltanexDucker window = OpenDuckedByChat();
            window.Close();
            // Closing the window saves each still-ducked session by name with its original volume.
            Assert.Equal("musicplayer.0.8;", Properties.Settings.Default.volumeString);
            Sessions[music] = "active 0.12 0";
            Sessions[chat] = "active 1 0";
            WriteMixer();
            // A freshly opened window is expected to restore 0.8 within Open's own 100 ms of
            // pumping.
            Assert.Equal(0.8f, Volume(Open(), music));
        }

        [Fact]
        public void SessionThatExpiresWhileInactiveIsNoLongerCountedAsInactive()
        {
            uint player = Start("musicplayer");
            Sessions[player] = "active 0.8 0";
            Sessions[Start("voicechat")] = "active 1 0";
            WriteMixer();
            Label counts = Get<Label>(Get<Settings>(Open(), "set"), "sessions");
            Sessions[player] = "inactive 0.8 0";
            WriteMixer();
            // counts is the data tab's sessions label, whose last figure is the number of inactive
            // sessions; the label's text doubles as the failure message.
            Assert.True(Pump(() => counts.Text.EndsWith(", 1, 1")), counts.Text);
            Sessions[player] = "expired 0.8 0";
            WriteMixer();
            Assert.True(Pump(() => counts.Text.EndsWith(", 1, 0")), counts.Text);
        }

        [Fact]
        public void VolumeStringKeepsNameAndValueAndSkipsEmptyOrEndedEntries()
        {
            WriteMixer();
            ZaltanexDucker window = Open();
            Assert.Equal(new[] { new KeyValuePair<string, float>("musicplayer", 0.8f), new KeyValuePair<string, float>("browser", 0.5f) },
                window.stringToList("musicplayer.0.8;;browser.0.5;"));
            uint live = Start("browser");
            // No program runs as 999999, so its entry is left out; browser is written by name in
            // place of its process id.
            Assert.Equal("browser.0.5;", window.listToString(new List<KeyValuePair<uint, float>> { new KeyValuePair<uint, float>(live, 0.5f), new KeyValuePair<uint, float>(999999, 1f) }));
        }
    }
}
