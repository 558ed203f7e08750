/*
 * Handler for the module's reply to SPI transfer, carrying SPITransferEventArgs.
 */
namespace Bluegiga.BLE.Responses.Hardware
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void SPITransferEventHandler(object sender, SPITransferEventArgs e);

}
