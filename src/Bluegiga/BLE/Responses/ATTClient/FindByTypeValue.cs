/*
 * Handler for the reply to find-by-type-value, carrying FindByTypeValueEventArgs.
 */
namespace Bluegiga.BLE.Responses.ATTClient
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void FindByTypeValueEventHandler(object sender, FindByTypeValueEventArgs e);

}
