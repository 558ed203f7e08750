/*
 * Converts weight, length and temperature between imperial and metric units; results are not
 * rounded.
 */
namespace Melvoria.IQvitals.VitalsConnection.Util
{
    public static class UnitConversion
    {
        private const double PoundsPerKilogram = 2.20462262185;
        /// <summary>
        /// Exact, since the inch is defined as 2.54 cm.
        /// </summary>
        private const double CentimetersPerInch = 2.54;

        public static double LbToKg(double pounds) { return pounds / PoundsPerKilogram; }
        public static double KgToLb(double kilograms) { return kilograms * PoundsPerKilogram; }
        public static double InchesToCm(double inches) { return inches * CentimetersPerInch; }
        public static double CmToInch(double centimeters) { return centimeters / CentimetersPerInch; }
        /// <summary>
        /// For example, 98.6 °F gives (98.6 − 32) × 5 / 9 = 37 °C, apart from floating-point
        /// rounding.
        /// </summary>
        public static double DegreeFToC(double fahrenheit) { return (fahrenheit - 32) * 5 / 9; }
        public static double DegreeCToF(double celsius) { return celsius * 9 / 5 + 32; }
    }
}
