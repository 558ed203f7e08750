/*
 * Handler for the module's reply to end procedure, carrying EndProcedureEventArgs.
 */
namespace Bluegiga.BLE.Responses.GAP
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void EndProcedureEventHandler(object sender, EndProcedureEventArgs e);

}
