/*
 * Handler for the module's reply to PS erase, carrying PSEraseEventArgs.
 */
namespace Bluegiga.BLE.Responses.Flash
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void PSEraseEventHandler(object sender, PSEraseEventArgs e);

}
