/*
 * Handler for the module's reply to get counters, carrying GetCountersEventArgs.
 */
namespace Bluegiga.BLE.Responses.System
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void GetCountersEventHandler(object sender, GetCountersEventArgs e);

}
