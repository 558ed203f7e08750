/*
 * Declares VitalsData, a class with no state and only an empty constructor.
 */
namespace Melvoria.IQvitals.VitalsConnection
{
    class VitalsData
    {
        public VitalsData()
        {}
    }
}
