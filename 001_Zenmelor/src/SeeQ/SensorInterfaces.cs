using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Zenmelor.SeeQ
{
    /// <summary>
    /// Internal sensor contract. Measurements are keyed by string and can be set either from an
    /// XElement or from a dictionary, and which keys appear depends on SensorType. FamilyCode is
    /// held as text, so a code such as 0x28 is not a number here.
    /// </summary>
    interface ISensor
    {
        /// <summary>
        /// Familiy code of the sensor (e.g. 0x28)
        /// </summary>
        string FamilyCode { get; }

        /// <summary>
        /// ESensor Measurements. Could differ depending on ESensorType
        /// </summary>
        IDictionary<string, double> Measurement { get; set; }

        /// <summary>
        /// Type of the sensor, specific information and which Measurements are available
        /// </summary>
        ESensorType SensorType { get; }

        /// <summary>
        /// Title of the component used for flash conformity
        /// </summary>
        string Title { get; set; }

        /// <summary>
        /// Name of the component
        /// </summary>
        string Name { get; }

        /// <summary>
        /// SN of Sensor
        /// </summary>
        string SN { get; set; }

        /// <summary>
        /// In case of temperature sensor, bool if its temperature will be used for optimization
        /// </summary>
        bool IsOptimisationSensor { get; set; }

        /// <summary>
        /// Additional String for further Annotation
        /// </summary>
        string Annotation { get; set; }

        /// <summary>
        /// Sets the sensor specific measurements
        /// </summary>
        /// <param name="_XMLElement">XElement which contains the information</param>
        void SetSpecificMeasurement(XElement _XMLElement);

        /// <summary>
        /// Sets the sensor specific measurements
        /// </summary>
        /// <param name="_Measurement">Value Dictionary with Measurements</param>
        void SetSpecificMeasurement(IDictionary<string, double> _Measurement);
    }
}
