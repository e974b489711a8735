using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace CoreAudioApi.Tests
{
    public class TriggerListTests : JobTest
    {
        /// <summary>
        /// Copies a box's items as strings so they can be compared in order or joined into a
        /// failure message.
        /// </summary>
        private static string[] Items(ComboBox box)
        {
            return box.Items.Cast<string>().ToArray();
        }

        [Fact]
        public void ListsFollowSessionsThatAppearGoInactiveOrEnd()
        {
            uint music = Start("musicplayer"), chat = Start("voicechat"), browser = Start("browser");
            Sessions[music] = "active 0.8 0";
            WriteMixer();
            ZaltanexDucker window = Open();
            ComboBox box = Get<ComboBox>(window, "outputTrigger2");
            Sessions[chat] = "active 1 0";
            Sessions[browser] = "active 0.5 0";
            // The stand-in raises session events on its own thread: the lists change only on the
            // window's, once its message loop runs.
            WriteMixer(0);
            Thread.Sleep(300);
            // Without pumping, controlList still holds only musicplayer's session.
            Assert.Single(Get<List<AudioSessionControl>>(window, "controlList"));
            // Four items: None and the three programs.
            Assert.True(Pump(() => Items(box).Length == 4), string.Join(",", Items(box)));

            Sessions[music] = "inactive 0.8 0";
            Sessions.Remove(browser);
            WriteMixer();
            // The inactive musicplayer and the removed browser both drop out, leaving None and
            // voicechat.
            Assert.True(Pump(() => Items(box).SequenceEqual(new[] { "None", "voicechat" })), string.Join(",", Items(box)));
        }

        [Fact]
        public void SavedTriggerIsSelectedAgainByNameAndItsThresholdAppliedOnce()
        {
            Properties.Settings.Default.trigger2 = "voicechat";
            Properties.Settings.Default.Threshold2 = 300;
            Properties.Settings.Default.Save();
            Sessions[Start("musicplayer")] = "active 0.8 0";
            Sessions[Start("voicechat")] = "active 1 0";
            WriteMixer();
            ZaltanexDucker window = Open();
            ComboBox box = Get<ComboBox>(window, "outputTrigger2");
            TrackBar threshold = Get<TrackBar>(window, "outputThreshold2");
            Assert.Equal("voicechat", box.SelectedItem);
            Assert.Equal(300, threshold.Value);

            // A threshold changed after start must survive the list being rebuilt when browser's
            // session appears, instead of being reset to the saved 300.
            threshold.Value = 700;
            Sessions[Start("browser")] = "active 0.5 0";
            WriteMixer();
            Assert.True(Pump(() => box.Items.Count == 4));
            Assert.Equal("voicechat", box.SelectedItem);
            Assert.Equal(700, threshold.Value);
        }

        [Fact]
        public void OneProgramCannotBeChosenInTwoBoxes()
        {
            Sessions[Start("musicplayer")] = "active 0.8 0";
            Sessions[Start("voicechat")] = "active 1 0";
            WriteMixer();
            ZaltanexDucker window = Open();
            Choose(Get<ComboBox>(window, "outputTrigger1"), "voicechat");
            Choose(Get<ComboBox>(window, "outputTrigger3"), "voicechat");
            // voicechat is already taken by outputTrigger1, so choosing it in outputTrigger3
            // leaves that box at None.
            Assert.Equal("None", Get<ComboBox>(window, "outputTrigger3").SelectedItem);
            Choose(Get<ComboBox>(window, "outputTrigger2"), "musicplayer");
            Assert.Equal(new object[] { "voicechat", "musicplayer", "None" }, new[] { "outputTrigger1", "outputTrigger2", "outputTrigger3" }.Select(b => Get<ComboBox>(window, b).SelectedItem));
        }

        [Fact]
        public void MouseWheelAndKeysCannotChangeABox()
        {
            WriteMixer();
            ZaltanexDucker window = Open();
            foreach (string name in new[] { "inputTrigger", "outputTrigger1", "outputTrigger2", "outputTrigger3" })
            {
                // A delta of -120 is one wheel notch down; each box must mark both the wheel and
                // the Down key event handled.
                HandledMouseEventArgs wheel = new HandledMouseEventArgs(MouseButtons.None, 0, 5, 5, -120);
                KeyEventArgs key = new KeyEventArgs(Keys.Down);
                Call(Get<ComboBox>(window, name), "OnMouseWheel", wheel);
                Call(Get<ComboBox>(window, name), "OnKeyDown", key);
                Assert.True(wheel.Handled && key.Handled, name);
            }
        }
    }
}
