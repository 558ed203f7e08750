/*
 * Handler for the reply to DFU flash set address, carrying FlashSetAddressEventArgs.
 */
namespace Bluegiga.BLE.Responses.DFU
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void FlashSetAddressEventHandler(object sender, FlashSetAddressEventArgs e);

}
