/*
 * Handler for the module's reply to get RSSI, carrying GetRssiEventArgs.
 */
namespace Bluegiga.BLE.Responses.Connection
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void GetRssiEventHandler(object sender, GetRssiEventArgs e);

}
