using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Zenmelor.SeeQ
{
    /// <summary>
    /// Internal component contract. Specific parameters are read from an XElement through
    /// SetSpecificParameters, and sensors are linked one at a time through AddSensor.
    /// </summary>
    interface IComponent
    {
        /// <summary>
        /// Dictionary containing all differenting Parameters as they are named in MWR lib
        /// </summary>
        IDictionary<string, string> ComponentParameter { get; set; }

        /// <summary>
        /// EComponentType of the component. Just there to set correct Settings.
        /// </summary>
        EComponentType Type { get; }

        /// <summary>
        /// ID of the component
        /// </summary>
        int ID { get; set; }

        /// <summary>
        /// EComponentFunction of the component
        /// </summary>
        EComponentFunction Function { get; }

        /// <summary>
        /// Name of the component
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Titel of the component used for flash conformity
        /// </summary>
        string Title { get; set; }

        /// <summary>
        /// Getter only, so callers can't replace the list. Linking a sensor goes through AddSensor.
        /// </summary>
        List<ISensor> UsedSensors { get; }

        /// <summary>
        /// Sets the component specific Parameters
        /// </summary>
        /// <param name="_XMLElement">XMLElement out of the request</param>
        void SetSpecificParameters(XElement _XMLElement);

        /// <summary>
        /// Adds a sensor to the list of linked sensors.
        /// </summary>
        /// <param name="_NewSensor">Sensor that needs to be linked to the component</param>
        void AddSensor(ISensor _NewSensor);
    }
}
