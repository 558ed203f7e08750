/*
 * Handler for the module's reply to write command, carrying WriteCommandEventArgs.
 */
namespace Bluegiga.BLE.Responses.ATTClient
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void WriteCommandEventHandler(object sender, WriteCommandEventArgs e);

}
