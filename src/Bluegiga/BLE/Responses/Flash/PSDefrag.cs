/*
 * Handler for the module's reply to PS defrag, carrying PSDefragEventArgs.
 */
namespace Bluegiga.BLE.Responses.Flash
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void PSDefragEventHandler(object sender, PSDefragEventArgs e);

}
