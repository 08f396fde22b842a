/*
 * Holds short string keys for component and sensor parameters, such as PNr and SetTemp, as
 * compile-time constants so code that shares them spells each key identically.
 */
namespace Zenmelor.SeeQ
{
    public static class CGenDef
    {
        public const string NAME = "Name";
        public const string TYPE = "Type";
        public const string ID = "ID";
        public const string TITLE = "Title";

        #region Componenten

        /// <summary>
        /// Component keys; const strings are copied into calling code at compile time, so changing
        /// one here takes effect in another assembly only after that assembly is recompiled.
        /// </summary>
        public const string COMPONENT_FUNCTION = "Function";
        public const string COMPONENT_PRICE = "Price";

        public const string COMPONENT_PUMPNUMBER = "PNr";
        public const string COMPONENT_PUMPPOSITION = "PPos";
        public const string COMPONENT_VALVENUMBER = "VNr";
        public const string COMPONENT_VALVEPOSITION = "VPos";
        public const string COMPONENT_RESISTANCEINTERN = "ZInt";
        public const string COMPONENT_RESISTANCEEXTERN = "ZExt";
        public const string COMPONENT_SETPOINTTEMPERATURE = "SetTemp";
        public const string COMPONENT_OPTIMIZATIONSENSORID = "OptSensID";
        public const string COMPONENT_HYSTERESIS = "Hyst";


        #endregion


        #region Sensoren

        /// <summary>
        /// Sensor keys; temperature, pressure and humidity use the single letters T, P and H.
        /// </summary>
        public const string SENSOR_FAMILYCODE = "FamCode";
        public const string SENSOR_TEMPERATURE = "T";
        public const string SENSOR_PRESSURE = "P";
        public const string SENSOR_HUMIDITY = "H";
        public const string SENSOR_ISOPTIMIZATION = "IsOpt";
        public const string SENSOR_ANNOTATION = "An";

        #endregion
    }
}
