/*
 * Handler for the module's reply to execute write, carrying ExecuteWriteEventArgs.
 */
namespace Bluegiga.BLE.Responses.ATTClient
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void ExecuteWriteEventHandler(object sender, ExecuteWriteEventArgs e);

}
