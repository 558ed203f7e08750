/*
 * Handler for the module's reply to I2C read, carrying I2CReadEventArgs.
 */
namespace Bluegiga.BLE.Responses.Hardware
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void I2CReadEventHandler(object sender, I2CReadEventArgs e);

}
