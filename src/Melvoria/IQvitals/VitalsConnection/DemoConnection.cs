/*
 * Simulates a vitals monitor in memory. Requests sent through TrySendMessage are answered by
 * building or updating message objects, and each reply goes onto m_ReceiveQueue, which the caller
 * drains one array at a time through TryGetMessage. Settings are stored as binary values under one
 * per-user registry key; they are read at construction and written again when a setting changes.
 * Live data comes from background tasks started by TryConnect and measureBP, and these tasks share
 * m_DeviceStatus, nxtmeasure, waitingForNextRead and _AbortNIBP. Each loop ends when waitFor
 * throws TerminatedException after m_Terminate is set.
 */
using Melvoria.IQvitals.VitalsConnection.Messages;
using Melvoria.IQvitals.VitalsConnection.Util;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;


namespace Melvoria.IQvitals.VitalsConnection
{
    /// <summary>
    /// Overrides Name, TryConnect, TryGetMessage, TrySendMessage and Command from ConnectionBase,
    /// and uses the base's m_Terminate flag and m_Event handle to stop its loops and to signal
    /// queued data.
    /// </summary>
    internal class DemoConnection : ConnectionBase
    {
        private enum EnumDemoState
        {
            DoNothing,
            RandomSpO2,
            BP
        }

        /// <summary>
        /// Limit pairs sent in reply to GET_LIMITS. Each enum holds one adult and one pediatric
        /// value, and the reply casts the chosen value to byte, so every value must stay within 0
        /// to 255.
        /// </summary>
        public enum EnumSystolicAlarmHighUpperLimit { ADULT = 150, PEDIATRIC = 0x82 }
        public enum EnumSystolicAlarmHighLowerLimit { ADULT = 90, PEDIATRIC = 35 }

        public enum EnumSystolicAlarmLowLowerLimit { ADULT = 0x41, PEDIATRIC = 0x23 } // 0x41 is 65 Pediatric is 35
        public enum EnumSystolicAlarmLowUpperLimit { ADULT = 0xF0, PEDIATRIC = 0x7D } // 0xF0 is 240 Pediatric is 125

        public enum EnumDiastolicAlarmHighUpperLimit { ADULT = 0x64, PEDIATRIC = 0x69 } //100 is adult and 105 is pediatric
        public enum EnumDiastolicAlarmHighLowerLimit { ADULT = 0x32, PEDIATRIC = 0x14 } // 50 is adult and 20 is pediatric

        public enum EnumDiastolicAlarmLowLowerLimit { ADULT = 0x23, PEDIATRIC = 0x14 } //35 adult, 20 pedi
        public enum EnumDiastolicAlarmLowUpperLimit { ADULT = 0x96, PEDIATRIC = 0x64 } // 150 adult, 100 pedi

        public enum EnumMapHighUpperLimit { ADULT = 0x73, PEDIATRIC = 0x78 }
        public enum EnumMapHighLowerLimit { ADULT = 0x41, PEDIATRIC = 0x19 }

        public enum EnumMapLowLowerLimit { ADULT = 0x32, PEDIATRIC = 0x19 }
        public enum EnumMapLowUpperLimit { ADULT = 0x7D, PEDIATRIC = 0x73 }

        public enum EnumSpO2AlarmHighUpperLimit { ADULT = 100, PEDIATRIC = 99 }
        public enum EnumSpO2AlarmHighLowerLimit { ADULT = 95, PEDIATRIC = 99 }

        public enum EnumSpO2AlarmLowLowerLimit { ADULT = 120, PEDIATRIC = 99 }
        public enum EnumSpO2AlarmLowUpperLimit { ADULT = 120, PEDIATRIC = 99 }

        public enum EnumTemperatureAlarmHighLimit { ADULT = 104, PEDRATRIC = 104 }
        public enum EnumTemperatureAlarmLowLimit { ADULT = 94, PEDRATRIC = 94 }

        public enum EnumPulseRateAlarmHighUpperLimit { ADULT = 0xEB, PEDIATRIC = 0xEB } // 235
        public enum EnumPulseRateAlarmHighLowerLimit { ADULT = 0x2D, PEDIATRIC = 0x19 } // 45 adult and 25 pedi

        public enum EnumPulseRateAlarmLowLowerLimit { ADULT = 0x2D, PEDIATRIC = 0x19 } // 45 adult and 25 pedi
        public enum EnumPulseRateAlarmLowUpperLimit { ADULT = 0x78, PEDIATRIC = 0xE6 } // 120 adult and 230 pedi


        /// <summary>
        /// Current settings messages. The matching GET request returns each one as it stands, and
        /// the matching SET request replaces it and saves its bytes to the registry.
        /// </summary>
        public WeightHeightSettingMessage WeightHeightSettings;
        public NIBPSettingsMessage NIBPSettings;
        public SpO2SettingMessage SpO2Settings;
        /// <summary>
        /// Only TRANSMIT_GET_MONITOR_DATA assigns this field, each time with the same fixed record.
        /// </summary>
        public MonitorData MData;
        public GeneralSettingMessage _general;

        /// <summary>
        /// Minutes between interval readings, used with AddMinutes. SET_BP_INTERVAL copies a single
        /// message byte into it, so after any change it lies between 0 and 255.
        /// </summary>
        int BP_INTERVAL_TIME = 15;
        /// <summary>
        /// Set by ABORT_BP_MEASUREMENT and cleared at the start of every measureBP run. Running
        /// measurements see it only through their aborted delegate.
        /// </summary>
        bool _AbortNIBP = false;
        /// <summary>
        /// Run counters. Each start of measureBP or measureSpO2 increments its counter, and a
        /// running task compares the number it captured with the current one to find out that a
        /// newer run has replaced it.
        /// </summary>
        int _BPRun = 0;
        int _SpO2Run = 0;



        /// <summary>
        /// Holds replies and unsolicited messages until TryGetMessage takes them. Background tasks
        /// and the caller's thread both use it, so every access locks the queue itself.
        /// </summary>
        readonly Queue<byte[]> m_ReceiveQueue = new Queue<byte[]>();

        /// <summary>
        /// Registry value names, one for each stored message. Reads and writes must use the same
        /// name, or a setting saved under one name is never found again.
        /// </summary>
        String strWTHT = "WeightHeightSettings";
        String strStatus = "Status";
        String strSpO2 = "SpO2Settings";
        String strAdultAlarm = "AdultAlarmSettings";
        String strPediatricAlarm = "PediatricAlarmSettings";
        String strNIBP = "NIBPSettings";
        String strGeneral = "GeneralSettings";
        String strTemp = "TempSettings";
        /// <summary>
        /// True only if all eight registry values existed at construction. GET_ALARM_SETTINGS
        /// relies on it to choose between rebuilding defaults and reading the stored bytes back.
        /// </summary>
        bool SuccessfulLoad = false;

        /// <summary>
        /// The one status message that every task and request changes. Unsolicited updates are
        /// queued as copies made by copyDeviceStatus.
        /// </summary>
        StatusMessage m_DeviceStatus = new StatusMessage();

        AlarmSettingsMessage AlarmSettings;

        AlarmSilenceMessage AlarmSilence = new AlarmSilenceMessage();
        TemperatureSettingMessage TempSettings;

        readonly Random m_Random = new Random();
        /// <summary>
        /// Thrown by waitFor on termination and by the aborted delegate when a run has been
        /// replaced. Every task body catches all exceptions and does nothing with them, so throwing
        /// this simply ends the task.
        /// </summary>
        class TerminatedException : Exception { }

        /// <summary>
        /// Time of the next scheduled blood-pressure reading, and whether the clock loop should
        /// report a countdown to it or start the reading once it is due.
        /// </summary>
        DateTime nxtmeasure = DateTime.Now;
        bool waitingForNextRead = false;

