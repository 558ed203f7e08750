/*
 * Handler for the module's reply to PS save, carrying PSSaveEventArgs.
 */
namespace Bluegiga.BLE.Responses.Flash
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void PSSaveEventHandler(object sender, PSSaveEventArgs e);

}
