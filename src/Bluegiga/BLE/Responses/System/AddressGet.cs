/*
 * Handler for the module's reply to address get, carrying AddressGetEventArgs.
 */
namespace Bluegiga.BLE.Responses.System
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void AddressGetEventHandler(object sender, AddressGetEventArgs e);

}