        /// <summary>
        /// Position in randomBlipData of the next pulse sample. measureSpO2 sets it back to zero
        /// after the last entry, and its value carries over between SpO2 runs.
        /// </summary>
        int randomBlipDataIdx = 0;
        int[] randomBlipData = new int[] { 8, 9, 9, 6, 0, 0, 8, 9, 8, 5, 0, 0, 9, 9, 9, 8, 5, 0, 9, 9, 9, 8, 4, 0, 9, 9, 9, 8, 0, 1, 9, 8, 8, 3, 0 };

        /// <summary>
        /// Uses the stored settings when all of them load; otherwise builds defaults, which also
        /// writes each default to the registry.
        /// </summary>
        public DemoConnection()
        {
            SuccessfulLoad = LoadLastSettings();
            if(!SuccessfulLoad)
                DefaultSettings();
        }

        /// <summary>
        /// Reads all eight stored values first and builds messages only when none is missing, so a
        /// partial store never mixes stored and default settings.
        /// </summary>
        bool LoadLastSettings()
        {
            byte[] wht = GetLastSetting(strWTHT);
            byte[] spo2 = GetLastSetting(strSpO2);
            byte[] status = GetLastSetting(strStatus);
            byte[] aa = GetLastSetting(strAdultAlarm);
            byte[] pa = GetLastSetting(strPediatricAlarm);
            byte[] nibp = GetLastSetting(strNIBP);
            byte[] general = GetLastSetting(strGeneral);
            byte[] temp = GetLastSetting(strTemp);

            if (wht != null && spo2 != null && status != null && aa != null && nibp != null && general != null && temp != null && pa != null)
            {
                WeightHeightSettings = new WeightHeightSettingMessage(wht);
                SpO2Settings = new SpO2SettingMessage(spo2);
                m_DeviceStatus = new StatusMessage(status);
                NIBPSettings = new NIBPSettingsMessage(nibp);
                _general = new GeneralSettingMessage(general);
                TempSettings = new TemperatureSettingMessage(temp);
                // The pediatric bytes must exist for the load to succeed, but the active alarm
                // settings are built from the adult bytes. GET_ALARM_SETTINGS later reads
                // whichever mode is requested.
                AlarmSettings = new AlarmSettingsMessage(aa);

                return true;
            }
            return false;
           
        }

        /// <summary>
        /// Returns the named binary value under the per-user key, or null when the key or value is
        /// missing. It also returns null on any exception, including a failed cast when the stored
        /// value is not a byte array.
        /// </summary>
        byte[] GetLastSetting(String defaultSetting)
        {
            Debug.WriteLine("Inside 'GetLastDeviceStatus'");
            try
            {
                RegistryKey rkBase = Registry.CurrentUser;

                RegistryKey rk = rkBase.OpenSubKey("Software\\Melvoria\\IQvitals");

                if (rk != null)
                {

                    // GetValue returns null for a missing name, and that null passes through the
                    // cast unchanged.
                    byte[] data = (byte[])rk.GetValue(defaultSetting);
                    rk.Close();
                    return data;
                }
                return null;
            }
            catch (Exception exception)
            {
                Debug.WriteLine("GetLastDeviceStatus's exception message");
                Debug.WriteLine(exception.Message);
                return null;
            }
        }

        /// <summary>
        /// Opens the key for writing and creates it if it is missing. Failures are only written to
        /// the debug output, so callers cannot tell whether the save worked.
        /// </summary>
        void SaveLastSetting(String name, byte[] value)
        {
            Debug.WriteLine("Inside 'SaveLastDeviceStatus'");
            try
            {
                RegistryKey rkBase = Registry.CurrentUser;

                RegistryKey rk = rkBase.OpenSubKey("Software\\Melvoria\\IQvitals", true);
                if (rk == null)
                    rk = rkBase.CreateSubKey("Software\\Melvoria\\IQvitals");

                if (rk != null)
                {
                    rk.SetValue(name, value);
                    rk.Close();
                }
            }
            catch (Exception exception)
            {
                Debug.WriteLine("SaveLastDeviceStatus's exception message");
                Debug.WriteLine(exception.Message);
            }

            
        }

        /// <summary>
        /// Each Set method stores its result in its field and saves it. Only the adult alarm
        /// settings are written here, so a later construction loads successfully only after
        /// pediatric alarm settings have also been saved.
        /// </summary>
        void DefaultSettings()
        {
            SetWeightHeightSettings();
            SetSPO2Settings();
            DefaultDeviceStatus();
            SetGeneralSettings();
            SetNIBPSettings();
            SetTempSettings();
            SetAlarmSettings(AlarmSettingsMessage.AlarmModeEnum.Adult);
        }
        /// <summary>
        /// Default units are centimetres and kilograms, with every display flag on.
        /// SET_WEIGHT_HEIGHT_SETTING converts the stored weight and height values starting from
        /// these units.
        /// </summary>
        void SetWeightHeightSettings()
        {
            WeightHeightSettings = new WeightHeightSettingMessage();
            WeightHeightSettings.HeightUnit = WeightHeightSettingMessage.UnitHeight.CENTIMETERS;
            WeightHeightSettings.WeightUnit = WeightHeightSettingMessage.UnitWeight.KILOGRAMS;
            WeightHeightSettings.HeightEnabled = true;
            WeightHeightSettings.WeightEnabled = true;
            WeightHeightSettings.BMIEnabled = true;
            WeightHeightSettings.Table625Enabled = true;

            SaveLastSetting(strWTHT, WeightHeightSettings.Bytes);
        }

        /// <summary>
        /// Builds the message in a local variable and assigns it in one step, so the field never
        /// holds a half-filled message.
        /// </summary>
        void SetSPO2Settings()
        {
            var temp = new SpO2SettingMessage();
            temp.PIBarsFeatureFlag = true;
            temp.PIValueFeatureFlag = true;
            temp.PlethysmographFeatureFlag = false;
            temp.SensitivityAlgorithm = SpO2SettingMessage.EnumAlgorithm.Maximum;
            temp.SpO2AveragingTime = SpO2SettingMessage.EnumAveragingTime.Sec2to4;
            SpO2Settings = temp;

            SaveLastSetting(strSpO2, temp.Bytes);
        }

