/*
 * Handler for the module's reply to hello, carrying HelloEventArgs as payload.
 */
namespace Bluegiga.BLE.Responses.System
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void HelloEventHandler(object sender, HelloEventArgs e);

}
