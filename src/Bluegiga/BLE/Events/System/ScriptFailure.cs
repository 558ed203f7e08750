/*
 * Handler signature for script failure events, receiving sender and ScriptFailureEventArgs.
 */
namespace Bluegiga.BLE.Events.System
{
    using Bluegiga;
    using Bluegiga.BLE.Events;

    public delegate void ScriptFailureEventHandler(object sender, ScriptFailureEventArgs e);

}
