/*
 * Handler for the module's reply to read by handle, carrying ReadByHandleEventArgs.
 */
namespace Bluegiga.BLE.Responses.ATTClient
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void ReadByHandleEventHandler(object sender, ReadByHandleEventArgs e);

}
