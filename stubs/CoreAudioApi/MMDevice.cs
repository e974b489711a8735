// Stand-in for Windows' audio endpoints (Core Audio): a playback or capture endpoint whose state,
// volume and peak come from the mixer file (see MMDeviceEnumerator.cs). Volumes that the program
// sets are kept and printed to standard output.
using System;
using System.Globalization;
using System.Threading;

namespace CoreAudioApi
{
    public enum EDeviceState { DEVICE_STATE_ACTIVE = 1, DEVICE_STATE_UNPLUGGED = 8 }

    public delegate void AudioEndpointVolumeNotificationDelegate(AudioVolumeNotificationData data);

    public class MMDevice
    {
        private readonly AudioEndpointVolume endpointVolume = new AudioEndpointVolume();
        private readonly AudioMeterInformation meter = new AudioMeterInformation();
        private readonly AudioSessionManager sessionManager = new AudioSessionManager();

        public EDeviceState State { get; internal set; }

        public AudioEndpointVolume AudioEndpointVolume
        {
            get { return endpointVolume; }
        }

        public AudioMeterInformation AudioMeterInformation
        {
            get { return meter; }
        }

        public AudioSessionManager AudioSessionManager
        {
            get { return sessionManager; }
        }
    }

    public class AudioMeterInformation
    {
        public float MasterPeakValue { get; internal set; }
    }

    public class AudioVolumeNotificationData
    {
        public float MasterVolume { get; private set; }

        internal AudioVolumeNotificationData(float masterVolume)
        {
            MasterVolume = masterVolume;
        }
    }

    public class AudioEndpointVolume
    {
        private float level;

        public event AudioEndpointVolumeNotificationDelegate OnVolumeNotification;

        public float MasterVolumeLevelScalar
        {
            get { return level; }
            set
            {
                level = value;
                Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "playback {0:0.###}", value));
                // Windows tells every client, the one that set the volume too, on a thread of its own.
                ThreadPool.QueueUserWorkItem(delegate { Notify(value); });
            }
        }

        /// <summary>A change made elsewhere: the mixer file's volume.</summary>
        internal void Changed(float value)
        {
            level = value;
            Notify(value);
        }

        private void Notify(float value)
        {
            AudioEndpointVolumeNotificationDelegate handler = OnVolumeNotification;
            if (handler != null)
            {
                AudioSessionControl.Guard("OnVolumeNotification", delegate { handler(new AudioVolumeNotificationData(value)); });
            }
        }
    }
}
