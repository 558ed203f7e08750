/*
 * DFU reset reply handler; distinct from the same-named System reset handler.
 */
namespace Bluegiga.BLE.Responses.DFU
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void ResetEventHandler(object sender, ResetEventArgs e);

}
