// Stand-in for Windows' audio endpoints and sessions (Core Audio), which this machine lacks.
// The state comes from the mixer file named by the environment variable COREAUDIO_STANDIN, one
// line each, '#' starting a comment:
//   playback <active|unplugged> <master volume 0..1> <peak 0..1>
//   capture <active|unplugged> <peak 0..1>
//   session <process id> <active|inactive|expired> <volume 0..1> <peak 0..1>
// Without the file there is an active playback device at volume 1 and an active microphone, both
// silent, and no sessions. The file is read again on a thread of its own whenever it changes, and
// only what changed since the last read is applied, with the events Windows would raise.
// As on Windows, a device that is not active has no default endpoint, and an unplugged playback
// device takes its sessions with it: the one plugged back is a new endpoint, with sessions anew.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

namespace CoreAudioApi
{
    public enum EDataFlow { eRender, eCapture }

    public enum ERole { eMultimedia }

    public class MMDeviceEnumerator
    {
        private readonly string path = Environment.GetEnvironmentVariable("COREAUDIO_STANDIN");
        private MMDevice playback = new MMDevice();
        private readonly MMDevice capture = new MMDevice();
        private Dictionary<string, Line> last = new Dictionary<string, Line>();
        private string lastText;

        private class Line
        {
            public uint Pid;
            public string State;
            public float Volume;
            public float Peak;
        }

        public MMDeviceEnumerator()
        {
            lastText = Read();
            Apply(Parse(lastText));
            Thread watcher = new Thread(Watch);
            watcher.IsBackground = true;
            watcher.Start();
        }

        public MMDevice GetDefaultAudioEndpoint(EDataFlow dataFlow, ERole role)
        {
            MMDevice device = dataFlow == EDataFlow.eCapture ? capture : playback;
            if (device.State != EDeviceState.DEVICE_STATE_ACTIVE)
            {
                // Windows' E_NOTFOUND
                throw new COMException("Element not found.", unchecked((int)0x80070490));
            }
            return device;
        }

        private string Read()
        {
            try
            {
                return string.IsNullOrEmpty(path) ? "" : File.ReadAllText(path);
            }
            catch (IOException)
            {
                return "";
            }
        }

        private void Watch()
        {
            while (true)
            {
                Thread.Sleep(50);
                string text = Read();
                if (text == lastText)
                {
                    continue;
                }
                lastText = text;
                try
                {
                    Apply(Parse(text));
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("COREAUDIO_STANDIN " + path + ": " + e.Message);
                }
            }
        }

        private static Dictionary<string, Line> Parse(string text)
        {
            Dictionary<string, Line> lines = new Dictionary<string, Line>();
            lines["playback"] = new Line { State = "active", Volume = 1 };
            lines["capture"] = new Line { State = "active" };
            foreach (string raw in text.Split('\n'))
            {
                string[] f = raw.Split('#')[0].Split(new char[] { ' ', '\t', '\r' }, StringSplitOptions.RemoveEmptyEntries);
                if (f.Length == 0)
                {
                    continue;
                }
                // A session line carries its process id before the state; a capture line has no volume.
                int at = f[0] == "session" ? 2 : 1;
                Line line = new Line { State = f[at], Peak = Number(f[f.Length - 1]) };
                line.Volume = f[0] == "capture" ? 0 : Number(f[at + 1]);
                if (at == 2)
                {
                    line.Pid = uint.Parse(f[1]);
                }
                lines[at == 2 ? "session " + line.Pid : f[0]] = line;
            }
            return lines;
        }

        private static float Number(string s)
        {
            return float.Parse(s, CultureInfo.InvariantCulture);
        }

        private void Apply(Dictionary<string, Line> now)
        {
            Line was;
            Line p = now["playback"];
            if (playback.State == EDeviceState.DEVICE_STATE_ACTIVE && p.State != "active")
            {
                playback.State = EDeviceState.DEVICE_STATE_UNPLUGGED;
                foreach (KeyValuePair<string, Line> pair in last)
                {
                    if (pair.Key.StartsWith("session "))
                    {
                        playback.AudioSessionManager.Remove(pair.Value.Pid);
                    }
                }
                playback = new MMDevice();
                last = new Dictionary<string, Line>();
            }
            playback.State = DeviceState(p.State);
            playback.AudioMeterInformation.MasterPeakValue = p.Peak;
            if (!last.TryGetValue("playback", out was) || was.Volume != p.Volume)
            {
                playback.AudioEndpointVolume.Changed(p.Volume);
            }
            capture.State = DeviceState(now["capture"].State);
            capture.AudioMeterInformation.MasterPeakValue = now["capture"].Peak;

            AudioSessionManager manager = playback.AudioSessionManager;
            foreach (KeyValuePair<string, Line> pair in last)
            {
                if (pair.Key.StartsWith("session ") && !now.ContainsKey(pair.Key))
                {
                    manager.Remove(pair.Value.Pid);
                }
            }
            foreach (KeyValuePair<string, Line> pair in now)
            {
                if (!pair.Key.StartsWith("session "))
                {
                    continue;
                }
                Line s = pair.Value;
                AudioSessionState state = SessionState(s.State);
                if (!last.TryGetValue(pair.Key, out was))
                {
                    manager.Add(s.Pid, state, s.Volume, s.Peak);
                    continue;
                }
                AudioSessionControl.Session session = manager.Find(s.Pid);
                session.Meter.MasterPeakValue = s.Peak;
                if (was.Volume != s.Volume)
                {
                    session.Volume = s.Volume;
                }
                if (was.State != s.State)
                {
                    session.ChangeState(state);
                }
            }
            last = now;
        }

        private static EDeviceState DeviceState(string s)
        {
            return s == "active" ? EDeviceState.DEVICE_STATE_ACTIVE : EDeviceState.DEVICE_STATE_UNPLUGGED;
        }

        private static AudioSessionState SessionState(string s)
        {
            if (s == "active")
            {
                return AudioSessionState.AudioSessionStateActive;
            }
            return s == "inactive" ? AudioSessionState.AudioSessionStateInactive : AudioSessionState.AudioSessionStateExpired;
        }
    }
}
