/*
 * Handler for the reply to set advertising data, carrying SetAdvDataEventArgs.
 */
namespace Bluegiga.BLE.Responses.GAP
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void SetAdvDataEventHandler(object sender, SetAdvDataEventArgs e);

}
