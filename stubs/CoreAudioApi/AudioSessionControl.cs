// Stand-in for Windows' audio sessions (Core Audio): the sessions of the playback endpoint, as the
// mixer file lists them (see MMDeviceEnumerator.cs). Each AudioSessionControl is a wrapper over
// one session; events reach every wrapper that subscribed and was not released. Volumes that the
// program sets are kept and printed to standard output.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace CoreAudioApi
{
    public enum AudioSessionState { AudioSessionStateInactive, AudioSessionStateActive, AudioSessionStateExpired }

    public enum AudioSessionDisconnectReason { DisconnectReasonSessionDisconnected }

    public class AudioSessionManager
    {
        public delegate void SessionCreatedDelegate(object sender, AudioSessionControl newSession);

        private readonly List<AudioSessionControl.Session> list = new List<AudioSessionControl.Session>();

        public event SessionCreatedDelegate OnSessionCreated;

        public SessionCollection Sessions
        {
            // Each call wraps the manager's live list, so Count and the indexer follow sessions
            // added or removed later, and an index can point to a different session between calls.
            // Windows' session enumerator instead lists the sessions as they were when it was
            // obtained.
            get { return new SessionCollection(list); }
        }

        internal AudioSessionControl.Session Find(uint pid)
        {
            lock (list)
            {
                return list.Find(s => s.Pid == pid);
            }
        }

        internal void Add(uint pid, AudioSessionState state, float volume, float peak)
        {
            AudioSessionControl.Session session = new AudioSessionControl.Session(pid, state, volume);
            session.Meter.MasterPeakValue = peak;
            lock (list)
            {
                list.Add(session);
            }
            SessionCreatedDelegate handler = OnSessionCreated;
            if (handler != null)
            {
                AudioSessionControl.Guard("OnSessionCreated", delegate { handler(this, new AudioSessionControl(session)); });
            }
        }

        internal void Remove(uint pid)
        {
            AudioSessionControl.Session session = Find(pid);
            lock (list)
            {
                list.Remove(session);
            }
            session.Disconnect();
        }
    }

    public class SessionCollection
    {
        private readonly List<AudioSessionControl.Session> list;

        internal SessionCollection(List<AudioSessionControl.Session> list)
        {
            this.list = list;
        }

        public int Count
        {
            get { lock (list) { return list.Count; } }
        }

        public AudioSessionControl this[int index]
        {
            get { lock (list) { return new AudioSessionControl(list[index]); } }
        }
    }

    public class SimpleAudioVolume
    {
        private readonly AudioSessionControl.Session session;

        internal SimpleAudioVolume(AudioSessionControl.Session session)
        {
            this.session = session;
        }

        public float MasterVolume
        {
            get { return session.Volume; }
            set
            {
                session.Volume = value;
                Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} {1:0.###}", session.Pid, value));
            }
        }
    }

    public class AudioSessionControl
    {
        public delegate void SessionStateChangedDelegate(AudioSessionControl sender, AudioSessionState newState);

        public delegate void SessionDisconnectedDelegate(AudioSessionControl sender, AudioSessionDisconnectReason disconnectReason);

        private readonly Session session;
        private SessionStateChangedDelegate stateChanged;
        private SessionDisconnectedDelegate disconnected;

        internal AudioSessionControl(Session session)
        {
            this.session = session;
        }

        public event SessionStateChangedDelegate OnSessionStateChanged
        {
            add { stateChanged += value; session.Subscribe(this); }
            remove { stateChanged -= value; }
        }

        public event SessionDisconnectedDelegate OnSessionDisconnected
        {
            add { disconnected += value; session.Subscribe(this); }
            remove { disconnected -= value; }
        }

        public uint ProcessID
        {
            get { return session.Pid; }
        }

        public AudioSessionState State
        {
            get { return session.State; }
        }

        public SimpleAudioVolume SimpleAudioVolume
        {
            get { return new SimpleAudioVolume(session); }
        }

        public AudioMeterInformation AudioMeterInformation
        {
            get { return session.Meter; }
        }

        public void Release()
        {
            session.Unsubscribe(this);
        }

        internal static void Guard(string name, Action call)
        {
            try
            {
                call();
            }
            catch (Exception e)
            {
                // Windows drops what a callback throws; so does the stand-in, after saying so.
                Console.Error.WriteLine(name + ": " + e.Message);
            }
        }

        /// <summary>One session of the mixer, shared by all of its wrappers.</summary>
        internal class Session
        {
            public readonly uint Pid;
            public readonly AudioMeterInformation Meter = new AudioMeterInformation();
            public AudioSessionState State;
            public float Volume;
            private readonly List<AudioSessionControl> subscribers = new List<AudioSessionControl>();

            public Session(uint pid, AudioSessionState state, float volume)
            {
                Pid = pid;
                State = state;
                Volume = volume;
            }

            public void Subscribe(AudioSessionControl wrapper)
            {
                lock (subscribers)
                {
                    if (!subscribers.Contains(wrapper))
                    {
                        subscribers.Add(wrapper);
                    }
                }
            }

            public void Unsubscribe(AudioSessionControl wrapper)
            {
                lock (subscribers)
                {
                    subscribers.Remove(wrapper);
                }
            }

            public void ChangeState(AudioSessionState state)
            {
                State = state;
                foreach (AudioSessionControl wrapper in Subscribed())
                {
                    SessionStateChangedDelegate handler = wrapper.stateChanged;
                    if (handler != null)
                    {
                        Guard("OnSessionStateChanged", delegate { handler(wrapper, state); });
                    }
                }
            }

            public void Disconnect()
            {
                foreach (AudioSessionControl wrapper in Subscribed())
                {
                    SessionDisconnectedDelegate handler = wrapper.disconnected;
                    if (handler != null)
                    {
                        Guard("OnSessionDisconnected", delegate { handler(wrapper, AudioSessionDisconnectReason.DisconnectReasonSessionDisconnected); });
                    }
                }
            }

            private AudioSessionControl[] Subscribed()
            {
                lock (subscribers)
                {
                    return subscribers.ToArray();
                }
            }
        }
    }
}
