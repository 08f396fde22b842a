using System;

namespace Zenmelor.Physics
{
    /// <summary>
    /// Sammlung diverser physikalischer Formeln
    /// </summary>
    class Formulars
    {
        /// <summary>
        /// Goff-Gratch-Gleichung -> sehr genau
        /// </summary>
        /// <param name="temperature">in K</param>
        /// <returns></returns>
        public static double Calculate_Goff_Gratch_Saturation_Water_Vapor_Pressure_over_water(double temperature)
        {
            // über Wasser
            double f_ai_Goff_Gratch = -7.90298;
            double f_bi_Goff_Gratch = 5.02808;
            double f_ci_Goff_Gratch = 1.3816;
            double f_di_Goff_Gratch = 8.1328;

            // Temperature must be in kelvin and nonzero. At 373.15 K every bracketed term is zero,
            // so the result is exactly 1013.25 hPa.
            double log_10_pws = f_ai_Goff_Gratch * ((Constants.SteamPoint_Water / temperature) - 1) +
                                f_bi_Goff_Gratch * Math.Log10((Constants.SteamPoint_Water / temperature)) -
                                f_ci_Goff_Gratch * Math.Pow(10, -7) * (Math.Pow(10, 11.344 * (1 - (temperature / Constants.SteamPoint_Water))) - 1) +
                                f_di_Goff_Gratch * Math.Pow(10, -3) * (Math.Pow(10, (-3.49149) * ((Constants.SteamPoint_Water / temperature) - 1)) - 1) +
                                Math.Log10(Constants.SteamPoint_Pressure_Water);
            // The result is in hPa because the reference pressure added as a log term above is in
            // hPa.
            return Math.Pow(10, log_10_pws);
        }

        /// <summary>
        /// Magnus-Gleichung, einfache Formel, relativ ungenau -> lieber nicht verwenden
        /// </summary>
        /// <param name="temperature">in °C</param>
        /// <returns></returns>
        public static double Calculate_Magnus_Saturation_Water_Vapor_Pressure_over_water(double temperature)
        {
            // siehe: http://de.wikipedia.org/wiki/Sättigungsdampfdruck
            // über Wasser
            return 6.112 * Math.Exp((17.62 * temperature ) / (243.12 + temperature));
        }

        // Maximaler Wasserdampfanteil in der Luft ermittelt sich über die
        // allgemeine Gasgleichung mit Wasser.
        // Diese Gleichung dürfte genügen, da im Heizungskeller der Druck immer ungefähr 
        // Normaldruck entspricht.
        public static double Calculate_Maximum_Saturation_Water_Vapor(double temperature,
                                                                          double saturation_Water_Vapor_Pressure_over_water)
        {
            // Temperature must be in kelvin, not the °C the Magnus formula takes. With the
            // specific gas constant in J/(kg·K) and a pressure in hPa, multiply the quotient by
            // 100 to get kg/m³.
            return (saturation_Water_Vapor_Pressure_over_water) / (Zenmelor.Physics.Constants.GasConstant_Water *
                                                                        temperature);
        }
    }
}
