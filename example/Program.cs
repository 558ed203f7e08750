/*
 * A host's part, and no more: connects (to the demo monitor with the argument "demo"), prints what
 * VitalsConnection reports, and turns each line of standard input into a call:
 *   a line of hex digits   sends those bytes as a message
 *   command TEXT           Command(TEXT)
 *   pause on|off, log on|off, flush, terminate, connect
 * A line that throws prints the exception's message.
 * End of input terminates the connection and exits.
 */
using System;
using Melvoria.IQvitals.VitalsConnection;
using Melvoria.IQvitals.VitalsConnection.Messages;

class Program
{
    static void Main(string[] args)
    {
        var vitals = new VitalsConnection();
        vitals.ConnectToDemo = args.Length > 0 && args[0] == "demo";
        vitals.StateChanged += status => Console.WriteLine("State: {0} {1}", status, vitals.ConnectionType);
        vitals.ConnectionStatusChanged += (which, state) => Console.WriteLine("Status: {0}: {1}", which.Name, state ?? which.ConnectingState);
        vitals.ReportError += err => Console.WriteLine("Error: {0}", err);
        vitals.MessageReceived += msg =>
        {
            VitalsMessage received = VitalsMessage.Make(msg);
            Console.WriteLine("Received: {0} {1}", received.Name, received.Hex);
        };
        vitals.Connect();

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            try
            {
                if (line.StartsWith("command "))
                    vitals.Command(line.Substring("command ".Length));
                else if (line == "pause on" || line == "pause off")
                    vitals.Pause(line == "pause on");
                else if (line == "log on" || line == "log off")
                    vitals.Logging = line == "log on";
                else if (line == "flush")
                    vitals.FlushSendQueue();
                else if (line == "terminate")
                    vitals.Terminate();
                else if (line == "connect")
                    vitals.Connect();
                else if (line.Length > 0)
                {
                    var msg = new VitalsMessage(new byte[line.Length / 2]);
                    msg.Hex = line;
                    vitals.SendMessage(msg.Bytes);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
        vitals.Terminate();
    }
}
