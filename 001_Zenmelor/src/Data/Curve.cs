/*
 * Holds a measured curve as an ordered list of data points, each a dictionary from a column key to
 * a double, along with derived views of it: the keys chosen for the X and Y axes, the extent of
 * those axes, and a queue of points still to be drawn. Points arrive one at a time through
 * Append_DataPoint, either directly or converted from the fixed-field WrenchCurveDataPoint, or in
 * bulk from tab-separated text through From_TXT_File; each arrival widens the MinX/MaxX/MinY/MaxY
 * extent and raises CurveStatusReceived. Changing an axis selection recomputes the extent and
 * refills the plot queue with copies of every point, the instance sorts refill the queue in the
 * new order, and a consumer drains it with Next_Plot_DataPoint. To_Text_File writes the points
 * back as tab-separated columns, and the static helpers sort by the X key or fit a line or
 * parabola through the selected X/Y pairs using the project's Math class, which the using alias
 * puts in place of System.Math.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenmelor.Mathematics;
using Zenmelor.Utils;
using Math = Zenmelor.Mathematics.Math;

namespace Zenmelor.Data
{
    public class Curve
    {
        /// <summary>
        /// Payload of CurveStatusReceived: the kind of change and the curve it happened on, so one
        /// handler attached to several curves can tell them apart.
        /// </summary>
        public class CurveEventArgs : EventArgs
        {
			private readonly Curve curve;

			public Curve Curve
			{
				get { return curve; }
			}
            
            private CurveEventType type;

            public CurveEventType Type
            {
                get { return type; }
            }
            
            public CurveEventArgs(CurveEventType type, Curve curve)
            {
                this.type = type;
				this.curve = curve;
            }
        }
        public delegate void CurveEventHandler(object sender, CurveEventArgs e);
        /// <summary>
        /// Raised with CurveComplete when Complete is set to true and with Datapoint_Added after
        /// each Append_DataPoint; at both raise sites exceptions thrown by handlers are caught and
        /// dropped, so a failing subscriber does not stop loading or appending.
        /// </summary>
        public event CurveEventHandler CurveStatusReceived;

        public enum Format
        {
            Default = 0,
            Tupel_Ai_Mi = 1,
            Tupel_Ti_Ai_Mi = 2,
            Tupel_Ti_Ai_Mi_Cl = 3,
            Calibration = 10,
            Tupel_Ti_DMS1_DMS2_Cl = 11,
        }

        public enum Resolution
        {
            Custom = -1,
            High_Resoultion = 0,
            Step_1deg = 201,
            Step_1Nm = 202,
            Automatic_TA = 210,
            Automatic_TT = 211,
        }

        /// <summary>
        /// A sample with one field per quantity; it becomes part of a Curve only after
        /// ToCurveDataPoint turns it into a keyed CurveDataPoint. The comments on the fields give
        /// the unit each value is expected in.
        /// </summary>
        public class WrenchCurveDataPoint
        {
            /// <summary>
            /// False only from the parameterless constructor or a copy of such a point; every value
            /// constructor sets it true.
            /// </summary>
            private bool valid;
            
            private double time; // s
            private double mi; // Nm
            private double mm; // Nm
            private double mc; // Nm
            private double mr; // Nm
            private double ai; // °
            private double am; // °
            private double araw; // -
            private double ac; // °
            private double ar; // °
            private double lb; // -
            private double state; // -
            private double click; // -
            private double mode; //-
            private double dms1; // -
            private double dms2; // -

            public bool Valid { get { return valid; } }

            /// <summary>
            /// All fields zero and Valid false, marking a point that carries no measurement.
            /// </summary>
            public WrenchCurveDataPoint()
            {
                this.valid = false;
                this.time = 0;
                this.mi = 0;
                this.ai = 0;
                this.araw = 0;
                this.mr = 0;
                this.ar = 0;
                this.lb = 0;
                this.state = 0;
                this.mm = 0;
                this.mc = 0;
                this.am = 0;
                this.ac = 0;
                this.click = 0;
                this.mode = 0;
                this.dms1 = 0;
                this.dms2 = 0;
            }
            /// <summary>
            /// Field-by-field copy including Valid; all fields are value types, so the copy shares
            /// nothing with the source.
            /// </summary>
            public WrenchCurveDataPoint(Curve.WrenchCurveDataPoint dp)
            {
                this.valid = dp.valid;
                this.time = dp.time;
                this.mi = dp.mi;
                this.ai = dp.ai;
                this.araw = dp.araw;
                this.mr = dp.mr;
                this.ar = dp.ar;
                this.lb = dp.lb;
                this.state = dp.state;
                this.mm = dp.mm;
                this.mc = dp.mc;
                this.am = dp.am;
                this.ac = dp.ac;
                this.click = dp.click;
                this.mode = dp.mode;
                this.dms1 = dp.dms1;
                this.dms2 = dp.dms2;
            }
            /// <summary>
            /// Fills time, torque, angle, raw angle, the r-fields, lb and state; the max, click,
            /// mode and DMS fields stay 0.
            /// </summary>
            public WrenchCurveDataPoint(double time, double mi, double ai, double araw, double mr, double ar, double lb, double state)
            {
                try
                {
                    this.time = time;
                    this.mi = mi;
                    this.ai = ai;
                    this.araw = araw;
                    this.mr = mr;
                    this.ar = ar;
                    this.lb = lb;
                    this.state = state;
                    this.mm = 0;
                    this.mc = 0;
                    this.am = 0;
                    this.ac = 0;
                    this.click = 0;
                    this.mode = 0;
                    this.dms1 = 0;
                    this.dms2 = 0;
                    this.valid = true;
                }
                catch
                {
                    valid = false;
                    this.time = 0;
                    this.mi = 0;
                    this.ai = 0;
                    this.araw = 0;
                    this.mr = 0;
                    this.ar = 0;
                    this.lb = 0;
                    this.state = 0;
                    this.mm = 0;
                    this.mc = 0;
                    this.am = 0;
                    this.ac = 0;
                    this.click = 0;
                    this.mode = 0;
                    this.dms1 = 0;
                    this.dms2 = 0;
                }
            }

            /// <summary>
            /// Mind the argument order: max torque and max angle come right after time, and the
            /// current torque and angle only later. araw, mr, ar and dms2 stay 0.
            /// </summary>
            public WrenchCurveDataPoint(double time, double mm, double am, double click, double state, double mi, double mc, double ai, double ac, double mode, double lb, double dms1)
            {
                try
                {
                    this.time = time;
                    this.mi = mi;
                    this.ai = ai;
                    this.mm = mm;
                    this.mc = mc;
                    this.am = am;
                    this.ac = ac;
                    this.click = click;
                    this.mode = mode;
                    this.dms1 = dms1;
                    this.lb = lb;
                    this.state = state;
                    this.araw = 0;
                    this.mr = 0;
                    this.ar = 0;
                    this.dms2 = 0;
                    this.valid = true;
                }
                catch
                {
                    valid = false;
                    this.time = 0;
                    this.mi = 0;
                    this.ai = 0;
                    this.araw = 0;
                    this.mr = 0;
                    this.ar = 0;
                    this.lb = 0;
                    this.state = 0;
                    this.mm = 0;
                    this.mc = 0;
                    this.am = 0;
                    this.ac = 0;
                    this.click = 0;
                    this.mode = 0;
                    this.dms1 = 0;
                    this.dms2 = 0;
                }
            }
            /// <summary>
            /// Time, torque, both DMS channels and state; every angle field stays 0.
            /// </summary>
            public WrenchCurveDataPoint(double time, double mi, double dms1, double dms2, double state)
            {
                try
                {
                    this.time = time;
                    this.mi = mi;                   
                    this.dms2 = dms2;
                    this.dms1 = dms1;
                    this.state = state;
                    this.araw = 0;
                    this.mr = 0;
                    this.ar = 0;
                    this.lb = 0;
                    this.ai = 0;
                    this.mm = 0;
                    this.mc = 0;
                    this.am = 0;
                    this.ac = 0;
                    this.click = 0;
                    this.mode = 0;
                    this.valid = true;
                }
                catch
                {
                    valid = false;
                    this.time = 0;
                    this.mi = 0;
                    this.ai = 0;
                    this.araw = 0;
                    this.mr = 0;
                    this.ar = 0;
                    this.lb = 0;
                    this.state = 0;
                    this.mm = 0;
                    this.mc = 0;
                    this.am = 0;
                    this.ac = 0;
                    this.click = 0;
                    this.mode = 0;
                    this.dms1 = 0;
                    this.dms2 = 0;
                }
            }
            /// <summary>
            /// Four doubles select this overload and read the middle values as dms1 and dms2;
            /// passing an int as the fourth argument selects the (time, ai, mi, int state) overload
            /// instead, so the argument type alone decides whether the middle values are DMS
            /// channels or angle and torque.
            /// </summary>
            public WrenchCurveDataPoint(double time, double dms1, double dms2, double state)
            {
                try
                {
                    this.time = time;
                    this.dms2 = dms2;
                    this.dms1 = dms1;
                    this.state = state;
                    this.mi=0;
                    this.araw = 0;
                    this.mr = 0;
                    this.ar = 0;
                    this.lb = 0;
                    this.ai = 0;
                    this.mm = 0;
                    this.mc = 0;
                    this.am = 0;
                    this.ac = 0;
                    this.click = 0;
                    this.mode = 0;
                    this.valid = true;
                }
                catch
                {
                    valid = false;
                    this.time = 0;
                    this.mi = 0;
                    this.ai = 0;
                    this.araw = 0;
                    this.mr = 0;
                    this.ar = 0;
                    this.lb = 0;
                    this.state = 0;
                    this.mm = 0;
                    this.mc = 0;
                    this.am = 0;
                    this.ac = 0;
                    this.click = 0;
                    this.mode = 0;
                    this.dms1 = 0;
                    this.dms2 = 0;
                }
            }
            /// <summary>
            /// Same shape as the DMS overload, chosen when state is an int; here the second
            /// argument is the angle and the third the torque.
            /// </summary>
            public WrenchCurveDataPoint(double time, double ai, double mi,int state)
            {
                try
                {
                    this.time = time;
                    this.ai = ai;
                    this.mi = mi;
                    this.state = state;
                    this.dms2 = 0;
                    this.dms1 = 0;
                    this.araw = 0;
                    this.mr = 0;
                    this.ar = 0;
                    this.lb = 0;
                    this.mm = 0;
                    this.mc = 0;
                    this.am = 0;
                    this.ac = 0;
                    this.click = 0;
                    this.mode = 0;
                    this.valid = true;
                }
                catch
                {
                    valid = false;
                    this.time = 0;
                    this.mi = 0;
                    this.ai = 0;
                    this.araw = 0;
                    this.mr = 0;
                    this.ar = 0;
                    this.lb = 0;
                    this.state = 0;
                    this.mm = 0;
                    this.mc = 0;
                    this.am = 0;
                    this.ac = 0;
                    this.click = 0;
                    this.mode = 0;
                    this.dms1 = 0;
                    this.dms2 = 0;
                }
            }
            /// <summary>
            /// Angle comes before torque, as in the int-state overload; state stays 0.
            /// </summary>
            public WrenchCurveDataPoint(double time, double ai, double mi)
            {
                try
                {
                    this.time = time;
                    this.mi = mi;
                    this.ai = ai;
                    this.araw = 0;
                    this.mr = 0;
                    this.ar = 0;
                    this.lb = 0;
                    this.state = 0;
                    this.mm = 0;
                    this.mc = 0;
                    this.am = 0;
                    this.ac = 0;
                    this.click = 0;
                    this.mode = 0;
                    this.dms1 = 0;
                    this.dms2 = 0;
                    this.valid = true;
                }
                catch
                {
                    valid = false;
                    this.time = 0;
                    this.mi = 0;
                    this.ai = 0;
                    this.araw = 0;
                    this.mr = 0;
                    this.ar = 0;
                    this.lb = 0;
                    this.state = 0;
                    this.mm = 0;
                    this.mc = 0;
                    this.am = 0;
                    this.ac = 0;
                    this.click = 0;
                    this.mode = 0;
                    this.dms1 = 0;
                    this.dms2 = 0;
                }
            }
            /// <summary>
            /// No time argument, so time stays 0 and every point built this way has the same time
            /// value.
            /// </summary>
            public WrenchCurveDataPoint(double ai, double mi)
            {
                try
                {
                    this.mi = mi;
                    this.ai = ai;                    
                    this.time = 0;
                    this.araw = 0;
                    this.mr = 0;
                    this.ar = 0;
                    this.lb = 0;
                    this.state = 0;
                    this.mm = 0;
                    this.mc = 0;
                    this.am = 0;
                    this.ac = 0;
                    this.click = 0;
                    this.mode = 0;
                    this.dms1 = 0;
                    this.dms2 = 0;
                    this.valid = true;
                }
                catch
                {
                    valid = false;
                    this.time = 0;
                    this.mi = 0;
                    this.ai = 0;
                    this.araw = 0;
                    this.mr = 0;
                    this.ar = 0;
                    this.lb = 0;
                    this.state = 0;
                    this.mm = 0;
                    this.mc = 0;
                    this.am = 0;
                    this.ac = 0;
                    this.click = 0;
                    this.mode = 0;
                    this.dms1 = 0;
                    this.dms2 = 0;
                }
            }



            /// <summary>
            /// Maps a CurveDataType to its field; any type not listed in the switch falls through
            /// and reads as 0, which looks the same as a stored zero.
            /// </summary>
            public double Get_Data(CurveDataType type)
            {
                double result = 0;

                switch (type)
                {
                    case CurveDataType.Time:
                        result = this.time;
                        break;
                    case CurveDataType.Angle:
                        result = this.ai;
                        break;
                    case CurveDataType.Angle_Max:
                        result = this.am;
                        break;
                    case CurveDataType.Angle_Click:
                        result = this.ac;
                        break;
                    case CurveDataType.Torque:
                        result = this.mi;
                        break;
                    case CurveDataType.Torque_Max:
                        result = this.mm;
                        break;
                    case CurveDataType.Torque_Click:
                        result = this.mc;
                        break;
                    case CurveDataType.DMS1:
                        result = this.dms1;
                        break;
                    case CurveDataType.DMS2:
                        result = this.dms2;
                        break;
                    case CurveDataType.State:
                        result = this.state;
                        break;
                    case CurveDataType.Click:
                        result = this.click;
                        break;
                }

                return result;
            }

            /// <summary>
            /// Covers the same eleven types as Get_Data, but any other type returns false and
            /// changes nothing, so an unsupported type can be detected here though not in Get_Data.
            /// </summary>
            public bool Set_Data(CurveDataType type, double value)
            {
                bool result = true;


                switch (type)
                {
                    case CurveDataType.Time:
                        this.time = value;
                        break;
                    case CurveDataType.Angle:
                        this.ai = value;
                        break;
                    case CurveDataType.Angle_Max:
                        this.am = value;
                        break;
                    case CurveDataType.Angle_Click:
                        this.ac = value;
                        break;
                    case CurveDataType.Torque:
                        this.mi = value;
                        break;
                    case CurveDataType.Torque_Max:
                        this.mm = value;
                        break;
                    case CurveDataType.Torque_Click:
                        this.mc = value;
                        break;
                    case CurveDataType.DMS1:
                        this.dms1 = value;
                        break;
                    case CurveDataType.DMS2:
                        this.dms2 = value;
                        break;
                    case CurveDataType.State:
                        this.state = value;
                        break;
                    case CurveDataType.Click:
                        this.click = value;
                        break;                    
                    default:
                        result = false;
                        break;
                }

                return result;
            }

            /// <summary>
            /// Writes eleven keys, each under the type's description string, which is the key
            /// CurveDataPoint's typed accessors look up. araw, mr, ar, lb and mode get no key and
            /// are dropped, and Valid is not carried over either.
            /// </summary>
            public CurveDataPoint ToCurveDataPoint()
            {
                CurveDataPoint cdp = new CurveDataPoint();
                cdp.Add_Data(CurveDataType.Angle, this.ai);
                cdp.Add_Data(CurveDataType.Angle_Click, this.ac);
                cdp.Add_Data(CurveDataType.Angle_Max, this.am);
                cdp.Add_Data(CurveDataType.Click, this.click);                
                cdp.Add_Data(CurveDataType.DMS1, this.dms1);
                cdp.Add_Data(CurveDataType.DMS2, this.dms2);
                cdp.Add_Data(CurveDataType.State, this.state);
                cdp.Add_Data(CurveDataType.Time, this.time);
                cdp.Add_Data(CurveDataType.Torque, this.mi);
                cdp.Add_Data(CurveDataType.Torque_Click, this.mc);
                cdp.Add_Data(CurveDataType.Torque_Max, this.mm);

                return cdp;
            }
        }

        /// <summary>
        /// The stored form of a sample: an open set of named doubles, so a curve can hold columns
        /// of any name, such as those read from a text file. Typed accessors use
        /// CurveDataType.GetDescription() as the key, so a typed value and a string key with the
        /// same text are the same entry.
        /// </summary>
        public class CurveDataPoint
        {
            private Dictionary<string, double> data;

            /// <summary>
            /// Exposes the live dictionary; adding or changing entries through it bypasses
            /// Add_Data's duplicate check and Set_Data's existence check.
            /// </summary>
            public Dictionary<string, double> Data { get { return data; } }

            public CurveDataPoint()
            {
                this.data = new Dictionary<string, double>();
            }
            /// <summary>
            /// If both keys are equal, the second value is ignored, because Add_Data keeps the
            /// first.
            /// </summary>
            public CurveDataPoint(string custom1, double value1, string custom2, double value2)
            {
                this.data = new Dictionary<string, double>();
                this.Add_Data(custom1, value1);
                this.Add_Data(custom2, value2);
            }
            /// <summary>
            /// A new dictionary with the same keys and values, so later edits to either point do
            /// not show in the other; the instance sorts and Plot_All_DataPoints use it to hand out
            /// independent copies.
            /// </summary>
            public CurveDataPoint(Curve.CurveDataPoint cdp)
            {
                this.data = new Dictionary<string, double>(cdp.Data);
            }

            /// <summary>
            /// Adds only: an existing key keeps its value and the call returns false; Set_Data is
            /// the way to change a value.
            /// </summary>
            public bool Add_Data(CurveDataType type, double value)
            {
                string key = type.GetDescription();

                if (this.data.ContainsKey(key) == false)
                {
                    this.data.Add(key, value);
                    return true;
                }
                
                return false;
            }
            /// <summary>
            /// The same first-wins rule for arbitrary keys; this is how From_TXT_File keeps the
            /// first of two columns with the same header name. A null key throws
            /// ArgumentNullException from the dictionary.
            /// </summary>
            public bool Add_Data(string key, double value)
            {
                
                if (this.data.ContainsKey(key) == false)
                {
                    this.data.Add(key, value);
                    return true;
                }

                return false;
            }
            public double Get_Data(CurveDataType type)
            {
                string key = type.GetDescription();

                return Get_Data(key);
            }
            /// <summary>
            /// Null and missing keys both return 0 instead of throwing, which is why an unset axis
            /// selection, or a column a point lacks, reads as 0. Data.ContainsKey tells a stored 0
            /// from a missing entry, as the sort methods check.
            /// </summary>
            public double Get_Data(string key)
            {
                double result;
                if (key != null && this.data.TryGetValue(key, out result))
                {
                    return result;
                }

                return 0;
            }

            public bool Set_Data(CurveDataType type, double _value)
            {
                string key = type.GetDescription();
                return Set_Data(key, _value);
            }
            /// <summary>
            /// Updates only: a missing key is not created and the call returns false, the reverse
            /// of Add_Data.
            /// </summary>
            public bool Set_Data(string key, double _value)
            {
                if (this.data.ContainsKey(key))
                {
                    this.data[key] = _value;
                    return true;
                }

                return false;
            }
        }



        /// <summary>
        /// Backing field of Complete; writes go through the property so that setting true raises
        /// the event.
        /// </summary>
        private bool complete;

        /// <summary>
        /// The curve in its current order. toPlot is a FIFO of points not yet handed out by
        /// Next_Plot_DataPoint; after Append_DataPoint it holds the same instances as dataPoints,
        /// after Plot_All_DataPoints it holds copies.
        /// </summary>
        private List<CurveDataPoint> dataPoints;
        private List<CurveDataPoint> toPlot;

        /// <summary>
        /// Keys of the X and Y axes; both stay null until a selection is made or the first point is
        /// appended, and Set_Min_Max, the sorts and the fit helpers read values through them.
        /// </summary>
        private string selected_X_Axis;
        private string selected_Y_Axis;

        /// <summary>
        /// Stored and copied with the curve; Set_Min_Max and the sorts do not read them, and
        /// Append_DataPoint replaces null with an empty key.
        /// </summary>
        private string selected_X_Axis_Error;
        private string selected_Y_Axis_Error;

        public String Info { get; set; }
        public String ID { get; set; }
        

		/// <summary>
		/// Setting true raises CurveComplete every time, even when it was already true; setting
		/// false raises nothing. The constructor sets false, so creating a curve raises no event.
		/// </summary>
		public bool Complete
		{
			get { return complete; }
			set
			{
				complete = value;
				if(complete)
				{
                    try
                    {
                        CurveStatusReceived?.Invoke(this, new CurveEventArgs(CurveEventType.CurveComplete, this));
                    }
				    catch {}
				}
			}
		}
        /// <summary>
        /// Replacing the list recomputes the extent but leaves the plot queue as it was; only
        /// Plot_All_DataPoints queues the new points.
        /// </summary>
        public List<CurveDataPoint> DataPoints { get { return dataPoints; } set { dataPoints = value; Set_Min_Max(); } }
        public List<CurveDataPoint> DataPointsToPlot { get { return toPlot; } }

        /// <summary>
        /// This class only resets these two, in Plot_All_DataPoints; otherwise they are left to
        /// callers.
        /// </summary>
        public CurveDataPoint LastPlottedDataPoint { get; set; }
        public bool PreviousPlotted { get; set; }

        

        public string Selected_X_Axis { get { return selected_X_Axis; } }
        public string Selected_Y_Axis { get { return selected_Y_Axis; } }

        /// <summary>
        /// Stores the type's description string, the same key ToCurveDataPoint writes, so typed and
        /// string selections match.
        /// </summary>
        public void Select_Data_X_Axis(CurveDataType type)
        {
            Select_Data_X_Axis(type.GetDescription());
        }
        /// <summary>
        /// Stores the key without checking that any point has it, missing values then reading as 0,
        /// then recomputes the extent over all points and requeues every point, so each selection
        /// change makes two passes over the curve and restarts a running plot.
        /// </summary>
        public void Select_Data_X_Axis(string key)
        {
            this.selected_X_Axis = key;

            this.Set_Min_Max();
            this.Plot_All_DataPoints();
        }

        public void Select_Data_Y_Axis(CurveDataType type)
        {
            Select_Data_Y_Axis(type.GetDescription());
        }
        public void Select_Data_Y_Axis(string key)
        {
            this.selected_Y_Axis = key;

            this.Set_Min_Max();
            this.Plot_All_DataPoints();
        }

        public string Selected_X_Axis_Error { get { return selected_X_Axis_Error; } }
        public string Selected_Y_Axis_Error { get { return selected_Y_Axis_Error; } }

        public void Select_Data_X_Axis_Error(CurveDataType type)
        {
            Select_Data_X_Axis_Error(type.GetDescription());
        }
        /// <summary>
        /// The error keys do not enter Set_Min_Max, but the call still recomputes the extent and
        /// requeues all points, so a plot in progress starts over from the first point.
        /// </summary>
        public void Select_Data_X_Axis_Error(string key)
        {
            this.selected_X_Axis_Error = key;

            this.Set_Min_Max();
            this.Plot_All_DataPoints();
        }

        public void Select_Data_Y_Axis_Error(CurveDataType type)
        {
            Select_Data_Y_Axis_Error(type.GetDescription());
        }
        public void Select_Data_Y_Axis_Error(string key)
        {
            this.selected_Y_Axis_Error = key;

            this.Set_Min_Max();
            this.Plot_All_DataPoints();
        }

        /// <summary>
        /// Extent of the selected axes. With no points the minimums hold Double.MaxValue and the
        /// maximums Double.MinValue, the most negative double, so min &gt; max marks an empty
        /// extent, and the first appended point sets both ends.
        /// </summary>
        public double MinX { get; set; }
        public double MaxX { get; set; }
        public double MinY { get; set; }
        public double MaxY { get; set; }
        
        /// <summary>
        /// DataPoints is set through its property, which runs Set_Min_Max on the empty list and so
        /// sets the extent sentinels; toPlot is created only afterwards, which works because
        /// Set_Min_Max does not touch it.
        /// </summary>
        public Curve(string id)
        {
            this.ID = id;
            this.Info = "";
            this.Complete = false;
            this.DataPoints = new List<CurveDataPoint>();
            this.toPlot = new List<CurveDataPoint>();           
        }

        /// <summary>
        /// Empties both lists in place but keeps the extent, axis keys, Complete and the plot
        /// markers; the next Append_DataPoint then only widens the old extent, while Set_Min_Max on
        /// the empty list restores the sentinels.
        /// </summary>
        public void Clear()
        {
            this.toPlot.Clear();
            this.DataPoints.Clear();
        }

        /// <summary>
        /// Points are copied one by one through Append_DataPoint, which picks the first point's
        /// first key for X and Y; the four Select calls then overwrite that with the source's keys,
        /// a null selection staying null, and each call requeues all points, so the copy ends with
        /// a full queue of copied points. Setting Complete on the new curve raises its event before
        /// anyone can have subscribed.
        /// </summary>
        public Curve Copy()
		{
            Curve result = new Curve(this.ID);

            result.Info = this.Info;
            if(this.DataPoints != null)
            {
                foreach(CurveDataPoint dataPoint in this.DataPoints)
                {
                    result.Append_DataPoint(new CurveDataPoint(dataPoint));
                }
            }
            result.Complete = this.Complete;
            result.Select_Data_X_Axis(this.Selected_X_Axis);
            result.Select_Data_X_Axis_Error(this.Selected_X_Axis_Error);
            result.Select_Data_Y_Axis(this.Selected_Y_Axis);
            result.Select_Data_Y_Axis_Error(this.Selected_Y_Axis_Error);

			return result;
		}

        /// <summary>
        /// Full rescan: resets to the sentinels, then reads every point on the currently selected
        /// keys. A point lacking the key counts as 0, so X values -4 and -2 plus one point without
        /// the X key give MinX -4 and MaxX 0, not -2.
        /// </summary>
        public void Set_Min_Max()
        {
            this.MinX = Double.MaxValue;
            this.MaxX = Double.MinValue;
            this.MinY = Double.MaxValue;
            this.MaxY = Double.MinValue;
            for (int i = 0; i < this.DataPoints.Count; i++)
            {
                CurveDataPoint dp = this.DataPoints.ElementAt(i);
                double x = dp.Get_Data(selected_X_Axis);
                if (x > MaxX)
                {
                    MaxX = x;
                }
                if (x < MinX)
                {
                    MinX = x;
                }

                double y = dp.Get_Data(selected_Y_Axis);
                if (y > MaxY)
                {
                    MaxY = y;
                }
                if (y < MinY)
                {
                    MinY = y;
                }
            }
        }

        /// <summary>
        /// Removes and returns the oldest queued point, or null once the queue is empty;
        /// RemoveAt(0) shifts the remaining elements each time.
        /// </summary>
        public CurveDataPoint Next_Plot_DataPoint()
        {
            if (this.toPlot.Count > 0)
            {            
                CurveDataPoint result = this.toPlot.First();
                this.toPlot.RemoveAt(0);
                return result;
            }
            return null;
        }
       
		/// <summary>
		/// Goes through ToCurveDataPoint, so only the eleven keyed fields reach the curve.
		/// </summary>
		public void Append_DataPoint(WrenchCurveDataPoint dataPoint)
		{
			Append_DataPoint(dataPoint.ToCurveDataPoint());
		}
        /// <summary>
        /// The same instance goes into DataPoints and the plot queue, so a change to it shows in
        /// both. With no axis selected yet, X and Y both take the first key the new point's
        /// dictionary enumerates, so they start on the same column, and a point without keys leaves
        /// them null. The extent is widened from this one point instead of rescanned, so it can
        /// only grow; the event is raised last, once lists and extent are up to date.
        /// </summary>
        public void Append_DataPoint(CurveDataPoint dataPoint)
        {
			DataPoints.Add(dataPoint);            
            this.toPlot.Add(dataPoint);

            if (this.selected_X_Axis == null)
            {
                this.selected_X_Axis = dataPoint.Data.Keys.FirstOrDefault();
            }
            if (this.selected_Y_Axis == null)
            {
                this.selected_Y_Axis = dataPoint.Data.Keys.FirstOrDefault();
            }

            if (this.selected_X_Axis_Error == null)
            {
                this.selected_X_Axis_Error = "";
            }
            if (this.selected_Y_Axis_Error == null)
            {
                this.selected_Y_Axis_Error = "";
            }
            // Example: on an empty extent (MinX Double.MaxValue, MaxX Double.MinValue) a first
            // point with x = 2 passes both tests and sets MinX and MaxX to 2.
            double x = dataPoint.Get_Data(selected_X_Axis);            
            double y = dataPoint.Get_Data(this.Selected_Y_Axis);
            if (x > MaxX)
            {
                MaxX = x;
            }
            if (x < MinX)
            {
                MinX = x;
            }
            if (y > MaxY)
            {
                MaxY = y;
            }
            if (y < MinY)
            {
                MinY = y;
            }

            try
            {
                CurveStatusReceived?.Invoke(this, new CurveEventArgs(CurveEventType.Datapoint_Added, this));
            }
            catch { }
        }
		
        /// <summary>
        /// Sorts by whichever key is selected at call time; with a null key, Data.ContainsKey
        /// throws ArgumentNullException as soon as a second point is compared.
        /// </summary>
        public void Sort_Ascending_X_Axis()
        {
			Sort_Ascending(this.Selected_X_Axis);            
        }
        public void Sort_Ascending_Y_Axis()
        {
			Sort_Ascending(this.Selected_Y_Axis);
        }
        /// <summary>
        /// Builds the new order by insertion: a point goes to the front if its value is ≤ the
        /// current head, to the back if ≥ the tail, and otherwise before the first element it is
        /// strictly less than. Example with 5, 2, 8, 4: [5], then 2 to the front [2,5], 8 to the
        /// back [2,5,8], and 4 lands before 5, giving [2,4,5,8]. A value equal to the head goes in
        /// front of it, so ties do not keep their input order.
        /// </summary>
        private void Sort_Ascending(string dataKey)
        {
            List<CurveDataPoint> sorted = new List<CurveDataPoint>();
            foreach(CurveDataPoint dataPoint in DataPoints)
            {
                bool added = false;
                if (sorted.Count > 0)
                {
                    if (dataPoint.Data.ContainsKey(dataKey) && sorted[0].Data.ContainsKey(dataKey))
                    {
                        if (dataPoint.Get_Data(dataKey) <= sorted[0].Get_Data(dataKey))
                        {
                            sorted.Insert(0, dataPoint);
                            added = true;
                        }
                        else if (dataPoint.Get_Data(dataKey) >= sorted[sorted.Count - 1].Get_Data(dataKey))
                        {
                            sorted.Add(dataPoint);
                            added = true;
                        }

                    }

                    // When the new point or the element it is compared with lacks the key, the
                    // point is appended at the end and the scan stops, so keyless points collect
                    // at the back and a keyed point that meets one is appended there unsorted.
                    if (!added)
                    {
                        for (int i = 0; i < sorted.Count; i++)
                        {
                            if (dataPoint.Data.ContainsKey(dataKey) && sorted[i].Data.ContainsKey(dataKey))
                            {
                                if (dataPoint.Get_Data(dataKey) < sorted[i].Get_Data(dataKey))
                                {
                                    sorted.Insert(i, dataPoint);
                                    added = true;
                                    break;
                                }
                            }
                            else
                            {
                                sorted.Add(dataPoint);
                                added = true;
                                break;
                            }
                        }
                    }                                        
                }
                // Reached for the first point, when sorted is still empty, and as the final
                // fallback.
                if (!added)
                {
                    sorted.Add(dataPoint);
                }
            }
            // DataPoints is refilled with copies, so references taken before the sort no longer
            // belong to the curve; the extent needs no rescan as no value changed, and the plot
            // queue is rebuilt in the new order.
            this.DataPoints.Clear();
            foreach (CurveDataPoint p in sorted)
            {
                this.DataPoints.Add(new CurveDataPoint(p));
            }

            this.Plot_All_DataPoints();
        }

        public void Sort_Descending_X_Axis()
        {
			Sort_Descending(this.Selected_X_Axis);
        }
        public void Sort_Descending_Y_Axis()
		{
            Sort_Descending(this.Selected_Y_Axis);
		}
        /// <summary>
        /// Mirror of Sort_Ascending: ≥ head goes to the front, ≤ tail to the back, otherwise before
        /// the first element it is strictly greater than, and points that meet a missing key go to
        /// the front. Example with 5, 2, 8, 4: [5], 2 to the back [5,2], 8 to the front [8,5,2], 4
        /// lands before 2, giving [8,5,4,2].
        /// </summary>
        public void Sort_Descending(string dataKey)
        {
            List<CurveDataPoint> sorted = new List<CurveDataPoint>();
            for (int j = 0; j < this.DataPoints.Count; j++)
            {
                CurveDataPoint dataPoint = this.DataPoints.ElementAt(j);

                bool added = false;
                if (sorted.Count > 0)
                {
                    if (dataPoint.Data.ContainsKey(dataKey) && sorted[0].Data.ContainsKey(dataKey))
                    {
                        if (dataPoint.Get_Data(dataKey) >= sorted[0].Get_Data(dataKey))
                        {
                            sorted.Insert(0, dataPoint);
                            added = true;
                        }
                        else if (dataPoint.Get_Data(dataKey) <= sorted[sorted.Count - 1].Get_Data(dataKey))
                        {
                            sorted.Add(dataPoint);
                            added = true;
                        }
                    }
                    if (!added)
                    {
                        for (int i = 0; i < sorted.Count; i++)
                        {
                            if (dataPoint.Data.ContainsKey(dataKey) && sorted[i].Data.ContainsKey(dataKey))
                            {
                                if (dataPoint.Get_Data(dataKey) > sorted[i].Get_Data(dataKey))
                                {
                                    sorted.Insert(i, dataPoint);
                                    added = true;
                                    break;
                                }
                            }
                            else
                            {
                                sorted.Insert(0, dataPoint);
                                added = true;
                                break;
                            }
                        }

                    }
                }
                // The first point and the fallback go in at the front here, the opposite end from
                // the ascending sort.
                if (!added)
                {
                    sorted.Insert(0, dataPoint);
                }
            }
            this.DataPoints.Clear();
            for (int j = 0; j < sorted.Count; j++)
            {
                CurveDataPoint dataPoint = sorted.ElementAt(j);
                this.DataPoints.Add(new CurveDataPoint(dataPoint));
            }

            this.Plot_All_DataPoints();
        }

        /// <summary>
        /// Drops any undrawn queued points, requeues copies of every point in the current order and
        /// clears the last-plotted markers, so a consumer starts drawing again from scratch;
        /// because these are copies, edits to queued points do not reach DataPoints.
        /// </summary>
        public void Plot_All_DataPoints()
		{
			this.toPlot.Clear();
            this.LastPlottedDataPoint = null;
            this.PreviousPlotted = false;

			for(int i = 0; i < this.DataPoints.Count; i++)
			{
				CurveDataPoint dp = this.DataPoints.ElementAt(i);
                this.toPlot.Add(new CurveDataPoint(dp));
			}
		}
		
        /// <summary>
        /// Writes a header line of column keys and one line per point, tab-separated, with CRLF
        /// between lines and none at the end. Columns are the union of all keys, and a column first
        /// met at a later point gets empty cells for the earlier rows. Example, with columns
        /// enumerated A, B, C: points {A:1,B:2} and {A:3,C:4} give "A\tB\tC", "1\t2" and "3\t\t4",
        /// as trailing empty cells are trimmed. Any exception returns null; a curve without points
        /// gives an empty string.
        /// </summary>
        public string To_Text_File()
        {
            string result = "";
            // en-US formatting gives a dot decimal separator whatever the machine's culture;
            // From_TXT_File parses with the same culture, so numbers read back unchanged.
            System.Globalization.CultureInfo culture = new System.Globalization.CultureInfo("en-US");


            try
            {
                Dictionary<string, List<string>> dataLines = new Dictionary<string, List<string>>();
                foreach (CurveDataPoint dp in this.DataPoints)
                {
                    foreach (string key in dp.Data.Keys)
                    {
                        if (!dataLines.ContainsKey(key))
                        {
                            // The padding length is the row count of the first column, which
                            // equals the number of points already written because every column
                            // receives exactly one cell per point.
                            dataLines.Add(key, Enumerable.Repeat("", dataLines.Count > 0 ? dataLines.Values.First().Count : 0).ToList());
                        }
                    }
                    foreach (string key in dataLines.Keys)
                    {
                        if (dp.Data.ContainsKey(key))
                        {
                            // A "DateTime" column is read as an OLE Automation date and written as
                            // formatted text; From_TXT_File cannot convert that text back to a
                            // double, so on reading it back that cell fails and marks the curve
                            // incomplete.
                            if (key == "DateTime")
                            {
                                dataLines[key].Add(DateTime.FromOADate(dp.Data[key]).ToString("dd.MM.yyyy HH:mm:ss:fff"));
                            }
                            else
                            {
                                dataLines[key].Add(dp.Data[key].ToString(culture));
                            }
                        }
                        else
                        {
                            dataLines[key].Add("");
                        }
                    }
                }
                foreach(string key in dataLines.Keys)
                {
                    result += key + "\t";
                }
                result = result.TrimEnd('\t');
                // Without points no data row is written; otherwise the first column's count is the
                // row count for every column.
                if (dataLines.Keys.Count > 0 && dataLines.Values.First().Count>0)
                {
                    int count = dataLines.Values.First().Count;
                    for (int i = 0; i < count; i++)
                    {
                        string len = "\r\n";
                        foreach (List<string> values in dataLines.Values)
                        {                            
                            len += values[i] + "\t";
                        }
                        len = len.TrimEnd('\t');
                        result += len;
                    }
                }
                return result;
            }
            catch { }          
            return null;
        }

        /// <summary>
        /// Two layouts are accepted, chosen by whether the first non-empty line contains "Header"
        /// anywhere, ignoring case. The curve ID is the filename argument, and Complete ends true
        /// only if every cell converted.
        /// </summary>
        public static Curve From_TXT_File(string filename, string content)
        {
            System.Globalization.CultureInfo culture = new System.Globalization.CultureInfo("en-US");

            Curve result = new Curve(filename);
            bool errors = false;

            // Splitting on both CR and LF with empty entries removed accepts CRLF, LF or CR line
            // ends, but it also drops blank lines, so a blank line never acts as a separator.
            String[] lines = content.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);


            // Empty content yields an empty curve marked complete, with no axis selected.
            if (lines.Length == 0)
            {
                result.Complete = !errors;
                return result;
            }
            else if(System.Text.RegularExpressions.Regex.IsMatch(lines[0],"Header",System.Text.RegularExpressions.RegexOptions.IgnoreCase))
            {
                // Header layout: every line up to the exact line "[Columns]", the "Header" line
                // included, is appended to Info with CRLF; the next line holds the tab-separated
                // column names, and every later line except "[Data]" is a data row.
                bool headerFound = false;
                bool columnsFound = false;
                string[] columns = new string[] { };
                                
                foreach (string line in lines)
                {
                    try
                    {
                        if (!headerFound)
                        {
                            if (line != "[Columns]")
                            {
                                result.Info += line + "\r\n";
                            }
                            else
                            {
                                headerFound = true;
                            }
                        }
                        else if (!columnsFound)
                        {
                            // Names are taken as they stand, so spaces around them become part of
                            // the keys.
                            columns = line.Split('\t');
                            columnsFound = true;
                        }
                        else if (line != "[Data]")
                        {
                            CurveDataPoint datapoint = new CurveDataPoint();
                            string[] elements = line.Split(new char[] { '\t' });
                            // Each cell is parsed as an en-US double and stored under the column
                            // name at the same position. A bad number, or a cell beyond the last
                            // column where the array index throws, sets errors and skips just that
                            // cell; the row is still appended with the cells that parsed, and a
                            // repeated column name keeps the first value.
                            for (int i = 0; i < elements.Length; i++)
                            {
                                try
                                {
                                    datapoint.Add_Data(columns[i], Convert.ToDouble(elements[i], culture));
                                }
                                catch { errors = true; }
                            }
                            // Goes through Append_DataPoint, so the first row's first key becomes
                            // both X and Y axis, and a Datapoint_Added event is raised for each
                            // row.
                            result.Append_DataPoint(datapoint);
                        }
                    }
                    catch { }
                }
            }
            else
            {
                // Plain layout: the first line holds the column names and every other line is a
                // data row, parsed the same way; Info stays empty and a "[Data]" line is not
                // skipped.
                bool columnsFound = false;
                string[] columns = new string[] { };

                foreach (string line in lines)
                {
                    if (!columnsFound)
                    {
                        columns = line.Split('\t');
                        columnsFound = true;
                    }
                    else 
                    {
                        CurveDataPoint datapoint = new CurveDataPoint();
                        string[] elements = line.Split(new char[] { '\t' });
                        for (int i = 0; i < elements.Length; i++)
                        {
                            try
                            {
                                datapoint.Add_Data(columns[i], Convert.ToDouble(elements[i], culture));
                            }
                            catch { errors = true; }
                        }
                        result.Append_DataPoint(datapoint);
                    }                    
                }                
            }
            // Example: under columns "A\tB" the row "1.5\tabc" stores A = 1.5, leaves out B and
            // ends with Complete false.
            result.Complete = !errors;
            return result;
        }

        /// <summary>
        /// Sorts the given curve in place by the selected X key and returns the same instance; it
        /// needs at least one point, since DataPoints[0] on an empty list throws
        /// ArgumentOutOfRangeException. Unlike Sort_Ascending it keeps the original instances and
        /// does not refill the plot queue.
        /// </summary>
        public static Curve SortCurveAscending(Curve curve)
        {           
            List<CurveDataPoint> datapoints = new List<CurveDataPoint>();

            datapoints.Add(curve.DataPoints[0]);
            for (int i = 1; i < curve.DataPoints.Count; i++)
            {
                if (curve.DataPoints[i].Get_Data(curve.Selected_X_Axis) > datapoints.Last().Get_Data(curve.Selected_X_Axis))
                {
                    datapoints.Add(curve.DataPoints[i]);
                }
                else
                {
                    // Always inserts: the value is ≤ the last element, so the scan finds a place
                    // there at the latest; it goes before the first element it is ≤, so equal
                    // values end in reverse input order.
                    for (int j = 0; j < datapoints.Count; j++)
                    {
                        if (curve.DataPoints[i].Get_Data(curve.Selected_X_Axis) <= datapoints[j].Get_Data(curve.Selected_X_Axis))
                        {
                            datapoints.Insert(j, curve.DataPoints[i]);
                            break;
                        }
                    }
                }
            }
            // Clear has to come first: it empties the old list, and since the new list is a
            // separate object the points survive; assigning DataPoints then rescans the extent,
            // and the plot queue stays empty.
            curve.Clear();
            curve.DataPoints = datapoints;
            return curve;
        }
        
        /// <summary>
        /// Plain fit without a fixed slope.
        /// </summary>
        public static double[] FitLinearFunction(Curve curve, bool zeroIntercept)
        {
            return FitLinearFunction(curve, zeroIntercept, false, 0);
        }
        /// <summary>
        /// Collects (x, y) pairs on the selected axes, orders them by ascending x with the same
        /// insertion rule as SortCurveAscending while keeping each y with its x, and passes them to
        /// Math.FitLinear. zeroIntercept wins over _useFixedSlope, and _slope is used only when
        /// zeroIntercept is false. An empty curve skips the fit and returns two zeros; the curve
        /// itself is not reordered.
        /// </summary>
        public static double[] FitLinearFunction(Curve curve, bool zeroIntercept, bool _useFixedSlope, double _slope)
        {
            double[] result = new double[2];

            List<double> X = new List<double>();
            List<double> Y = new List<double>();
            for (int j = 0; j < curve.DataPoints.Count; j++)
            {
                X.Add(curve.DataPoints[j].Get_Data(curve.Selected_X_Axis));
                Y.Add(curve.DataPoints[j].Get_Data(curve.Selected_Y_Axis));
            }
            if (X.Count > 0 && Y.Count > 0)
            {
                List<double> xSorted = new List<double>();
                List<double> ySorted = new List<double>();


                xSorted.Add(X[0]);
                ySorted.Add(Y[0]);
                // Example: x = 3, 1, 2 with y = 30, 10, 20 become x = 1, 2, 3 and y = 10, 20, 30.
                for (int i = 1; i < X.Count; i++)
                {
                    if (X[i] > xSorted.Last())
                    {
                        xSorted.Add(X[i]);
                        ySorted.Add(Y[i]);
                    }
                    else
                    {
                        for (int j = 0; j < xSorted.Count; j++)
                        {
                            if (X[i] <= xSorted[j])
                            {
                                xSorted.Insert(j, X[i]);
                                ySorted.Insert(j, Y[i]);
                                break;
                            }
                        }
                    }
                }
                X.Clear();
                X = xSorted;
                Y.Clear();
                Y = ySorted;

				if (zeroIntercept)
				{
				    result = Math.FitLinear(X.ToArray(), Y.ToArray(), true);
				}
                else if(_useFixedSlope)
                {
                    result = Math.FitLinear(X.ToArray(), Y.ToArray(), _slope);
                }
				else
				{
				    result = Math.FitLinear(X.ToArray(), Y.ToArray(), false);
				}

            }

            return result;
        }
        /// <summary>
        /// Estimates the x position of the Y peak: it finds the largest Y, takes the run of points
        /// around it whose Y is at least 80% of that maximum, fits a parabola through them with
        /// Math.FitParabola and returns the vertex x. Returns -1 when no fit is made, and needs at
        /// least one point, because Max() throws InvalidOperationException on an empty array.
        /// </summary>
        public static double FitParabola(Curve curve)
        {
            double result = -1;
            int darrayLength = curve.DataPoints.Count;
            double[] YValues = new double[darrayLength];
            for (int i = 0; i < YValues.Length; i++)
            {
                YValues[i] = curve.DataPoints[i].Get_Data(curve.Selected_Y_Axis);
            }

            double YMax = YValues.Max();
			int IndexMax = Math.GetFirstIndexOfValue(YValues, YMax);

            // With a negative maximum, 0.8·YMax lies above it, so even the peak is below the
            // threshold: for YMax = -10 the threshold is -8, both walks stop at the peak, nothing
            // is collected and -1 is returned.
            if (IndexMax >= 0)
            {
                List<double> ysorted = new List<double>();
                List<double> xsorted = new List<double>();

                int indexxmin = 0;
                int indexxmax = darrayLength - 1;

                // Each walk stops at the first point below the threshold on its side of the peak;
                // when none is found, the window reaches the end of the array.
                for (int i = IndexMax; i >= 0; i--)
                {
                    if (YValues[i] < YMax * 0.8)//20%
                    {
                        indexxmin = i;
                        break;
                    }
                }

                for (int i = IndexMax; i < darrayLength; i++)
                {
                    if (YValues[i] < YMax * 0.8)//20%
                    {
                        indexxmax = i;
                        break;
                    }
                }

                // Inside the window only the two boundary points can fall below the threshold, so
                // this keeps exactly the run around the peak. Example: Y = 1, 5, 9, 10, 9, 6, 2
                // gives YMax 10 at index 3, threshold 8, window 1 to 5, and fits indices 2, 3 and
                // 4.
                for (int i = indexxmin; i <= indexxmax; i++)
                {
                    if (YValues[i] >= YMax * 0.8)
                    {
                        xsorted.Add(curve.DataPoints[i].Get_Data(curve.Selected_X_Axis));
                        ysorted.Add(curve.DataPoints[i].Get_Data(curve.Selected_Y_Axis));
                    }
                }

                if (xsorted.Count > 0 && ysorted.Count > 0)
                {
					double[] parabolicParameters = Math.FitParabola(xsorted.ToArray(), ysorted.ToArray());

                    // -p[1] / (2·p[0]) is the turning-point x of a quadratic whose x² coefficient
                    // is p[0] and x coefficient p[1]; a zero p[0] gives infinity or NaN.
                    result = (-1.0) * parabolicParameters[1] / (2 * parabolicParameters[0]);
                }
            }
            return result;
        }
    }
}
