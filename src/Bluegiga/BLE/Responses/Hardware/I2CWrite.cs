/*
 * Handler for the module's reply to I2C write, carrying I2CWriteEventArgs.
 */
namespace Bluegiga.BLE.Responses.Hardware
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void I2CWriteEventHandler(object sender, I2CWriteEventArgs e);

}