        /// <summary>
        /// Changes the existing m_DeviceStatus instance created by the field initializer instead of
        /// replacing it. The measurement mode starts as Spot, and the sensor starts disconnected
        /// until measureSpO2 runs.
        /// </summary>
        void DefaultDeviceStatus()
        {
            m_DeviceStatus.BatteryPercent = 100;
            m_DeviceStatus.BatteryState = StatusMessage.EnumBatteryState.Charging;
            m_DeviceStatus.DeviceAllowsTympanic = true;
            m_DeviceStatus.DeviceHasAlarms = false;
            m_DeviceStatus.DeviceHasFilac = false;
            m_DeviceStatus.DeviceHasMonitoring = true;
            m_DeviceStatus.DeviceHasWireless = true;
            m_DeviceStatus.DeviceMeasurementStatus = StatusMessage.EnumDeviceMeasurementStatus.Spot;
            m_DeviceStatus.Diastolic = 0;
            m_DeviceStatus.FILACComStatus = StatusMessage.EnumOnlineStatus.Online;
            m_DeviceStatus.FilacProbeType = StatusMessage.EnumFilacProbeType.Oral_Axillary;
            m_DeviceStatus.HeartRate = 0;
            m_DeviceStatus.HeartRateSource = StatusMessage.EnumHeartRateSource.SpO2;
            m_DeviceStatus.HeightValue = 0;
            m_DeviceStatus.LCDComStatus = StatusMessage.EnumOnlineStatus.Online;
            m_DeviceStatus.MAP = 0;
            m_DeviceStatus.NIBPDiastolicAlarmOn = false;
            m_DeviceStatus.NIBPMAPAlarmOn = false;
            m_DeviceStatus.NIBPStatus1 = StatusMessage.EnumNIBPStatus.Ready;
            m_DeviceStatus.NIBPSystolicAlarmOn = false;
            m_DeviceStatus.NIPBComStatus = StatusMessage.EnumOnlineStatus.Online;
            m_DeviceStatus.PerfusionIndex = 0;
            m_DeviceStatus.PIAlarmOn = false;
            m_DeviceStatus.PulseRateAlarmOn = false;
            m_DeviceStatus.SpO2 = 0;
            m_DeviceStatus.SpO2AlarmOn = false;
            m_DeviceStatus.SpO2ComStatus = StatusMessage.EnumOnlineStatus.Online;
            m_DeviceStatus.SpO2Interference = StatusMessage.EnumSpO2Interference.None;
            m_DeviceStatus.SpO2PulseSearch = StatusMessage.EnumSpO2PulseSearch.None;
            m_DeviceStatus.SpO2SensorConnected = false;
            m_DeviceStatus.SpO2SensorOffPatient = false;
            m_DeviceStatus.SpO2Type = StatusMessage.EnumSpO2Type.MasimoMX5;
            m_DeviceStatus.Systolic = 0;
            m_DeviceStatus.TemperatureAlarmOn = false;
            m_DeviceStatus.TemperatureValue = 84;
            m_DeviceStatus.TemperatureMeasurementStatus = StatusMessage.EnumTemperatureMeasurementStatus.Inactive;
            m_DeviceStatus.TemperatureSite = StatusMessage.EnumTemperatureSite.Unknown;
            m_DeviceStatus.TympanicComStatus = StatusMessage.EnumOnlineStatus.Online;
            m_DeviceStatus.WCMComStatus = StatusMessage.EnumOnlineStatus.Online;
            m_DeviceStatus.WCMStatus = 0;
            m_DeviceStatus.WeightValue = 100;
            m_DeviceStatus.HeightValue = 120;
            m_DeviceStatus.WeightMeasurementStatus = StatusMessage.EnumWeightMeasurementStatus.Unavailable;

            SaveLastSetting(strStatus, m_DeviceStatus.Bytes);
        }
        void SetGeneralSettings()
        {
            _general = new GeneralSettingMessage();

            _general.Language = GeneralSettingMessage.LanguageType.ENGLISH;
            _general.Brightness = GeneralSettingMessage.BrightnessEnum.MEDIUM;
            _general.Volume = GeneralSettingMessage.VolumeType.MEDIUM;

            SaveLastSetting(strGeneral, _general.Bytes);
        }

        /// <summary>
        /// Builds fixed thresholds for the given mode, makes them the current settings, and saves
        /// them under the adult or pediatric value name to match the mode.
        /// </summary>
        void SetAlarmSettings(AlarmSettingsMessage.AlarmModeEnum mode)
        {

            var temp = new AlarmSettingsMessage();
            temp.AlarmsFeature = true;
            temp.SpO2SIQAlertsFeature = false;
            temp.DisplayAlarmThresholds = false;
            temp.AlarmMode = mode;
            // Any mode other than Adult takes the second value in each pair below.
            bool adult = mode == AlarmSettingsMessage.AlarmModeEnum.Adult;
            temp.SystolicAlarmHighThreshold = adult ? 123 : 100;
            temp.SystolicAlarmLowThreshold = adult ? 123 : 100;
            temp.DiastolicAlarmHighThreshold = adult ? 123 : 100;
            temp.DiastolicAlarmLowThreshold = adult ? 124 : 100;
            temp.MAPAlarmHighThreshold = adult ? 12 : 10;
            temp.MAPAlarmLowThreshold = adult ? 10 : 12;
            temp.SpO2AlarmHighThreshold = adult ? 11 : 13;
            temp.SpO2AlarmLowThreshold = adult ? 10 : 8;
            temp.PulseRateAlarmHighThreshold = adult ? 120 : 100;
            temp.PulseRateAlarmLowThreshold = adult ? 90 : 80;
            temp.TemperatureAlarmHighThreshold = adult ? 45 : 50;
            temp.TemperatureAlarmLowThreshold = adult ? 30 : 40;
            AlarmSettings = temp;

            if (adult)
                SaveLastSetting(strAdultAlarm, AlarmSettings.Bytes);
            else
                SaveLastSetting(strPediatricAlarm, AlarmSettings.Bytes);

        }

        /// <summary>
        /// Default inflation pressures come as four adult and four pediatric steps, with the step
        /// reading method and all three NIBP modes enabled.
        /// </summary>
        void SetNIBPSettings()
        {
            var temp = new NIBPSettingsMessage();
            temp.NIBPReadingMethod = NIBPSettingsMessage.ReadingMethodEnum.Step;
            temp.NIBPModeIntervalEnabled = true;
            temp.NIBPModeContinuousEnabled = true;
            temp.NIBPModeAveragingEnabled = true;
            temp.MAPEnableFlag = true;
            temp.AdultInflation1 = 120;
            temp.AdultInflation2 = 150;
            temp.AdultInflation3 = 180;
            temp.AdultInflation4 = 210;
            temp.PediatricInflation1 = 80;
            temp.PediatricInflation2 = 100;
            temp.PediatricInflation3 = 120;
            temp.PediatricInflation4 = 150;
            NIBPSettings = temp;
            
            SaveLastSetting(strNIBP, NIBPSettings.Bytes);
        }
        /// <summary>
        /// Celsius is the default unit. SET_TEMP_SETTINGS converts m_DeviceStatus.TemperatureValue
        /// only when a request changes the unit.
        /// </summary>
        void SetTempSettings()
        {
            TemperatureSettingMessage tsm = new TemperatureSettingMessage();
            tsm.Units = TemperatureSettingMessage.EnumUnitMeasurement.Celsius;
            tsm.Zone = TemperatureSettingMessage.EnumDefaultZone.Oral;
            tsm.PredictiveModeFlag = true;

            TempSettings = tsm;
            
            SaveLastSetting(strTemp, TempSettings.Bytes);
        }

        /// <summary>
        /// Copies a status byte array into the buffer of a new StatusMessage and returns that
        /// buffer. Array.Copy throws if old_msg is longer than the new buffer.
        /// </summary>
        byte[] copyDeviceStatus(byte[] old_msg)
        {
            VitalsMessage m = new StatusMessage();
            Array.Copy(old_msg, m.Bytes, old_msg.Length);

            return m.Bytes;
        }
        void sendInitialMessages()
        {
            // Sends the current status once, on its own task, so it does not wait for the clock
            // loop below.
            Task.Run(() =>
            {
                queueReceivedMessage(m_DeviceStatus.Bytes);
            });

            // Runs once a second until terminated. Each pass queues a clock message, and while a
            // reading is scheduled it also sends the time left or starts the reading once it is
            // due.
            Task.Run(() =>
            {
                try
                {
                    while (!m_Terminate)
                    {
                        var timeMessage = new DateTimeMessage();
                        timeMessage.Is12HourClock = true;
                        timeMessage.DateTime = DateTime.Now;

                        queueReceivedMessage(timeMessage);

                        var msg = new NIBPSessionInformationMessage();

                        msg.IsActive = true;

                        if (waitingForNextRead)
                        {
                            if (DateTime.Now < nxtmeasure)
                            {
                                // The time left is split into digits. For example, 14 minutes 07
                                // seconds left gives Hour1 0, Minute10 1, Minute1 4, Second10 0
                                // and Second1 7.
                                msg.Hour1 = (nxtmeasure - DateTime.Now).Hours;
                                msg.Minute1 = (nxtmeasure - DateTime.Now).Minutes % 10;
                                msg.Minute10 = (nxtmeasure - DateTime.Now).Minutes / 10;
                                msg.Second1 = (nxtmeasure - DateTime.Now).Seconds % 10;
                                msg.Second10 = (nxtmeasure - DateTime.Now).Seconds / 10;

                                queueReceivedMessage(msg.Bytes);
                            }
                            else
                            {
                                // A due reading restarts only in Interval mode. In any other mode
                                // waitingForNextRead stays true and no countdown is sent until the
                                // mode or the flag changes.
                                if (m_DeviceStatus.DeviceMeasurementStatus == StatusMessage.EnumDeviceMeasurementStatus.Interval)
                                {
                                    waitingForNextRead = false;
                                    measureBP();
                                }
                            }
                        }

                        // Once m_Terminate is set, waitFor throws here, and the empty catch below
                        // ends the loop.
                        waitFor(1000);
                    }
                }
                catch
                {
                }
            });


        }


