/*
 * Handler for the module's reply to register write, carrying RegWriteEventArgs.
 */
namespace Bluegiga.BLE.Responses.System
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void RegWriteEventHandler(object sender, RegWriteEventArgs e);

}
