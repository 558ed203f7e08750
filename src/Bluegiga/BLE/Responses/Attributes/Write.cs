/*
 * Handler for the module's reply to attribute write, carrying WriteEventArgs.
 */
namespace Bluegiga.BLE.Responses.Attributes
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void WriteEventHandler(object sender, WriteEventArgs e);

}
