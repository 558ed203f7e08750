/*
 * Handler for the module's reply to read type, carrying ReadTypeEventArgs.
 */
namespace Bluegiga.BLE.Responses.Attributes
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void ReadTypeEventHandler(object sender, ReadTypeEventArgs e);

}