        /// <summary>
        /// Starts one simulated blood-pressure run on a background task. Starting a new run makes
        /// any older run throw out at its next aborted check. An abort request makes the run set
        /// the status to Aborted and stop at its next check.
        /// </summary>
        void measureBP()
        {
            // A newer measurement ends this one quietly, as a terminate does.
            int run = Interlocked.Increment(ref _BPRun);
            // Throws for a replaced run, so a run that has been superseded never writes its
            // Aborted status over the newer run's state. A current run just reports the abort
            // flag.
            Func<bool> aborted = () => { if (run != _BPRun) throw new TerminatedException(); return _AbortNIBP; };
            Task.Run(() =>
            {
                try
                {
                    // Clears any pending schedule and the abort flag before measuring, so an abort
                    // sent earlier does not stop this run.
                    waitingForNextRead = false;
                    nxtmeasure = DateTime.Now;
                    _AbortNIBP = false;
                    m_DeviceStatus.NIBPStatus1 = StatusMessage.EnumNIBPStatus.Measuring;
                    m_DeviceStatus.Systolic = 0;
                    m_DeviceStatus.Diastolic = 0;
                    // Announces Measuring with pressures set to zero before the 8-second wait.
                    // waitFor stops that wait early on abort, termination or replacement.
                    queueReceivedMessage(copyDeviceStatus(m_DeviceStatus.Bytes));
                    waitFor(8000, aborted);

                    if (aborted())
                    {
                        m_DeviceStatus.NIBPStatus1 = StatusMessage.EnumNIBPStatus.Aborted;
                        return;
                    }

                    Queue<int> systolicValues = new Queue<int>();
                    Queue<int> diastolicValues = new Queue<int>();

                    // The pressures produced depend on the mode that m_DeviceStatus holds at this
                    // moment, which SET_NIBP_MODE sets.
                    switch (m_DeviceStatus.DeviceMeasurementStatus)
                    {
                        case StatusMessage.EnumDeviceMeasurementStatus.NotReady:
                            m_DeviceStatus.Systolic = 0;
                            m_DeviceStatus.Diastolic = 0;
                            queueReceivedMessage(copyDeviceStatus(m_DeviceStatus.Bytes));
                            break;
                        case StatusMessage.EnumDeviceMeasurementStatus.Spot:
                            // Random.Next excludes its upper bound, so systolic falls in 110 to
                            // 129 and diastolic in 70 to 89. MAP uses integer division: with 120
                            // over 80 it is 80 + 40 / 3 = 93.
                            m_DeviceStatus.Systolic = 110 + m_Random.Next(0, 20);
                            m_DeviceStatus.Diastolic = 70 + m_Random.Next(0, 20);
                            m_DeviceStatus.MAP = m_DeviceStatus.Diastolic + (m_DeviceStatus.Systolic - m_DeviceStatus.Diastolic) / 3;
                            m_DeviceStatus.NIBPStatus1 = StatusMessage.EnumNIBPStatus.Ready;
                            queueReceivedMessage(copyDeviceStatus(m_DeviceStatus.Bytes));
                            break;
                        // Interval mode sends Measuring again, waits 3 seconds, then reports one
                        // reading and schedules the next one BP_INTERVAL_TIME minutes later.
                        case StatusMessage.EnumDeviceMeasurementStatus.Interval:
                            m_DeviceStatus.NIBPStatus1 = StatusMessage.EnumNIBPStatus.Measuring;
                            queueReceivedMessage(copyDeviceStatus(m_DeviceStatus.Bytes));
                            waitFor(3000, aborted);

                            if (aborted())
                            {
                                m_DeviceStatus.NIBPStatus1 = StatusMessage.EnumNIBPStatus.Aborted;
                                return;
                            }

                            m_DeviceStatus.NIBPStatus1 = StatusMessage.EnumNIBPStatus.Ready;
                            m_DeviceStatus.Systolic = 110 + m_Random.Next(0, 20);
                            m_DeviceStatus.Diastolic = 70 + m_Random.Next(0, 20);
                            m_DeviceStatus.MAP = m_DeviceStatus.Diastolic + (m_DeviceStatus.Systolic - m_DeviceStatus.Diastolic) / 3;
                            queueReceivedMessage(copyDeviceStatus(m_DeviceStatus.Bytes));

                            nxtmeasure = DateTime.Now.AddMinutes(BP_INTERVAL_TIME);
                            // From here on the clock loop reports the countdown and calls
                            // measureBP again when nxtmeasure passes.
                            waitingForNextRead = true;
                            // Keeps this run alive for 15 seconds so that an abort during that
                            // time still marks the status Aborted.
                            waitFor(1000 * 15, aborted);

                            if (aborted())
                            {
                                m_DeviceStatus.NIBPStatus1 = StatusMessage.EnumNIBPStatus.Aborted;
                                return;
                            }
                            break;
                        // Reports a new reading every 15 seconds until aborted. Abort is checked
                        // only at the top of the loop, so it can take up to 15 seconds to take
                        // effect.
                        case StatusMessage.EnumDeviceMeasurementStatus.Continuous:
                            while (!aborted())
                            {
                                m_DeviceStatus.NIBPStatus1 = StatusMessage.EnumNIBPStatus.Ready;
                                m_DeviceStatus.Systolic = 110 + m_Random.Next(0, 20);
                                m_DeviceStatus.Diastolic = 70 + m_Random.Next(0, 20);
                                m_DeviceStatus.MAP = m_DeviceStatus.Diastolic + (m_DeviceStatus.Systolic - m_DeviceStatus.Diastolic) / 3;
                                queueReceivedMessage(copyDeviceStatus(m_DeviceStatus.Bytes));


                                // Unlike the clock loop, which sends the time left, this message
                                // carries the digits of the wall-clock time of the next reading;
                                // for example, 10:42:37 gives Minute10 4, Minute1 2, Second10 3
                                // and Second1 7.
                                NIBPSessionInformationMessage msg = new NIBPSessionInformationMessage();
                                msg.IsActive = false;
                                nxtmeasure = DateTime.Now.AddSeconds(15);
                                msg.Hour1 = nxtmeasure.Hour;
                                msg.Minute1 = nxtmeasure.Minute % 10;
                                msg.Minute10 = nxtmeasure.Minute / 10;
                                msg.Second1 = nxtmeasure.Second % 10;
                                msg.Second10 = nxtmeasure.Second / 10;

                                queueReceivedMessage(msg.Bytes);

                                waitFor(1000 * 15);
                            }
                            break;
                        // Collects one reading every 15 seconds and reports only once five are
                        // held. After that it sends a rolling average of the last five readings on
                        // every pass.
                        case StatusMessage.EnumDeviceMeasurementStatus.Averaging:
                            while (!aborted())
                            {
                                m_DeviceStatus.NIBPStatus1 = StatusMessage.EnumNIBPStatus.Ready;
                                systolicValues.Enqueue(110 + m_Random.Next(0, 20));
                                diastolicValues.Enqueue(70 + m_Random.Next(0, 20));

                                // The queues reach five entries on the fifth pass. After
                                // reporting, one value is removed, so each later pass adds one and
                                // reports again over five values.
                                if (systolicValues.Count() == 5)
                                {
                                    // Convert.ToInt32 rounds the double average to the nearest
                                    // integer, with halves going to the even neighbour. For
                                    // example, 110, 115, 120, 125 and 127 average 119.4, which
                                    // becomes 119.
                                    m_DeviceStatus.Systolic = Convert.ToInt32(systolicValues.Average());
                                    m_DeviceStatus.Diastolic = Convert.ToInt32(diastolicValues.Average());
                                    m_DeviceStatus.MAP = m_DeviceStatus.Diastolic + (m_DeviceStatus.Systolic - m_DeviceStatus.Diastolic) / 3;
                                    queueReceivedMessage(copyDeviceStatus(m_DeviceStatus.Bytes));

                                    systolicValues.Dequeue();
                                    diastolicValues.Dequeue();

                                }
                                else
                                {
                                    m_DeviceStatus.NIBPStatus1 = StatusMessage.EnumNIBPStatus.Measuring;
                                }

                                NIBPSessionInformationMessage msg = new NIBPSessionInformationMessage();
                                msg.IsActive = false;
                                nxtmeasure = DateTime.Now.AddSeconds(15);
                                msg.Hour1 = nxtmeasure.Hour;
                                msg.Minute1 = nxtmeasure.Minute % 10;
                                msg.Minute10 = nxtmeasure.Minute / 10;
                                msg.Second1 = nxtmeasure.Second % 10;
                                msg.Second10 = nxtmeasure.Second / 10;
                                queueReceivedMessage(msg.Bytes);
                                waitFor(1000 * 15);
                            }
                            break;
                    }


                    // Reached when Spot, NotReady or Interval finish normally. The two looping
                    // modes get here only after an abort.
                    m_DeviceStatus.NIBPStatus1 = StatusMessage.EnumNIBPStatus.Ready;
                }
                catch
                {
                }
            });
        }

