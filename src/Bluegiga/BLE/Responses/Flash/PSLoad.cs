/*
 * Handler for the module's reply to PS load, carrying PSLoadEventArgs.
 */
namespace Bluegiga.BLE.Responses.Flash
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void PSLoadEventHandler(object sender, PSLoadEventArgs e);

}
