/*
 * Lowers the volume of other audio sessions on the default playback device while a chosen trigger
 * is loud, then fades them back up. peakTimer reads meter peaks for the master output, the
 * microphone and up to three selected sessions into smoothed bars scaled 0..1000. triggerTimer
 * compares those bars with the threshold sliders, scales every other active session to a
 * percentage of its stored original volume, and keeps restarting duckingTimer while a trigger
 * stays loud. When duckingTimer fires, fadeInTimer steps the sessions back to their originals.
 * Core Audio session callbacks are queued to the UI thread and keep controlList and inactiveList
 * current. Originals of sessions that end while ducked are kept by process name, saved with the
 * settings, and reapplied when a session of that name reappears.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.Net;
using System.Reflection;
 
namespace CoreAudioApi
{
	/// <summary>
	/// All of this class's state lives on the window. Each handler runs on the UI thread, because
	/// the timers are Windows Forms timers and the audio callbacks are marshalled there first.
	/// </summary>
	public class ZaltanexDucker : System.Windows.Forms.Form
	{
        /// <summary>
        /// Applied after loadSettings in the constructor, so the window opens at this height
        /// whatever the designer size is.
        /// </summary>
        private int defaultHeight = 310;
        /// <summary>
        /// Options window. Its events change the peak interval, the sensitivity and the
        /// two-ducking-times layout, and this form pushes statistics and session names back into
        /// it.
        /// </summary>
        private Settings set = new Settings();
        private MMDevice playback;
        private MMDevice microphone;
        private MMDeviceEnumerator devEnum = new MMDeviceEnumerator();
        /// <summary>
        /// Smoothing weight used by peakTimer: bar = (old * (2 - t) + raw * 10 * t) / 2. With t =
        /// 1, old 400 and raw 60, the bar becomes (400 + 600) / 2 = 500. A bar already in 0..1000
        /// stays in that range only while t is between 0 and 2.
        /// </summary>
        private double trigPeakTuning;
        /// <summary>
        /// Original volume of each session that is ducked right now, keyed by process ID. volumeAdd
        /// keeps only the first value for a PID, and fadeLoop removes an entry once its session has
        /// been restored.
        /// </summary>
        private List<KeyValuePair<uint, float>> volumes = new List<KeyValuePair<uint, float>>();
        /// <summary>
        /// Original volumes of sessions that went inactive, expired or disconnected while ducked,
        /// keyed by process name. They are reapplied and removed when a session of that name
        /// appears, and they are persisted through volumeString.
        /// </summary>
        private List<KeyValuePair<string, float>> expiredWhenDucked = new List<KeyValuePair<string, float>>();
        private List<NumericUpDown> nudList = new List<NumericUpDown>();
        private List<Label> labelList = new List<Label>();
        /// <summary>
        /// True while sessionRefresh_Tick runs. triggerTimer_Tick lowers no session while it is
        /// set.
        /// </summary>
        private bool paivitys;
        /// <summary>
        /// Names of the selected trigger items. They let reSelect find the same application again
        /// after comboListFormat clears and refills the lists.
        /// </summary>
        private string inputTrigC;
        private string trig1C;
        private string trig2C;
        private string trig3C;
        /// <summary>
        /// Sessions in the active state. When every process lookup in comboListFormat succeeds,
        /// controlList[i] is the session shown as item i + 1 of each output combo, and peakTimer
        /// and triggerTimer index it with SelectedIndex - 1.
        /// </summary>
        private List<AudioSessionControl> controlList = new List<AudioSessionControl>();
        /// <summary>
        /// Sessions that exist but are not playing. They keep their event handlers so a switch to
        /// active can move them back into controlList.
        /// </summary>
        private List<AudioSessionControl> inactiveList = new List<AudioSessionControl>();
        private string nimi;
        private bool lisaaListaan;
        private int trigger1PeakValue;
        private int inputPeakValue;
        private int trigger2PeakValue;
        private int trigger3PeakValue;
        private int masterPeakValue;
        /// <summary>
        /// Ducking switch toggled by onOff_Click. While false, meters keep updating but no session
        /// is lowered.
        /// </summary>
        private bool onOffButton = true;
        /// <summary>
        /// Each threshold slider is restored from settings at most once. reSelect clears the flag
        /// when it applies the saved value.
        /// </summary>
        private bool inputThresholdPending = true;
        private bool threshold1Pending = true;
        private bool threshold2Pending = true;
        private bool threshold3Pending = true;
        /// <summary>
        /// Volume added per fade tick for the current session, recomputed for each entry in
        /// fadeLoop.
        /// </summary>
        private float volumeIncrement;
        private List<String> items = new List<String>();
        /// <summary>
        /// Counters and running means of completed fades, ducking periods and timer1 intervals, in
        /// milliseconds. Each counter wraps to 0 after 100000000.
        /// </summary>
        private int fadeLoopCount;
        private long fadeInTickAvarage;
        private int duckCount;
        private long duckTickAvarage;
        private int testCount;
        private long testTickAvarage;
        private string duckedSessions = "";
        /// <summary>
        /// Runs from the last duckingTimer restart until duckingTimer fires. triggerTimer uses it
        /// to judge whether a new duration would end later than the running one.
        /// </summary>
        Stopwatch duckingTimeSW = new Stopwatch();
        Stopwatch fadeStopwatch = new Stopwatch();
        Stopwatch duckStopwatch = new Stopwatch();
        Stopwatch testStopwatch = new Stopwatch();
 
        /// <summary>
        /// Set by the session callbacks to ask triggerTimer for a trigger list refresh.
        /// sessionRefresh_Tick clears it once a playback device is active.
        /// </summary>
        private bool dothings;
        public System.Windows.Forms.ContextMenu cMenu1 = new ContextMenu();
        public MenuItem donoff;
        /// <summary>
        /// Set by a tray double-click and consumed by the next mouse-up; doubleClickTimer clears it
        /// after one second.
        /// </summary>
        private bool doubleClick;
		
        #region Windows Form Designer generated code
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TrackBar tbMaster;
        private System.Windows.Forms.Label labelMasterV;
        private System.Windows.Forms.Label labelRV;
        private System.Windows.Forms.Timer triggerTimer;
        private VerticalProgressBar triggerPeak2;
        private VerticalProgressBar triggerPeak1;
        private VerticalProgressBar pkMaster;
        private System.Windows.Forms.TrackBar outputThreshold1;
        private System.Windows.Forms.NumericUpDown duckingTime;
        private System.Windows.Forms.ComboBox outputTrigger1;
        private System.Windows.Forms.Label labelDT;
        private System.Windows.Forms.NumericUpDown duckedVolume;
        private System.Windows.Forms.Timer duckingTimer;
        private System.Windows.Forms.Timer fadeInTimer;
        private System.Windows.Forms.Label labelFIT;
        private System.Windows.Forms.NumericUpDown fadeInTime;
        private System.Windows.Forms.ComboBox inputTrigger;
        private System.Windows.Forms.TrackBar inputThreshold;
        private System.Windows.Forms.Label labelOutputT;
        private System.Windows.Forms.Label labelInputT;
        private System.Windows.Forms.Timer sessionRefreshTimer;
        private System.Windows.Forms.NotifyIcon notifyIcon1;
        private System.Windows.Forms.Label testl4;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Panel Notice1;
        private System.Windows.Forms.Label Noaudiodevice;
        private System.Windows.Forms.Label labelOutput2;
        private System.Windows.Forms.ComboBox outputTrigger2;
        private System.Windows.Forms.TrackBar outputThreshold2;
        private VerticalProgressBar triggerPeak3;
        private System.Windows.Forms.Label labelOutput3;
        private System.Windows.Forms.ComboBox outputTrigger3;
        private System.Windows.Forms.TrackBar outputThreshold3;
        private VerticalProgressBar triggerPeak4;
        private System.Windows.Forms.Button resetButton;
        private System.Windows.Forms.Timer peakTimer;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Timer doubleClickTimer;
        private System.Windows.Forms.Timer DeviceStateCheckTimer;
        private System.Windows.Forms.NumericUpDown duckingTime2;
        private System.Windows.Forms.Label Others;
        private System.Windows.Forms.Label Mic;
        private System.Windows.Forms.Button button2;
        #endregion
 
 
		/// <summary>
		/// The order matters. Controls must exist before loadSettings writes into them. The trigger
		/// lists are first formatted while controlList is still empty, so only "None" and
		/// "Microphone" can be selected at that point. listaPaivitys then fills controlList, and
		/// sessionRefresh_Tick sees the difference, rebuilds the lists and reselects the saved
		/// names.
		/// </summary>
		public ZaltanexDucker()
		{
            InitializeComponent();
            loadSettings();
            set.OnIntervalChanged += onIntervalChanged;
            set.OnSensitivityChanged += onSensitivityChanged;
            set.OnTwoDuckingTimesCBChanged += onTwoDuckingTimesChanged;
            this.Height = defaultHeight;
            KeyPreview = true;
            this.Visible = true;
            // Builds the tray menu early, because onOff_Click writes to donoff.
            createIconMenuStructure();
            try
            {
                playback = devEnum.GetDefaultAudioEndpoint(EDataFlow.eRender, ERole.eMultimedia);
            }
            catch
            {
                // Without a playback device the lookup throws. A null playback locks the controls
                // below, and devicesCheck looks again on its next tick.
                playback = null;
            }
            // A missing microphone leaves microphone null, and comboListFormat then offers only
            // "None" as input trigger.
            createDevice("microphone");
            comboListFormat();
            reSelect();
 
            try
            {
                // With playback null this line throws, and lockAll disables the window until
                // devicesCheck finds a device.
                playback.AudioEndpointVolume.OnVolumeNotification += new AudioEndpointVolumeNotificationDelegate(audioEndpointVolume_OnVolumeNotification);
                tbMaster.Value = (int)(playback.AudioEndpointVolume.MasterVolumeLevelScalar * 100);
            }
            catch
            {
                lockAll();
            }
 
            if (playback != null)
            {
                listaPaivitys();
            }
            // Called directly so the trigger lists match the sessions before the first timer tick.
            sessionRefresh_Tick(null, null);
            emptyCBoxRefreshHelper();
            // Timers start only after the lists and selections are in place, because their ticks
            // index controlList through the combo selections.
            triggerTimer.Enabled = true;
            peakTimer.Enabled = true;
            DeviceStateCheckTimer.Enabled = true;
            testStopwatch.Start();
            timer1.Enabled = true;
 
            if (playback != null)
            {
                // New sessions are followed only after the initial session list is built.
                playback.AudioSessionManager.OnSessionCreated += onSessionCreated;
            }
 
		}
 
        private void zaltanexDucker_Load(object sender, EventArgs e)
        {
 
            // The assembly version is appended to the title each time the form loads.
            this.Text = this.Text + " V" + Assembly.GetExecutingAssembly().GetName().Version;
            // The online version check runs only when update notifications are on and checking is
            // permitted.
            if (CoreAudioApi.Properties.Settings.Default.updateNotification && CoreAudioApi.Properties.Settings.Default.updateCheckPermission)
            {
                versionChecker();
            }
        }
 
        /// <summary>
        /// Pulls the window back inside the working area of its screen, right and bottom edges
        /// first, then left and top. Example: screen 0..1920, form at left 1900 and width 495 gives
        /// Min(0, 1920 - 1900 - 495) = -475, so left becomes 1425; the second step leaves it there.
        /// A form at left -30 is moved to 0 by the second step.
        /// </summary>
        private void positionForm()
        {
            Rectangle screen = System.Windows.Forms.Screen.GetWorkingArea(this);
            this.Left += Math.Min(0, screen.Left + screen.Width - this.Left - this.Width);
            this.Left -= Math.Min(0, this.Left - screen.Left);
            this.Top += Math.Min(0, screen.Top + screen.Height - this.Top - this.Height);
            this.Top -= Math.Min(0, this.Top - screen.Top);
        }
 
        /// <summary>
        /// Shows or hides the second ducking time and its labels. triggerTimer_Tick reads
        /// duckingTime2.Visible to decide whether a microphone trigger uses its own duration.
        /// </summary>
        private void onTwoDuckingTimesChanged(bool twoDuckingTimes)
        {
            nudList = new List<NumericUpDown> { duckingTime2 };
            labelList = new List<Label> { Others, Mic };
            if (twoDuckingTimes)
            {
                foreach (NumericUpDown nud in nudList)
                {
                    nud.Visible = true;
                }
                foreach (Label label in labelList)
                {
                    label.Visible = true;
                }
                // Moves duckingTime to x 271, the same column as duckingTime2, so the two fields
                // line up next to their labels.
                duckingTime.Location = new Point(271, duckingTime.Location.Y);
            }
            else
            {
                foreach (NumericUpDown nud in nudList)
                {
                    nud.Visible = false;
                }
                foreach (Label label in labelList)
                {
                    label.Visible = false;
                }
                duckingTime.Location = new Point(252, duckingTime.Location.Y);
            }
        }
 
        private void onSensitivityChanged(double newSensitivity)
        {
            trigPeakTuning = newSensitivity;
        }
 
        private void onIntervalChanged(int newInterval)
        {
            peakTimer.Interval = newInterval;
        }
 
        /// <summary>
        /// Runs synchronously from the Load handler. Any download failure returns without a
        /// message.
        /// </summary>
        public void versionChecker()
        {
            string url2 = "http://updates.example/";
            string responseFromServer;
            try
            {
                WebClient wClient = new WebClient();
                responseFromServer = wClient.DownloadString(url2);
                wClient.Dispose();
            }
            catch
            {
                return;
            }
            // The version is taken as the four characters that follow the three-character marker.
            int indexOfVersion = (responseFromServer.IndexOf("ddv"));
            if (indexOfVersion < 0 || responseFromServer.Length < indexOfVersion + 7)
            {
                // A reply without the marker and four characters after it holds no version.
                return;
            }
            string lastVersion = responseFromServer.Substring(indexOfVersion + 3, 4);
            string thisVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            thisVersion = thisVersion.Replace(".", "");
            if (thisVersion.CompareTo(lastVersion) < 0)
            {
                UpdateForm updateForm = new UpdateForm(this.DesktopLocation.X, this.DesktopLocation.Y);
                updateForm.Show(this);
            }
 
        }
 
        /// <summary>
        /// Writes "name.value;" for each entry, for example "player.0.75;". stringToList splits it
        /// back on ';' and on the first '.', so a name must not contain '.'.
        /// </summary>
        public string listToString(List<KeyValuePair<string, float>> lista)
        {
            string palautettava = "";
            for (int i = 0; i < lista.Count; i++)
            {
                    palautettava += lista[i].Key + "." + lista[i].Value + ";";      
            }
            return palautettava;
        }
 
 
        /// <summary>
        /// Resolves each PID to its process name. Entries whose process can no longer be found are
        /// left out, so their originals are not saved.
        /// </summary>
        public string listToString(List<KeyValuePair<uint, float>> lista)
        {
            string palautettava = "";
            for (int i = 0; i < lista.Count; i++)
            {
                String name = "";
                try
                {
                    name = System.Diagnostics.Process.GetProcessById((int)lista[i].Key).ProcessName;
                }
                catch
                {
                    name = "";
                }
 
                if (name != "")
                {                         
                    palautettava += name + "." + lista[i].Value + ";";
                }
                      
            }
            return palautettava;
        }
 
        /// <summary>
        /// Pieces without a '.' are skipped, including the empty piece after the last ';'. Values
        /// are parsed with Convert.ToSingle under the current culture, and text it cannot parse
        /// throws out of this method.
        /// </summary>
        public List<KeyValuePair<string, float>> stringToList(string teksti)
        {
            List<KeyValuePair<string, float>> palautettava = new List<KeyValuePair<string, float>>();
            String[] pairs = teksti.Split(';');
            foreach (String pair in pairs)
            {
                String[] nameAndValue = pair.Split(new char[] { '.' }, 2);
                if (nameAndValue.Length == 2)
                {
                    palautettava.Add(new KeyValuePair<string, float>(nameAndValue[0], System.Convert.ToSingle(nameAndValue[1])));
                }
            }
            return palautettava;
        }
 
        /// <summary>
        /// Accepts "playback" or "microphone"; any other text does nothing. A failed lookup leaves
        /// the field null, which deviceIsActive and microphoneIsActive report as inactive.
        /// </summary>
        public void createDevice(String str)
        {
            if (devEnum != null)
            {
                if (str == "playback")
                {
                    try
                    {
                        // Unsubscribe from the old endpoint before it is replaced, so the handlers
                        // are not left attached to a device that is no longer used.
                        playback.AudioEndpointVolume.OnVolumeNotification -= new AudioEndpointVolumeNotificationDelegate(audioEndpointVolume_OnVolumeNotification);
                        playback.AudioSessionManager.OnSessionCreated -= onSessionCreated;
                    }
                    catch 
                    { }
                    try
                    {
                        playback = devEnum.GetDefaultAudioEndpoint(EDataFlow.eRender, ERole.eMultimedia);
                        tbMaster.Value = (int)(playback.AudioEndpointVolume.MasterVolumeLevelScalar * 100);
                        playback.AudioEndpointVolume.OnVolumeNotification += new AudioEndpointVolumeNotificationDelegate(audioEndpointVolume_OnVolumeNotification);
                        // A new endpoint has sessions of its own: controlList is rebuilt from
                        // them, and the ones created later are followed, as in the constructor.
                        listaPaivitys();
                        playback.AudioSessionManager.OnSessionCreated += onSessionCreated;
                    }
                    catch
                    {
                        playback = null;
                    }
                }
                if (str == "microphone")
                {
                    try
                    {
                        microphone = devEnum.GetDefaultAudioEndpoint(EDataFlow.eCapture, ERole.eMultimedia);
                    }
                    catch
                    {
                        microphone = null;
                    }
                }
            }
 
        }
 
        /// <summary>
        /// Called every second by DeviceStateCheckTimer. It only locks the window; openAll runs
        /// again from triggerTimer once the playback device is active.
        /// </summary>
        public void devicesCheck()
        {
            if (!deviceIsActive())
            {
                lockAll();
                // Meters are zeroed here because peakTimer keeps smoothing toward the old values
                // and would leave the bars standing.
                pkMaster.Value = 0;
                triggerPeak2.Value = 0;
                triggerPeak1.Value = 0;
                triggerPeak3.Value = 0;
                triggerPeak4.Value = 0;
                createDevice("playback");
            }
            if (!microphoneIsActive())
            {
                createDevice("microphone");
            }
            // Keeps the "Microphone" item, always at index 1, in step with the device. Removing it
            // moves the selection back to "None" so peakTimer stops reading the microphone.
            if (microphoneIsActive() && inputTrigger.Items.Count < 2)
            {
                inputTrigger.Items.Add("Microphone");
                inputTrigger.Enabled = true;
            }
            if (!microphoneIsActive() && inputTrigger.Items.Count > 1)
            {
                inputTrigger.Items.RemoveAt(1);
                inputTrigger.SelectedIndex = 0;
                inputTrigger.Enabled = false;
            }
        }
 
        /// <summary>
        /// A null playback raises NullReferenceException, which is caught, so a missing device and
        /// a disabled or unplugged one both give false.
        /// </summary>
        public bool deviceIsActive()
        {
            try
            {
                return (playback.State == EDeviceState.DEVICE_STATE_ACTIVE);
            }
            catch
            {
                return false;
            }
        }
 
        public bool microphoneIsActive()
        {
            try
            {
                return (microphone.State == EDeviceState.DEVICE_STATE_ACTIVE);
            }
            catch
            {
                return false;
            }
        }
 
        /// <summary>
        /// Must run after InitializeComponent, because it writes into the controls. Upgrade is run
        /// only while upgradeSettings is set, and update notifications are turned back on at that
        /// point.
        /// </summary>
        public void loadSettings()
        {
            if (CoreAudioApi.Properties.Settings.Default.upgradeSettings)
            {
                CoreAudioApi.Properties.Settings.Default.Upgrade();
                CoreAudioApi.Properties.Settings.Default.upgradeSettings = false;
                CoreAudioApi.Properties.Settings.Default.updateNotification = true;
            }
 
            // The saved position can be on a screen that no longer exists; positionForm pulls the
            // window back into view.
            DesktopLocation = CoreAudioApi.Properties.Settings.Default.Position;
            positionForm();
            duckedVolume.Value = CoreAudioApi.Properties.Settings.Default.volume;
            duckingTime.Value = CoreAudioApi.Properties.Settings.Default.dtime;
            duckingTime2.Value = CoreAudioApi.Properties.Settings.Default.d2time;
            fadeInTime.Value = CoreAudioApi.Properties.Settings.Default.ftime;
            // Clears the ducking statistics after the saved times are applied.
            duckingTime_ValueChanged(null, null);
            peakTimer.Interval = CoreAudioApi.Properties.Settings.Default.interval;
            set.setTrigPeakTimerInterval(peakTimer.Interval);
            trigPeakTuning = CoreAudioApi.Properties.Settings.Default.peakSensitivity;
            set.setTriggerPeakSensitivity(trigPeakTuning);
            // Only the microphone is remembered as input trigger. Otherwise inputTrigC stays null
            // and reSelect falls back to "None".
            if (CoreAudioApi.Properties.Settings.Default.input)
            {
                inputTrigC = "Microphone";
            }
            trig1C = CoreAudioApi.Properties.Settings.Default.trigger1;
            trig2C = CoreAudioApi.Properties.Settings.Default.trigger2;
            trig3C = CoreAudioApi.Properties.Settings.Default.trigger3;
            // Also holds sessions that were still ducked at the last close, so their originals are
            // restored when they next appear.
            expiredWhenDucked = stringToList(CoreAudioApi.Properties.Settings.Default.volumeString);
            set.checkForUpdates = CoreAudioApi.Properties.Settings.Default.updateCheckPermission;
            set.twoDuckingTimes = CoreAudioApi.Properties.Settings.Default.twoDuckingTimes;
            // Applies the saved layout at once, since no event fires for it here.
            onTwoDuckingTimesChanged(set.twoDuckingTimes);
        }
 
        public void saveSettings()
        {
            CoreAudioApi.Properties.Settings.Default.volume = duckedVolume.Value;
            CoreAudioApi.Properties.Settings.Default.dtime = duckingTime.Value;
            CoreAudioApi.Properties.Settings.Default.d2time = duckingTime2.Value;
            CoreAudioApi.Properties.Settings.Default.ftime = fadeInTime.Value;
            CoreAudioApi.Properties.Settings.Default.interval = peakTimer.Interval;
            CoreAudioApi.Properties.Settings.Default.peakSensitivity = trigPeakTuning;
            // Index 1 is the "Microphone" item whenever it exists.
            if (inputTrigger.SelectedIndex == 1)
            {
                CoreAudioApi.Properties.Settings.Default.input = true;
            }
            else
            {
                CoreAudioApi.Properties.Settings.Default.input = false;
            }
            CoreAudioApi.Properties.Settings.Default.trigger1 = trig1C;
            CoreAudioApi.Properties.Settings.Default.trigger2 = trig2C;
            CoreAudioApi.Properties.Settings.Default.trigger3 = trig3C;
            CoreAudioApi.Properties.Settings.Default.inputThreshold = inputThreshold.Value;
            CoreAudioApi.Properties.Settings.Default.Threshold1 = outputThreshold1.Value;
            CoreAudioApi.Properties.Settings.Default.Threshold2 = outputThreshold2.Value;
            CoreAudioApi.Properties.Settings.Default.Threshold3 = outputThreshold3.Value;
            CoreAudioApi.Properties.Settings.Default.Position = DesktopLocation;
            // Saves sessions that have already gone together with those still ducked, both by
            // process name.
            CoreAudioApi.Properties.Settings.Default.volumeString = listToString(expiredWhenDucked) + listToString(volumes);
            CoreAudioApi.Properties.Settings.Default.updateCheckPermission = set.checkForUpdates;
            CoreAudioApi.Properties.Settings.Default.twoDuckingTimes = set.twoDuckingTimes;
            CoreAudioApi.Properties.Settings.Default.Save();
        }
 
        /// <summary>
        /// Scans every running process on each call; listaPaivitys calls it once per session.
        /// </summary>
        private bool processExists(int iProcessID)
        {
            foreach (System.Diagnostics.Process proc in System.Diagnostics.Process.GetProcesses())
            {
                if (proc.Id == iProcessID)
                {
                    return true;
                }
            }
 
            // if we reach this point the process could not be found return false
            return false;
        }
 
        public void listaPaivitys()
        {
            foreach (AudioSessionControl asc in controlList)
            {
                ascRelease(asc);
            }
            controlList.Clear();
            controlList.TrimExcess();
 
 
            // Rebuilds the lists from the device's current sessions, ignoring sessions whose
            // process has exited. Active sessions go to controlList, inactive ones to
            // inactiveList, and others are left out. Each added session gets back any original
            // volume stored under its process name.
            for (int i = 0; i < playback.AudioSessionManager.Sessions.Count; i++)
            {
                if (processExists((int)playback.AudioSessionManager.Sessions[i].ProcessID))
                {
                    if (playback.AudioSessionManager.Sessions[i].State == AudioSessionState.AudioSessionStateActive)
                    {
                        ascAdd(playback.AudioSessionManager.Sessions[i]);
                        for (int q = 0; q < expiredWhenDucked.Count; q++)
                        {
                            if (expiredWhenDucked[q].Key == pidName(playback.AudioSessionManager.Sessions[i].ProcessID))
                            {
                                playback.AudioSessionManager.Sessions[i].SimpleAudioVolume.MasterVolume = expiredWhenDucked[q].Value;
                                expiredWhenDucked.Remove(expiredWhenDucked[q]);
                                expiredWhenDucked.TrimExcess();
                                // Steps back after the removal so that the entry moved into this
                                // index is also checked.
                                q--;
                            }
                        }
                    }
                    else if (playback.AudioSessionManager.Sessions[i].State == AudioSessionState.AudioSessionStateInactive)
                    {
                        ascAddInactive(playback.AudioSessionManager.Sessions[i]);
                        for (int q = 0; q < expiredWhenDucked.Count; q++)
                        {
                            if (expiredWhenDucked[q].Key == pidName(playback.AudioSessionManager.Sessions[i].ProcessID))
                            {
                                playback.AudioSessionManager.Sessions[i].SimpleAudioVolume.MasterVolume = expiredWhenDucked[q].Value;
                                expiredWhenDucked.Remove(expiredWhenDucked[q]);
                                expiredWhenDucked.TrimExcess();
                                q--;
                            }
                        }
                    }
                }
            }
        }
 
        /// <summary>
        /// Stores the first volume seen for a PID and ignores later calls. triggerTimer calls this
        /// on every tick, and a later call would otherwise record the already lowered level as the
        /// original. PID 0 is never stored.
        /// </summary>
        public void volumeAdd(AudioSessionControl asc)
        {
            uint pid = asc.ProcessID;
            float volume = asc.SimpleAudioVolume.MasterVolume;
            List<uint> pidList = new List<uint>();
            foreach (KeyValuePair<uint, float> pair in volumes)
            {
                pidList.Add(pair.Key);
            }
            if (!pidList.Contains(pid) && pid != 0)
            {
                volumes.Add(new KeyValuePair<uint, float>(pid, volume));
            }
        }
 
        public void volumeAdd(uint pid, float volume)
        {
 
            List<uint> pidList = new List<uint>();
            foreach (KeyValuePair<uint, float> pair in volumes)
            {
                pidList.Add(pair.Key);
            }
            if (!pidList.Contains(pid) && pid != 0)
            {
                volumes.Add(new KeyValuePair<uint, float>(pid, volume));
            }
        }
 
        /// <summary>
        /// The PID must be in volumes: IndexOf returns -1 otherwise, and RemoveAt(-1) throws.
        /// Callers check volumesContain first.
        /// </summary>
        public void volumeRemove(uint pid)
        {
            List<uint> pidList = new List<uint>();
            foreach (KeyValuePair<uint, float> pair in volumes)
            {
                pidList.Add(pair.Key);
            }
            volumes.RemoveAt(pidList.IndexOf(pid));
        }
 
        public bool volumesContain(uint pid)
        {
            List<uint> pidList = new List<uint>();
            foreach (KeyValuePair<uint, float> pair in volumes)
            {
                pidList.Add(pair.Key);
            }
            if (pidList.Contains(pid))
            {
                return true;
            }
            return false;
        }
 
        /// <summary>
        /// Returns -1 when the PID is not stored, and the callers test for that value.
        /// </summary>
        public float getVolume(uint pid)
        {
            foreach (KeyValuePair<uint, float> pair in volumes)
            {
                if (pair.Key == pid)
                    return pair.Value;
            }
            return -1;
        }
 
        /// <summary>
        /// Gives "" when the process has exited or cannot be opened.
        /// </summary>
        public string pidName(uint pid)
        {
            string palautettava = "";
            try
            {
                using (Process p = System.Diagnostics.Process.GetProcessById((int)pid))
                {
                    palautettava = p.ProcessName;
                }
            }
            catch
            {
                palautettava = "";
            }
            return palautettava;
        }
 
        /// <summary>
        /// Finds the saved names in the rebuilt lists; if a name appears twice, the last match
        /// wins. A list with no match falls back to index 0, which is "None". SelectedIndex set
        /// here raises no SelectionChangeCommitted, so the trig fields stay as they were.
        /// </summary>
        public void reSelect()
        {
            for (int i = 0; i < inputTrigger.Items.Count; i++)
            {
                if (inputTrigger.Items[i].ToString() == inputTrigC)
                {
                    inputTrigger.SelectedIndex = i;
                }
            }
 
            for (int i = 0; i < outputTrigger1.Items.Count; i++)
            {
                if (outputTrigger1.Items[i].ToString() == trig1C)
                {
                    outputTrigger1.SelectedIndex = i;
                }
            }
 
            for (int i = 0; i < outputTrigger2.Items.Count; i++)
            {
                if (outputTrigger2.Items[i].ToString() == trig2C)
                {
                    outputTrigger2.SelectedIndex = i;
                }
            }
 
            for (int i = 0; i < outputTrigger3.Items.Count; i++)
            {
                if (outputTrigger3.Items[i].ToString() == trig3C)
                {
                    outputTrigger3.SelectedIndex = i;
                }
            }
 
            if (inputTrigger.SelectedIndex < 0)
            {
                inputTrigger.SelectedIndex = 0;
            }
            if (outputTrigger1.SelectedIndex < 0)
            {
                outputTrigger1.SelectedIndex = 0;
            }
            if (outputTrigger2.SelectedIndex < 0)
            {
                outputTrigger2.SelectedIndex = 0;
            }
            if (outputTrigger3.SelectedIndex < 0)
            {
                outputTrigger3.SelectedIndex = 0;
            }
 
            // Each saved threshold is applied only once, while its Pending flag is true. The slider
            // values are restored only after the saved trigger is found and selected again in the
            // list.
            if (inputTrigC == inputTrigger.SelectedItem.ToString() && inputTrigger.SelectedIndex != 0 && CoreAudioApi.Properties.Settings.Default.inputThreshold > 0 && inputThresholdPending)
            {
                inputThreshold.Value = CoreAudioApi.Properties.Settings.Default.inputThreshold;
                inputThresholdPending = false;
            }
 
            // The extra comparison with the saved name restores the slider only while the selected
            // application is still the one chosen at the last close.
            if (trig1C == outputTrigger1.SelectedItem.ToString() && trig1C == CoreAudioApi.Properties.Settings.Default.trigger1 && outputTrigger1.SelectedIndex != 0 && CoreAudioApi.Properties.Settings.Default.Threshold1 > 0 && threshold1Pending)
            {
                outputThreshold1.Value = CoreAudioApi.Properties.Settings.Default.Threshold1;
                threshold1Pending = false;
            }
 
            if (trig2C == outputTrigger2.SelectedItem.ToString() && trig2C == CoreAudioApi.Properties.Settings.Default.trigger2 && outputTrigger2.SelectedIndex != 0 && CoreAudioApi.Properties.Settings.Default.Threshold2 > 0 && threshold2Pending)
            {
                outputThreshold2.Value = CoreAudioApi.Properties.Settings.Default.Threshold2;
                threshold2Pending = false;
            }
 
            if (trig3C == outputTrigger3.SelectedItem.ToString() && trig3C == CoreAudioApi.Properties.Settings.Default.trigger3 && outputTrigger3.SelectedIndex != 0 && CoreAudioApi.Properties.Settings.Default.Threshold3 > 0 && threshold3Pending)
            {
                outputThreshold3.Value = CoreAudioApi.Properties.Settings.Default.Threshold3;
                threshold3Pending = false;
            }
        }
 
        /// <summary>
        /// Compares the names after "None" with the process names in controlList, both written as
        /// ", a, b". Order counts, so the same names in another order still trigger a rebuild.
        /// Sessions whose process lookup fails are skipped, just as comboListFormat skips them.
        /// </summary>
        public bool comboListDiffersFromSessions()
        {
            string comboNames = "";
            string sessionsNames = "";
            for (int a = 1; a < outputTrigger1.Items.Count; a++)
            {
                comboNames += ", " + outputTrigger1.Items[a].ToString();
            }
            for (int a = 0; a < controlList.Count; a++)
            {
                try
                {
                    using (Process p = System.Diagnostics.Process.GetProcessById((int)controlList[a].ProcessID))
                    {
                        sessionsNames += ", " + p.ProcessName;
                    }
                }
                catch
                {
                }
            }
 
            if (comboNames == sessionsNames)
            {
                return false;
            }
            return true;
        }
 
        /// <summary>
        /// Clearing the items also clears each selection, so reSelect has to follow every call.
        /// Index 0 is always "None", and inputTrigger gets "Microphone" at index 1 only while the
        /// microphone is active.
        /// </summary>
        public void comboListFormat()
        {
            outputTrigger1.Items.Clear();
            inputTrigger.Items.Clear();
            outputTrigger2.Items.Clear();
            outputTrigger3.Items.Clear();
            outputTrigger1.Items.Add("None");
            inputTrigger.Items.Add("None");
            outputTrigger2.Items.Add("None");
            outputTrigger3.Items.Add("None");
            if (microphoneIsActive())
            {
                inputTrigger.Items.Add("Microphone");
            }
            if (deviceIsActive())
            {
                for (int i = 0; i < controlList.Count; i++)
                {
                    nimi = "";
                    lisaaListaan = true;
                    try
                    {
                        using (Process p = System.Diagnostics.Process.GetProcessById((int)controlList[i].ProcessID))
                        {
                            nimi = p.ProcessName;
                        }
                    }
                    catch
                    {
                        lisaaListaan = false;
                    }
                    if (lisaaListaan)
                    {
                        outputTrigger1.Items.Add(nimi);
                        outputTrigger2.Items.Add(nimi);
                        outputTrigger3.Items.Add(nimi);
                    }
                }
            }
        }
 
 
 
        /// <summary>
        /// Disables every top-level control, Notice1 included, and shows the notice as the visible
        /// sign.
        /// </summary>
        public void lockAll()
        {
            foreach (Control p in this.Controls)
            {
                p.Enabled = false;
                
            }
            Notice1.Visible = true;
        }
        /// <summary>
        /// Runs on every triggerTimer tick while the device is active. The three output lists hold
        /// the same names, so outputTrigger1's count decides for all three. The input list is
        /// enabled only when "Microphone" is in it.
        /// </summary>
        public void openAll()
        {
            foreach (Control p in this.Controls)
            {
                if (p != outputTrigger1 && p != outputTrigger2 && p != outputTrigger3 && p != inputTrigger)
                {
                    p.Enabled = true;
                }
                if (p == outputTrigger1 || p == outputTrigger2 || p == outputTrigger3)
                {
                    if (outputTrigger1.Items.Count > 1)
                    {
                        p.Enabled = true;
                    }
 
                }
                if (p == inputTrigger && inputTrigger.Items.Count > 1)
                {
                    p.Enabled = true;
                }
            }
            Notice1.Visible = false;
        }
 
 
        /// <summary>
        /// A list holding only "None", or any list while the notice is shown, is reset to "None"
        /// and disabled, so no stale index can reach controlList.
        /// </summary>
        public void emptyCBoxRefreshHelper()
        {
            if (outputTrigger1.Items.Count <= 1 || Notice1.Visible == true)
            {
                outputTrigger1.SelectedIndex = 0;
                outputTrigger1.Enabled = false;
            }
            else
            {
                outputTrigger1.Enabled = true;
            }
 
            if (outputTrigger2.Items.Count <= 1 || Notice1.Visible == true)
            {
                outputTrigger2.SelectedIndex = 0;
                outputTrigger2.Enabled = false;
            }
            else
            {
                outputTrigger2.Enabled = true;
            }
 
            if (outputTrigger3.Items.Count <= 1 || Notice1.Visible == true)
            {
                outputTrigger3.SelectedIndex = 0;
                outputTrigger3.Enabled = false;
            }
            else
            {
                outputTrigger3.Enabled = true;
            }
        }
 
        /// <summary>
        /// The handlers stay attached until ascRelease, so state changes keep moving the session
        /// between the two lists.
        /// </summary>
        public void ascAdd(AudioSessionControl asc)
        {
            asc.OnSessionStateChanged += new AudioSessionControl.SessionStateChangedDelegate(onSessionStateChanged);
            asc.OnSessionDisconnected += new AudioSessionControl.SessionDisconnectedDelegate(onSessionDisconnected);
            controlList.Add(asc);
        }
 
        public void ascAddInactive(AudioSessionControl asc)
        {
            asc.OnSessionStateChanged += new AudioSessionControl.SessionStateChangedDelegate(onSessionStateChanged);
            asc.OnSessionDisconnected += new AudioSessionControl.SessionDisconnectedDelegate(onSessionDisconnected);
            inactiveList.Add(asc);
        }
 
        /// <summary>
        /// Removes the session from both lists and releases it, so the object must not be used
        /// after this call.
        /// </summary>
        public void ascRelease(AudioSessionControl asc)
        {
            asc.OnSessionStateChanged -= new AudioSessionControl.SessionStateChangedDelegate(onSessionStateChanged);
            asc.OnSessionDisconnected -= new AudioSessionControl.SessionDisconnectedDelegate(onSessionDisconnected);
            controlList.Remove(asc);
            inactiveList.Remove(asc);
            asc.Release();
            controlList.TrimExcess();
        }
 
        private void onSessionCreated(object sender, AudioSessionControl newSession)
        {
            if (this.InvokeRequired)
            {
                // Session events arrive off the UI thread. They are queued to it, so the lists that
                // the timers walk change only there, and the audio thread is not kept waiting.
                this.BeginInvoke(new MethodInvoker(delegate { onSessionCreated(sender, newSession); }));
                return;
            }
            // A new session is put in controlList whatever its state. The dothings flag then makes
            // triggerTimer rebuild the trigger lists.
            ascAdd(newSession);
            for (int s = 0; s < expiredWhenDucked.Count; s++)
            {
                if (expiredWhenDucked[s].Key == pidName(newSession.ProcessID))
                {
                    newSession.SimpleAudioVolume.MasterVolume = expiredWhenDucked[s].Value;
                    expiredWhenDucked.Remove(expiredWhenDucked[s]);
                    expiredWhenDucked.TrimExcess();
                    s--;
                }
            }
 
            dothings = true;
        }
 
        /// <summary>
        /// If the session is ducked, its original volume is moved to expiredWhenDucked under its
        /// process name, and the PID leaves volumes so fadeLoop no longer looks for it.
        /// </summary>
        private void onSessionDisconnected(AudioSessionControl sender, AudioSessionDisconnectReason DisconnectReason)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(delegate { onSessionDisconnected(sender, DisconnectReason); }));
                return;
            }
            if (volumesContain(sender.ProcessID))
            {
                string name = pidName(sender.ProcessID);
                float originalVolume = getVolume(sender.ProcessID);
                if (originalVolume != -1)
                {
                    expiredWhenDucked.Add(new KeyValuePair<string, float>(name, originalVolume));
                }
                volumeRemove(sender.ProcessID);
            }
            ascRelease(sender);
            dothings = true;
        }
 
        private void onSessionStateChanged(AudioSessionControl sender, AudioSessionState NewState)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(delegate { onSessionStateChanged(sender, NewState); }));
                return;
            }
            // Only sessions known to be inactive are moved; an active session already in
            // controlList is not added twice.
            if (NewState == AudioSessionState.AudioSessionStateActive && inactiveList.Contains(sender))
            {
                inactiveList.Remove(sender);
                controlList.Add(sender);
                for (int s = 0; s < expiredWhenDucked.Count; s++)
                {
                    if (expiredWhenDucked[s].Key == pidName(sender.ProcessID))
                    {
                        sender.SimpleAudioVolume.MasterVolume = expiredWhenDucked[s].Value;
                        expiredWhenDucked.Remove(expiredWhenDucked[s]);
                        expiredWhenDucked.TrimExcess();
                        s--;
                    }
                }
 
            }
            else if (NewState == AudioSessionState.AudioSessionStateExpired)
            {       
                if (volumesContain(sender.ProcessID))
                {
                    string name = pidName(sender.ProcessID);
                    float originalVolume = getVolume(sender.ProcessID);
                    if (originalVolume != -1)
                    {
                        expiredWhenDucked.Add(new KeyValuePair<string, float>(name, originalVolume));
                    }
                    volumeRemove(sender.ProcessID);
                }
                ascRelease(sender);
                   
            }
            else if (NewState == AudioSessionState.AudioSessionStateInactive)
            {
                if (volumesContain(sender.ProcessID))
                {
                    string name = pidName(sender.ProcessID);
                    float originalVolume = getVolume(sender.ProcessID);
                    if (originalVolume != -1)
                    {
                        expiredWhenDucked.Add(new KeyValuePair<string, float>(name, originalVolume));
                    }
                    volumeRemove(sender.ProcessID);
                }
                inactiveList.Add(sender);
                controlList.Remove(sender);
            }
            dothings = true;
        }
 
        /// <summary>
        /// Builds a comma list of the process names of ducked sessions, or "None", and passes it to
        /// the options window together with both counts.
        /// </summary>
        public void labelRefresh()
        {
            if (volumes.Count > 0)
            {
                try
                {
                    using (Process p = System.Diagnostics.Process.GetProcessById((int)volumes[0].Key))
                    {
                        duckedSessions = p.ProcessName;
                    }
                }
                catch
                {
                }
                for (int a = 1; a < volumes.Count; a++)
                {
                    try
                    {
                        using (Process p = System.Diagnostics.Process.GetProcessById((int)volumes[a].Key))
                        {
                            duckedSessions += ", " + p.ProcessName;
                        }
                    }
                    catch
                    {
                    }
                }
            }
            else
            {
                duckedSessions = "None";
            }
            set.setDuckedSessionNames(duckedSessions);
            set.setDuckedCount(volumes.Count);
            set.setExpiredWhenDuckedCount(expiredWhenDucked.Count);
        }
 
        /// <summary>
        /// Also runs as the tick of sessionRefreshTimer, which triggerTimer starts. The timer is
        /// stopped, and dothings cleared, only once a playback device is active, so without one the
        /// refresh is retried every second.
        /// </summary>
        private void sessionRefresh_Tick(object sender, System.EventArgs e)
        {
            paivitys = true;
            if (deviceIsActive())
            {
                if (comboListDiffersFromSessions())
                {
                    set.addToRefreshCount();
                    triggerList_Refresh();
                    emptyCBoxRefreshHelper();
                }
                sessionRefreshTimer.Enabled = false;
                dothings = false;
            }
            paivitys = false;
            GC.Collect();
        }
 
        public void triggerList_Refresh()
        {
            comboListFormat();
            reSelect();
        }
 
        /// <summary>
        /// Runs every 15 ms. A refresh is started when a callback set dothings or when the output
        /// lists no longer match controlList in count.
        /// </summary>
        private void triggerTimer_Tick(object sender, System.EventArgs e)
        {
            if (dothings || outputTrigger1.Items.Count - 1 != controlList.Count)
            {
                set.addTry();
                if (!sessionRefreshTimer.Enabled)
                {
                    sessionRefresh_Tick(null, null);
                    sessionRefreshTimer.Start();
                }
            }
            if (deviceIsActive())
            {
                set.setRefreshTimerBool(sessionRefreshTimer.Enabled);
                set.setSessionCounts(playback.AudioSessionManager.Sessions.Count + ", " + controlList.Count + ", " + inactiveList.Count);
                openAll();
                // Sliders run 5..1000 and bars 0..1000. A trigger counts as loud when its bar
                // reaches its slider, and any one loud trigger starts ducking.
                bool threshold1 = inputThreshold.Value <= triggerPeak1.Value;
                bool threshold2 = outputThreshold1.Value <= triggerPeak2.Value;
                bool threshold3 = outputThreshold2.Value <= triggerPeak3.Value;
                bool threshold4 = outputThreshold3.Value <= triggerPeak4.Value;
                if (onOffButton)
                {
                    if (threshold1 || threshold2 || threshold3 || threshold4)
                    {
                        int passedTime = duckingTimer.Interval;
                        int duckingDuration = 0;
                        // With two ducking times shown, a loud microphone uses duckingTime2. The
                        // decimal seconds become milliseconds, for example 1.5 becomes 1500.
                        if (threshold1 && duckingTime2.Visible)
                        {
                            duckingDuration = (int)(duckingTime2.Value * 1000);
                        }
                        else
                        {
                            duckingDuration = (int)(duckingTime.Value * 1000);
                        }
                        // Stops a fade in progress so it does not raise volumes that are being
                        // lowered again.
                        fadeInTimer.Stop();
                        for (int i = 0; i < controlList.Count; i++)
                        {
                            try
                            {
                                // Selected triggers are never lowered, because controlList index i
                                // is combo item i + 1. Nothing is lowered while a list is open or
                                // a refresh is running.
                                if (outputTrigger1.SelectedIndex - 1 != i &&
                                    outputTrigger2.SelectedIndex - 1 != i &&
                                    outputTrigger3.SelectedIndex - 1 != i &&
                                    inputTrigger.DroppedDown == false &&
                                    outputTrigger1.DroppedDown == false &&
                                    outputTrigger2.DroppedDown == false &&
                                    outputTrigger3.DroppedDown == false &&
                                    paivitys == false)
                                {
                                    volumeAdd(controlList[i]);
                                    // The volume is always set from the stored original, so
                                    // repeated ticks do not compound. Example: 15 % and an
                                    // original of 0.8 give 0.15 * 0.8 = 0.12.
                                    controlList[i].SimpleAudioVolume.MasterVolume = (float)(duckedVolume.Value / 100) * getVolume(controlList[i].ProcessID);
                                }
                            }
                            catch { }
                        }
                        // Restarts only when the new end time would be later than the running one.
                        // Example: interval 3000 ms, 500 ms elapsed, new duration 1000: 1500 is
                        // not above 3000, so the longer period stands. Restarting on each loud
                        // tick makes ducking end one duration after the trigger goes quiet.
                        if (duckingTimeSW.ElapsedMilliseconds + duckingDuration > passedTime || !duckingTimeSW.IsRunning)
                        {
                            if (volumes.Count > 0)
                            {
                                duckingTimer.Interval = duckingDuration;
                                duckingTimer.Stop();
                                duckingTimer.Start();
                                duckingTimeSW.Restart();
                                duckStopwatch.Reset();
                                duckStopwatch.Start();
                            }
                        }
                    }
                }
                labelRefresh();
            }
        }
 
        private void deviceStateCheckTimer_Tick(object sender, EventArgs e)
        {
            devicesCheck();
        }
 
        /// <summary>
        /// The interval comes from settings and the options window. Each raw peak is scaled to
        /// 0..100, clamped, and then smoothed into its bar through trigPeakTuning.
        /// </summary>
        private void peakTimer_Tick(object sender, System.EventArgs e)
        {
            try
            {
                masterPeakValue = (int)(playback.AudioMeterInformation.MasterPeakValue * 100);
            }
            catch
            {
                masterPeakValue = 0;
            }
 
            {
                if (masterPeakValue > 100)
                {
                    masterPeakValue = 100;
                }
                if (masterPeakValue < 0)
                {
                    masterPeakValue = 0;
                }
                pkMaster.Value = (int)((pkMaster.Value * (2 - trigPeakTuning) + masterPeakValue * 10 * trigPeakTuning) / 2);
            }
            if (inputTrigger.SelectedIndex == 1)
            {
                try
                {
                    inputPeakValue = (int)(microphone.AudioMeterInformation.MasterPeakValue * 100);
                    // Raises low microphone levels: 1 becomes 44 - 40 = 4, 10 becomes 79 - 40 =
                    // 39, 50 becomes 118 - 40 = 78, and 100 becomes 141 - 40 = 101, clamped to
                    // 100. Silence gives -40, clamped to 0.
                    inputPeakValue = (int)Math.Pow(inputPeakValue * 4000000, (0.25)) - 40;
                    if (inputPeakValue > 100)
                    {
                        inputPeakValue = 100;
                    }
                    if (inputPeakValue < 0)
                    {
                        inputPeakValue = 0;
                    }
                    triggerPeak1.Value = (int)((inputPeakValue * 10 * trigPeakTuning + triggerPeak1.Value * (2 - trigPeakTuning)) / 2);
                }
                catch
                {
                    triggerPeak1.Value = 0;
                }
            }
            else
            {
                triggerPeak1.Value = 0;
            }
            if (outputTrigger1.SelectedIndex > 0)
            {
                try
                {
                    // Reads the session at index SelectedIndex - 1. Any failure, such as a shorter
                    // list or a released session, sets the bar to 0.
                    trigger1PeakValue = (int)(controlList[outputTrigger1.SelectedIndex - 1].AudioMeterInformation.MasterPeakValue * 100);
                    if (trigger1PeakValue > 100)
                    {
                        trigger1PeakValue = 100;
                    }
                    if (trigger1PeakValue < 0)
                    {
                        trigger1PeakValue = 0;
                    }
                    triggerPeak2.Value = (int)((trigger1PeakValue * 10 * trigPeakTuning + triggerPeak2.Value * (2 - trigPeakTuning)) / 2);
                }
                catch
                {
                    triggerPeak2.Value = 0;
                }
            }
            else
            {
                triggerPeak2.Value = 0;
            }
            if (outputTrigger2.SelectedIndex > 0)
            {
                try
                {
                    trigger2PeakValue = (int)(controlList[outputTrigger2.SelectedIndex - 1].AudioMeterInformation.MasterPeakValue * 100);
                    if (trigger2PeakValue > 100)
                    {
                        trigger2PeakValue = 100;
                    }
                    if (trigger2PeakValue < 0)
                    {
                        trigger2PeakValue = 0;
                    }
                    triggerPeak3.Value = (int)((trigger2PeakValue * 10 * trigPeakTuning + triggerPeak3.Value * (2 - trigPeakTuning)) / 2);
                }
                catch
                {
                    triggerPeak3.Value = 0;
                }
            }
            else
            {
                triggerPeak3.Value = 0;
            }
            if (outputTrigger3.SelectedIndex > 0)
            {
                try
                {
                    trigger3PeakValue = (int)(controlList[outputTrigger3.SelectedIndex - 1].AudioMeterInformation.MasterPeakValue * 100);
                    if (trigger3PeakValue > 100)
                    {
                        trigger3PeakValue = 100;
                    }
                    if (trigger3PeakValue < 0)
                    {
                        trigger3PeakValue = 0;
                    }
                    triggerPeak4.Value = (int)((trigger3PeakValue * 10 * trigPeakTuning + triggerPeak4.Value * (2 - trigPeakTuning)) / 2);
                }
                catch
                {
                    triggerPeak4.Value = 0;
                }
            }
            else
            {
                triggerPeak4.Value = 0;
            }
        }
 
        /// <summary>
        /// Raises each ducked session by a fixed step toward its original. The step is the original
        /// times the lowered fraction, spread over 65 ticks per second of fade time. Example:
        /// original 0.8, 15 % and 1 s give 0.8 * 0.85 / 65, about 0.0105 per tick, from 0.12 up to
        /// 0.8. How long that takes in wall time depends on how often fadeInTimer ticks.
        /// </summary>
        private void fadeLoop()
        {
            double reduceVolume = 1 - (double)duckedVolume.Value / 100;
            double fadeSteps = 65 * (double)fadeInTime.Value;
            List<uint> sessionPids = new List<uint>();
            for (int b = 0; b < controlList.Count; b++)
            {
                sessionPids.Add(controlList[b].ProcessID);
            }
            for (int i = 0; i < volumes.Count; i++)
            {
                AudioSessionControl session = controlList[sessionPids.IndexOf(volumes[i].Key)];
                if (session != null)
                {
                    try
                    {
                        volumeIncrement = (float)(volumes[i].Value * reduceVolume / fadeSteps);
                        // Within one step of the original, the session is set exactly to it and
                        // its entry is dropped; i-- keeps the next entry from being skipped. A
                        // failed volume call leaves the entry for the next tick.
                        if (session.SimpleAudioVolume.MasterVolume < volumes[i].Value - volumeIncrement && session.ProcessID == volumes[i].Key)
                        {
                            session.SimpleAudioVolume.MasterVolume += volumeIncrement;
                        }
                        else
                        {
                            session.SimpleAudioVolume.MasterVolume = volumes[i].Value;
                            volumes.RemoveAt(i);
                            volumes.TrimExcess();
                            i--;
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }
 
        private void fadeInTimer_Tick(object sender, EventArgs e)
        {
            fadeLoop();
            // The fade counts as finished when no ducked entries are left. The mean is updated as
            // (mean * (n - 1) + elapsed) / n; for example, 1000 and a new 1200 with n = 2 give
            // 1100.
            if (volumes.Count == 0)
            {
                fadeInTimer.Stop();
                fadeLoopCount++;
                fadeInTickAvarage = (fadeInTickAvarage * (fadeLoopCount - 1) + fadeStopwatch.ElapsedMilliseconds) / fadeLoopCount;
                if (fadeLoopCount > 100000000) { fadeLoopCount = 0; }
                fadeStopwatch.Reset();
                set.setFadeInMeanTime(((decimal)fadeInTickAvarage / 1000).ToString("0.000") + "s (" + fadeLoopCount + ")");
            }
        }

        /// <summary>
        /// Fires once when a ducking period runs out. Stopping duckingTimeSW lets the next loud
        /// tick start a new period at once. The fade then begins, and the ducking statistics are
        /// updated the same way as the fade ones.
        /// </summary>
        private void duckingTimer_Tick(object sender, EventArgs e)
        {
            duckingTimeSW.Stop();
            fadeInTimer.Stop();
            fadeStopwatch.Reset();
            fadeStopwatch.Start();
            fadeInTimer.Start();
            duckCount++;
            duckTickAvarage = (duckTickAvarage * (duckCount - 1) + duckStopwatch.ElapsedMilliseconds) / duckCount;
            set.setDuckingMeanTime(((decimal)duckTickAvarage / 1000).ToString("0.000") + "s (" + duckCount + ")");
            if (duckCount > 100000000) { duckCount = 0; }
            duckingTimer.Stop();
            duckStopwatch.Reset();
        }

        private void inputTrig_valueChanged(System.Object sender, System.EventArgs e)
        {
            inputTrigC = inputTrigger.Items[inputTrigger.SelectedIndex].ToString();
        }

        /// <summary>
        /// The same session cannot be chosen in two output lists; a clash resets this list to
        /// "None". When both lists show "None", the reset changes nothing.
        /// </summary>
        private void trig1_valueChanged(System.Object sender, System.EventArgs e)
        {
            if (outputTrigger1.SelectedIndex == outputTrigger2.SelectedIndex || outputTrigger1.SelectedIndex == outputTrigger3.SelectedIndex)
            {
                outputTrigger1.SelectedIndex = 0;
            }
            trig1C = outputTrigger1.Items[outputTrigger1.SelectedIndex].ToString();
        }

        private void trig2_valueChanged(System.Object sender, System.EventArgs e)
        {
            if (outputTrigger2.SelectedIndex == outputTrigger1.SelectedIndex || outputTrigger2.SelectedIndex == outputTrigger3.SelectedIndex)
            {
                outputTrigger2.SelectedIndex = 0;
            }
            trig2C = outputTrigger2.Items[outputTrigger2.SelectedIndex].ToString();
        }

        private void trig3_valueChanged(System.Object sender, System.EventArgs e)
        {
            if (outputTrigger3.SelectedIndex == outputTrigger2.SelectedIndex || outputTrigger3.SelectedIndex == outputTrigger1.SelectedIndex)
            {
                outputTrigger3.SelectedIndex = 0;
            }
            trig3C = outputTrigger3.Items[outputTrigger3.SelectedIndex].ToString();
        }

        /// <summary>
        /// Also handles duckingTime2, so changing either time clears the ducking statistics.
        /// </summary>
        private void duckingTime_ValueChanged(System.Object sender, System.EventArgs e)
        {
            duckCount = 0;
            duckTickAvarage = 0;
        }

        private void fadeInTime_ValueChanged(System.Object sender, System.EventArgs e)
        {
            fadeLoopCount = 0;
            fadeInTickAvarage = 0;
        }

        /// <summary>
        /// Opens the options window at the cursor, only if it is not already shown.
        /// </summary>
        private void options_Click(object sender, EventArgs e)
        {
            if (!set.Visible)
            {
                set.Show();
                set.SetDesktopLocation(Cursor.Position.X, Cursor.Position.Y);
            }
        }

        /// <summary>
        /// Marks wheel events over the trigger lists as handled, so scrolling past them does not
        /// change a trigger.
        /// </summary>
        private void mouseWheelBlockEvent(object sender, MouseEventArgs e)
        {
            ((System.Windows.Forms.HandledMouseEventArgs)e).Handled = true;
        }

 
        /// <summary>
        /// Swallows every key, so a trigger can only be changed with the mouse, which raises
        /// SelectionChangeCommitted.
        /// </summary>
        private void comboBox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            e.Handled = true;
        }
 
 
 
        /// <summary>
        /// Shared by the ON/OFF button and the tray item. Turning ducking off leaves a running
        /// duckingTimer alone, so sessions already lowered still fade back.
        /// </summary>
        private void onOff_Click(object sender, EventArgs e)
        {
 
            onOffButton = !onOffButton;
            if (onOffButton)
            {
                donoff.Text = "Ducking is On";
                button1.ForeColor = Color.Black;
                button1.Text = "ON";
            }
            else
            {
                donoff.Text = "Ducking is Off";
                button1.ForeColor = Color.Crimson;
                button1.Text = "OFF";
            }
        }
 
 
        private void resetButton_Click(object sender, EventArgs e)
        {
            inputTrigger.SelectedIndex = 0;
            outputTrigger1.SelectedIndex = 0;
            outputTrigger2.SelectedIndex = 0;
            outputTrigger3.SelectedIndex = 0;
            // Setting the index in code raises no SelectionChangeCommitted, so the names are taken
            // over by the handlers here.
            inputTrig_valueChanged(null, null);
            trig1_valueChanged(null, null);
            trig2_valueChanged(null, null);
            trig3_valueChanged(null, null);
            // 500 is about the middle of the 5..1000 threshold range.
            inputThreshold.Value = 500;
            outputThreshold1.Value = 500;
            outputThreshold2.Value = 500;
            outputThreshold3.Value = 500;
        }
 
        /// <summary>
        /// Keeps the master slider in step with volume changes made outside this window. Unlike the
        /// session events, it waits for the UI thread with Invoke.
        /// </summary>
        private void audioEndpointVolume_OnVolumeNotification(AudioVolumeNotificationData data)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new AudioEndpointVolumeNotificationDelegate(audioEndpointVolume_OnVolumeNotification), data);
            }
            else
            {
                tbMaster.Value = (int)(data.MasterVolume * 100);
            }
        }
 
        /// <summary>
        /// Maps the slider's 0..100 to the scalar range 0..1. Failures, such as a null playback,
        /// are ignored.
        /// </summary>
        private void tbMaster_Scroll(System.Object sender, System.EventArgs e)
        {
            try
            {
                playback.AudioEndpointVolume.MasterVolumeLevelScalar = tbMaster.Value / 100f;
            }
            catch { }
        }
 
        /// <summary>
        /// Builds the tray menu: Open restores the window, the middle item toggles ducking, and
        /// Exit closes the form.
        /// </summary>
        public void createIconMenuStructure()
        {
            MenuItem exit1 = new MenuItem("Exit");
            MenuItem open1 = new MenuItem("Open");
            donoff = new MenuItem("Ducking is On");
            exit1.Click += new EventHandler(closeForm);
            open1.Click += new EventHandler(menuOpenForm);
            donoff.Click += new EventHandler(onOff_Click);
            cMenu1.MenuItems.Add(open1);
            cMenu1.MenuItems.Add(donoff);
            cMenu1.MenuItems.Add(exit1);
            notifyIcon1.ContextMenu = cMenu1;
        }
 
        private void menuOpenForm(Object sender, EventArgs e)
        {
            this.Show();
            this.WindowState = FormWindowState.Normal;
        }
 
        private void closeForm(Object sender, EventArgs e)
        {
            this.Close();
        }
 
        /// <summary>
        /// Minimizing hides the window and shows the tray icon; returning to normal hides the icon.
        /// </summary>
        private void trayMinimizerForm_Resize(object sender, EventArgs e)
        {
            notifyIcon1.BalloonTipTitle = ("Selvetix's Ducker");
            notifyIcon1.BalloonTipText = "You have successfully minimized your form.";
            if (FormWindowState.Minimized == this.WindowState)
            {
                notifyIcon1.Visible = true;
                this.Hide();
            }
            else if (FormWindowState.Normal == this.WindowState)
            {
                notifyIcon1.Visible = false;
            }
        }
 
        /// <summary>
        /// A double-click only arms the flag; the following mouse-up restores the window. If no
        /// mouse-up comes within doubleClickTimer's one second, the flag is cleared.
        /// </summary>
        private void notifyIcon1_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            doubleClick = true;
            doubleClickTimer.Enabled = true;
        }
 
        private void notifyIcon1_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (doubleClick)
            {
                this.Show();
                this.WindowState = FormWindowState.Normal;
                doubleClick = false;
                doubleClickTimer.Enabled = false;
            }
        }
 
        private void doubleClickTimer_Tick(object sender, EventArgs e)
        {
            doubleClick = false;
            doubleClickTimer.Enabled = false;
        }
 
        /// <summary>
        /// Releases every session object in both lists before the settings are saved. The tray icon
        /// is hidden and disposed so it does not stay in the notification area.
        /// </summary>
        private void zaltanexDucker_FormClosing(object sender, EventArgs e)
        {
            foreach (AudioSessionControl k in controlList)
            {
                k.Release();
            }
            foreach (AudioSessionControl k in inactiveList)
            {
                k.Release();
            }
            saveSettings();
            notifyIcon1.Visible = false;
            notifyIcon1.Dispose();
        }

        /// <summary>
        /// Keeps a running mean of the real gap between ticks of this 1000 ms timer, which shows
        /// how far the UI thread lags.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            testCount++;
            testTickAvarage = (testTickAvarage * (testCount - 1) + testStopwatch.ElapsedMilliseconds) / testCount;
            if (testCount > 100000000) { testCount = 0; }
            testStopwatch.Restart();
        }

 
        /// <summary>
        /// Disposes the components container, which owns the timers and the tray icon.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls and wires their events. It sets the ranges the code depends on:
        /// thresholds 5..1000 starting at 500, meter bars 0..1000, master slider 0..100, and
        /// ducking and fade times 0.1..60 s. It also sets the timer intervals: triggerTimer and
        /// peakTimer 15 ms, fadeInTimer 10 ms, and the others 1000 ms.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ZaltanexDucker));
            this.tbMaster = new System.Windows.Forms.TrackBar();
            this.labelMasterV = new System.Windows.Forms.Label();
            this.labelRV = new System.Windows.Forms.Label();
            this.triggerTimer = new System.Windows.Forms.Timer(this.components);
            this.outputThreshold1 = new System.Windows.Forms.TrackBar();
            this.duckingTime = new System.Windows.Forms.NumericUpDown();
            this.outputTrigger1 = new System.Windows.Forms.ComboBox();
            this.labelDT = new System.Windows.Forms.Label();
            this.duckedVolume = new System.Windows.Forms.NumericUpDown();
            this.duckingTimer = new System.Windows.Forms.Timer(this.components);
            this.fadeInTimer = new System.Windows.Forms.Timer(this.components);
            this.labelFIT = new System.Windows.Forms.Label();
            this.fadeInTime = new System.Windows.Forms.NumericUpDown();
            this.inputTrigger = new System.Windows.Forms.ComboBox();
            this.inputThreshold = new System.Windows.Forms.TrackBar();
            this.labelOutputT = new System.Windows.Forms.Label();
            this.labelInputT = new System.Windows.Forms.Label();
            this.sessionRefreshTimer = new System.Windows.Forms.Timer(this.components);
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.testl4 = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.Notice1 = new System.Windows.Forms.Panel();
            this.Noaudiodevice = new System.Windows.Forms.Label();
            this.labelOutput2 = new System.Windows.Forms.Label();
            this.outputTrigger2 = new System.Windows.Forms.ComboBox();
            this.outputThreshold2 = new System.Windows.Forms.TrackBar();
            this.labelOutput3 = new System.Windows.Forms.Label();
            this.outputTrigger3 = new System.Windows.Forms.ComboBox();
            this.outputThreshold3 = new System.Windows.Forms.TrackBar();
            this.resetButton = new System.Windows.Forms.Button();
            this.peakTimer = new System.Windows.Forms.Timer(this.components);
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.doubleClickTimer = new System.Windows.Forms.Timer(this.components);
            this.DeviceStateCheckTimer = new System.Windows.Forms.Timer(this.components);
            this.duckingTime2 = new System.Windows.Forms.NumericUpDown();
            this.Others = new System.Windows.Forms.Label();
            this.Mic = new System.Windows.Forms.Label();
            this.button2 = new System.Windows.Forms.Button();
            this.triggerPeak4 = new VerticalProgressBar();
            this.triggerPeak3 = new VerticalProgressBar();
            this.triggerPeak1 = new VerticalProgressBar();
            this.triggerPeak2 = new VerticalProgressBar();
            this.pkMaster = new VerticalProgressBar();
            ((System.ComponentModel.ISupportInitialize)(this.tbMaster)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.outputThreshold1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.duckingTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.duckedVolume)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fadeInTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.inputThreshold)).BeginInit();
            this.Notice1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.outputThreshold2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.outputThreshold3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.duckingTime2)).BeginInit();
            this.SuspendLayout();
            // 
            // tbMaster
            // 
            this.tbMaster.LargeChange = 20;
            this.tbMaster.Location = new System.Drawing.Point(22, 29);
            this.tbMaster.Maximum = 100;
            this.tbMaster.Name = "tbMaster";
            this.tbMaster.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.tbMaster.Size = new System.Drawing.Size(45, 144);
            this.tbMaster.SmallChange = 5;
            this.tbMaster.TabIndex = 0;
            this.tbMaster.TickFrequency = 10;
            this.tbMaster.Scroll += new System.EventHandler(this.tbMaster_Scroll);
            // 
            // labelMasterV
            // 
            this.labelMasterV.AutoSize = true;
            this.labelMasterV.Location = new System.Drawing.Point(9, 9);
            this.labelMasterV.Name = "labelMasterV";
            this.labelMasterV.Size = new System.Drawing.Size(77, 13);
            this.labelMasterV.TabIndex = 1;
            this.labelMasterV.Text = "Master Volume";
            // 
            // labelRV
            // 
            this.labelRV.AutoSize = true;
            this.labelRV.Location = new System.Drawing.Point(123, 200);
            this.labelRV.Name = "labelRV";
            this.labelRV.Size = new System.Drawing.Size(106, 13);
            this.labelRV.TabIndex = 3;
            this.labelRV.Text = "Reduced Volume (%)";
            // 
            // triggerTimer
            // 
            this.triggerTimer.Interval = 15;
            this.triggerTimer.Tick += new System.EventHandler(this.triggerTimer_Tick);
            // 
            // outputThreshold1
            // 
            this.outputThreshold1.AutoSize = false;
            this.outputThreshold1.Cursor = System.Windows.Forms.Cursors.Default;
            this.outputThreshold1.LargeChange = 20;
            this.outputThreshold1.Location = new System.Drawing.Point(232, 29);
            this.outputThreshold1.Maximum = 1000;
            this.outputThreshold1.Minimum = 5;
            this.outputThreshold1.Name = "outputThreshold1";
            this.outputThreshold1.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.outputThreshold1.Size = new System.Drawing.Size(25, 120);
            this.outputThreshold1.SmallChange = 5;
            this.outputThreshold1.TabIndex = 6;
            this.outputThreshold1.TickFrequency = 125;
            this.outputThreshold1.Value = 500;
            // 
            // duckingTime
            // 
            this.duckingTime.DecimalPlaces = 1;
            this.duckingTime.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.duckingTime.Location = new System.Drawing.Point(252, 220);
            this.duckingTime.Maximum = new decimal(new int[] {
            60,
            0,
            0,
            0});
            this.duckingTime.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.duckingTime.Name = "duckingTime";
            this.duckingTime.Size = new System.Drawing.Size(71, 20);
            this.duckingTime.TabIndex = 8;
            this.duckingTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.duckingTime.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.duckingTime.ValueChanged += new System.EventHandler(this.duckingTime_ValueChanged);
            // 
            // outputTrigger1
            // 
            this.outputTrigger1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.outputTrigger1.FormattingEnabled = true;
            this.outputTrigger1.Location = new System.Drawing.Point(214, 151);
            this.outputTrigger1.Name = "outputTrigger1";
            this.outputTrigger1.Size = new System.Drawing.Size(85, 21);
            this.outputTrigger1.TabIndex = 1;
            this.outputTrigger1.SelectionChangeCommitted += new System.EventHandler(this.trig1_valueChanged);
            this.outputTrigger1.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.mouseWheelBlockEvent);
            this.outputTrigger1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.comboBox_KeyDown);
            // 
            // labelDT
            // 
            this.labelDT.AutoSize = true;
            this.labelDT.Location = new System.Drawing.Point(244, 200);
            this.labelDT.Name = "labelDT";
            this.labelDT.Size = new System.Drawing.Size(87, 13);
            this.labelDT.TabIndex = 13;
            this.labelDT.Text = "Ducking Time (s)";
            // 
            // duckedVolume
            // 
            this.duckedVolume.Location = new System.Drawing.Point(141, 220);
            this.duckedVolume.Name = "duckedVolume";
            this.duckedVolume.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.duckedVolume.Size = new System.Drawing.Size(71, 20);
            this.duckedVolume.TabIndex = 7;
            this.duckedVolume.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.duckedVolume.Value = new decimal(new int[] {
            15,
            0,
            0,
            0});
            // 
            // duckingTimer
            // 
            this.duckingTimer.Interval = 1000;
            this.duckingTimer.Tick += new System.EventHandler(this.duckingTimer_Tick);
            // 
            // fadeInTimer
            // 
            this.fadeInTimer.Interval = 10;
            this.fadeInTimer.Tick += new System.EventHandler(this.fadeInTimer_Tick);
            // 
            // labelFIT
            // 
            this.labelFIT.AutoSize = true;
            this.labelFIT.Location = new System.Drawing.Point(357, 200);
            this.labelFIT.Name = "labelFIT";
            this.labelFIT.Size = new System.Drawing.Size(83, 13);
            this.labelFIT.TabIndex = 16;
            this.labelFIT.Text = "Fade In Time (s)";
            // 
            // fadeInTime
            // 
            this.fadeInTime.DecimalPlaces = 1;
            this.fadeInTime.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.fadeInTime.Location = new System.Drawing.Point(363, 220);
            this.fadeInTime.Maximum = new decimal(new int[] {
            60,
            0,
            0,
            0});
            this.fadeInTime.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.fadeInTime.Name = "fadeInTime";
            this.fadeInTime.Size = new System.Drawing.Size(71, 20);
            this.fadeInTime.TabIndex = 8;
            this.fadeInTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.fadeInTime.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.fadeInTime.ValueChanged += new System.EventHandler(this.fadeInTime_ValueChanged);
            // 
            // inputTrigger
            // 
            this.inputTrigger.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.inputTrigger.FormattingEnabled = true;
            this.inputTrigger.Location = new System.Drawing.Point(123, 151);
            this.inputTrigger.Name = "inputTrigger";
            this.inputTrigger.Size = new System.Drawing.Size(85, 21);
            this.inputTrigger.TabIndex = 2;
            this.inputTrigger.SelectionChangeCommitted += new System.EventHandler(this.inputTrig_valueChanged);
            this.inputTrigger.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.mouseWheelBlockEvent);
            this.inputTrigger.KeyDown += new System.Windows.Forms.KeyEventHandler(this.comboBox_KeyDown);
            // 
            // inputThreshold
            // 
            this.inputThreshold.AutoSize = false;
            this.inputThreshold.Cursor = System.Windows.Forms.Cursors.Default;
            this.inputThreshold.LargeChange = 20;
            this.inputThreshold.Location = new System.Drawing.Point(141, 29);
            this.inputThreshold.Maximum = 1000;
            this.inputThreshold.Minimum = 5;
            this.inputThreshold.Name = "inputThreshold";
            this.inputThreshold.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.inputThreshold.Size = new System.Drawing.Size(25, 120);
            this.inputThreshold.SmallChange = 5;
            this.inputThreshold.TabIndex = 5;
            this.inputThreshold.TickFrequency = 125;
            this.inputThreshold.Value = 500;
            // 
            // labelOutputT
            // 
            this.labelOutputT.AutoSize = true;
            this.labelOutputT.Location = new System.Drawing.Point(232, 13);
            this.labelOutputT.Name = "labelOutputT";
            this.labelOutputT.Size = new System.Drawing.Size(49, 13);
            this.labelOutputT.TabIndex = 24;
            this.labelOutputT.Text = "Trigger 1";
            // 
            // labelInputT
            // 
            this.labelInputT.AutoSize = true;
            this.labelInputT.Location = new System.Drawing.Point(132, 13);
            this.labelInputT.Name = "labelInputT";
            this.labelInputT.Size = new System.Drawing.Size(67, 13);
            this.labelInputT.TabIndex = 25;
            this.labelInputT.Text = "Input Trigger";
            // 
            // sessionRefreshTimer
            // 
            this.sessionRefreshTimer.Interval = 1000;
            this.sessionRefreshTimer.Tick += new System.EventHandler(this.sessionRefresh_Tick);
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
            this.notifyIcon1.Text = "Selvetix\'s Ducker";
            this.notifyIcon1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon1_MouseDoubleClick);
            this.notifyIcon1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.notifyIcon1_MouseUp);
            // 
            // testl4
            // 
            this.testl4.AutoSize = true;
            this.testl4.Location = new System.Drawing.Point(459, 159);
            this.testl4.Name = "testl4";
            this.testl4.Size = new System.Drawing.Size(13, 13);
            this.testl4.TabIndex = 32;
            this.testl4.Text = "0";
            this.testl4.Visible = false;
            // 
            // button1
            // 
            this.button1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.button1.Location = new System.Drawing.Point(22, 205);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(56, 25);
            this.button1.TabIndex = 34;
            this.button1.Text = "ON";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.onOff_Click);
            // 
            // Notice1
            // 
            this.Notice1.BackColor = System.Drawing.SystemColors.ControlLight;
            this.Notice1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Notice1.Controls.Add(this.Noaudiodevice);
            this.Notice1.Location = new System.Drawing.Point(103, 101);
            this.Notice1.Name = "Notice1";
            this.Notice1.Size = new System.Drawing.Size(288, 57);
            this.Notice1.TabIndex = 35;
            this.Notice1.Visible = false;
            // 
            // Noaudiodevice
            // 
            this.Noaudiodevice.AutoSize = true;
            this.Noaudiodevice.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Noaudiodevice.Location = new System.Drawing.Point(11, 15);
            this.Noaudiodevice.Name = "Noaudiodevice";
            this.Noaudiodevice.Size = new System.Drawing.Size(265, 25);
            this.Noaudiodevice.TabIndex = 0;
            this.Noaudiodevice.Text = "No audio playback device!";
            // 
            // labelOutput2
            // 
            this.labelOutput2.AutoSize = true;
            this.labelOutput2.Location = new System.Drawing.Point(323, 13);
            this.labelOutput2.Name = "labelOutput2";
            this.labelOutput2.Size = new System.Drawing.Size(49, 13);
            this.labelOutput2.TabIndex = 39;
            this.labelOutput2.Text = "Trigger 2";
            // 
            // outputTrigger2
            // 
            this.outputTrigger2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.outputTrigger2.FormattingEnabled = true;
            this.outputTrigger2.Location = new System.Drawing.Point(305, 151);
            this.outputTrigger2.Name = "outputTrigger2";
            this.outputTrigger2.Size = new System.Drawing.Size(85, 21);
            this.outputTrigger2.TabIndex = 36;
            this.outputTrigger2.SelectionChangeCommitted += new System.EventHandler(this.trig2_valueChanged);
            this.outputTrigger2.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.mouseWheelBlockEvent);
            this.outputTrigger2.KeyDown += new System.Windows.Forms.KeyEventHandler(this.comboBox_KeyDown);
            // 
            // outputThreshold2
            // 
            this.outputThreshold2.AutoSize = false;
            this.outputThreshold2.Cursor = System.Windows.Forms.Cursors.Default;
            this.outputThreshold2.LargeChange = 20;
            this.outputThreshold2.Location = new System.Drawing.Point(323, 29);
            this.outputThreshold2.Maximum = 1000;
            this.outputThreshold2.Minimum = 5;
            this.outputThreshold2.Name = "outputThreshold2";
            this.outputThreshold2.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.outputThreshold2.Size = new System.Drawing.Size(25, 120);
            this.outputThreshold2.SmallChange = 5;
            this.outputThreshold2.TabIndex = 37;
            this.outputThreshold2.TickFrequency = 125;
            this.outputThreshold2.Value = 500;
            // 
            // labelOutput3
            // 
            this.labelOutput3.AutoSize = true;
            this.labelOutput3.Location = new System.Drawing.Point(414, 13);
            this.labelOutput3.Name = "labelOutput3";
            this.labelOutput3.Size = new System.Drawing.Size(49, 13);
            this.labelOutput3.TabIndex = 43;
            this.labelOutput3.Text = "Trigger 3";
            // 
            // outputTrigger3
            // 
            this.outputTrigger3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.outputTrigger3.FormattingEnabled = true;
            this.outputTrigger3.Location = new System.Drawing.Point(396, 151);
            this.outputTrigger3.Name = "outputTrigger3";
            this.outputTrigger3.Size = new System.Drawing.Size(85, 21);
            this.outputTrigger3.TabIndex = 40;
            this.outputTrigger3.SelectionChangeCommitted += new System.EventHandler(this.trig3_valueChanged);
            this.outputTrigger3.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.mouseWheelBlockEvent);
            this.outputTrigger3.KeyDown += new System.Windows.Forms.KeyEventHandler(this.comboBox_KeyDown);
            // 
            // outputThreshold3
            // 
            this.outputThreshold3.AutoSize = false;
            this.outputThreshold3.Cursor = System.Windows.Forms.Cursors.Default;
            this.outputThreshold3.LargeChange = 20;
            this.outputThreshold3.Location = new System.Drawing.Point(414, 29);
            this.outputThreshold3.Maximum = 1000;
            this.outputThreshold3.Minimum = 5;
            this.outputThreshold3.Name = "outputThreshold3";
            this.outputThreshold3.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.outputThreshold3.Size = new System.Drawing.Size(25, 120);
            this.outputThreshold3.SmallChange = 5;
            this.outputThreshold3.TabIndex = 41;
            this.outputThreshold3.TickFrequency = 125;
            this.outputThreshold3.Value = 500;
            // 
            // resetButton
            // 
            this.resetButton.Location = new System.Drawing.Point(22, 175);
            this.resetButton.Name = "resetButton";
            this.resetButton.Size = new System.Drawing.Size(56, 23);
            this.resetButton.TabIndex = 44;
            this.resetButton.Text = "Reset";
            this.resetButton.UseVisualStyleBackColor = true;
            this.resetButton.Click += new System.EventHandler(this.resetButton_Click);
            // 
            // peakTimer
            // 
            this.peakTimer.Interval = 15;
            this.peakTimer.Tick += new System.EventHandler(this.peakTimer_Tick);
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // doubleClickTimer
            // 
            this.doubleClickTimer.Interval = 1000;
            this.doubleClickTimer.Tick += new System.EventHandler(this.doubleClickTimer_Tick);
            // 
            // DeviceStateCheckTimer
            // 
            this.DeviceStateCheckTimer.Interval = 1000;
            this.DeviceStateCheckTimer.Tick += new System.EventHandler(this.deviceStateCheckTimer_Tick);
            // 
            // duckingTime2
            // 
            this.duckingTime2.DecimalPlaces = 1;
            this.duckingTime2.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.duckingTime2.Location = new System.Drawing.Point(271, 245);
            this.duckingTime2.Maximum = new decimal(new int[] {
            60,
            0,
            0,
            0});
            this.duckingTime2.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.duckingTime2.Name = "duckingTime2";
            this.duckingTime2.Size = new System.Drawing.Size(71, 20);
            this.duckingTime2.TabIndex = 55;
            this.duckingTime2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.duckingTime2.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.duckingTime2.Visible = false;
            this.duckingTime2.ValueChanged += new System.EventHandler(this.duckingTime_ValueChanged);
            // 
            // Others
            // 
            this.Others.AutoSize = true;
            this.Others.Location = new System.Drawing.Point(229, 222);
            this.Others.Name = "Others";
            this.Others.Size = new System.Drawing.Size(38, 13);
            this.Others.TabIndex = 56;
            this.Others.Text = "Others";
            this.Others.Visible = false;
            // 
            // Mic
            // 
            this.Mic.AutoSize = true;
            this.Mic.Location = new System.Drawing.Point(241, 247);
            this.Mic.Name = "Mic";
            this.Mic.Size = new System.Drawing.Size(24, 13);
            this.Mic.TabIndex = 57;
            this.Mic.Text = "Mic";
            this.Mic.Visible = false;
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(22, 235);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(56, 23);
            this.button2.TabIndex = 60;
            this.button2.Text = "Options";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.options_Click);
            // 
            // triggerPeak4
            // 
            this.triggerPeak4.Location = new System.Drawing.Point(445, 35);
            this.triggerPeak4.Maximum = 1000;
            this.triggerPeak4.Name = "triggerPeak4";
            this.triggerPeak4.Size = new System.Drawing.Size(10, 106);
            this.triggerPeak4.Step = 1;
            this.triggerPeak4.TabIndex = 42;
            // 
            // triggerPeak3
            // 
            this.triggerPeak3.Location = new System.Drawing.Point(354, 35);
            this.triggerPeak3.Maximum = 1000;
            this.triggerPeak3.Name = "triggerPeak3";
            this.triggerPeak3.Size = new System.Drawing.Size(10, 106);
            this.triggerPeak3.Step = 1;
            this.triggerPeak3.TabIndex = 38;
            // 
            // triggerPeak1
            // 
            this.triggerPeak1.Location = new System.Drawing.Point(172, 35);
            this.triggerPeak1.Maximum = 1000;
            this.triggerPeak1.Name = "triggerPeak1";
            this.triggerPeak1.Size = new System.Drawing.Size(10, 106);
            this.triggerPeak1.Step = 1;
            this.triggerPeak1.TabIndex = 19;
            // 
            // triggerPeak2
            // 
            this.triggerPeak2.Location = new System.Drawing.Point(263, 35);
            this.triggerPeak2.Maximum = 1000;
            this.triggerPeak2.Name = "triggerPeak2";
            this.triggerPeak2.Size = new System.Drawing.Size(10, 106);
            this.triggerPeak2.Step = 1;
            this.triggerPeak2.TabIndex = 10;
            // 
            // pkMaster
            // 
            this.pkMaster.Location = new System.Drawing.Point(55, 35);
            this.pkMaster.Maximum = 1000;
            this.pkMaster.Name = "pkMaster";
            this.pkMaster.Size = new System.Drawing.Size(20, 128);
            this.pkMaster.Step = 1;
            this.pkMaster.TabIndex = 2;
            // 
            // ZaltanexDucker
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(495, 272);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.Mic);
            this.Controls.Add(this.Others);
            this.Controls.Add(this.duckingTime2);
            this.Controls.Add(this.Notice1);
            this.Controls.Add(this.inputThreshold);
            this.Controls.Add(this.resetButton);
            this.Controls.Add(this.labelOutput3);
            this.Controls.Add(this.outputTrigger3);
            this.Controls.Add(this.outputThreshold3);
            this.Controls.Add(this.triggerPeak4);
            this.Controls.Add(this.labelOutput2);
            this.Controls.Add(this.outputTrigger2);
            this.Controls.Add(this.outputThreshold2);
            this.Controls.Add(this.triggerPeak3);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.testl4);
            this.Controls.Add(this.labelInputT);
            this.Controls.Add(this.labelOutputT);
            this.Controls.Add(this.triggerPeak1);
            this.Controls.Add(this.inputTrigger);
            this.Controls.Add(this.labelFIT);
            this.Controls.Add(this.fadeInTime);
            this.Controls.Add(this.duckedVolume);
            this.Controls.Add(this.labelDT);
            this.Controls.Add(this.outputTrigger1);
            this.Controls.Add(this.duckingTime);
            this.Controls.Add(this.outputThreshold1);
            this.Controls.Add(this.labelRV);
            this.Controls.Add(this.triggerPeak2);
            this.Controls.Add(this.pkMaster);
            this.Controls.Add(this.labelMasterV);
            this.Controls.Add(this.tbMaster);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "ZaltanexDucker";
            this.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Selvetix\'s Ducker";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.zaltanexDucker_FormClosing);
            this.Load += new System.EventHandler(this.zaltanexDucker_Load);
            this.Resize += new System.EventHandler(this.trayMinimizerForm_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.tbMaster)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.outputThreshold1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.duckingTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.duckedVolume)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fadeInTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.inputThreshold)).EndInit();
            this.Notice1.ResumeLayout(false);
            this.Notice1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.outputThreshold2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.outputThreshold3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.duckingTime2)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
	}
}
