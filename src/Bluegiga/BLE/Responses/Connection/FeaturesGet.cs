/*
 * Handler for the module's reply to features get, carrying FeaturesGetEventArgs.
 */
namespace Bluegiga.BLE.Responses.Connection
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void FeaturesGetEventHandler(object sender, FeaturesGetEventArgs e);

}
