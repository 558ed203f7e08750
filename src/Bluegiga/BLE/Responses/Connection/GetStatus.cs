/*
 * Handler for the module's reply to get status, carrying GetStatusEventArgs.
 */
namespace Bluegiga.BLE.Responses.Connection
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void GetStatusEventHandler(object sender, GetStatusEventArgs e);

}
