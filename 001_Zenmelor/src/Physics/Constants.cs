/*
 * Holds numeric constants as compile-time doubles; the steam-point pair and the water gas constant
 * feed the formulas in Formulars.
 */
namespace Zenmelor.Physics
{
    /// <summary>
    /// Sammlung von physikalischen Konstanten
    /// </summary>
    class Constants
    {
        public const double IcePoint_Water = 273.16;
        public const double IcePoint_Pressure_Water = 6.1173;

        public const double SteamPoint_Water = 373.15;
        public const double SteamPoint_Pressure_Water = 1013.25;

        public const double GasConstant_Water = 461.52;
    }
}
