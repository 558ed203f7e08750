/*
 * Handler for the module's reply to delete bonding, carrying DeleteBondingEventArgs.
 */
namespace Bluegiga.BLE.Responses.SM
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void DeleteBondingEventHandler(object sender, DeleteBondingEventArgs e);

}
