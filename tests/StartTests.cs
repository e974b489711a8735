/*
 * Checks that a new window lists only the sessions whose process is running, after None and in
 * mixer order, and that the input box offers Microphone.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace CoreAudioApi.Tests
{
    public class StartTests : JobTest
    {
        [Fact]
        public void MainWindowListsTheMixersLiveSessions()
        {
            Sessions[Start("musicplayer")] = "active 0.8 0";
            Sessions[Start("voicechat")] = "active 1 0";
            // No program is started for 999999, so its session must be left out of the boxes.
            Sessions[999999] = "active 1 0";
            WriteMixer();

            ZaltanexDucker window = Open();

            Assert.EndsWith(" V1.0.0.0", window.Text);
            Assert.Equal(new[] { "None", "musicplayer", "voicechat" }, Get<ComboBox>(window, "outputTrigger3").Items.Cast<string>());
            Assert.Equal(new[] { "None", "Microphone" }, Get<ComboBox>(window, "inputTrigger").Items.Cast<string>());
        }
    }
}
