/*
 * Holds the summary of one recorded curve, read from a text line. Parse matches six
 * whitespace-separated fields (number, date, time, status word, mode code, point count) and fills
 * the properties from them. On a line that does not match, it returns false and leaves the
 * properties unchanged.
 */
using System;
using System.Text.RegularExpressions;

using Zenmelor.Devices;

namespace Zenmelor.Data
{
    internal class CurveInfo
    {
        #region Properties

        public int ID
        {
            get;
            set;
        }

        public string Status
        {
            get;
            set;
        }

        public Measurement_Mode Mode
        {
            get;
            set;
        }

        public int Datapoints
        {
            get;
            set;
        }

        public DateTime Created
        {
            get;
            set;
        }

        #endregion

        #region Construction / Destruction

        /// <summary>
        /// default constructor
        /// </summary>
        public CurveInfo()
        {
            // These defaults remain until Parse succeeds.
            ID = 0;
            Status = "n.d.";
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Parses the specified data for curve info
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="type">The device type.</param>
        /// <returns>true if data succesfully parsed</returns>
        public bool Parse(string data,
                          DeviceType type)
        {
            bool result = false;

            // Match the data
            Match s = Regex.Match(
                data,
                @"(\d+)\s+([\.\d]+)\s+([\:\d]+)\s+(\w+)\s+(\w+)\s+(\d+)",
                RegexOptions.IgnoreCase);

            // Only parse on success
            if (s.Success)
            {
                // Parse Data
                this.ID = Convert.ToInt32(s.Groups[1].Value);
                // The regex accepts any digits and dots, so a match such as "1.2.2020" still makes
                // ParseExact throw, which needs two-digit day and month; ID is already overwritten
                // by then.
                this.Created = DateTime.ParseExact(
                    s.Groups[2].Value + " " + s.Groups[3].Value,
                    "dd.MM.yyyy HH:mm:ss", null);
                this.Status = s.Groups[4].Value;
                // Mode codes are case-insensitive here; for example "m1" gives Torque, and unknown
                // codes give TorqueAngle.
                this.Mode = Data.Get_Measurement_Mode(s.Groups[5].Value);
                this.Datapoints = Convert.ToInt32(s.Groups[6].Value);

                // Set Result to true
                result = true;
            }

            return result;
        }

        #endregion
    }
}
