/*
 * Checks the demo monitor end to end through a VitalsConnection with ConnectToDemo set, using Host
 * to send messages and wait for the decoded replies, states and errors it records. Each Host
 * connects with Connected, and disposing it calls Terminate. Host's searches move forward past
 * every report they look at, matched or not, so each wait sees only reports after the last one
 * found, and the waits in a test run in the order the replies must arrive. The registry test
 * deletes its key before and after, and the logging test picks its log file by write time, so runs
 * do not see each other's data.
 */
using System;
using System.IO;
using System.Linq;
using Melvoria.IQvitals.VitalsConnection;
using Melvoria.IQvitals.VitalsConnection.Messages;
using Microsoft.Win32;
using Xunit;

/// <summary> The demo monitor, through VitalsConnection with ConnectToDemo, as a host joins it. </summary>
public class DemoTests
{
    [Fact]
    public void ConnectStreamsDateTimePlethAndStatusWithVitals()
    {
        // Disposing calls Terminate, so the link is closed even when an assertion inside throws.
        using (var host = new Host().Connected())
        {
            Assert.Equal("Demo", host.Vitals.ConnectionType);
            // The demo's own date and time must come within 2 s and lie within 5 s of the local
            // clock, earlier or later, since the difference is taken as an absolute value.
            DateTime clock = host.WaitFor<DateTimeMessage>(seconds: 2).DateTime;
            Assert.True(Math.Abs((clock - DateTime.Now).TotalSeconds) < 5);
            // This wait starts after the DateTimeMessage found above, so a BlipPlythMessage that
            // came before it does not count.
            host.WaitFor<BlipPlythMessage>(seconds: 2);
            // Status messages whose heart rate or SpO2 is still zero are passed over, for up to 25
            // s, until one has both above zero.
            host.WaitFor<StatusMessage>(s => s.HeartRate > 0 && s.SpO2 > 0, 25);
        }
    }

    [Fact]
    public void EachRequestIsAnsweredAsTheDemoWritesIt()
    {
        using (var host = new Host().Connected())
        {
            // With no match, the first GeneralSettingMessage after the last report found counts,
            // so this only requires that the request is answered.
            host.Ask<GeneralSettingMessage>(new GeneralSettingMessage.Request());
            // A written setting is answered with the setting message itself, now holding HIGH.
            host.Ask<GeneralSettingMessage>(new GeneralSettingMessage { Volume = GeneralSettingMessage.VolumeType.HIGH },
                m => m.Volume == GeneralSettingMessage.VolumeType.HIGH);
            // The demo answers the MonitorData request with fixed values, record 11 and systolic
            // 128.
            host.Ask<MonitorData>(new MonitorData.Request(), m => m.RecordNumber == 11 && m.SystolicPressure == 128);
            host.Ask<StatusMessage>(new StatusMessage { Systolic = 321 }, m => m.Systolic == 321);
            var weight = new WeightUserInputMessage { Weight = 72.3f };
            // The weight input is answered with a status whose bytes 13 and 14 equal bytes 1 and 2
            // of the weight message as sent.
            host.Ask<StatusMessage>(weight, m => m.Bytes[13] == weight.Bytes[1] && m.Bytes[14] == weight.Bytes[2]);
            var height = new HeightUserInputMessage { Height = 175.5f };
            // Status bytes 15 to 18 must equal every height byte after the first; SequenceEqual
            // compares whole sequences, so this passes only if the height message is exactly 5
            // bytes long.
            host.Ask<StatusMessage>(height, m => m.Bytes.Skip(15).Take(4).SequenceEqual(height.Bytes.Skip(1)));
            // A later plain status request still shows the weight bytes, so the demo keeps the
            // last weight input.
            host.Ask<StatusMessage>(new StatusMessage.Request(), m => m.Bytes[13] == weight.Bytes[1] && m.Bytes[14] == weight.Bytes[2]);
            host.Ask<VersionMessage>(new VersionMessage.Request(VersionMessage.EnumBoardID.NIBP),
                m => m.MessageType == 0x56 && m.BoardID == VersionMessage.EnumBoardID.NIBP);
            // The reply is matched as a plain VitalsMessage by its type 0x49; byte 1 reads 15 here
            // and 30 after the write below.
            host.Ask<VitalsMessage>(new NIBPIntervalTimeMessage.Request(), m => m.MessageType == 0x49 && m.Bytes[1] == 15);
            // No reply is awaited for this write; the request after it shows whether it took
            // effect.
            host.Vitals.SendMessage(new NIBPIntervalTimeMessage { Interval = 30 });
            host.Ask<VitalsMessage>(new NIBPIntervalTimeMessage.Request(), m => m.MessageType == 0x49 && m.Bytes[1] == 30);
            host.Ask<WeightHeightSettingMessage>(new WeightHeightSettingMessage.Request());
            host.Ask<WeightHeightSettingMessage>(new WeightHeightSettingMessage { WeightUnit = WeightHeightSettingMessage.UnitWeight.POUNDS },
                m => m.WeightUnit == WeightHeightSettingMessage.UnitWeight.POUNDS);
            host.Ask<NIBPSettingsMessage>(new NIBPSettingsMessage.Request());
            host.Ask<NIBPSettingsMessage>(new NIBPSettingsMessage { AdultInflation1 = 140 }, m => m.AdultInflation1 == 140);
            host.Ask<AlarmSilenceMessage>(new AlarmSilenceMessage(), m => m.AlarmModeState == AlarmSilenceMessage.Mode.DISABLED);
            host.Ask<AlarmSettingsMessage>(new AlarmSettingsMessage.Request(AlarmSettingsMessage.AlarmModeEnum.Pediatric),
                m => m.AlarmMode == AlarmSettingsMessage.AlarmModeEnum.Pediatric);
            host.Ask<AlarmSettingsMessage>(new AlarmSettingsMessage { PulseRateAlarmHighThreshold = 150 }, m => m.PulseRateAlarmHighThreshold == 150);
            host.Ask<TemperatureSettingMessage>(new TemperatureSettingMessage.Request());
            host.Ask<TemperatureSettingMessage>(new TemperatureSettingMessage { Units = TemperatureSettingMessage.EnumUnitMeasurement.Fahrenheit },
                m => m.Units == TemperatureSettingMessage.EnumUnitMeasurement.Fahrenheit);
            host.Ask<LimitsMessage>(new LimitsMessage.Request(LimitsMessage.EnumLimitType.PEDIATRIC),
                m => m.LimitType == LimitsMessage.EnumLimitType.PEDIATRIC && m.SystolicAlarmHighUpperLimit == 0x82);
            host.Ask<SpO2SettingMessage>(new SpO2SettingMessage.Request());
            host.Ask<SpO2SettingMessage>(new SpO2SettingMessage { SensitivityAlgorithm = SpO2SettingMessage.EnumAlgorithm.Normal },
                m => m.SensitivityAlgorithm == SpO2SettingMessage.EnumAlgorithm.Normal);
            host.Ask<AlarmModeMessage>(new AlarmModeMessage { AlarmModeState = AlarmModeMessage.Mode.PEDIATRIC },
                m => m.AlarmModeState == AlarmModeMessage.Mode.ADULT);
            host.Ask<NIBPSessionInformationMessage>(new NIBPSessionInformationMessage { IsActive = true }, m => !m.IsActive);
            // The active-alarms request is answered with an AddActiveAlarm message, here alarm 5
            // at HIGH priority.
            host.Ask<AddActiveAlarm>(new ActiveAlarms.Request(), m => m.AlarmNumber == 5 && m.AlarmPriority == AddActiveAlarm.AlarmPriorityEnum.HIGH);
        }
    }