        /// <summary>
        /// Streams pulse samples every 125 ms and, after the first hundred or so, drifts heart rate
        /// and SpO2 and sends status snapshots. The loop stops on termination, on sensor disconnect
        /// or off-patient, or when a newer call replaces it.
        /// </summary>
        void measureSpO2()
        {
            // A later call, such as from the "SpO2 On Patient" command, raises the counter, and
            // the older loop stops at its next check.
            int run = Interlocked.Increment(ref _SpO2Run);
            Task.Run(() =>
            {
                try
                {
                    int count = 0;
                    // Marks the sensor connected and on patient before the loop starts, so the
                    // first check inside the loop does not end it at once.
                    m_DeviceStatus.SpO2SensorConnected = true;
                    m_DeviceStatus.SpO2SensorOffPatient = false;
                    queueReceivedMessage(copyDeviceStatus(m_DeviceStatus.Bytes));

                    waitFor(125);
                    while (!m_Terminate)
                    {
                        // The lock covers only this check. Other writers to m_DeviceStatus do not
                        // take it.
                        lock (m_DeviceStatus)
                        {
                            if (!m_DeviceStatus.SpO2SensorConnected || m_DeviceStatus.SpO2SensorOffPatient || run != _SpO2Run) break;
                        }
                        // Each sample takes the next table entry as the blip, with a constant wave
                        // value.
                        var msg = new BlipPlythMessage();
                        msg.Blip = randomBlipData[randomBlipDataIdx];
                        msg.Wave = 127;
                        if (randomBlipDataIdx < randomBlipData.Length - 1)
                            randomBlipDataIdx++;
                        else
                            randomBlipDataIdx = 0;

                        queueReceivedMessage(msg);

                        // Skips the first 101 ticks, then acts every 20th tick. At 125 ms per tick
                        // that is 2.5 seconds apart.
                        if (count > 100 && (count % 20) == 0)
                        {
                            // change HR and SpO2 about every two seconds

                            if (m_DeviceStatus.HeartRate == 0)
                            {
                                // First reading after a reset to zero: Random.Next(55, 90) gives
                                // 55 to 89.
                                m_DeviceStatus.HeartRate = m_Random.Next(55, 90);
                            }
                            else
                            {
                                int heartRate;

                                do
                                {
                                    // Steps by -5 to +5 and retries until the result is within 45
                                    // to 110. For example, from 108 a step of +4 is rejected and
                                    // drawn again.
                                    heartRate = m_DeviceStatus.HeartRate + m_Random.Next(-5, 6);
                                }
                                while (heartRate < 45 || heartRate > 110);

                                m_DeviceStatus.HeartRate = heartRate;
                            }

                            if (m_DeviceStatus.SpO2 == 0)
                            {
                                // A value of zero means no reading yet. The first value is 95 to
                                // 99, and the alarm flag is left as it was.
                                m_DeviceStatus.SpO2 = (byte)m_Random.Next(95, 100);
                            }
                            else
                            {
                                int spo2;

                                do
                                {
                                    // Steps by -2 to +2 and stays within 90 to 100. The alarm flag
                                    // is set when the value is below 95, so a drop from 95 to 93
                                    // turns it on.
                                    spo2 = m_DeviceStatus.SpO2 + m_Random.Next(-2, 3);
                                }
                                while (spo2 < 90 || spo2 > 100);

                                m_DeviceStatus.SpO2 = (byte)spo2;
                                m_DeviceStatus.SpO2AlarmOn = spo2 < 95;
                            }

                            queueReceivedMessage(copyDeviceStatus(m_DeviceStatus.Bytes));
                        }

                        count++;
                        waitFor(125);
                    }
                }
                catch
                {
                }
            });
        }

        /// <summary>
        /// The only path onto the receive queue. The array is stored as given, so callers that go
        /// on changing a message pass a copy.
        /// </summary>
        void queueReceivedMessage(byte[] msg)
        {
            lock (m_ReceiveQueue)
            {
                m_ReceiveQueue.Enqueue(msg);
            }

            // Signalled after the lock is released, so that a waiter on m_Event finds the item
            // already queued.
            m_Event.Set();
        }

        /// <summary>
        /// Sleeps in slices of up to 500 ms and checks termination and Abort before each slice.
        /// Termination throws; Abort returning true returns quietly; a zero or negative time
        /// returns at once.
        /// </summary>
        void waitFor(int milliseconds, Func<bool> Abort = null)
        {
            while ((milliseconds > 0) && (Abort == null || Abort() == false))
            {
                if (m_Terminate)
                    throw new TerminatedException();

                // For example, 1200 ms runs as 500, 500 and then 200.
                var ms = Math.Min(milliseconds, 500);
                Thread.Sleep(ms);
                milliseconds -= ms;
            }
        }



        public override string Name
        {
            get { return "Demo"; }
        }

        /// <summary>
        /// Waits up to one second on m_Event and then reports the connection as Connected without
        /// any handshake. After that it starts the clock and status task and the SpO2 stream.
        /// </summary>
        internal override void TryConnect()
        {
            m_Event.WaitOne(1000);

            FireStateChanged(ConnectionState.Connected);

            sendInitialMessages();

            measureSpO2();
        }

