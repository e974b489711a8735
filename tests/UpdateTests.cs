/*
 * Checks the update check by standing in for the network: Serve sets a loopback listener as the
 * default web proxy, counts each request it receives and answers with a page holding "ddv" plus
 * the given version. The tests then open the main window and check the request count, whether an
 * UpdateForm is open and which settings were saved. Serve must run before Open so the proxy is in
 * place when a check is made.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace CoreAudioApi.Tests
{
    public class UpdateTests : JobTest
    {
        /// <summary>
        /// Written by listener threads and read by the test thread, so it is only changed through
        /// Interlocked.
        /// </summary>
        private int requests;

        /// <summary>Answers every request on a loopback port, which is the program's proxy, with "ddv" and the version.</summary>
        private void Serve(string version)
        {
            // Port 0 lets the system pick a free port, which is then read back from LocalEndpoint
            // for the proxy address.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
            // The thread accepts one connection and then stops the listener, so each Serve answers
            // one request and a second check needs a second Serve.
            new Thread(() =>
            {
                using (TcpClient client = listener.AcceptTcpClient())
                {
                    NetworkStream stream = client.GetStream();
                    byte[] request = new byte[4096];
                    // One read of up to 4096 bytes; the request is counted but never parsed.
                    stream.Read(request, 0, request.Length);
                    Interlocked.Increment(ref requests);
                    // There is no Content-Length, so the body ends when the using block closes the
                    // connection.
                    byte[] page = Encoding.ASCII.GetBytes("HTTP/1.0 200 OK\r\nConnection: close\r\n\r\n<p>ddv" + version + "</p>");
                    stream.Write(page, 0, page.Length);
                }
                listener.Stop();
            }) { IsBackground = true }.Start();
        }

        private static bool UpdateFormShown()
        {
            return Application.OpenForms.OfType<UpdateForm>().Any();
        }

        [Fact]
        public void PermissionAnswerIsStoredAndTheQuestionNotAskedAgain()
        {
            UpdatePermissionForm question = new UpdatePermissionForm();
            question.Show();
            question.Controls.OfType<Button>().First(b => b.Text == "Yes").PerformClick();
            Properties.Settings.Default.Reload();
            Assert.True(Properties.Settings.Default.updateCheckPermission);
            Assert.False(Properties.Settings.Default.permissionForm);
            WriteMixer();
            Serve("1000");
            Assert.True(Get<CheckBox>(Get<Settings>(Open(), "set"), "checkForUpdatesCB").Checked);
        }

        [Fact]
        public void UpdateFormShowsOnlyWhenTheServerNamesANewerVersion()
        {
            Properties.Settings.Default.updateCheckPermission = true;
            Properties.Settings.Default.Save();
            WriteMixer();
            Serve("1000");
            Open();
            Assert.Equal(1, requests);
            Assert.False(UpdateFormShown());
            Serve("1001");
            Open();
            Assert.Equal(2, requests);
            Assert.True(UpdateFormShown());
            UpdateForm notice = Application.OpenForms.OfType<UpdateForm>().First();
            notice.Controls.OfType<Button>().First(b => b.Text == "Don't tell me again").PerformClick();
            Properties.Settings.Default.Reload();
            Assert.False(Properties.Settings.Default.updateNotification);
        }

        [Fact]
        public void NoRequestWithoutPermission()
        {
            WriteMixer();
            Serve("1001");
            Open();
            // Gives any check time to happen, so a count of zero means no request was made rather
            // than a late one.
            Pump(200);
            Assert.Equal(0, requests);
            Assert.False(UpdateFormShown());
        }
    }
}
