/*
 * Handler signature for procedure-completed events, receiving sender and
 * ProcedureCompletedEventArgs.
 */
namespace Bluegiga.BLE.Events.ATTClient
{
    using Bluegiga;
    using Bluegiga.BLE.Events;

    public delegate void ProcedureCompletedEventHandler(object sender, ProcedureCompletedEventArgs e);

}