        /// <summary>
        /// Removes and returns one queued array, or null when the queue is empty. It also returns
        /// null once termination has started, even if items remain queued.
        /// </summary>
        internal override byte[] TryGetMessage()
        {
            byte[] bytes = null;

            lock (m_ReceiveQueue)
            {
                if (m_Terminate == false && m_ReceiveQueue.Count > 0)
                {
                    bytes = m_ReceiveQueue.Dequeue();
                }
            }

            return bytes;
        }

        /// <summary>
        /// Dispatches on the first byte of the request, so an empty array throws here. Most cases
        /// build or update a message and set bytes, and the reply is queued at the end; some cases
        /// only change state.
        /// </summary>
        internal override bool TrySendMessage(byte[] msg)
        {
            byte[] bytes = null;
            var dataType = msg[0];

            switch (dataType)
            {
                case VitalsMessage.TransmitDataType.GET_GENERAL_SETTINGS:
                   
                    // Replies with the stored settings as they are; nothing is saved.
                    bytes = _general.Bytes;
                    break;

                case VitalsMessage.TransmitDataType.SET_GENERAL_SETTINGS:

                    // The settings are rebuilt from the request bytes, echoed back, and saved.
                    _general = new GeneralSettingMessage(msg);
                    bytes = _general.Bytes;
                    
                    SaveLastSetting(strGeneral, _general.Bytes);
                    break;

                case VitalsMessage.TransmitDataType.TRANSMIT_GET_MONITOR_DATA:
                    // Replies with one fixed record each time, whatever the request holds.
                    MonitorData monitorData = new MonitorData();

                    monitorData.Date10 = 10; 
                    monitorData.Month10 = 10; 
                    monitorData.Year10 = 2015; 
                    monitorData.Hour10 = 100; 
                    monitorData.RecordNumber = 11; 
                    monitorData.SystolicPressure = 128; 
                    monitorData.DiastolicPressure = 231;
                    monitorData.MAP = 12; 
                    monitorData.Sp02 = 20; 
                    monitorData.PulseRate = 120;
                    MData = monitorData;
                    bytes = monitorData.Bytes;

                    break;
                case VitalsMessage.TransmitDataType.SET_NIBP_MODE:

                    NIBPModeMessage nbpmode = (NIBPModeMessage)VitalsMessage.Make(msg);

                    // The measurement status value is the requested NIBP mode value plus one. For
                    // example, mode value 0 becomes status value 1. The reply is the live status
                    // buffer.
                    m_DeviceStatus.DeviceMeasurementStatus = (StatusMessage.EnumDeviceMeasurementStatus)((int)nbpmode.NIBPMode + 1);
                    bytes = m_DeviceStatus.Bytes;
                    break;

                case VitalsMessage.TransmitDataType.GET_DEVICE_STATUS:
                    bytes = m_DeviceStatus.Bytes;
                    break;

                case VitalsMessage.TransmitDataType.SET_DEVICE_STATUS:
                    // Echoes a copy of the request as a status message and leaves m_DeviceStatus
                    // unchanged.
                    bytes = copyDeviceStatus(msg);
                    break;

                case VitalsMessage.TransmitDataType.GET_VERSION_NUMBER:
                    VersionMessage.Request request = (VersionMessage.Request)VitalsMessage.Make(msg);

                    VersionMessage version = new VersionMessage(new byte[5]);
                    version.MessageType = VitalsMessage.ReceiveDataType.SEND_VERSION_NUMBER_NEW;
                    version.BoardID = request.BoardID;
                    version.MajorVersion = 0;
                    // The minor version repeats the requested board ID.
                    version.MinorVersion = (byte)(request.BoardID);
                    version.IncidentalVersion = 3;
                    bytes = version.Bytes;
                    break;

                case VitalsMessage.TransmitDataType.TAKE_BP_MEASURMENT:
                    // No reply is queued here; measureBP queues its own status messages as the
                    // reading goes on.
                    measureBP();
                    break;

                case VitalsMessage.TransmitDataType.GET_BP_INTERVAL:
                    // Two-byte reply carrying the interval in minutes.
                    NIBPIntervalTimeMessage getint = new NIBPIntervalTimeMessage(new byte[2]);
                    getint.MessageType = VitalsMessage.ReceiveDataType.SEND_BP_INTERVAL_TIME;
                    getint.Interval = BP_INTERVAL_TIME;
                    bytes = getint.Bytes;
                    break;
                case VitalsMessage.TransmitDataType.SET_BP_INTERVAL:
                    // Takes the new interval in minutes from the second byte. No reply is sent.
                    BP_INTERVAL_TIME = msg[1];
                    break;

                case VitalsMessage.TransmitDataType.ABORT_BP_MEASUREMENT:
                    // A running measureBP sees this flag at its next check and marks the status
                    // Aborted itself. The status is also set to Aborted right away below.
                    _AbortNIBP = true;
                    // Reads all eight bits of the second byte as the mode that was aborted.
                    if(BitOperator.GetBits<BPMeasurementAbortMessage.NIBPMode>(msg[1], 0, 8)
                        == BPMeasurementAbortMessage.NIBPMode.SPOT)
                    {
                        // After a Spot abort a new countdown starts with the full interval. The
                        // clock loop reports it but starts a reading only in Interval mode.
                        waitingForNextRead = true;
                        nxtmeasure = DateTime.Now.AddMinutes(BP_INTERVAL_TIME);
                    }
                    else
                    {
                        waitingForNextRead = false;
                    }

                    m_DeviceStatus.NIBPStatus1 = StatusMessage.EnumNIBPStatus.Aborted;

                    break;

                case VitalsMessage.TransmitDataType.GET_WEIGHT_HEIGHT_SETTING:
                    bytes = WeightHeightSettings.Bytes;
                    break;

                case VitalsMessage.TransmitDataType.SET_WEIGHT_HEIGHT_SETTING:

                    // The stored weight and height values are converted before the settings are
                    // replaced, so that comparing the old and new units still sees the old ones.
                    var temp = (WeightHeightSettingMessage)VitalsMessage.Make(msg);

                    // Converts only when the unit actually changes. Sending the same unit twice
                    // leaves the value as it is.
                    if (WeightHeightSettings.WeightUnit != temp.WeightUnit)
                    {
                        if (temp.WeightUnit == WeightHeightSettingMessage.UnitWeight.KILOGRAMS)
                            m_DeviceStatus.WeightValue = (float)UnitConversion.LbToKg(m_DeviceStatus.WeightValue);
                        else
                            m_DeviceStatus.WeightValue = (float)UnitConversion.KgToLb(m_DeviceStatus.WeightValue);
                    }

                    if (WeightHeightSettings.HeightUnit != temp.HeightUnit)
                    {
                        if (temp.HeightUnit == WeightHeightSettingMessage.UnitHeight.CENTIMETERS)
                            m_DeviceStatus.HeightValue = (float)UnitConversion.InchesToCm(m_DeviceStatus.HeightValue);
                        else
                            m_DeviceStatus.HeightValue = (float)UnitConversion.CmToInch(m_DeviceStatus.HeightValue);
                    }
                    
                    
                    WeightHeightSettings = temp;

                    
                    bytes = WeightHeightSettings.Bytes;
                    // The status is saved as well, because its weight and height values may have
                    // been converted.
                    SaveLastSetting(strWTHT, WeightHeightSettings.Bytes);
                    SaveLastSetting(strStatus, m_DeviceStatus.Bytes);

                    break;

                // NIBP settigns
                case VitalsMessage.TransmitDataType.GET_NIBP_SETTINGS:
                    bytes = NIBPSettings.Bytes;
                    break;

                case VitalsMessage.TransmitDataType.SET_NIBP_SETTINGS:
                    NIBPSettings = new NIBPSettingsMessage(msg);
                    bytes = NIBPSettings.Bytes;
                    SaveLastSetting(strNIBP, NIBPSettings.Bytes);
                    break;

                // alarm settings
                case VitalsMessage.TransmitDataType.SET_ALARM_SILENCE_MODE:
                    // Every silence request is answered with the same fixed reply, whatever mode
                    // it asks for; AlarmSilence is replaced by that reply.
                    var als = new AlarmSilenceMessage();
                    als.AlarmModeState = AlarmSilenceMessage.Mode.DISABLED;
                    AlarmSilence = als;
                    bytes = als.Bytes;
                    break;

                case VitalsMessage.TransmitDataType.SET_ALARM_SETTINGS:
                    AlarmSettings = new AlarmSettingsMessage(msg);
                    bytes = AlarmSettings.Bytes;

                    // Saved under the value name that matches the mode carried in the request.
                    if (AlarmSettings.AlarmMode == AlarmSettingsMessage.AlarmModeEnum.Adult)
                        SaveLastSetting(strAdultAlarm, AlarmSettings.Bytes);
                    else
                        SaveLastSetting(strPediatricAlarm, AlarmSettings.Bytes);
                    break;

                case VitalsMessage.TransmitDataType.GET_ALARM_SETTINGS:
                    var alarmRequest = new AlarmSettingsMessage.Request(msg);

                    // Without a successful load, defaults for the requested mode are rebuilt and
                    // saved. With one, the stored bytes for that mode are read again; both values
                    // existed at construction.
                    if (!SuccessfulLoad)
                        SetAlarmSettings(alarmRequest.AlarmMode);
                    else
                    {
                        if (alarmRequest.AlarmMode == AlarmSettingsMessage.AlarmModeEnum.Adult)
                            AlarmSettings = new AlarmSettingsMessage(GetLastSetting(strAdultAlarm));
                        else
                            AlarmSettings = new AlarmSettingsMessage(GetLastSetting(strPediatricAlarm));
                    }
                        

                    bytes = AlarmSettings.Bytes;
                    break;

                case VitalsMessage.TransmitDataType.GET_TEMP_SETTINGS:
                    bytes = TempSettings.Bytes;
                    break;

                case VitalsMessage.TransmitDataType.SET_TEMP_SETTINGS:
                    var tempSettings = new TemperatureSettingMessage(msg);
                    // Converts the stored temperature only when the unit changes, and before
                    // TempSettings is replaced, so the comparison uses the old unit.
                    if (TempSettings.Units != tempSettings.Units)
                    {
                        if (tempSettings.Units == TemperatureSettingMessage.EnumUnitMeasurement.Celsius)
                        { m_DeviceStatus.TemperatureValue = (float)UnitConversion.DegreeFToC(m_DeviceStatus.TemperatureValue); }
                        else
                            m_DeviceStatus.TemperatureValue = (float)UnitConversion.DegreeCToF(m_DeviceStatus.TemperatureValue);
                    }
                    TempSettings = tempSettings;

                    bytes = TempSettings.Bytes;
                    SaveLastSetting(strTemp, TempSettings.Bytes);
                    SaveLastSetting(strStatus, m_DeviceStatus.Bytes);
                    break;

                case VitalsMessage.TransmitDataType.SET_PNEU_LEAK:
                    // Writes the two request bytes into offsets 13 and 14 of the status bytes,
                    // then replies with a copy and saves the status.
                    m_DeviceStatus.Bytes[13] = msg[1];
                    m_DeviceStatus.Bytes[14] = msg[2];
                    bytes = copyDeviceStatus(m_DeviceStatus.Bytes);
                    SaveLastSetting(strStatus, m_DeviceStatus.Bytes);
                    break;

                case VitalsMessage.TransmitDataType.GET_LIMITS:
                    var reqLimit = (LimitsMessage.Request)VitalsMessage.Make(msg);
                    var limitsMsg = new LimitsMessage();
                    limitsMsg.LimitType = reqLimit.LimitType;
                    // Only the high-alarm limits and the two temperature limits are filled. A
                    // limit type other than ADULT or PEDIATRIC gets a reply with those fields left
                    // as the new message sets them.
                    switch (reqLimit.LimitType)
                    {
                        case LimitsMessage.EnumLimitType.ADULT:
                            limitsMsg.SystolicAlarmHighLowerLimit = (byte)EnumSystolicAlarmHighLowerLimit.ADULT;
                            limitsMsg.SystolicAlarmHighUpperLimit = (byte)EnumSystolicAlarmHighUpperLimit.ADULT;

                            limitsMsg.DiastolicAlarmHighUpperLimit = (byte)EnumDiastolicAlarmHighUpperLimit.ADULT;
                            limitsMsg.DiastolicAlarmHighLowerLimit = (byte)EnumDiastolicAlarmHighLowerLimit.ADULT;

                            limitsMsg.MapHighUpperLimit = (byte)EnumMapHighUpperLimit.ADULT;
                            limitsMsg.MapHighLowerLimit = (byte)EnumMapHighLowerLimit.ADULT;

                            limitsMsg.SpO2AlarmHighLowerLimit = (byte)EnumSpO2AlarmHighLowerLimit.ADULT;
                            limitsMsg.SpO2AlarmHighUpperLimit = (byte)EnumSpO2AlarmHighUpperLimit.ADULT;

                            limitsMsg.TemperatureAlarmHighLimit = (byte)EnumTemperatureAlarmHighLimit.ADULT;
                            limitsMsg.TemperatureAlarmLowLimit = (byte)EnumTemperatureAlarmLowLimit.ADULT;

                            limitsMsg.PulseRateAlarmHighUpperLimit = (byte)EnumPulseRateAlarmHighUpperLimit.ADULT;
                            limitsMsg.PulseRateAlarmHighLowerLimit = (byte)EnumPulseRateAlarmHighLowerLimit.ADULT;

                            break;
                        case LimitsMessage.EnumLimitType.PEDIATRIC:
                            limitsMsg.SystolicAlarmHighLowerLimit = (byte)EnumSystolicAlarmHighLowerLimit.PEDIATRIC;
                            limitsMsg.SystolicAlarmHighUpperLimit = (byte)EnumSystolicAlarmHighUpperLimit.PEDIATRIC;

                            limitsMsg.DiastolicAlarmHighUpperLimit = (byte)EnumDiastolicAlarmHighUpperLimit.PEDIATRIC;
                            limitsMsg.DiastolicAlarmHighLowerLimit = (byte)EnumDiastolicAlarmHighLowerLimit.PEDIATRIC;

                            limitsMsg.MapHighUpperLimit = (byte)EnumMapHighUpperLimit.PEDIATRIC;
                            limitsMsg.MapHighLowerLimit = (byte)EnumMapHighLowerLimit.PEDIATRIC;

                            limitsMsg.SpO2AlarmHighLowerLimit = (byte)EnumSpO2AlarmHighLowerLimit.PEDIATRIC;
                            limitsMsg.SpO2AlarmHighUpperLimit = (byte)EnumSpO2AlarmHighUpperLimit.PEDIATRIC;

                            limitsMsg.TemperatureAlarmHighLimit = (byte)EnumTemperatureAlarmHighLimit.PEDRATRIC;
                            limitsMsg.TemperatureAlarmLowLimit = (byte)EnumTemperatureAlarmLowLimit.PEDRATRIC;

                            limitsMsg.PulseRateAlarmHighUpperLimit = (byte)EnumPulseRateAlarmHighUpperLimit.PEDIATRIC;
                            limitsMsg.PulseRateAlarmHighLowerLimit = (byte)EnumPulseRateAlarmHighLowerLimit.PEDIATRIC;
                            break;
                    }
                    bytes = limitsMsg.Bytes;
                    break;
                case VitalsMessage.TransmitDataType.SET_SPO2_SETTINGS:
                    var tempSpO2 = new SpO2SettingMessage(msg);
                    SpO2Settings = tempSpO2;
                    bytes = SpO2Settings.Bytes;
                    SaveLastSetting(strSpO2, SpO2Settings.Bytes);
                    break;

                case VitalsMessage.TransmitDataType.GET_SPO2_SETTINGS:
                    bytes = SpO2Settings.Bytes;
                    break;

                // Accepted with no state change and no reply.
                case VitalsMessage.TransmitDataType.SET_AVAILABLE_SPO2_MODULETYPE:
                    break;

                case VitalsMessage.TransmitDataType.TRANSMIT_NIBP_ABORT_CAUSE:
                    break;

                case VitalsMessage.TransmitDataType.SET_ALARM_MODE:
                    // Every request gets the same reply with the mode set to ADULT.
                    AlarmModeMessage alarmMode = new AlarmModeMessage();
                    alarmMode.AlarmModeState = AlarmModeMessage.Mode.ADULT;
                    bytes = alarmMode.Bytes;
                    break;

                case VitalsMessage.TransmitDataType.SET_NIBP_SESSION_INFO:
                    // Every request gets the same inactive session reply with both read counts at
                    // zero.
                    var nibpins = new NIBPSessionInformationMessage();
                    nibpins.IsActive = false;
                    nibpins.NumberOfBadReads = 0;
                    nibpins.NumberOfNIBPReads = 0;
                    bytes = nibpins.Bytes;
                    break;
                case VitalsMessage.TransmitDataType.TRANSMIT_ALARM_MESSAGE:
                    // Every request gets the same fixed high-priority audible alarm as its reply.
                    var addActiveAlarm = new AddActiveAlarm();
                    addActiveAlarm.AlarmNumber = 5;
                    addActiveAlarm.AlarmTextDisplayLineIndex = 5;
                    addActiveAlarm.AlarmPriority = AddActiveAlarm.AlarmPriorityEnum.HIGH;
                    addActiveAlarm.IsAudible = true;
                    bytes = addActiveAlarm.Bytes;
                    break;
                case VitalsMessage.TransmitDataType.SET_FILAC:
                    // device status
                    if ((m_DeviceStatus.Bytes[15] != msg[1]) || (m_DeviceStatus.Bytes[16] != msg[2]) ||
                        (m_DeviceStatus.Bytes[17] != msg[3]) || (m_DeviceStatus.Bytes[18] != msg[4]))
                    {
                        m_DeviceStatus.Bytes[15] = msg[1];
                        m_DeviceStatus.Bytes[16] = msg[2];
                        m_DeviceStatus.Bytes[17] = msg[3];
                        m_DeviceStatus.Bytes[18] = msg[4];
                        bytes = copyDeviceStatus(m_DeviceStatus.Bytes);
                        SaveLastSetting(strStatus, m_DeviceStatus.Bytes);
                    }

                    break;
                default:
                    break;
            }

            // Cases that leave bytes null send nothing. The method always returns true, whatever
            // the request was.
            if (bytes != null)
                queueReceivedMessage(bytes);

            return true;
        }

