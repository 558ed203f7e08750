/*
 * Handler for the module's reply to PS erase all, carrying PSEraseAllEventArgs.
 */
namespace Bluegiga.BLE.Responses.Flash
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void PSEraseAllEventHandler(object sender, PSEraseAllEventArgs e);

}
