/*
 * Defines two sensor bases, one holding a single "T" reading and a combined one holding "P", "T"
 * and "H", plus concrete sensors that only set their name and family code. The name is what
 * CreateSensorByClassName matches when reading and what WriteHeatingSystem writes. The measurement
 * dictionary is filled from a Data XML element or copied key by key from another dictionary, and
 * is written back out as one element per key.
 */
using System.Xml.Linq;
using System.Collections.Generic;
using System.Globalization;

namespace Zenmelor.SeeQ
{
    class CTemperatureSensor : ISensor
    {
        #region Konstruktor, Destruktor
        protected CTemperatureSensor()
        {
            this.dict_measurement = new Dictionary<string, double>();
            // Placeholder value, so the "T" key exists from construction for calcNewPrice and for
            // the writer.
            this.dict_measurement.Add("T", -255);

            this.SensorType = ESensorType.TSENSOR;
        }
        #endregion

        #region Attribute,Methoden,Properties
        protected string s_familyCode;
        protected string s_name;
        private IDictionary<string, double> dict_measurement;
        private readonly CultureInfo cinfo_culture = new CultureInfo("en-US");

        public string Title { get; set; }
        public string Annotation { get; set; }
        public string SN { get; set; }
        /// <summary>
        /// Private setter, so only the base constructor fixes the type and subclasses cannot change
        /// it.
        /// </summary>
        public ESensorType SensorType { get; private set; }
        public bool IsOptimisationSensor { get; set; }


        public string FamilyCode { get { return s_familyCode; } }
        public IDictionary<string,double> Measurement
        {
            get { return dict_measurement; }
            // A replacement dictionary need not contain "T"; SetSpecificMeasurement adds it again
            // by writing through the indexer.
            set { dict_measurement = value; }
        }
        public string Name { get { return s_name; } }

        public void SetSpecificMeasurement(XElement _XMLElement)
        {
            // Parsed with en-US, so "21.5" reads as 21.5 on any machine; a missing T child throws
            // NullReferenceException.
            this.dict_measurement["T"] = System.Convert.ToDouble(_XMLElement.Element("T").Value, this.cinfo_culture);
        }

        public void SetSpecificMeasurement(IDictionary<string, double> _Measurement)
        {
            // Copies only "T"; other keys in the argument are ignored, and a missing "T" throws
            // KeyNotFoundException.
            this.dict_measurement["T"] = _Measurement["T"];
        }
        #endregion
    }

    class CCombinedSensor : ISensor
    {
        #region Konstruktor, Destruktor
        protected CCombinedSensor()
        {
            this.dict_measurement = new Dictionary<string, double>();
            this.dict_measurement.Add("P", -255);
            this.dict_measurement.Add("T", -255);
            this.dict_measurement.Add("H", -255);

            this.SensorType = ESensorType.COMBISENSOR;
        }
        #endregion

        #region Attribute,Methoden,Properties
        protected string s_familyCode;
        protected string s_name;
        private IDictionary<string, double> dict_measurement;
        private readonly CultureInfo cinfo_culture = new CultureInfo("en-US");

        public string Title { get; set; }
        public string Annotation { get; set; }
        public string SN { get; set; }
        public ESensorType SensorType { get; private set; }
        public bool IsOptimisationSensor { get; set; }


        public string FamilyCode { get { return s_familyCode; } }
        public IDictionary<string,double> Measurement
        {
            get { return dict_measurement; }
            set { dict_measurement = value; }
        }
        public string Name { get { return s_name; } }
        
        public void SetSpecificMeasurement(XElement _XMLElement)
        {
            // All three children T, P and H must be present and are parsed with the en-US culture.
            this.dict_measurement["T"] = System.Convert.ToDouble(_XMLElement.Element("T").Value, this.cinfo_culture);
            this.dict_measurement["P"] = System.Convert.ToDouble(_XMLElement.Element("P").Value, this.cinfo_culture);
            this.dict_measurement["H"] = System.Convert.ToDouble(_XMLElement.Element("H").Value, this.cinfo_culture);
        }

        /// <summary>
        /// All three keys must be present in the argument, or the copy throws KeyNotFoundException.
        /// </summary>
        public void SetSpecificMeasurement(IDictionary<string, double> _Measurement)
        {
            this.dict_measurement["T"] = _Measurement["T"];
            this.dict_measurement["P"] = _Measurement["P"];
            this.dict_measurement["H"] = _Measurement["H"];
        }
        #endregion
    }

    class CBME280 : CCombinedSensor
    {
        public CBME280()
        {
            this.s_name = "BME280";
            this.s_familyCode = "EA";
        }
    }

    class CDS18S20 : CTemperatureSensor
    {
        public CDS18S20()
        {
            this.s_name = "DS18S20";
            this.s_familyCode = "10";
        }
    }

    class CDS18B20 : CTemperatureSensor
    {
        public CDS18B20()
        {
            this.s_name = "DS18B20";
            this.s_familyCode = "28";
        }
    }

    /// <summary>
    /// Shares family code "28" with CDS18B20, so only Name tells the two apart on reload.
    /// </summary>
    class CRTD : CTemperatureSensor
    {
        public CRTD()
        {
            this.s_name = "RTD";
            this.s_familyCode = "28";
        }
    }

    /// <summary>
    /// Derives from the temperature base, so it carries a single "T" value like the temperature
    /// sensors.
    /// </summary>
    class CSwitchAsSensor : CTemperatureSensor
    {
        public CSwitchAsSensor()
        {
            this.s_name = "SwitchAsSensor";
            this.s_familyCode = "29";
        }
    }
}
