/*
 * Handler for the module's reply to attribute read, carrying ReadEventArgs.
 */
namespace Bluegiga.BLE.Responses.Attributes
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void ReadEventHandler(object sender, ReadEventArgs e);

}
