/*
 * Handler for the module's reply to get info, carrying GetInfoEventArgs.
 */
namespace Bluegiga.BLE.Responses.System
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void GetInfoEventHandler(object sender, GetInfoEventArgs e);

}
