/*
 * Handler for the module's reply to register read, carrying RegReadEventArgs.
 */
namespace Bluegiga.BLE.Responses.System
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void RegReadEventHandler(object sender, RegReadEventArgs e);

}