    [Fact]
    public void SettingsComeBackFromTheRegistryOnceAllEightAreSaved()
    {
        // Passing false means no exception when the key is missing, so the first host starts with
        // nothing saved.
        const string key = @"Software\Melvoria\IQvitals";
        Registry.CurrentUser.DeleteSubKeyTree(key, false);
        try
        {
            using (var host = new Host().Connected())
            {
                // The first host reads both alarm-setting modes and writes the language before it
                // terminates; the second host must then read SPANISH back.
                host.Ask<AlarmSettingsMessage>(new AlarmSettingsMessage.Request(AlarmSettingsMessage.AlarmModeEnum.Adult));
                host.Ask<AlarmSettingsMessage>(new AlarmSettingsMessage.Request(AlarmSettingsMessage.AlarmModeEnum.Pediatric));
                host.Ask<GeneralSettingMessage>(new GeneralSettingMessage { Language = GeneralSettingMessage.LanguageType.SPANISH });
            }
            using (var host = new Host().Connected())
                host.Ask<GeneralSettingMessage>(new GeneralSettingMessage.Request(), m => m.Language == GeneralSettingMessage.LanguageType.SPANISH);
        }
        finally
        {
            // Removing the key again keeps the saved settings from reaching later tests.
            Registry.CurrentUser.DeleteSubKeyTree(key, false);
        }
    }

