/*
 * Handler for the module's reply to read memory, carrying ReadMemoryEventArgs.
 */
namespace Bluegiga.BLE.Responses.System
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void ReadMemoryEventHandler(object sender, ReadMemoryEventArgs e);

}
