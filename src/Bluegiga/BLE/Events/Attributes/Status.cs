/*
 * Attribute status event handler; distinct from the same-named Connection status handler.
 */
namespace Bluegiga.BLE.Events.Attributes
{
    using Bluegiga;
    using Bluegiga.BLE.Events;

    public delegate void StatusEventHandler(object sender, StatusEventArgs e);

}
