/*
 * Handler for the module's reply to prepare write, carrying PrepareWriteEventArgs.
 */
namespace Bluegiga.BLE.Responses.ATTClient
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void PrepareWriteEventHandler(object sender, PrepareWriteEventArgs e);

}
