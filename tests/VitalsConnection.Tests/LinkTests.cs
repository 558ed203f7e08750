/*
 * Starts Example.exe under mono with libptyioctl.so preloaded, next to stubs/dongle.py run by
 * python3, and checks the BLE link from the lines Example prints; it also checks that flushing an
 * unstarted DemoConnection returns, and drives the virtual channel through Host with
 * MELVORIA_THINCLIENT set to RDP. Child feeds each output line of its process into a Reports list,
 * so Sees, like Host.WaitFor, searches forward from the last line found. The dongle must print its
 * ready line before Example starts, and the nested usings dispose Example before the dongle.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Melvoria.IQvitals.VitalsConnection;
using Melvoria.IQvitals.VitalsConnection.Messages;
using Xunit;

/// <summary> The BLE and virtual-channel links against their stand-ins in stubs/. </summary>
public class LinkTests
{
    /// <summary>
    /// The test output folder: children run there, and Example.exe and libptyioctl.so are taken
    /// from it.
    /// </summary>
    private static readonly string Output = AppDomain.CurrentDomain.BaseDirectory;

    /// <summary> A program started with its output read line by line, killed on Dispose. </summary>
    private class Child : IDisposable
    {
        private readonly Process _Process;
        private readonly Reports _Lines = new Reports();

        public Child(string program, string arguments, string preload = null)
        {
            var start = new ProcessStartInfo(program, arguments)
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                WorkingDirectory = Output,
            };
            // LD_PRELOAD makes the dynamic loader load this library into the child first; only
            // Example passes one.
            if (preload != null)
                start.EnvironmentVariables["LD_PRELOAD"] = preload;
            _Process = Process.Start(start);
            // When output ends, Data is null and that null is added too; Sees matches only
            // strings, so it is passed over.
            _Process.OutputDataReceived += (sender, e) => _Lines.Add(e.Data);
            _Process.BeginOutputReadLine();
        }

        public void Type(string line) { _Process.StandardInput.WriteLine(line); }

        /// <summary> Waits for a line, after the last one found, that starts with text. </summary>
        public bool Sees(string text, int seconds = 10)
        {
            // Returns false once the time is up; lines before the last one found are never
            // searched again, so several Sees calls must follow the order the lines are printed
            // in.
            return _Lines.Find(line => line is string s && s.StartsWith(text), seconds) != null;
        }

        /// <summary> Lists every line so far, for an assertion's message. </summary>
        public override string ToString()
        {
            return _Lines.ToString();
        }

        /// <summary> Ends the example with end of input, and the dongle with SIGTERM, so it removes its link. </summary>
        public void Dispose()
        {
            // Closing standard input gives the child end of input; after 3 s, kill with no signal
            // option sends SIGTERM, and after 3 s more Process.Kill ends it by force.
            _Process.StandardInput.Close();
            if (!_Process.WaitForExit(3000))
            {
                Process.Start("kill", _Process.Id.ToString()).WaitForExit();
                if (!_Process.WaitForExit(3000))
                    _Process.Kill();
            }
        }
    }

    private static Child Dongle(string arguments)
    {
        string dir = Output;
        // BaseDirectory ends with a slash, which GetDirectoryName would only strip, so it is
        // trimmed first and each pass steps up one folder.
        while (!File.Exists(Path.Combine(dir, "stubs", "dongle.py")))
            dir = Path.GetDirectoryName(dir.TrimEnd('/'));
        var dongle = new Child("python3", Path.Combine(dir, "stubs", "dongle.py") + " " + arguments);
        // Waits up to 10 s for the dongle's ready line, so Example never starts before it.
        Assert.True(dongle.Sees("dongle on"));
        return dongle;
    }

    private static Child Example()
    {
        return new Child("mono", "Example.exe", Path.Combine(Output, "libptyioctl.so"));
    }

    [Fact]
    public void BleLinkConnectsAndCarriesMessagesThroughTheDongle()
    {
        using (Dongle(""))
        using (Child example = Example())
        {
            Assert.True(example.Sees("State: Connected BLE"), example.ToString());
            // Progress reaches the host on tasks of its own, so its order is not fixed.
            Assert.Contains("Status: BLE: Initiating handshake with IQvitals device", example.ToString());
            // A typed line of hex digits must come back as a Received line that names the message
            // type and repeats the same hex.
            example.Type("470102");
            Assert.True(example.Sees("Received: General Settings Message 470102"), example.ToString());
            // 52 hex digits, a 26-byte status message.
            example.Type("53000102030405060708090A0B0C0D0E0F101112131415161718");
            Assert.True(example.Sees("Received: Status 53000102030405060708090A0B0C0D0E0F101112131415161718"), example.ToString());
            example.Type("pause on");
            Assert.True(example.Sees("Received: Beep 5E0400"), example.ToString());
        }
    }

    [Fact]
    public void BleLinkWithTwoMonitorsInRangeReportsTooManyDevices()
    {
        using (Dongle("--two"))
        using (Child example = Example())
        {
            Assert.True(example.Sees("Error: TooManyDevices"), example.ToString());
            // The 3 s search looks only at lines printed after the error line.
            Assert.False(example.Sees("State: Connected", 3));
        }
    }

    [Fact]
    public void ALinkNotStartedQueuesAMessageAndAFlushWithWaitReturns()
    {
        var demo = new DemoConnection();
        demo.SendMessage(new GeneralSettingMessage.Request().Bytes);
        // The flush runs on a pool task, so a flush that blocks fails the test after 2 s instead
        // of hanging it; such a task is left running.
        Assert.True(Task.Run(() => demo.FlushSendQueue(true)).Wait(2000));
    }

    [Fact]
    public void VirtualChannelConnectsCarriesMessagesAndFollowsOutOfBandMessages()
    {
        // Set before the Host connects, so the connection takes the RDP virtual channel; setting
        // null in the finally block deletes the variable for later tests.
        Environment.SetEnvironmentVariable("MELVORIA_THINCLIENT", "RDP");
        try
        {
            using (var host = new Host(demo: false).Connected())
            {
                Assert.Equal("USB", host.Vitals.ConnectionType);
                Assert.Equal(VCConnection.VirtualConnectionType.RDP, host.Vitals.VirtualChannelType);
                host.Ask<GeneralSettingMessage>(new GeneralSettingMessage { Volume = GeneralSettingMessage.VolumeType.HIGH });
                // Messages starting with 0xFF are out-of-band: E with 1 gives the TooManyDevices
                // error, D a reconnect through Connecting to Connected, and R a drop to Connecting
                // with an empty connection type.
                host.Vitals.SendMessage(new byte[] { 0xFF, (byte)'E', 1, 0 });
                host.WaitFor<ConnectingError>(e => e == ConnectingError.TooManyDevices);
                host.Vitals.SendMessage(new byte[] { 0xFF, (byte)'D', 0, 0 });
                host.WaitFor<ConnectionState>(s => s == ConnectionState.Connecting);
                host.WaitFor<ConnectionState>(s => s == ConnectionState.Connected);
                host.Vitals.SendMessage(new byte[] { 0xFF, (byte)'R', 0, 0 });
                host.WaitFor<ConnectionState>(s => s == ConnectionState.Connecting);
                Assert.Equal("", host.Vitals.ConnectionType);
                // A Terminate in the 500 ms pause before a dropped link is restarted cancels the restart.
                host.Vitals.Terminate();
                host.Connected();
                // This link's state is polled directly below, since those changes are not awaited
                // through Host's reports.
                ConnectionBase channel = host.Vitals.Connections.Last();
                host.Vitals.SendMessage(new byte[] { 0xFF, (byte)'D', 0, 0 });
                // The channel's worker goes back to Connecting until the drop stops every candidate.
                SpinWait.SpinUntil(() => channel.State == ConnectionState.Connecting, 2000);
                // SpinUntil's result is unused, so each of these waits ends after 2 s whether or
                // not the state was reached.
                SpinWait.SpinUntil(() => channel.State == ConnectionState.Disconnected, 2000);
                Thread.Sleep(200);
                host.Vitals.Terminate();
                host.WaitFor<ConnectionState>(s => s == ConnectionState.Disconnected);
                // After Disconnected, a second with no Connecting shows that nothing restarts the
                // link.
                Assert.Null(host.Find<ConnectionState>(s => s == ConnectionState.Connecting, 1));
            }
        }
        finally
        {
            Environment.SetEnvironmentVariable("MELVORIA_THINCLIENT", null);
        }
    }
}
