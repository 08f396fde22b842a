/*
 * Abstract base for heating-system components: it stores the component settings as string
 * key/value pairs, owns the list of attached sensors and turns the optimisation sensor's
 * temperature into a price. CHeatingSystem creates a subclass, fills the parameters from XML
 * through SetSpecificParameters, attaches sensors with AddSensor and writes the dictionary back
 * out. calcNewPrice needs SetSpecificParameters to have run first, so that the captured initial
 * price and the set-point and hysteresis values are real. It also keeps a hysteresis flag between
 * calls, so its result depends on the history of earlier calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Zenmelor.SeeQ;

namespace Zenmelor.SeeQ
{
    /// <summary>
    /// Basis für WBH-Komponenten wie:
    ///                                   Radiator, 
    ///                                   SolarPanel, 
    ///                                   BufferSPS800, 
    ///                                   BufferProSun400 ...
    /// </summary>
    abstract class CHeatingComponent : IComponent
    {
        #region KonstruktorDestruktor
        /// <summary>
        /// Konstruktor
        /// </summary>
        protected CHeatingComponent(EComponentFunction _Function)
        {
            //-- Liste für die Parameter ---
            dict_parameter = new Dictionary<string, string>();
            // Every key that SetSpecificParameters and calcNewPrice later index is seeded here, so
            // their reads find the key unless ComponentParameter has been replaced.
            dict_parameter.Add("Price", "-255");       // -255 bedeutet keiner voreingestellt,
            dict_parameter.Add("PNr", "-255");
            dict_parameter.Add("PPos", "-255");
            dict_parameter.Add("VNr", "-255");
            dict_parameter.Add("VPos", "-255");
            dict_parameter.Add("ZInt", "-255");
            dict_parameter.Add("ZExt", "-255");
            dict_parameter.Add("SetTemp", "-255");
            dict_parameter.Add("OptSensID", "-255");
            dict_parameter.Add("Hyst", "-255");

            d_initialPrice = "-255";

            lst_sensors = new List<ISensor>();

            e_type = EComponentType.HEATINGCOMPONENT;
            e_function = _Function;

            // With the flag clear, a first reading inside the hysteresis band falls to the last
            // sink branch and keeps the initial price.
            b_isInHysteresis = false;
        }
        #endregion

        #region Methoden
        /// <summary>
        /// eine berechneter neuer Preis für den Wärmedurchfluss muss übergeben werden
        /// damit wird über die Bewertungsfunktion ein neuer Preis errechnet
        /// </summary>
        /// <param name="_tref"></param>
        /// <returns></returns>
        public virtual bool calcNewPrice(double _tref)
        {
            // Exactly one attached sensor must have IsOptimisationSensor set, otherwise Single
            // throws InvalidOperationException, and that sensor's Measurement must contain "T".
            double t_MeasuredTemp = (from sensor in this.lst_sensors
                                     where sensor.IsOptimisationSensor == true
                                     select sensor).Single().Measurement["T"];

            //--- Preisberechnung in Abhängigkeit der Komponentenart ---
            if (this.e_function == EComponentFunction.SINK)
            {
                // Set point and hysteresis are parsed with en-US, so stored values use a dot as
                // decimal separator, e.g. "60.5".
                double d_radiatorSetTemp = Convert.ToDouble(this.dict_parameter["SetTemp"],cinfo_culture);
                double d_hysteresis = Convert.ToDouble(this.dict_parameter["Hyst"], cinfo_culture);

                // With SetTemp 60 and Hyst 5: at 61 the price drops to "0" and the flag is set; at
                // 57 the set flag keeps it at "0"; at 54 the initial price returns and the flag
                // clears; rising back to 57 with the flag clear reaches the last branch and keeps
                // the initial price. A reading of exactly 55 meets neither strict comparison and
                // also reaches the last branch.
                if (t_MeasuredTemp >= d_radiatorSetTemp)
                {
                    this.dict_parameter["Price"] = "0";
                    this.b_isInHysteresis = true;
                }
                else if (t_MeasuredTemp < d_radiatorSetTemp - d_hysteresis)
                {
                    this.dict_parameter["Price"] = d_initialPrice;
                    this.b_isInHysteresis = false;
                }
                else if ((t_MeasuredTemp > d_radiatorSetTemp - d_hysteresis) && b_isInHysteresis)
                {
                    this.dict_parameter["Price"] = "0";
                    this.b_isInHysteresis = true;
                }
                else  // alle anders Bedingungen treffen dann zu wenn die länger in Hysterese sind
                {    // und sich die Solltemp innerhalb der Hystereseband erhöht hat
                    this.dict_parameter["Price"] = d_initialPrice;
                    this.b_isInHysteresis = false;
                }

            }
            else    // wenn die Komponenten Quelle ist
            {
                // A source gets its initial price only when it is more than 2 above _tref:
                // measured 42 with _tref 40 gives 0, while 42.5 gives the initial price. The
                // result is stored back with en-US formatting.
                double d_price = ((t_MeasuredTemp - _tref) <= 2) ? 0 : Convert.ToDouble(d_initialPrice,cinfo_culture);
                this.dict_parameter["Price"] = Convert.ToString(d_price, cinfo_culture);

                // The name matches the string set by CSolarPanelSOLAR600; at 95 or more this
                // overrides the price just computed with "0".
                if (this.Name == "SolarPanelSOLAR600")
                {
                    if (t_MeasuredTemp >= 95)
                    { 
                        this.dict_parameter["Price"] = "0";
                    }
                }
            }

            // The source branch leaves the flag alone, so for a source this returns its last
            // value, which is false from construction.
            return this.b_isInHysteresis;
        }
        #endregion

        #region Properties
        public string Title { get; set; }
        public int ID { get; set; }
        public string PumpSN { get; set; }
        public string ValveSN { get; set; }


        public string Name { get { return s_name; } }
        public EComponentType Type { get { return e_type; } }
        public EComponentFunction Function { get { return e_function; } }
        /// <summary>
        /// Returns the internal list itself, so changes made through it affect this component.
        /// </summary>
        public List<ISensor> UsedSensors { get { return this.lst_sensors; } }
        /// <summary>
        /// The setter swaps in the caller's dictionary, which must still hold the keys calcNewPrice
        /// reads or those reads throw KeyNotFoundException.
        /// </summary>
        public IDictionary<string, string> ComponentParameter
        {
            get { return dict_parameter; }
            set { dict_parameter = value; }
        }
        #endregion
        #region Attribute
        // --- Attribute ---        
        protected string s_name;

        private EComponentType e_type;
        private EComponentFunction e_function;
        private readonly System.Collections.Generic.List<ISensor> lst_sensors;
        private IDictionary<string, string> dict_parameter;

        /// <summary>
        /// A fixed en-US culture makes number parsing and formatting independent of the machine's
        /// culture.
        /// </summary>
        private System.Globalization.CultureInfo cinfo_culture = new System.Globalization.CultureInfo("en-US");

        private bool b_isInHysteresis;

        /// <summary>
        /// Price captured at load time and kept apart from the "Price" entry, so calcNewPrice can
        /// restore it after zeroing that entry.
        /// </summary>
        private String d_initialPrice;

        #endregion

        #region Methoden
        public void SetSpecificParameters(XElement _XMLElement)
        {
            // Each child element must exist: XElement.Element returns null for a missing one and
            // .Value then throws NullReferenceException, which ReadHeatingSystem catches. Values
            // are stored as raw strings without parsing.
            this.dict_parameter["Price"] = _XMLElement.Element("Price").Value;
            this.d_initialPrice = this.dict_parameter["Price"];

            this.dict_parameter["PNr"] = _XMLElement.Element("PNr").Value;
            this.dict_parameter["PPos"] = _XMLElement.Element("PPos").Value;

            this.dict_parameter["VNr"] = _XMLElement.Element("VNr").Value;
            this.dict_parameter["VPos"] = _XMLElement.Element("VPos").Value;

            this.dict_parameter["ZExt"] = _XMLElement.Element("ZExt").Value;
            this.dict_parameter["ZInt"] = _XMLElement.Element("ZInt").Value;

            this.dict_parameter["SetTemp"] = _XMLElement.Element("SetTemp").Value;

            this.dict_parameter["OptSensID"] = _XMLElement.Element("OptSensID").Value;
            this.dict_parameter["Hyst"] = _XMLElement.Element("Hyst").Value;
        }

        public void AddSensor(ISensor _NewSensor)
        {
            this.lst_sensors.Add(_NewSensor);
        }

        /// <summary>
        /// Only PPos and VPos go back to "0"; PNr, VNr and every other key keep their values.
        /// </summary>
        public void ResetValveAndPumpPosition()
        {
            this.dict_parameter["PPos"] = "0";
            this.dict_parameter["VPos"] = "0";
        }
        #endregion
    }
}
