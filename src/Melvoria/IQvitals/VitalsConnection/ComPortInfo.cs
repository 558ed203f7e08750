/*
 * Lists the machine's serial ports with a description, for BluegigaBLEConnector to pick the
 * dongle's port by. On Windows the list comes from WMI: each Plug and Play entity whose caption
 * ends in "(COMn)". Where WMI is missing (Mono on Linux) it comes from the links in
 * /dev/serial/by-id, whose names describe the device. The list is empty when there are none.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Management;
using System.Text.RegularExpressions;

namespace Melvoria.IQvitals.VitalsConnection
{
    internal class ComPortInfo
    {
        public string Name { get; set; }
        public string Description { get; set; }

        public static List<ComPortInfo> GetComPortsInfo()
        {
            List<ComPortInfo> ports = new List<ComPortInfo>();
            if (Environment.OSVersion.Platform == PlatformID.Unix)
            {
                const string byId = "/dev/serial/by-id";
                if (Directory.Exists(byId))
                    foreach (string link in Directory.GetFileSystemEntries(byId))
                        ports.Add(new ComPortInfo { Name = link, Description = Path.GetFileName(link) });
                return ports;
            }
            using (var searcher = new ManagementObjectSearcher("SELECT Caption FROM Win32_PnPEntity WHERE Caption LIKE '%(COM%'"))
            {
                foreach (ManagementBaseObject entity in searcher.Get())
                {
                    string caption = (entity["Caption"] as string) ?? "";
                    Match port = Regex.Match(caption, @"\((COM\d+)\)$");
                    if (port.Success)
                        ports.Add(new ComPortInfo { Name = port.Groups[1].Value, Description = caption });
                }
            }
            return ports;
        }
    }
}
