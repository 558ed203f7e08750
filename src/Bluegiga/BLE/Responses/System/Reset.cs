/*
 * System reset reply handler; distinct from the same-named DFU reset handler.
 */
namespace Bluegiga.BLE.Responses.System
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void ResetEventHandler(object sender, ResetEventArgs e);

}