    [Fact]
    public void ModeSwitchesAndASpotMeasurementGivesMeasuringThenAResult()
    {
        using (var host = new Host().Connected())
        {
            // Each mode change is answered with a status whose device measurement status follows
            // it, first Interval, then Spot.
            host.Ask<StatusMessage>(new NIBPModeMessage { NIBPMode = NIBPSessionInformationMessage.Mode.INTERVAL },
                m => m.DeviceMeasurementStatus == StatusMessage.EnumDeviceMeasurementStatus.Interval);
            host.Ask<StatusMessage>(new NIBPModeMessage { NIBPMode = NIBPSessionInformationMessage.Mode.SPOT },
                m => m.DeviceMeasurementStatus == StatusMessage.EnumDeviceMeasurementStatus.Spot);
            host.Ask<StatusMessage>(new BPMeasurementMessage.Request(), m => m.NIBPStatus1 == StatusMessage.EnumNIBPStatus.Measuring);
            // A second start request while the first measurement runs is still answered with
            // Measuring.
            host.Ask<StatusMessage>(new BPMeasurementMessage.Request(), m => m.NIBPStatus1 == StatusMessage.EnumNIBPStatus.Measuring);
            StatusMessage result = host.WaitFor<StatusMessage>(m => m.Systolic > 0, 12);
            // Three more seconds bring no second result, so the two start requests gave one
            // measurement.
            Assert.Null(host.Find<StatusMessage>(m => m.Systolic > 0, 3));
            Assert.Equal(StatusMessage.EnumNIBPStatus.Ready, result.NIBPStatus1);
            Assert.InRange(result.Systolic, 110, 129);
            Assert.InRange(result.Diastolic, 70, 89);
            // MAP is diastolic plus a third of the difference; systolic 120 and diastolic 81 give
            // 81 + 39 / 3 = 94.
            Assert.Equal(result.Diastolic + (result.Systolic - result.Diastolic) / 3, result.MAP);
        }
    }

    [Fact]
    public void AbortStopsTheMeasurementBeforeAResult()
    {
        using (var host = new Host().Connected())
        {
            host.Ask<StatusMessage>(new BPMeasurementMessage.Request(), m => m.NIBPStatus1 == StatusMessage.EnumNIBPStatus.Measuring);
            // The abort's effect is read from the status that answers the mode message below.
            host.Vitals.SendMessage(new BPMeasurementAbortMessage.Request());
            host.Ask<StatusMessage>(new NIBPModeMessage { NIBPMode = NIBPSessionInformationMessage.Mode.SPOT },
                m => m.DeviceMeasurementStatus == StatusMessage.EnumDeviceMeasurementStatus.Spot && m.NIBPStatus1 == StatusMessage.EnumNIBPStatus.Aborted);
            // Ten seconds with no status whose systolic is above zero show that no result follows
            // the abort.
            Assert.Null(host.Find<StatusMessage>(m => m.Systolic > 0, 10));
        }
    }

    [Fact]
    public void CommandsChangeTheDemoAndSendTheChange()
    {
        using (var host = new Host().Connected())
        {
            // Each command text changes the demo's state, and the change arrives as a message,
            // awaited with the default 5 s.
            host.Vitals.Command("SpO2 Off Patient");
            host.WaitFor<StatusMessage>(m => m.SpO2SensorOffPatient && m.HeartRate == 0 && m.SpO2 == 0);
            host.Vitals.Command("ReadingMethod:Linear");
            host.WaitFor<NIBPSettingsMessage>(m => m.NIBPReadingMethod == NIBPSettingsMessage.ReadingMethodEnum.Linear);
            host.Vitals.Command("AlarmSilence ON Disabled");
            host.WaitFor<AlarmSilenceMessage>(m => m.AlarmModeState == AlarmSilenceMessage.Mode.AUDIBLE);
            host.Vitals.Command("Alarm Feature Disabled");
            host.WaitFor<AlarmSettingsMessage>(m => !m.AlarmsFeature);
        }
    }

    [Fact]
    public void TerminateThenConnectAgain()
    {
        using (var host = new Host().Connected())
        {
            // Terminate reports Disconnected and leaves ConnectionType as an empty string.
            host.Vitals.Terminate();
            host.WaitFor<ConnectionState>(s => s == ConnectionState.Disconnected);
            Assert.Equal("", host.Vitals.ConnectionType);
            // The same Host connects again, and Connections then holds exactly one link, not the
            // old one beside the new.
            host.Connected();
            Assert.Single(host.Vitals.Connections);
            // Only a date and time sent after the second Connected report counts.
            host.WaitFor<DateTimeMessage>(seconds: 2);
        }
    }

    [Fact]
    public void LoggingWritesSentAndReceivedMessages()
    {
        // A second early, so a log written in the same second still passes the write-time filter.
        DateTime start = DateTime.Now.AddSeconds(-1);
        using (var host = new Host().Connected())
        {
            host.Vitals.Logging = true;
            host.Ask<GeneralSettingMessage>(new GeneralSettingMessage.Request());
            host.Vitals.Logging = false;
        }
        // The log's path is built the Windows way; under Mono it lands below the working folder.
        string log = Directory.GetFiles(Directory.GetCurrentDirectory(), "*.log", SearchOption.AllDirectories)
            .Where(f => File.GetLastWriteTime(f) >= start).Select(File.ReadAllText).Single();
        // Single above fails unless exactly one .log file under the working folder was written
        // since start.
        Assert.Contains(" > g", log);
        Assert.Contains(" < G ", log);
    }
}
