/*
 * Models the whole heating system as a reference temperature sensor plus a list of components,
 * each also filed into either the sink or the source list. ReadHeatingSystem loads an XML file,
 * uses the two factory methods to turn element names into component and sensor objects, fills them
 * and registers each through AddComponent. WriteHeatingSystem serialises the same structure back
 * into a layout the reader accepts and keeps the resulting document in SystemAsXML. Failures in
 * either method are logged through the Log passed to the constructor instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Zenmelor.Utils;
using System.Xml;
using System.Xml.Linq;
using System.IO;

namespace Zenmelor.SeeQ
{
    /// <summary>
    /// Klasse welche das eigentlich WBH abbildet
    /// </summary>
    class CHeatingSystem
    {
        #region Konstruktor
        public CHeatingSystem(Log _log)
        {
            this.SystemComponents = new List<IComponent>();
            this.AdditionalSensors = new List<ISensor>();
            this.HeatingConnections = new int[2];

            this.i_nrOfSinks = 0;
            this.i_nrOfSources = 0;

            this.lg_syslog = _log;

            this.Sources = new List<IComponent>();
            this.Sinks = new List<IComponent>();

            // Default reference sensor, so WriteHeatingSystem has a Tref to write even when no
            // file containing a Tref element has been read.
            this.Tref = new CDS18B20();

            this.xmlSchemaError = false;

            // Empty document until a read or a successful write replaces it.
            this.SystemAsXML = new XDocument();
        }
        #endregion
        #region Attribute
        /// <summary>
        /// Kept in step with the Sinks and Sources lists by AddComponent, the only place that
        /// changes them.
        /// </summary>
        private int i_nrOfSinks;
        private int i_nrOfSources;

        // Logbuch
        private readonly Log lg_syslog;
        /// <summary>
        /// Result of the last ReadHeatingSystem call, where true means the read failed.
        /// </summary>
        private bool xmlSchemaError;
        public ISensor Tref { get; set; }

        public List<IComponent> Sources { get; private set; }
        public List<IComponent> Sinks { get; private set; }

        public List<ISensor> AdditionalSensors { get; set; }   // zusätzliche Sensoren
        public List<IComponent> SystemComponents { get; set; }
        public int[] HeatingConnections { get; set; }
        public XDocument SystemAsXML { get; private set; }

        #endregion

        #region Methoden
        /// <summary>
        /// Liest das komplette WBH aus einer XML-Datei
        /// </summary>
        public bool ReadHeatingSystem(string _FilePath)
        {
            string s_DataName;
            EComponentFunction e_DataFunction;
            IComponent component;
            ISensor Sensor;
            // Reset so that an earlier failure does not carry over; the method returns true on
            // failure and false on success.
            this.xmlSchemaError = false;

            try
            {
                XmlReaderSettings xml_settings = new XmlReaderSettings();
                // Prohibit makes XmlReader throw on any DOCTYPE declaration, and a null resolver
                // stops external resources from being fetched; either error lands in the catch and
                // sets the error flag. Whitespace-only text nodes are dropped.
                xml_settings.DtdProcessing = DtdProcessing.Prohibit;
                xml_settings.XmlResolver = null;
                xml_settings.IgnoreWhitespace = true;

                XDocument xdoc_systemInformation;
                using (XmlReader xml_reader = XmlReader.Create(_FilePath, xml_settings))
                {
                    xdoc_systemInformation = XDocument.Load(xml_reader);
                }
                // The document is stored before its elements are processed, so it stays set even
                // if building the components fails part way.
                this.SystemAsXML = xdoc_systemInformation;

                // Every direct child of System other than Tref is read as a component whatever its
                // element name, which is how the Component elements written by WriteHeatingSystem
                // come back. Components are appended to the existing lists: reading again on the
                // same object adds to them, and a failure midway leaves the components added so
                // far.
                foreach (XElement _element in xdoc_systemInformation.Element("System").Elements())
                {
                    // Tref ist kein Systemcomponent wie zB. Radiator, Solarpanel, usw.
                    // es ist nur ein Sensor deshalb darf das WBH-Objekt nicht verändert werden
                    if (_element.Name == "Tref")
                    {
                        // IsOpt is not read for Tref. An unknown sensor Name makes the factory
                        // return null, and the next line then throws.
                        this.Tref = this.CreateSensorByClassName(_element.Element("Sensor").Element("Name").Value);
                        this.Tref.SetSpecificMeasurement(_element.Element("Sensor").Element("Data"));
                        this.Tref.Title = Convert.ToString(_element.Element("Sensor").Element("Title").Value);
                        this.Tref.Annotation = Convert.ToString(_element.Element("Sensor").Element("An").Value);
                    }
                    else
                    {
                        // allgemeine Komponenten-Daten aus der XML-Datei auslesen
                        s_DataName = _element.Element("Name").Value;
                        // ToUpper lets "sink" or "Sink" match SINK; an unknown value makes
                        // Enum.Parse throw ArgumentException, which ends the whole read through
                        // the catch.
                        e_DataFunction = (EComponentFunction)Enum.Parse(typeof(EComponentFunction), _element.Element("Function").Value.ToUpper());
                        // Null for an unknown Name, in which case the ID assignment throws
                        // NullReferenceException.
                        component = this.CreateComponentByClassName(s_DataName, e_DataFunction);
                        // A non-numeric ID makes Convert.ToInt32 throw FormatException.
                        component.ID = Convert.ToInt32(_element.Element("ID").Value);
                        component.Title = _element.Element("Title").Value;

                        // spezifische Komponenten-Daten aus der XML-Datei auslesen
                        component.SetSpecificParameters(_element.Element("Params"));

                        // Sensoren aus der XML-Datei auslesen
                        foreach (XElement _sensor in _element.Elements("Sensor"))
                        {
                            Sensor = this.CreateSensorByClassName(_sensor.Element("Name").Value);
                            Sensor.Title = _sensor.Element("Title").Value;
                            // Convert.ToBoolean ignores case, so both "True" and the lowercase
                            // "true" that XElement writes for a bool are accepted.
                            Sensor.IsOptimisationSensor = Convert.ToBoolean(_sensor.Element("IsOpt").Value);
                            Sensor.Annotation = Convert.ToString(_sensor.Element("An").Value);
                            Sensor.SetSpecificMeasurement(_sensor.Element("Data"));

                            // Sensor in die Komponente laden
                            component.AddSensor(Sensor);
                        }

                        // neue Komponente in das WBH-Objekt hinzufügen
                        this.AddComponent(component);
                    }
                }
            }
            catch (Exception e)
            {
                DoLogEntry("ERROR:ReadHeatingSystem:" + e.Message, Status.Error, Error.Fatal, Log.LogLevel.Normal);
                this.xmlSchemaError = true;
            }

            return this.xmlSchemaError;
        }

        /// <summary>
        /// The Tref part is taken from this instance, while the component list comes from
        /// _HeatingSystem.
        /// </summary>
        public void WriteHeatingSystem(CHeatingSystem _HeatingSystem,
                                       string _Filepath)
        {
            try
            {
                XDocument xdoc = new XDocument();
                XElement rootNode;

                rootNode = new XElement("System");
                xdoc.Add(rootNode);

                XElement xml_Tref;
                XElement xml_sensor;

                // alle Module des CHS werden durchlaufen
                // es gibt immer einen Tref im WBH
                xml_Tref = new XElement("Tref");
                xml_sensor = new XElement("Sensor");
                // IsOpt is written as a fixed "False" for Tref. FamCode and Type are written but
                // ReadHeatingSystem does not read them back.
                xml_sensor.Add(new XElement("Name", this.Tref.Name),
                               new XElement("FamCode", this.Tref.FamilyCode),
                               new XElement("Type", this.Tref.SensorType),
                               new XElement("Title", this.Tref.Title),
                               new XElement("IsOpt", "False"),
                               new XElement("An", this.Tref.Annotation));
                xml_sensor.Add(new XElement("Data"));

                // One child per measurement key, named after the key, e.g. a T element holding
                // 21.5. XElement formats doubles with a dot, matching the en-US parsing in
                // SetSpecificMeasurement.
                foreach (string _key in this.Tref.Measurement.Keys)
                {
                    xml_sensor.Element("Data").Add(new XElement(_key, this.Tref.Measurement[_key]));
                }
                xml_Tref.Add(xml_sensor);
                xdoc.Element("System").Add(xml_Tref);


                foreach (IComponent _comp in _HeatingSystem.SystemComponents)
                {
                    XElement xml_new;
                    XElement xml_params;

                    // ------------------------------------------------------------------------------   
                    // XML für das WBH-Objekt (_HeatingSystem) im xdoc-Objekt anlegen             
                    // ------------------------------------------------------------------------------         
                    // generelle Parameter
                    xml_new = new XElement("Component");
                    // Function is written as the enum name, e.g. SINK, which the reader parses
                    // back after ToUpper.
                    xml_new.Add(new XElement("Name", _comp.Name),
                                new XElement("Title", _comp.Title),
                                new XElement("Type", _comp.Type),
                                new XElement("ID", _comp.ID),
                                new XElement("Function", _comp.Function));

                    // spezifische Parameter
                    xml_params = new XElement("Params");
                    xml_new.Add(xml_params);
                    // Every key of the dictionary goes under Params, so SetSpecificParameters
                    // finds the ten keys it expects as long as the dictionary still holds them.
                    foreach (string _key in _comp.ComponentParameter.Keys)
                    {
                        xml_params.Add(new XElement(_key, _comp.ComponentParameter[_key]));
                    }

                    // Sensoren
                    foreach (ISensor _sensor in _comp.UsedSensors)
                    {
                        XElement xml_compSensor;
                        xml_compSensor = new XElement("Sensor");
                        xml_compSensor.Add(new XElement("Name", _sensor.Name),
                                       new XElement("FamCode", _sensor.FamilyCode),
                                       new XElement("Type", _sensor.SensorType),
                                       new XElement("Title", _sensor.Title),
                                       new XElement("IsOpt", _sensor.IsOptimisationSensor),
                                       new XElement("An", _sensor.Annotation));

                        xml_compSensor.Add(new XElement("Data"));
                        foreach (string _key in _sensor.Measurement.Keys)
                        {
                            xml_compSensor.Element("Data").Add(new XElement(_key, _sensor.Measurement[_key]));
                        }

                        xml_new.Add(xml_compSensor);
                    }

                    xdoc.Element("System").Add(xml_new);
                }

                // ------------------------------------------------------------------------------   
                // XML-Datei erstellen                                  
                // ------------------------------------------------------------------------------   
                // XML-Datei speichern...
                xdoc.Save(_Filepath);

                // und das aktuelle XDocument-Objekt in das WBH-Object laden 
                this.SystemAsXML = xdoc;    // (XML-Datei noch einmal geladen)
            }
            catch (Exception e)
            {
                // Errors from building or saving the document are only logged. The method returns
                // nothing, and SystemAsXML keeps its previous document when Save throws.
                DoLogEntry("ERROR:WriteHeatingSystem:" + e.Message, Status.Error, Error.Fatal, Log.LogLevel.Normal);
            }
        }

        /// <summary>
        /// Any function other than SINK counts as a source. Adding the same object twice lists and
        /// counts it twice.
        /// </summary>
        public void AddComponent(IComponent _NewComponent)
        {
            this.SystemComponents.Add(_NewComponent);
            if (_NewComponent.Function == EComponentFunction.SINK)          // falls die neue Komponente ein Verbraucher ist 
            {                                                               // (z.B. Heizkörper)               
                this.i_nrOfSinks++;
                this.Sinks.Add(_NewComponent);
            }
            else
            {                                                               // falls die neue Komponente eine Quelle ist
                this.i_nrOfSources++;                                       // (z.B. Solarpanel)
                this.Sources.Add(_NewComponent);
            }
        }

        /// <summary>
        /// Maps the name each component class stores in s_name back to a new instance; any other
        /// name returns null, so a new component type needs a case here as well as its subclass.
        /// </summary>
        internal IComponent CreateComponentByClassName(
                                String _ClassName,
                                EComponentFunction _Function)
        {
            switch (_ClassName)
            {
                case "Radiator":
                    return new CRadiator(_Function);

                case "BufferSPS800":
                    return new CBufferSPS800(_Function);

                case "SolarPanelSOLAR600":
                    return new CSolarPanelSOLAR600(_Function);

                case "BufferProSun400":
                    return new CBufferProSun400(_Function);

                case "WoodHeatingVariaAhH20":
                    return new CWoodHeatingVariaAhH20(_Function);

                default:
                    return null;
            }
        }

        /// <summary>
        /// Same mapping for sensors by Name; an unknown name returns null and makes the caller
        /// throw on its next member access.
        /// </summary>
        internal ISensor CreateSensorByClassName(
                                      String _ClassName)
        {
            switch (_ClassName)
            {
                case "DS18B20":
                    return new CDS18B20();

                case "DS18S20":
                    return new CDS18S20();

                case "BME280":
                    return new CBME280();

                case "RTD":
                    return new CRTD();

                case "SwitchAsSensor":
                    return new CSwitchAsSensor();

                default:
                    return null;
            }

        }

        public int SourceCount { get { return i_nrOfSources; } }
        public int SinkCount { get { return i_nrOfSinks; } }

        private void DoLogEntry(
                        string _message,
                        Status _state,
                        Error _error,
                        Log.LogLevel _level)
        {
            // The text is turned into bytes with Encoding.Default before the Message is built.
            Message msg = new Message(_state, Encoding.Default.GetBytes(_message), _error);
            this.lg_syslog.NewLogEntry(msg, _level);
        }
        #endregion

        private readonly System.Globalization.CultureInfo cinfo_culture = new System.Globalization.CultureInfo("en-US");
    }
}
