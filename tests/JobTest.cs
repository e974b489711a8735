using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace CoreAudioApi.Tests
{
    /// <summary>
    /// Each test starts from the default settings, with a mixer file of its own for the Core Audio
    /// stand-in and programs whose sessions it lists.
    /// </summary>
    public abstract class JobTest : IDisposable
    {
        private static readonly string dir = Path.Combine(Path.GetTempPath(), "ducker-tests-" + Process.GetCurrentProcess().Id);
        private readonly string file = Path.Combine(dir, Guid.NewGuid() + ".mix");
        private readonly List<Process> programs = new List<Process>();
        private readonly List<Form> windows = new List<Form>();
        protected string Playback = "playback active 1 0";
        protected string Capture = "capture active 0";
        protected readonly Dictionary<uint, string> Sessions = new Dictionary<uint, string>();

        protected JobTest()
        {
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("COREAUDIO_STANDIN", file);
            // Mono resets only settings that it has loaded, so they are loaded first: else a new
            // run of the tests would start from what the last run saved.
            object loaded = Properties.Settings.Default["upgradeSettings"];
            Properties.Settings.Default.Reset();
        }

        /// <summary>Starts a program of that name and returns its process id.</summary>
        protected uint Start(string name)
        {
            string exe = Path.Combine(dir, name);
            if (!File.Exists(exe))
            {
                File.Copy("/bin/sleep", exe);
            }
            Process program = Process.Start(exe, "600");
            programs.Add(program);
            // Until the program has started, Mono names the process by its path.
            Pump(() => Process.GetProcessById(program.Id).ProcessName == name, 2000);
            return (uint)program.Id;
        }

        /// <summary>Writes the mixer file and, running the message loop, waits until the stand-in has read it.</summary>
        protected void WriteMixer(int wait = 150)
        {
            // Replaced in one step, as editors do, so that the stand-in never reads half a file.
            File.WriteAllText(file + ".new", Playback + "\n" + Capture + "\n" + string.Concat(Sessions.Select(s => "session " + s.Key + " " + s.Value + "\n")));
            if (File.Exists(file))
            {
                File.Replace(file + ".new", file, null);
            }
            else
            {
                File.Move(file + ".new", file);
            }
            Pump(wait);
        }

        /// <summary>The main window, built as the start builds it.</summary>
        protected ZaltanexDucker Open()
        {
            ZaltanexDucker window = new ZaltanexDucker();
            windows.Add(window);
            Pump(100);
            return window;
        }

        /// <summary>A session's volume as the stand-in keeps it.</summary>
        protected static float Volume(ZaltanexDucker window, uint pid)
        {
            SessionCollection sessions = Get<MMDevice>(window, "playback").AudioSessionManager.Sessions;
            return Enumerable.Range(0, sessions.Count).Select(i => sessions[i]).First(s => s.ProcessID == pid).SimpleAudioVolume.MasterVolume;
        }

        protected static T Get<T>(object form, string field)
        {
            return (T)form.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(form);
        }

        protected static object Call(object target, string method, params object[] args)
        {
            MethodInfo info = target.GetType().GetMethods(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance)
                .First(m => m.Name == method && m.GetParameters().Length == args.Length && (args.Length == 0 || args[0] == null || m.GetParameters()[0].ParameterType.IsInstanceOfType(args[0])));
            return info.Invoke(target, args);
        }

        /// <summary>Picks an entry of a box as the user does, raising SelectionChangeCommitted.</summary>
        protected static void Choose(ComboBox box, string name)
        {
            box.SelectedIndex = box.Items.IndexOf(name);
            Call(box, "OnSelectionChangeCommitted", EventArgs.Empty);
        }

        /// <summary>Runs the message loop, and so the timers, until the condition holds.</summary>
        protected static bool Pump(Func<bool> until, int milliseconds = 5000)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!until())
            {
                if (watch.ElapsedMilliseconds > milliseconds)
                {
                    return false;
                }
                Application.DoEvents();
                Thread.Sleep(5);
            }
            return true;
        }

        protected static void Pump(int milliseconds)
        {
            Pump(() => false, milliseconds);
        }

        public void Dispose()
        {
            foreach (Form window in windows)
            {
                window.Dispose();
            }
            foreach (Process program in programs)
            {
                program.Kill();
            }
            File.Delete(file);
        }
    }
}
