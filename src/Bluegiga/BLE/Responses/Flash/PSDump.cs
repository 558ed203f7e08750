/*
 * Handler for the module's reply to PS dump, carrying PSDumpEventArgs.
 */
namespace Bluegiga.BLE.Responses.Flash
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void PSDumpEventHandler(object sender, PSDumpEventArgs e);

}
