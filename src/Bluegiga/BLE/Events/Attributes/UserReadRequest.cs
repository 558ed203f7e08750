/*
 * Handler signature for user-read-request events, receiving sender and UserReadRequestEventArgs.
 */
namespace Bluegiga.BLE.Events.Attributes
{
    using Bluegiga;
    using Bluegiga.BLE.Events;

    public delegate void UserReadRequestEventHandler(object sender, UserReadRequestEventArgs e);

}
