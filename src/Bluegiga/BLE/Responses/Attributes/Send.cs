/*
 * Handler for the module's reply to attribute send, carrying SendEventArgs.
 */
namespace Bluegiga.BLE.Responses.Attributes
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void SendEventHandler(object sender, SendEventArgs e);

}
