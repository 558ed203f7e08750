/*
 * Handler for the module's reply to SPI config, carrying SPIConfigEventArgs.
 */
namespace Bluegiga.BLE.Responses.Hardware
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void SPIConfigEventHandler(object sender, SPIConfigEventArgs e);

}
