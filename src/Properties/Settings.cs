/*
 * Typed per-user settings built on ApplicationSettingsBase. Each property reads and writes one
 * named value through the base indexer. A value never saved comes from the text in its
 * DefaultSettingValue attribute, converted to the property's type. All callers share the single
 * Default instance. An assignment changes only that instance in memory; nothing reaches disk until
 * Save is called, as the update forms do right after they change a value. The name given to the
 * indexer must match the property's name, or the base class finds no such setting.
 */
namespace CoreAudioApi.Properties
{
    /// <summary>
    /// The user's settings, kept between starts. Save writes them, and Upgrade carries over the
    /// values of a previous version once (loadSettings).
    /// </summary>
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized makes reads and writes through the indexer take a lock, so calls from
        /// different threads don't interleave. The instance is created once, when the class is
        /// first used.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        /// <summary>
        /// Every caller gets this same object, so a value set in one window is seen by the others
        /// before any Save.
        /// </summary>
        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        /// <summary>
        /// Starts true and stays so until UpdatePermissionForm records an answer and sets it false.
        /// The stored value therefore tells whether that question is still to be asked.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool permissionForm
        {
            get
            {
                // The indexer returns an object; the cast unboxes the bool the provider made from
                // the stored text or from the default "True".
                return ((bool)(this["permissionForm"]));
            }
            set
            {
                // Changes memory only; Save must follow for the value to outlast the program.
                this["permissionForm"] = value;
            }
        }

        /// <summary>
        /// User-scoped values are stored per assembly version. A new version therefore starts with
        /// this at its default true until something sets and saves it otherwise.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool upgradeSettings
        {
            get
            {
                return ((bool)(this["upgradeSettings"]));
            }
            set
            {
                this["upgradeSettings"] = value;
            }
        }

        /// <summary>
        /// Default true; UpdateForm's second button sets it false and saves at once.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool updateNotification
        {
            get
            {
                return ((bool)(this["updateNotification"]));
            }
            set
            {
                this["updateNotification"] = value;
            }
        }

        /// <summary>
        /// Default false, so no internet check is permitted until the user answers Yes in
        /// UpdatePermissionForm, which saves the answer.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool updateCheckPermission
        {
            get
            {
                return ((bool)(this["updateCheckPermission"]));
            }
            set
            {
                this["updateCheckPermission"] = value;
            }
        }

        /// <summary>
        /// User-scoped like every setting here, so each Windows user keeps a separate value;
        /// default false.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool twoDuckingTimes
        {
            get
            {
                return ((bool)(this["twoDuckingTimes"]));
            }
            set
            {
                this["twoDuckingTimes"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool input
        {
            get
            {
                return ((bool)(this["input"]));
            }
            set
            {
                this["input"] = value;
            }
        }

        /// <summary>
        /// Decimal, like the three times below, so the default text "15" becomes exactly 15m with
        /// no binary rounding.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("15")]
        public decimal volume
        {
            get
            {
                return ((decimal)(this["volume"]));
            }
            set
            {
                this["volume"] = value;
            }
        }

        /// <summary>
        /// No range is checked here, so any decimal assigned, zero or negative included, is stored
        /// and saved as it is.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public decimal dtime
        {
            get
            {
                return ((decimal)(this["dtime"]));
            }
            set
            {
                this["dtime"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public decimal d2time
        {
            get
            {
                return ((decimal)(this["d2time"]));
            }
            set
            {
                this["d2time"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public decimal ftime
        {
            get
            {
                return ((decimal)(this["ftime"]));
            }
            set
            {
                this["ftime"] = value;
            }
        }

        /// <summary>
        /// An int, unlike volume and the times above: the default text "15" converts to the integer
        /// 15.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("15")]
        public int interval
        {
            get
            {
                return ((int)(this["interval"]));
            }
            set
            {
                this["interval"] = value;
            }
        }

        /// <summary>
        /// Default 500, the same as Threshold1 to Threshold3 below. Each is a separate stored
        /// value, so changing one leaves the others as they are.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("500")]
        public int inputThreshold
        {
            get
            {
                return ((int)(this["inputThreshold"]));
            }
            set
            {
                this["inputThreshold"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("500")]
        public int Threshold1
        {
            get
            {
                return ((int)(this["Threshold1"]));
            }
            set
            {
                this["Threshold1"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("500")]
        public int Threshold2
        {
            get
            {
                return ((int)(this["Threshold2"]));
            }
            set
            {
                this["Threshold2"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("500")]
        public int Threshold3
        {
            get
            {
                return ((int)(this["Threshold3"]));
            }
            set
            {
                this["Threshold3"] = value;
            }
        }

        /// <summary>
        /// A double, so the default text "1.6" becomes the nearest binary value rather than exactly
        /// 1.6.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1.6")]
        public double peakSensitivity
        {
            get
            {
                return ((double)(this["peakSensitivity"]));
            }
            set
            {
                this["peakSensitivity"] = value;
            }
        }

        /// <summary>
        /// One of three stored strings with the same default; the setter stores whatever text it is
        /// given, unchecked.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string trigger1
        {
            get
            {
                return ((string)(this["trigger1"]));
            }
            set
            {
                this["trigger1"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string trigger2
        {
            get
            {
                return ((string)(this["trigger2"]));
            }
            set
            {
                this["trigger2"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string trigger3
        {
            get
            {
                return ((string)(this["trigger3"]));
            }
            set
            {
                this["trigger3"] = value;
            }
        }

        /// <summary>
        /// Kept apart from the decimal volume above; neither property reads or updates the other.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string volumeString
        {
            get
            {
                return ((string)(this["volumeString"]));
            }
            set
            {
                this["volumeString"] = value;
            }
        }

        /// <summary>
        /// The Point type converter turns the default text "100, 100" into Point(100, 100). Each
        /// user's saved value then replaces it.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100, 100")]
        public global::System.Drawing.Point Position
        {
            get
            {
                return ((global::System.Drawing.Point)(this["Position"]));
            }
            set
            {
                this["Position"] = value;
            }
        }
    }
}