        /// <summary>
        /// Changes the simulated state by command name. Most commands queue the changed message at
        /// once; unknown names are ignored.
        /// </summary>
        public override void Command(string cmd)
        {
            switch (cmd)
            {
                case "SpO2 Off Patient":
                    // Off patient makes the SpO2 loop stop at its next check. Heart rate and SpO2
                    // are set to zero, so the next run starts them from fresh random values.
                    m_DeviceStatus.SpO2SensorOffPatient = true;
                    m_DeviceStatus.HeartRate = 0;
                    m_DeviceStatus.SpO2 = 0;
                    queueReceivedMessage(copyDeviceStatus(m_DeviceStatus.Bytes));
                    break;

                case "SpO2 On Patient":
                    m_DeviceStatus.SpO2SensorOffPatient = false;
                    queueReceivedMessage(copyDeviceStatus(m_DeviceStatus.Bytes));
                    // Starts a new SpO2 run. This also raises the run counter, so any older loop
                    // that is still running stops.
                    measureSpO2();
                    break;

                case "AlarmSilence ON Disabled":
                    AlarmSilence.AlarmModeState = AlarmSilenceMessage.Mode.AUDIBLE;
                    queueReceivedMessage(AlarmSilence.Bytes);
                    break;

                case "AlarmSilence ON Enabled":
                    AlarmSilence.AlarmModeState = AlarmSilenceMessage.Mode.SILENT;
                    queueReceivedMessage(AlarmSilence.Bytes);
                    break;

                case "Height Enabled":
                    WeightHeightSettings.HeightEnabled = true;
                    queueReceivedMessage(WeightHeightSettings.Bytes);
                    break;
                case "Weight Enabled":
                    WeightHeightSettings.WeightEnabled = true;
                    queueReceivedMessage(WeightHeightSettings.Bytes);
                    break;
                case "BMI Enabled":
                    WeightHeightSettings.BMIEnabled = true;
                    queueReceivedMessage(WeightHeightSettings.Bytes);
                    break;


                case "Height Disabled":
                    WeightHeightSettings.HeightEnabled = false;
                    queueReceivedMessage(WeightHeightSettings.Bytes);
                    break;
                case "Weight Disabled":
                    WeightHeightSettings.WeightEnabled = false;
                    queueReceivedMessage(WeightHeightSettings.Bytes);
                    break;
                case "BMI Disabled":
                    WeightHeightSettings.BMIEnabled = false;
                    queueReceivedMessage(WeightHeightSettings.Bytes);
                    break;

                case "SPO2Type:MasimoMX5":
                    // Changing the module type queues nothing; the new value first appears in the
                    // next status snapshot that something else sends.
                    m_DeviceStatus.SpO2Type = StatusMessage.EnumSpO2Type.MasimoMX5;
                    break;
                case "SPO2Type:NellcorPMB10":
                    m_DeviceStatus.SpO2Type = StatusMessage.EnumSpO2Type.NellcorPMB10;
                    break;
                case "SPO2Type:NellcorR_PCBA":
                    m_DeviceStatus.SpO2Type = StatusMessage.EnumSpO2Type.NellcorR_PCBA;
                    break;
                case "SPO2Type:None":
                    m_DeviceStatus.SpO2Type = StatusMessage.EnumSpO2Type.None;
                    break;

                case "Alarm Feature Enabled":
                    // Changes the current alarm settings in place and queues them, but does not
                    // save them to the registry.
                    AlarmSettings.AlarmsFeature = true;
                    queueReceivedMessage(AlarmSettings.Bytes);
                    break;

                case "Alarm Feature Disabled":
                    AlarmSettings.AlarmsFeature = false;
                    queueReceivedMessage(AlarmSettings.Bytes);
                    break;

                case "ReadingMethod:Linear":
                    // Changes the NIBP settings in place and queues them without saving. A later
                    // GET_NIBP_SETTINGS returns the changed value.
                    NIBPSettings.NIBPReadingMethod = NIBPSettingsMessage.ReadingMethodEnum.Linear;
                    queueReceivedMessage(NIBPSettings.Bytes);
                    break;
                case "ReadingMethod:Step":
                    NIBPSettings.NIBPReadingMethod = NIBPSettingsMessage.ReadingMethodEnum.Step;
                    queueReceivedMessage(NIBPSettings.Bytes);
                    break;
            }
        }
    }
}
