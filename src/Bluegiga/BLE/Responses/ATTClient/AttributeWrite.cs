/*
 * Handler for the module's reply to attribute write, carrying AttributeWriteEventArgs.
 */
namespace Bluegiga.BLE.Responses.ATTClient
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void AttributeWriteEventHandler(object sender, AttributeWriteEventArgs e);

}
