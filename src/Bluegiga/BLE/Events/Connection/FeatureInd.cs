/*
 * Handler signature for feature-indication events, receiving sender and FeatureIndEventArgs.
 */
namespace Bluegiga.BLE.Events.Connection
{
    using Bluegiga;
    using Bluegiga.BLE.Events;

    public delegate void FeatureIndEventHandler(object sender, FeatureIndEventArgs e);

}
