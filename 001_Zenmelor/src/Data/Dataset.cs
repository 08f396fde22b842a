/*
 * Turns one line of text from a torque wrench or related device into a Dataset record. Parse picks
 * regular expressions by DeviceType, copies the captured groups into the properties, then decodes
 * hexadecimal status words into bit arrays and into the SSC and WSC message lists. The wrench
 * types try up to four line layouts in turn, and each other device type has a single layout. Parse
 * returns true only when a layout matched and its conversions finished; a failed conversion
 * returns false, except in the job-number block of the second wrench layout, which is skipped
 * silently. ToString returns the last raw line, and the nested enums and structs describe the
 * messages, filter choices and wrench status that callers read afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Text.RegularExpressions;

using Zenmelor.Devices;
using Zenmelor.Utils;

namespace Zenmelor.Data
{
    /// <summary>
    /// Holds the fields of one measurement. An instance can be reused by calling Parse again, but
    /// Parse only resets the message lists, the removed flag, Mode and the raw text. Any property
    /// that a later layout does not assign keeps the value from the earlier call.
    /// </summary>
    public class Dataset
    {
        /// <summary>
        /// The three names are only set by the first wrench layout, and Status_String is not set by
        /// the TorqueTester layout. Records from those other layouts therefore show these "-"
        /// placeholders.
        /// </summary>
        public Dataset()
        {
            this.Bolt_Name = "-";
            this.Station_Name = "-";
            this.Group_Name = "-";
            this.Status_String = "-";
        }

        /// <summary>
        /// Raw text passed to the last Parse call, kept only for ToString; null until Parse runs.
        /// </summary>
        private string dataString = null;

        /// <summary>
        /// Matches data against the layouts for type and fills this object in place. Returns false
        /// when nothing matches, when type has no case, or when a conversion throws. Properties
        /// assigned before such a failure keep their new values, so a false result can leave the
        /// object partly filled.
        /// </summary>
        public bool Parse(String data, DeviceType type)
        {
            try
            {

                // Cleared first so that messages and the removed flag from an earlier call never
                // mix into this result. Mode falls back to TorqueAngle for layouts that do not
                // read a mode.
                this.Removed_by_filter = false;
                dataString = data;
                this.SSC = new List<SSC_Messages>();
                this.WSC = new List<WSC_Messages>();
                this.Mode = Measurement_Mode.TorqueAngle;

                // Set to true only as the last step of a branch whose conversions all finished.
                bool parsed = false;

                Match match;

                // A DeviceType with no case here leaves parsed false, so the method returns false.
                switch (type)
                {
                    // All wrench types share one cascade: a long layout with a free-text user-ID
                    // tail, the same layout with an optional single trailing word, a short layout
                    // with the wrench status after the time, and a minimal layout without status
                    // bits. The first match wins. The first pattern needs at least one character
                    // after the last number, so it claims every line that has a tail.
                    case DeviceType.FSH4:
                    case DeviceType.MWR:
                    case DeviceType.Focus6x:
                    case DeviceType.Focus61:
                    case DeviceType.Focus60:
                    case DeviceType.FSB:
                    case DeviceType.FSBii:
                        // Groups, in order: 1–2 serial numbers, 4 base ID, 5 station and group
                        // digits, 6 wrench type in hex, 7–8 date and time, 9 ID, 10 mode, 11
                        // status text, 12 status hex, 13 wrench status hex, 14–16 identifiers, 17
                        // sequence/job number, 18–21 counters, 23 unit, 24–34 decimal values, and
                        // 36 holds everything left as the user-ID text. The pattern is not
                        // anchored, so text before a match is ignored.
                        match = Regex.Match(data, @"(\w+)\s+(\w+)\s+(\w+)\s+(\d+)\s+(\d+)\s+(\w+)\s+([\d\.]+)\s+([\d\:]+)\s+(\d+)\s+(\w+)\s+(!?\w+)\s+(\w+)\s+(\w+)\s+([\w_-]+)\s+([\w_-]+)\s+([\w_-]+)\s+(\d+)\s+(\d+)\s+(\d+)\s+(\d+)\s+(\d+)\s+(\d+)\s+([\w\.]+)\s+([-\d\x2e]+)\s+([-\d\x2e]+)\s+([-\d\x2e]+)\s+([-\d\x2e]+)\s+([-\d\x2e]+)\s+([-\d\x2e]+)\s+([-\d\x2e]+)\s+([-\d\x2e]+)\s+([-\d\x2e]+)\s+([-\d\x2e]+)\s+([-\d\x2e]+)\s+([-\d\x2e]+)\s+([\w\W]+)", RegexOptions.IgnoreCase | RegexOptions.Compiled);
                        if (match.Success)
                        {
                            // Decimal values are read with the en-US culture, so "12.5" becomes
                            // 12.5 whatever the machine culture is.
                            System.Globalization.CultureInfo cultEnConvert = new System.Globalization.CultureInfo("en-US");

                            // Date and time are joined with one space to fit the exact format
                            // day.month.four-digit-year plus hours:minutes:seconds. The null
                            // provider lets the current culture resolve the format. A mismatch
                            // throws and ends the parse with false.
                            this.DateTime = DateTime.ParseExact(match.Groups[7].Value + " " + match.Groups[8].Value, "dd.MM.yyyy HH:mm:ss", null);
                            this.SerialNumber_Base = match.Groups[1].Value;
                            this.SerialNumber = match.Groups[2].Value;
                            // Group 5 carries two digits: the first is the station and the second
                            // is the group, so "23" gives Station 2 and Group 3. A one-digit value
                            // makes Substring(1, 1) throw, which fails the whole parse, and digits
                            // after the second are ignored.
                            this.Station = Convert.ToInt32(match.Groups[5].Value.Substring(0, 1));
                            this.Group = Convert.ToInt32(match.Groups[5].Value.Substring(1, 1));
                            // The wrench type code is read as base 16, so "1A" becomes 26 before
                            // the lookup.
                            this.Wrench_Type = Device.Get_WrenchType(Convert.ToInt32(match.Groups[6].Value, 16));
                            // Starts empty so the Length checks further down see zero parts if the
                            // split below is abandoned.
                            string[] userID = new string[] { };

                            try
                            {
                                // Splits the tail on single spaces: part 0 is the station name,
                                // part 1 the group name, part 2 the bolt name, and part 3 a job
                                // number read further down. Missing parts leave those names at
                                // their earlier values. Two spaces in a row produce an empty part
                                // that shifts every later name by one.
                                userID = match.Groups[36].Value.Split(' ');
                                if (userID.Length >= 1)
                                {
                                    this.Station_Name = userID[0];
                                }
                                if (userID.Length >= 2)
                                {
                                    this.Group_Name = userID[1];
                                }
                                if (userID.Length >= 3)
                                {
                                    this.Bolt_Name = userID[2];
                                }
                            }
                            catch
                            {
                                // On failure all three names return to the same placeholder the
                                // constructor uses.
                                this.Station_Name = "-";
                                this.Group_Name = "-";
                                this.Bolt_Name = "-";
                            }

                            // These groups hold digits only, so the only failure is a value above
                            // UInt32.MaxValue, which ends the parse with false.
                            this.ID = Convert.ToUInt32(match.Groups[9].Value);
                            this.ID_Base = Convert.ToUInt32(match.Groups[4].Value);
                            // Groups 25–28 are torque and 29–32 are angle, each in the order
                            // maximum, click, lower limit, upper limit; group 24 is the snug
                            // point.
                            this.Torque_Max = Convert.ToDecimal(match.Groups[25].Value, cultEnConvert);
                            this.Torque_Click = Convert.ToDecimal(match.Groups[26].Value, cultEnConvert);
                            this.Torque_Lower_Limit = Convert.ToDecimal(match.Groups[27].Value, cultEnConvert);
                            this.Torque_Upper_Limit = Convert.ToDecimal(match.Groups[28].Value, cultEnConvert);
                            this.Angle_Max = Convert.ToDecimal(match.Groups[29].Value, cultEnConvert);
                            this.Angle_Click = Convert.ToDecimal(match.Groups[30].Value, cultEnConvert);
                            this.Angle_Lower_Limit = Convert.ToDecimal(match.Groups[31].Value, cultEnConvert);
                            this.Angle_Upper_Limit = Convert.ToDecimal(match.Groups[32].Value, cultEnConvert);
                            this.Snugpoint = Convert.ToDecimal(match.Groups[24].Value, cultEnConvert);
                            // The status hex becomes a bit array whose length bounds the SSC loop
                            // below, where bit i is cast to SSC_Messages value i.
                            this.Status = Utils.Utils.HexToBitArray(match.Groups[12].Value, 16);
                            this.Status_String = match.Groups[11].Value;
                            // The three identifiers are copied verbatim, and hyphens and
                            // underscores are allowed by the pattern.
                            this.IDN1 = match.Groups[14].Value;
                            this.IDN2 = match.Groups[15].Value;
                            this.IDN3 = match.Groups[16].Value;

                            // The sequence number is zero-padded to ten digits and cut by
                            // position. For example, "3012340005" gives Sequence_ID 3 and Bolt_ID
                            // 5. Positions count from the left, so a value with more than ten
                            // digits shifts every field, and one above Int64 range throws.
                            string sequence_job = String.Format("{0:0000000000}", Convert.ToInt64(match.Groups[17].Value));
                            // The first digit alone is the sequence ID.
                            this.Sequence_ID = Convert.ToInt32(sequence_job.Substring(0, 1));

                            // With a fourth user-ID part, the job and step come from that part,
                            // and digits 2–6 of the sequence number become the counter. Without
                            // it, digits 2–4 are the job, 5–6 the step, and the counter is 0. For
                            // "3012340005": with no fourth part, Job_ID is 12 and JobStep 34; with
                            // one, Sequence_Counter is 1234.
                            if (userID.Length > 3)
                            {
                                // The fourth part must be an integer, or Convert throws and the
                                // parse fails. It is padded to five digits, so "305" becomes
                                // "00305", giving Job_ID 3 and JobStep 5; a value over five digits
                                // shifts the split.
                                string job = String.Format("{0:00000}", Convert.ToInt32(userID[3]));
                                this.Job_ID = Convert.ToInt32(job.Substring(0, 3));
                                this.JobStep = Convert.ToInt32(job.Substring(3, 2));

                                this.Sequence_Counter = Convert.ToInt32(sequence_job.Substring(1, 5));
                            }
                            else
                            {
                                this.Job_ID = Convert.ToInt32(sequence_job.Substring(1, 3));
                                this.JobStep = Convert.ToInt32(sequence_job.Substring(4, 2));
                                this.Sequence_Counter = 0;
                            }

                            // The last four of the ten digits, so "0005" gives Bolt_ID 5.
                            this.Bolt_ID = Convert.ToInt32(sequence_job.Substring(6, 4));

                            // Groups 18–21 fill the four counters as plain integers.
                            this.IIO = Convert.ToInt32(match.Groups[18].Value);
                            this.INO = Convert.ToInt32(match.Groups[19].Value);
                            this.SIO = Convert.ToInt32(match.Groups[20].Value);
                            this.MNO = Convert.ToInt32(match.Groups[21].Value);

                            // The unit text and the mode text are handed to lookups on Data, which
                            // decide the enum values.
                            this.Unit = Data.Get_Measuring_Unit(match.Groups[23].Value);
                            this.Mode = Data.Get_Measurement_Mode(match.Groups[10].Value);
                            // Measured time and its upper limit come from groups 33 and 34, with
                            // the same en-US decimal rule.
                            this.Time_Measurement = Convert.ToDecimal(match.Groups[33].Value, cultEnConvert);
                            this.Time_Upper_Limit = Convert.ToDecimal(match.Groups[34].Value, cultEnConvert);

                            // Each set status bit adds one message whose number equals the bit
                            // index, so bit 3 adds Angle_Above_Limit.
                            for (int i = 0; i < this.Status.Length; i++)
                            {
                                if (this.Status[i] == true)
                                {
                                    this.SSC.Add((SSC_Messages)i);
                                }
                            }

                            // The wrench status word feeds the battery level, the removed flag and
                            // the WSC list below.
                            BitArray tmp = Utils.Utils.HexToBitArray(match.Groups[13].Value, 16);

                            // Bits 4, 5 and 6 are packed into a small bit array and converted back
                            // to an integer through hex, giving the raw battery level.
                            int voltage = Convert.ToInt32(Utils.Utils.BitArrayToHex(new BitArray(new bool[3] { tmp[4], tmp[5], tmp[6] })), 16);
                            // Scales the level by 100/7: level 7 gives 100, level 3 gives 42.86
                            // and so 43, and level 5 gives 71. For integer levels, 100·v/7 never
                            // ends in exactly .5, so the midpoint mode never changes a result.
                            voltage = (int)Math.Round(1.0 / 7.0 * 100 * voltage, 0, MidpointRounding.ToEven);

                            // Keeps the whole bit array together with the percentage so callers
                            // can read other bits later.
                            this.Status_Wrench = new WrenchStatus(tmp,voltage);

                            // Bit 15 marks the dataset as removed; the WSC loop below also adds
                            // the Removed message for the same bit.
                            if (tmp[15] == true)
                            {
                                this.Removed_by_filter = true;
                            }
                            // Bits 0 and 1 encode the sequence result: 00 means not defined, 10
                            // means IO, and 01 means NIO, with bit 0 written first. When both bits
                            // are set, no sequence message is added.
                            if (tmp[0] == false && tmp[1] == false)
                            {
                                this.WSC.Add(WSC_Messages.Sequence_not_defined);
                            }
                            else if (tmp[0] == true && tmp[1] == false)
                            {
                                this.WSC.Add(WSC_Messages.Sequence_IO);
                            }
                            else if (tmp[0] == false && tmp[1] == true)
                            {
                                this.WSC.Add(WSC_Messages.Sequence_NIO);
                            }

                            // From bit 7 up, bit i becomes WSC_Messages value i, so bit 7 adds
                            // Low_battery and bit 13 adds Multibolt. Bits 2–6 are skipped here,
                            // and 4–6 were already used for the battery.
                            for (int i = 7; i < tmp.Length; i++)
                            {
                                if (tmp[i] == true)
                                {
                                    this.WSC.Add((WSC_Messages)i);
                                }
                            }

                            // Reached only after every conversion in this branch succeeded.
                            parsed = true;
                        }
                        else
                        {
                            // Same first 35 groups as the first wrench pattern, but the tail is
                            // optional whitespace plus an optional word. Lines that end right
                            // after the last number therefore match here.
                            match = Regex.Match(data, @"(\w+)\s+(\w+)\s+(\w+)\s+(\d+)\s+(\d+)\s+(\w+)\s+([\d\.]+)\s+([\d\:]+)\s+(\d+)\s+(\w+)\s+(!?\w+)\s+(\w+)\s+(\w+)\s+([\w_-]+)\s+([\w_-]+)\s+([\w_-]+)\s+(\d+)\s+(\d+)\s+(\d+)\s+(\d+)\s+(\d+)\s+(\d+)\s+([\w\.]+)\s+([-\d\x2e]+)\s+([-\d\x2e]+)\s+([-\d\x2e]+)\s+([-\d\x2e]+)\s+([-\d\x2e]+)\s+([-\d\x2e]+)\s+([-\d\x2e]+)\s+([-\d\x2e]+)\s+([-\d\x2e]+)\s+([-\d\x2e]+)\s+([-\d\x2e]+)\s+([-\d\x2e]+)\s*(\w*)", RegexOptions.IgnoreCase | RegexOptions.Compiled);
                            if (match.Success)
                            {
                                System.Globalization.CultureInfo cultEnConvert = new System.Globalization.CultureInfo("en-US");

                                // Groups 1–16 and 18–21 and 23–34 map exactly as in the first
                                // wrench layout. This layout has no user-ID names, so the names
                                // keep their earlier values.
                                this.DateTime = DateTime.ParseExact(match.Groups[7].Value + " " + match.Groups[8].Value, "dd.MM.yyyy HH:mm:ss", null);
                                this.SerialNumber_Base = match.Groups[1].Value;
                                this.SerialNumber = match.Groups[2].Value;
                                this.Station = Convert.ToInt32(match.Groups[5].Value.Substring(0, 1));
                                this.Group = Convert.ToInt32(match.Groups[5].Value.Substring(1, 1));
                                this.Wrench_Type = Device.Get_WrenchType(Convert.ToInt32(match.Groups[6].Value, 16));
                                this.ID = Convert.ToUInt32(match.Groups[9].Value);
                                this.ID_Base = Convert.ToUInt32(match.Groups[4].Value);
                                this.Torque_Max = Convert.ToDecimal(match.Groups[25].Value, cultEnConvert);
                                this.Torque_Click = Convert.ToDecimal(match.Groups[26].Value, cultEnConvert);
                                this.Torque_Lower_Limit = Convert.ToDecimal(match.Groups[27].Value, cultEnConvert);
                                this.Torque_Upper_Limit = Convert.ToDecimal(match.Groups[28].Value, cultEnConvert);
                                this.Angle_Max = Convert.ToDecimal(match.Groups[29].Value, cultEnConvert);
                                this.Angle_Click = Convert.ToDecimal(match.Groups[30].Value, cultEnConvert);
                                this.Angle_Lower_Limit = Convert.ToDecimal(match.Groups[31].Value, cultEnConvert);
                                this.Angle_Upper_Limit = Convert.ToDecimal(match.Groups[32].Value, cultEnConvert);
                                this.Snugpoint = Convert.ToDecimal(match.Groups[24].Value, cultEnConvert);
                                this.Status = Utils.Utils.HexToBitArray(match.Groups[12].Value, 16);
                                this.Status_String = match.Groups[11].Value;
                                this.IDN1 = match.Groups[14].Value;
                                this.IDN2 = match.Groups[15].Value;
                                this.IDN3 = match.Groups[16].Value;
                                // This layout takes the sequence ID from group 22 instead of from
                                // the first digit of the sequence number.
                                this.Sequence_ID = Convert.ToInt32(match.Groups[22].Value);

                                // Failures in this block are swallowed, so Job_ID and JobStep can
                                // keep earlier values while Parse still returns true.
                                try
                                {
                                    // Padded to at least six digits, and the job and step are cut
                                    // from the end: "12345" becomes "012345", giving Job_ID 123
                                    // and JobStep 45. Only the last six digits count, so
                                    // "98765432" gives 7654 and 32.
                                    string sequence_job = String.Format("{0:000000}", Convert.ToInt64(match.Groups[17].Value));
                                    this.Job_ID = Convert.ToInt32(sequence_job.Substring(sequence_job.Length - 6, 4));
                                    this.JobStep = Convert.ToInt32(sequence_job.Substring(sequence_job.Length - 2, 2));

                                    // Bolt_ID is always 0 for this layout. Sequence_Counter is not
                                    // assigned here, so it keeps its earlier value.
                                    this.Bolt_ID = 0;
                                }
                                catch
                                {
                                }

                                this.IIO = Convert.ToInt32(match.Groups[18].Value);
                                this.INO = Convert.ToInt32(match.Groups[19].Value);
                                this.SIO = Convert.ToInt32(match.Groups[20].Value);
                                this.MNO = Convert.ToInt32(match.Groups[21].Value);

                                this.Unit = Data.Get_Measuring_Unit(match.Groups[23].Value);
                                this.Mode = Data.Get_Measurement_Mode(match.Groups[10].Value);
                                this.Time_Measurement = Convert.ToDecimal(match.Groups[33].Value, cultEnConvert);
                                this.Time_Upper_Limit = Convert.ToDecimal(match.Groups[34].Value, cultEnConvert);

                                // Same one-to-one mapping from status bit to SSC message as in the
                                // first wrench layout.
                                for (int i = 0; i < this.Status.Length; i++)
                                {
                                    if (this.Status[i] == true)
                                    {
                                        this.SSC.Add((SSC_Messages)i);
                                    }
                                }

                                // The battery level, removed flag and WSC messages follow the same
                                // bit rules as the first wrench layout.
                                BitArray tmp = Zenmelor.Utils.Utils.HexToBitArray(match.Groups[13].Value, 16);

                                int voltage = Convert.ToInt32(Utils.Utils.BitArrayToHex(new BitArray(new bool[3] { tmp[4], tmp[5], tmp[6] })), 16);
                                voltage = (int)Math.Round(1.0 / 7.0 * 100 * voltage, 0, MidpointRounding.ToEven);

                                this.Status_Wrench = new WrenchStatus(tmp, voltage);

                                if (tmp[15] == true)
                                {
                                    this.Removed_by_filter = true;
                                }
                                if (tmp[0] == false && tmp[1] == false)
                                {
                                    this.WSC.Add(WSC_Messages.Sequence_not_defined);
                                }
                                else if (tmp[0] == true && tmp[1] == false)
                                {
                                    this.WSC.Add(WSC_Messages.Sequence_IO);
                                }
                                else if (tmp[0] == false && tmp[1] == true)
                                {
                                    this.WSC.Add(WSC_Messages.Sequence_NIO);
                                }

                                for (int i = 7; i < tmp.Length; i++)
                                {
                                    if (tmp[i] == true)
                                    {
                                        this.WSC.Add((WSC_Messages)i);
                                    }
                                }

                                parsed = true;
                            }
                            else
                            {
                                // Short wrench layout: group 1 ID, 2–10 decimals, 11 status hex,
                                // 12 status text, 13–14 date and time, and 15 wrench status hex
                                // after one or more non-word characters.
                                match = Regex.Match(data, @"(\d+)\s+([-\d\x2e]+)\s+([-\d\x2e]+)\s+([-\d\x2e]+)\s+([-\d\x2e]+)\s+([-\d\x2e]+)\s+([-\d\x2e]+)\s+([-\d\x2e]+)\s+([-\d\x2e]+)\s+([-\d\x2e]+)\s+(\w+)\s+(!?\w+)\s+([\w\x2e]+)\s+([\w\x3a]+)\W+(\w+)", RegexOptions.IgnoreCase | RegexOptions.Compiled);
                                if (match.Success)
                                {
                                    System.Globalization.CultureInfo cultEnConvert = new System.Globalization.CultureInfo("en-US");

                                    this.DateTime = DateTime.ParseExact(match.Groups[13].Value + " " + match.Groups[14].Value, "dd.MM.yyyy HH:mm:ss", null);
                                    this.ID = Convert.ToUInt32(match.Groups[1].Value);
                                    // This layout has no base ID, so ID_Base is 0.
                                    this.ID_Base = 0;
                                    // Decimals run torque maximum, click, lower limit, upper
                                    // limit, then the same four for angle, with the snug point
                                    // last.
                                    this.Torque_Max = Convert.ToDecimal(match.Groups[2].Value, cultEnConvert);
                                    this.Torque_Click = Convert.ToDecimal(match.Groups[3].Value, cultEnConvert);
                                    this.Torque_Lower_Limit = Convert.ToDecimal(match.Groups[4].Value, cultEnConvert);
                                    this.Torque_Upper_Limit = Convert.ToDecimal(match.Groups[5].Value, cultEnConvert);
                                    this.Angle_Max = Convert.ToDecimal(match.Groups[6].Value, cultEnConvert);
                                    this.Angle_Click = Convert.ToDecimal(match.Groups[7].Value, cultEnConvert);
                                    this.Angle_Lower_Limit = Convert.ToDecimal(match.Groups[8].Value, cultEnConvert);
                                    this.Angle_Upper_Limit = Convert.ToDecimal(match.Groups[9].Value, cultEnConvert);
                                    this.Snugpoint = Convert.ToDecimal(match.Groups[10].Value, cultEnConvert);
                                    this.Status = Utils.Utils.HexToBitArray(match.Groups[11].Value, 16);
                                    this.Status_String = match.Groups[12].Value;

                                    BitArray tmp = Utils.Utils.HexToBitArray(match.Groups[15].Value, 16);

                                    // In this layout the battery level sits in bits 12–14 of the
                                    // wrench status word rather than 4–6.
                                    int voltage = Convert.ToInt32(Utils.Utils.BitArrayToHex(new BitArray(new bool[3] { tmp[12], tmp[13], tmp[14] })), 16);
                                    voltage = (int)Math.Round(1.0 / 7.0 * 100 * voltage, 0, MidpointRounding.ToEven);

                                    // Here the wrench status word only feeds Status_Wrench. No
                                    // removed flag, sequence state or WSC bits are read from it.
                                    this.Status_Wrench = new WrenchStatus(tmp, voltage);

                                    // The unit is fixed to Nm, and Mode stays at the TorqueAngle
                                    // value set on entry.
                                    this.Unit = Measuring_Unit.Nm;

                                    // Status bits are decoded in pairs and singles through a table
                                    // rather than cast. Bits 1, 3 and 5 have no case because each
                                    // is read together with the even bit before it.
                                    for (int i = 0; i < this.Status.Length; i++)
                                    {
                                        switch (i)
                                        {
                                            // Bits 14 and 15 are ignored in this layout.
                                            case 14:
                                                break;
                                            case 15:
                                                break;
                                            case 0:
                                                // Torque pair: 11 means above the limit, 01 means
                                                // below, and 10 or 00 adds nothing.
                                                if (this.Status[i] == true && this.Status[i + 1] == true)
                                                {
                                                    this.SSC.Add(SSC_Messages.Torque_Above_Limit);
                                                }
                                                else if (this.Status[i] == false && this.Status[i + 1] == true)
                                                {
                                                    this.SSC.Add(SSC_Messages.Torque_Below_Limit);
                                                }
                                                break;
                                            case 2:
                                                // Angle pair, with the same rule as torque: 11 means
                                                // above and 01 means below.
                                                if (this.Status[i] == true && this.Status[i + 1] == true)
                                                {
                                                    this.SSC.Add(SSC_Messages.Angle_Above_Limit);
                                                }
                                                else if (this.Status[i] == false && this.Status[i + 1] == true)
                                                {
                                                    this.SSC.Add(SSC_Messages.Angle_Below_Limit);
                                                }
                                                break;
                                            case 4:
                                                // Time pair: 10 means time above the limit and 11
                                                // means deadtime error.
                                                if (this.Status[i] == true && this.Status[i + 1] == false)
                                                {
                                                    this.SSC.Add(SSC_Messages.Time_Above_Limit);
                                                }
                                                else if (this.Status[i] == true && this.Status[i + 1] == true)
                                                {
                                                    this.SSC.Add(SSC_Messages.Deadtime_Error);
                                                }
                                                break;
                                            case 6:
                                                if (this.Status[i] == true)
                                                {
                                                    this.SSC.Add(SSC_Messages.ReHit);
                                                }
                                                break;
                                            // Bit 7 goes to the WSC list, not to SSC.
                                            case 7:
                                                if (this.Status[i] == true)
                                                {
                                                    this.WSC.Add(WSC_Messages.Multibolt);
                                                }
                                                break;
                                            case 8:
                                                if (this.Status[i] == true)
                                                {
                                                    this.SSC.Add(SSC_Messages.Overload_Screw);
                                                }
                                                break;
                                            case 9:
                                                if (this.Status[i] == true)
                                                {
                                                    this.SSC.Add(SSC_Messages.Overload_Wrench);
                                                }
                                                break;
                                            case 10:
                                                if (this.Status[i] == true)
                                                {
                                                    this.SSC.Add(SSC_Messages.Angular_Rate_Error);
                                                }
                                                break;
                                            case 11:
                                                if (this.Status[i] == true)
                                                {
                                                    this.SSC.Add(SSC_Messages.Overload_AD_Converter);
                                                }
                                                break;
                                            case 12:
                                                if (this.Status[i] == true)
                                                {
                                                    this.SSC.Add(SSC_Messages.Wrench_Locked);
                                                }
                                                break;
                                            case 13:
                                                if (this.Status[i] == true)
                                                {
                                                    this.SSC.Add(SSC_Messages.Loosened);
                                                }
                                                break;
                                        }
                                    }

                                    parsed = true;
                                }
                                else
                                {
                                    // Minimal layout: group 2 is the date, 3 the time, 4 the
                                    // serial number, 7 the ID, 8–16 decimals in the same order as
                                    // the short layout, and 17 the status text.
                                    match = Regex.Match(data, @"(\d+)\s+([\d\.]+)\s+([\d\:]+)\s+(\w+)\s+(\w+)\s+(\d+)\s+(\d+)\s+([-\d\x2e]+)\s+([-\d\x2e]+)\s+([-\d\x2e]+)\s+([-\d\x2e]+)\s+([-\d\x2e]+)\s+([-\d\x2e]+)\s+([-\d\x2e]+)\s+([-\d\x2e]+)\s+([-\d\x2e]+)\s+(!?\w+)", RegexOptions.IgnoreCase | RegexOptions.Compiled);
                                    if (match.Success)
                                    {
                                        System.Globalization.CultureInfo cultEnConvert = new System.Globalization.CultureInfo("en-US");

                                        this.DateTime = DateTime.ParseExact(match.Groups[2].Value + " " + match.Groups[3].Value, "dd.MM.yyyy HH:mm:ss", null);
                                        this.SerialNumber = match.Groups[4].Value;
                                        this.ID = Convert.ToUInt32(match.Groups[7].Value);
                                        this.Torque_Max = Convert.ToDecimal(match.Groups[8].Value, cultEnConvert);
                                        this.Torque_Click = Convert.ToDecimal(match.Groups[9].Value, cultEnConvert);
                                        this.Torque_Lower_Limit = Convert.ToDecimal(match.Groups[10].Value, cultEnConvert);
                                        this.Torque_Upper_Limit = Convert.ToDecimal(match.Groups[11].Value, cultEnConvert);
                                        this.Angle_Max = Convert.ToDecimal(match.Groups[12].Value, cultEnConvert);
                                        this.Angle_Click = Convert.ToDecimal(match.Groups[13].Value, cultEnConvert);
                                        this.Angle_Lower_Limit = Convert.ToDecimal(match.Groups[14].Value, cultEnConvert);
                                        this.Angle_Upper_Limit = Convert.ToDecimal(match.Groups[15].Value, cultEnConvert);
                                        this.Snugpoint = Convert.ToDecimal(match.Groups[16].Value, cultEnConvert);
                                        // The layout has no status word, so Status is all false,
                                        // and the SSC and WSC lists stay empty.
                                        this.Status = new BitArray(16);
                                        this.Status_String = match.Groups[17].Value;
                                        // The wrench status also has all bits false and a battery
                                        // level of 0.
                                        this.Status_Wrench = new WrenchStatus(new BitArray(16),0);
                                        this.Unit = Measuring_Unit.Nm;

                                        parsed = true;
                                    }
                                }
                            }
                        }
                        break;

                    // MPC layout: group 1 is the ID, 2–12 decimals, 13 the mode, 14 the status
                    // hex, 15 the status text, 16–17 the date and time, 18 the serial number and
                    // 19 the first identifier.
                    case DeviceType.MPC:
                        match = Regex.Match(data, @"(\d+)\s+([\-\d\x2e]+)\s+([\-\d\x2e]+)\s+([\-\d\x2e]+)\s+([\-\d\x2e]+)\s+([\-\d\x2e]+)\s+([\-\d\x2e]+)\s+([-\d\x2e]+)\s+([-\d\x2e]+)\s+([-\d\x2e]+)\s+([-\d\x2e]+)\s+([-\d\x2e]+)\s+(\w+)\s+(\w+)\s+(\w+)\s+([\d\x2e]+)\s+([\d\:]+)\s+(\w+)\s+(\w+)", RegexOptions.IgnoreCase | RegexOptions.Compiled);
                        if (match.Success)
                        {
                            System.Globalization.CultureInfo cultEnConvert = new System.Globalization.CultureInfo("en-US");

                            // The same exact date format as the wrench layouts, read from groups
                            // 16 and 17.
                            this.DateTime = DateTime.ParseExact(match.Groups[16].Value + " " + match.Groups[17].Value, "dd.MM.yyyy HH:mm:ss", null);
                            this.ID = Convert.ToUInt32(match.Groups[1].Value);
                            // Decimals are picked out of order: 2 and 3 are torque maximum and
                            // click, 5–6 torque limits, 7 the snug point, 8–9 angle maximum and
                            // click, and 11–12 angle limits.
                            this.Torque_Max = Convert.ToDecimal(match.Groups[2].Value, cultEnConvert);
                            this.Torque_Click = Convert.ToDecimal(match.Groups[3].Value, cultEnConvert);
                            this.Torque_Lower_Limit = Convert.ToDecimal(match.Groups[5].Value, cultEnConvert);
                            this.Torque_Upper_Limit = Convert.ToDecimal(match.Groups[6].Value, cultEnConvert);
                            this.Angle_Max = Convert.ToDecimal(match.Groups[8].Value, cultEnConvert);
                            this.Angle_Click = Convert.ToDecimal(match.Groups[9].Value, cultEnConvert);
                            this.Angle_Lower_Limit = Convert.ToDecimal(match.Groups[11].Value, cultEnConvert);
                            this.Angle_Upper_Limit = Convert.ToDecimal(match.Groups[12].Value, cultEnConvert);
                            this.Snugpoint = Convert.ToDecimal(match.Groups[7].Value, cultEnConvert);
                            this.Status = Utils.Utils.HexToBitArray(match.Groups[14].Value, 16);
                            this.Status_String = match.Groups[15].Value;
                            this.SerialNumber = match.Groups[18].Value;
                            this.IDN1 = match.Groups[19].Value;
                            this.Unit = Measuring_Unit.Nm;
                            this.Mode = Data.Get_Measurement_Mode(match.Groups[13].Value);

                            // One message per set bit, with a table of its own. Bit 0 means below
                            // and bit 1 above for torque, bit 7 is Direction_Error, bit 12 is
                            // Tool_Error, bit 13 goes to WSC as Multibolt, bit 15 is Loosened, and
                            // bit 14 is ignored. Status_Wrench is not assigned here, so on a fresh
                            // object its StatusCode is null.
                            for (int i = 0; i < this.Status.Length; i++)
                            {
                                if (this.Status[i] == true)
                                {
                                    switch (i)
                                    {
                                        case 0:
                                            this.SSC.Add(SSC_Messages.Torque_Below_Limit);
                                            break;
                                        case 1:
                                            this.SSC.Add(SSC_Messages.Torque_Above_Limit);
                                            break;
                                        case 2:
                                            this.SSC.Add(SSC_Messages.Angle_Below_Limit);
                                            break;
                                        case 3:
                                            this.SSC.Add(SSC_Messages.Angle_Above_Limit);
                                            break;
                                        case 4:
                                            this.SSC.Add(SSC_Messages.Deadtime_Error);
                                            break;
                                        case 5:
                                            this.SSC.Add(SSC_Messages.Time_Above_Limit);
                                            break;
                                        case 6:
                                            this.SSC.Add(SSC_Messages.ReHit);
                                            break;
                                        case 7:
                                            this.SSC.Add(SSC_Messages.Direction_Error);
                                            break;
                                        case 8:
                                            this.SSC.Add(SSC_Messages.Overload_Screw);
                                            break;
                                        case 9:
                                            this.SSC.Add(SSC_Messages.Overload_Wrench);
                                            break;
                                        case 10:
                                            this.SSC.Add(SSC_Messages.Angular_Rate_Error);
                                            break;
                                        case 11:
                                            this.SSC.Add(SSC_Messages.Overload_AD_Converter);
                                            break;
                                        case 12:
                                            this.SSC.Add(SSC_Messages.Tool_Error);
                                            break;
                                        case 13:
                                            this.WSC.Add(WSC_Messages.Multibolt);
                                            break;
                                        case 15:
                                            this.SSC.Add(SSC_Messages.Loosened);
                                            break;
                                        default:
                                            break;
                                    }
                                }
                            }

                            parsed = true;
                        }
                        break;

                    // DAZ layout: group 1 is the ID, 6 torque maximum, 8 angle maximum, 9–10
                    // torque limits, 11–12 angle limits, 13 the snug point, 14–15 the date with
                    // slashes and the time, 16 the status text and 18 the first identifier.
                    case DeviceType.DAZ:
                        match = Regex.Match(data, @"(\d+)\s+(\d+)\s+(\d+)\s+(\d+)\s+(\w+)\s+([\-\d\x2e]+)\s+(\w+)\s+([\d\x2e]+)\s+([\d\x2e]+)\s+([\d\x2e]+)\s+([\d\x2e]+)\s+([\d\x2e]+)\s+([\d\x2e]+)\s+([\d\/]+)\s+([\d\:]+)\s+(\w+)\s+(\w+)\s+(\w+)", RegexOptions.IgnoreCase | RegexOptions.Compiled);
                        if (match.Success)
                        {
                            System.Globalization.CultureInfo cultEnConvert = new System.Globalization.CultureInfo("en-US");

                            this.Unit = Measuring_Unit.Nm;
                            // With the invariant culture, '/' and ':' in the format resolve to
                            // those literal characters, so the date must be
                            // day/month/four-digit-year.
                            this.DateTime = DateTime.ParseExact(match.Groups[14].Value + " " + match.Groups[15].Value, "dd/MM/yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
                            this.ID = Convert.ToUInt32(match.Groups[1].Value);
                            this.Torque_Max = Convert.ToDecimal(match.Groups[6].Value, cultEnConvert);
                            // The layout has no click values, so both click values are zero.
                            this.Torque_Click = Decimal.Zero;
                            this.Torque_Lower_Limit = Convert.ToDecimal(match.Groups[9].Value, cultEnConvert);
                            this.Torque_Upper_Limit = Convert.ToDecimal(match.Groups[10].Value, cultEnConvert);
                            this.Angle_Max = Convert.ToDecimal(match.Groups[8].Value, cultEnConvert);
                            this.Angle_Click = Decimal.Zero;
                            this.Angle_Lower_Limit = Convert.ToDecimal(match.Groups[11].Value, cultEnConvert);
                            this.Angle_Upper_Limit = Convert.ToDecimal(match.Groups[12].Value, cultEnConvert);
                            this.Snugpoint = Convert.ToDecimal(match.Groups[13].Value, cultEnConvert);
                            this.Status_String = match.Groups[16].Value;
                            // Status is never assigned in this branch, so the SSC list stays empty
                            // and Status keeps its earlier value, which is null on a fresh object.
                            this.Status_Wrench = new WrenchStatus(Utils.Utils.HexToBitArray("0", 16),0);
                            this.IDN1 = match.Groups[18].Value;

                            parsed = true;
                        }
                        break;

                    // TorqueTester layout: the line must contain the literal "MD". Group 1 is the
                    // base ID, 2 the click torque, 4 the release torque, 5 the maximum torque, 6
                    // the temperature and 7 the status hex. This pattern is not compiled.
                    case DeviceType.TorqueTester:
                        Match tt = Regex.Match(data, @"MD\s+(\d+)\s+([\d\.]+)\s+([\d\.]+)\s+([\d\.]+)\s+([\d\.]+)\s+(\d+)\s+(\w+)", RegexOptions.IgnoreCase);
                        if (tt.Success)
                        {
                            System.Globalization.CultureInfo cultEnConvert = new System.Globalization.CultureInfo("en-US");
                            // Conversion failures are caught here, leaving parsed false. Fields
                            // set before the failure stay.
                            try
                            {
                                this.ID_Base = Convert.ToUInt32(tt.Groups[1].Value);
                                this.Torque_Click = Convert.ToDecimal(tt.Groups[2].Value, cultEnConvert);
                                this.Torque_Release = Convert.ToDecimal(tt.Groups[4].Value, cultEnConvert);
                                this.Torque_Max = Convert.ToDecimal(tt.Groups[5].Value, cultEnConvert);
                                // The temperature arrives in tenths, so "235" becomes 23.5.
                                this.Temperature = Convert.ToDecimal(tt.Groups[6].Value, cultEnConvert) / 10;
                                this.Status = Utils.Utils.HexToBitArray(tt.Groups[7].Value, 16);

                                this.Unit = Measuring_Unit.Nm;

                                // Only bits 0, 1 and 3 add messages. Continue inside the switch
                                // moves to the next bit, which has the same effect as break here.
                                for (int i = 0; i < this.Status.Length; i++)
                                {
                                    if (this.Status[i] == true)
                                    {
                                        switch (i)
                                        {
                                            case 4:
                                                continue;
                                            case 0:
                                                this.SSC.Add(SSC_Messages.Tool_Error);
                                                break;
                                            case 1:
                                                this.SSC.Add(SSC_Messages.Overload_Wrench);
                                                break;
                                            case 3:
                                                this.SSC.Add(SSC_Messages.Torque_Above_Limit);
                                                break;
                                            default:
                                                continue;
                                        }
                                    }
                                }

                                parsed = true;
                            }
                            catch
                            {
                            }
                        }
                        break;

                    // TN9000 layout: a braced header starts with a word and the base ID (group 1),
                    // and the greedy match runs to the last '}' that still lets the rest match.
                    // After it come the ID (4), nine decimals (5–13), status hex (14), status text
                    // (15) and the date and time (16–17).
                    case DeviceType.TN9000:
                        match = Regex.Match(data, @"{\w+\s+(\d+)\s+([\d\x2e]+)\s+([\d\:]+)[\w\W]+}\s+(\d+)\s+([\-\d\x2e]+)\s+([\-\d\x2e]+)\s+([\-\d\x2e]+)\s+([\-\d\x2e]+)\s+([-\d\x2e]+)\s+([-\d\x2e]+)\s+([-\d\x2e]+)\s+([-\d\x2e]+)\s+([-\d\x2e]+)\s+(\w+)\s+(\w+)\s+([\d\x2e]+)\s+([\d\:]+)", RegexOptions.IgnoreCase | RegexOptions.Compiled);
                        if (match.Success)
                        {
                            System.Globalization.CultureInfo cultEnConvert = new System.Globalization.CultureInfo("en-US");
                            // The date comes from the trailing groups 16 and 17, not from the date
                            // inside the header.
                            this.DateTime = DateTime.ParseExact(match.Groups[16].Value + " " + match.Groups[17].Value, "dd.MM.yyyy HH:mm:ss", null);
                            this.ID = Convert.ToUInt32(match.Groups[4].Value);
                            this.ID_Base = Convert.ToUInt32(match.Groups[1].Value);
                            this.Torque_Max = Convert.ToDecimal(match.Groups[5].Value, cultEnConvert);
                            this.Torque_Click = Convert.ToDecimal(match.Groups[6].Value, cultEnConvert);
                            this.Torque_Lower_Limit = Convert.ToDecimal(match.Groups[7].Value, cultEnConvert);
                            this.Torque_Upper_Limit = Convert.ToDecimal(match.Groups[8].Value, cultEnConvert);
                            this.Angle_Max = Convert.ToDecimal(match.Groups[9].Value, cultEnConvert);
                            this.Angle_Click = Convert.ToDecimal(match.Groups[10].Value, cultEnConvert);
                            this.Angle_Lower_Limit = Convert.ToDecimal(match.Groups[11].Value, cultEnConvert);
                            this.Angle_Upper_Limit = Convert.ToDecimal(match.Groups[12].Value, cultEnConvert);
                            this.Snugpoint = Convert.ToDecimal(match.Groups[13].Value, cultEnConvert);
                            this.Status = Utils.Utils.HexToBitArray(match.Groups[14].Value, 16);
                            this.Status_String = match.Groups[15].Value;
                            // There is no serial number in this layout, so it becomes an empty
                            // string rather than null, and the mode text is fixed to "M0".
                            this.SerialNumber = "";
                            this.Unit = Measuring_Unit.Nm;
                            this.Mode = Data.Get_Measurement_Mode("M0");

                            // Torque and angle pairs use 11 for above and 01 for below. For the
                            // time pair, 11 is deadtime and 01 is time above, which is the
                            // opposite order from the short wrench layout.
                            if (this.Status[0] == true && this.Status[1] == true)
                            {
                                this.SSC.Add(SSC_Messages.Torque_Above_Limit);
                            }
                            else if (this.Status[0] == false && this.Status[1] == true)
                            {
                                this.SSC.Add(SSC_Messages.Torque_Below_Limit);
                            }
                            if (this.Status[2] == true && this.Status[3] == true)
                            {
                                this.SSC.Add(SSC_Messages.Angle_Above_Limit);
                            }
                            else if (this.Status[2] == false && this.Status[3] == true)
                            {
                                this.SSC.Add(SSC_Messages.Angle_Below_Limit);
                            }
                            if (this.Status[4] == true && this.Status[5] == true)
                            {
                                this.SSC.Add(SSC_Messages.Deadtime_Error);
                            }
                            else if (this.Status[4] == false && this.Status[5] == true)
                            {
                                this.SSC.Add(SSC_Messages.Time_Above_Limit);
                            }
                            // Bits 6–13 and 15 add one message each. Here bit 13 is
                            // Direction_Error and bit 15 is Tool_Error, while bits 0–5 and 14 fall
                            // to the default case.
                            for (int i = 0; i < this.Status.Length; i++)
                            {
                                if (this.Status[i] == true)
                                {
                                    switch (i)
                                    {
                                        case 6:
                                            this.SSC.Add(SSC_Messages.ReHit);
                                            break;
                                        case 7:
                                            this.WSC.Add(WSC_Messages.Multibolt);
                                            break;
                                        case 8:
                                            this.SSC.Add(SSC_Messages.Overload_Screw);
                                            break;
                                        case 9:
                                            this.SSC.Add(SSC_Messages.Overload_Wrench);
                                            break;
                                        case 10:
                                            this.SSC.Add(SSC_Messages.Angular_Rate_Error);
                                            break;
                                        case 11:
                                            this.SSC.Add(SSC_Messages.Overload_AD_Converter);
                                            break;
                                        case 12:
                                            this.SSC.Add(SSC_Messages.Wrench_Locked);
                                            break;
                                        case 13:
                                            this.SSC.Add(SSC_Messages.Direction_Error);
                                            break;
                                        case 15:
                                            this.SSC.Add(SSC_Messages.Tool_Error);
                                            break;
                                        default:
                                            break;
                                    }
                                }
                            }

                            parsed = true;
                        }
                        break;
                }

                // False when no pattern matched or the TorqueTester conversions failed.
                return parsed;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Values 0–15 carry the same numbers and Display names as SSC_Messages. Info (16) and
        /// OK_Result (17) are added, so casting between the two enums only holds below 16.
        /// </summary>
        public enum DatasetDownloadFilter
        {
            [Display(Name = "SSCM_Torque_Below_Limit", Description = "mi < mll")]
            Torque_Below_Limit = 0,
            [Display(Name = "SSCM_Torque_Above_Limit", Description = "mi > mul")]
            Torque_Above_Limit = 1,
            [Display(Name = "SSCM_Angle_Below_Limit", Description = "ai < all")]
            Angle_Below_Limit = 2,
            [Display(Name = "SSCM_Angle_Above_Limit", Description = "ai > aul")]
            Angle_Above_Limit = 3,
            [Display(Name = "SSCM_Time_Above_Limit", Description = "ti > tul")]
            Time_Above_Limit = 4,
            [Display(Name = "SSCM_Deadtime_Error", Description = "Deadtime error")]
            Deadtime_Error = 5,
            [Display(Name = "SSCM_ReHit", Description = "ReHit")]
            ReHit = 6,
            [Display(Name = "SSCM_Loosened", Description = "Loosened")]
            Loosened = 7,
            [Display(Name = "SSCM_Overload_Screw", Description = "Overload screw")]
            Overload_Screw = 8,
            [Display(Name = "SSCM_Overload_Wrench", Description = "Overload wrench")]
            Overload_Wrench = 9,
            [Display(Name = "SSCM_Angular_Rate_Error", Description = "Angular rate error")]
            Angular_Rate_Error = 10,
            [Display(Name = "SSCM_Overload_AD_Converter", Description = "Overload A/D converter")]
            Overload_AD_Converter = 11,
            [Display(Name = "SSCM_Direction_Error", Description = "Direction error")]
            Direction_Error = 12,
            [Display(Name = "SSCM_Tool_Error", Description = "Tool error")]
            Tool_Error = 13,
            [Display(Name = "SSCM_Wrench_Locked", Description = "Wrench locked")]
            Wrench_Locked = 14,
            [Display(Name = "SSCM_Sequence_Timeout", Description = "Sequence timeout")]
            Sequence_Timeout = 15,
            [Display(Name = "SSCM_Info", Description = "Information dataset")]
            Info = 16,
            [Display(Name = "SSCM_OK_Results", Description = "OK results")]
            OK_Result = 17
        }

        /// <summary>
        /// The long wrench layouts cast a status bit index straight to this enum, so each value
        /// must stay equal to its bit position. The other layouts map bits through their own switch
        /// tables.
        /// </summary>
        public enum SSC_Messages
        {
            [Display(Name = "SSCM_Torque_Below_Limit", Description = "mi < mll")]
            Torque_Below_Limit = 0,
            [Display(Name = "SSCM_Torque_Above_Limit", Description = "mi > mul")]
            Torque_Above_Limit = 1,
            [Display(Name = "SSCM_Angle_Below_Limit", Description = "ai < all")]
            Angle_Below_Limit = 2,
            [Display(Name = "SSCM_Angle_Above_Limit", Description = "ai > aul")]
            Angle_Above_Limit = 3,
            [Display(Name = "SSCM_Time_Above_Limit", Description = "ti > tul")]
            Time_Above_Limit = 4,
            [Display(Name = "SSCM_Deadtime_Error", Description = "Deadtime error")]
            Deadtime_Error = 5,
            [Display(Name = "SSCM_ReHit", Description = "ReHit")]
            ReHit = 6,
            [Display(Name = "SSCM_Loosened", Description = "Loosened")]
            Loosened = 7,
            [Display(Name = "SSCM_Overload_Screw", Description = "Overload screw")]
            Overload_Screw = 8,
            [Display(Name = "SSCM_Overload_Wrench", Description = "Overload wrench")]
            Overload_Wrench = 9,
            [Display(Name = "SSCM_Angular_Rate_Error", Description = "Angular rate error")]
            Angular_Rate_Error = 10,
            [Display(Name = "SSCM_Overload_AD_Converter", Description = "Overload A/D converter")]
            Overload_AD_Converter = 11,
            [Display(Name = "SSCM_Direction_Error", Description = "Direction error")]
            Direction_Error = 12,
            [Display(Name = "SSCM_Tool_Error", Description = "Tool error")]
            Tool_Error = 13,
            [Display(Name = "SSCM_Wrench_Locked", Description = "Wrench locked")]
            Wrench_Locked = 14,
            [Display(Name = "SSCM_Sequence_Timeout", Description = "Sequence timeout")]
            Sequence_Timeout = 15
        }

        /// <summary>
        /// Values 0–2 are derived from bits 0–1 of the wrench status word, and values from 7 up are
        /// cast from bit positions. There are no members for 3–6 because bits 4–6 hold the battery
        /// level.
        /// </summary>
        public enum WSC_Messages
        {
            [Display(Description = "Sequence n.d.")]
            Sequence_not_defined = 0,
            [Display(Description = "Sequence IO")]
            Sequence_IO = 1,
            [Display(Description = "Sequence NIO")]
            Sequence_NIO = 2,
            [Display(Description = "Low battery")]
            Low_battery = 7,
            [Display(Description = "Calibration requested: Date")]
            Calibration_Request_Date = 8,
            [Display(Description = "Calibration requested: Interval")]
            Calibration_Request_Interval = 9,
            [Display(Description = "Calibration requested: Overload")]
            Calibration_Request_Overload = 10,
            [Display(Description = "Calibration requested: Offset")]
            Calibration_Request_Offset = 11,
            [Display(Description = "Multibolt")]
            Multibolt = 13,
            [Display(Description = "Information")]
            Information = 14,
            [Display(Description = "Removed (do not forward)")]
            Removed = 15
        }

        /// <summary>
        /// The numbers add up: NIO_NoInfo (3) is NoInfo plus NIO, and SSC_NoInfo (5) is NoInfo plus
        /// SSC.
        /// </summary>
        public enum Filter
        {
            [Display(Description = "None")]
            None = 0,
            [Display(Description = "No info datasets")]
            NoInfo = 1,
            [Display(Description = "NIO")]
            NIO = 2,
            [Display(Description = "NIO and no info datasets")]
            NIO_NoInfo = 3,
            [Display(Description = "SSC")]
            SSC = 4,
            [Display(Description = "SSC and no info datasets")]
            SSC_NoInfo = 5
        }

        /// <summary>
        /// A read-only pair of a filter option and a list of SSC messages. The list reference is
        /// stored as given, so later changes by the caller show through. The default value has
        /// Filter.None and a null list.
        /// </summary>
        public struct DatasetFilter
        {
            private List<SSC_Messages> ssc;
            public List<SSC_Messages> SSC_Filter
            {
                get { return ssc; }
            }

            private Filter filter;
            public Filter FilterOption
            {
                get { return filter; }
            }

            public DatasetFilter(Filter option, List<SSC_Messages> ssc)
            {
                this.filter = option;
                this.ssc = ssc;
            }
        }

        /// <summary>
        /// Gives back the exact text of the last Parse call, or an empty string if Parse has never
        /// run.
        /// </summary>
        public override string ToString()
        {
            if (this.dataString != null)
            {
                return this.dataString;
            }

            return "";
        }

        /// <summary>
        /// Pairs the decoded wrench status bits with the battery percentage computed in Parse,
        /// which is 0 for layouts without battery bits. A default value has a null StatusCode.
        /// </summary>
        public struct WrenchStatus
        {
            private BitArray status;
            public BitArray StatusCode
            {
                get { return status; }
            }

            private int batteryState;
            public int Battery_State
            {
                get { return batteryState; }
            }

            public WrenchStatus(BitArray status, int batteryState)
            {
                this.status = status;
                this.batteryState = batteryState;
            }
        }

        #region Properties

        /// <summary>
        /// ReadOnly and Category only affect property-grid display; code can still set every
        /// property. The removed flag becomes true only when bit 15 of the wrench status word is
        /// set in the two long wrench layouts.
        /// </summary>
        [ReadOnly(true)]
        [Category("General")]
        public bool Removed_by_filter
        {
            get;
            set;
        }

        /// <summary>
        /// Set by every layout except TorqueTester, which leaves the earlier value or DateTime's
        /// default.
        /// </summary>
        [ReadOnly(true)]
        [Category("General")]
        public DateTime DateTime 
        { 
            get;
            set;
        }

        /// <summary>
        /// Filled by the long and minimal wrench layouts and by MPC; TN9000 sets it to an empty
        /// string.
        /// </summary>
        [ReadOnly(true)]
        [Category("General")]
        public String SerialNumber
        {
            get;
            set;
        }

        /// <summary>
        /// Only the two long wrench layouts set this field and Wrench_Type.
        /// </summary>
        [ReadOnly(true)]
        [Category("General")]
        public String SerialNumber_Base
        {
            get;
            set;
        }

        [ReadOnly(true)]
        [Category("General")]
        public WrenchType Wrench_Type 
        { 
            get;
            set;
        }

        /// <summary>
        /// Looked up from text in the long wrench layouts and fixed to Nm in every other layout
        /// that assigns it.
        /// </summary>
        [ReadOnly(true)]
        [Category("Torque")]
        public Measuring_Unit Unit 
        { 
            get;
            set;
        }

        /// <summary>
        /// TorqueAngle unless the long wrench, MPC or TN9000 layout reads a mode.
        /// </summary>
        [ReadOnly(true)]
        [Category("Measurement")]
        public Measurement_Mode Mode 
        { 
            get;
            set;
        }

        /// <summary>
        /// A single digit taken from the first character of the station and group group in the long
        /// wrench layouts, so the range is 0–9.
        /// </summary>
        [ReadOnly(true)]
        [Category("General")]
        public Int32 Station 
        { 
            get;
            set;
        }

        /// <summary>
        /// Set from the first space-separated part of the user-ID tail in the first wrench layout
        /// only.
        /// </summary>
        [ReadOnly(true)]
        [Category("General")]
        public String Station_Name 
        { 
            get;
            set;
        }

        /// <summary>
        /// A single digit taken from the second character of the same group as Station.
        /// </summary>
        [ReadOnly(true)]
        [Category("General")]
        public Int32 Group 
        { 
            get;
            set;
        }

        /// <summary>
        /// Set from the second part of the user-ID tail in the first wrench layout only.
        /// </summary>
        [ReadOnly(true)]
        [Category("General")]
        public String Group_Name 
        { 
            get;
            set;
        }

        /// <summary>
        /// Set from the third part of the user-ID tail in the first wrench layout only.
        /// </summary>
        [ReadOnly(true)]
        [Category("General")]
        public String Bolt_Name 
        {
            get;
            set;
        }

        /// <summary>
        /// Set by the long wrench layouts, by MPC from its last group and by DAZ from its last
        /// group.
        /// </summary>
        [ReadOnly(true)]
        [Category("Identifier")]
        public String IDN1 
        {
            get;
            set;
        }

        [ReadOnly(true)]
        [Category("Identifier")]
        public String IDN2 
        { 
            get;
            set;
        }

        [ReadOnly(true)]
        [Category("Identifier")]
        public String IDN3 
        { 
            get;
            set;
        }

        /// <summary>
        /// Set by every layout except TorqueTester, which fills only ID_Base.
        /// </summary>
        [ReadOnly(true)]
        [Category("General")]
        public UInt32 ID 
        { 
            get;
            set;
        }

        /// <summary>
        /// Zero in the short wrench layout; not assigned by the minimal wrench, MPC or DAZ layouts.
        /// </summary>
        [ReadOnly(true)]
        [Category("General")]
        public UInt32 ID_Base 
        { 
            get;
            set;
        }

        /// <summary>
        /// Only the TorqueTester layout sets this, after dividing the raw value by ten.
        /// </summary>
        [ReadOnly(true)]
        [Category("General")]
        public Decimal Temperature
        { 
            get;
            set; 
        }

        [ReadOnly(true)]
        [Category("Torque")]
        public Decimal Torque_Max
        { 
            get;
            set; 
        }

        [ReadOnly(true)]
        [Category("Torque")]
        public Decimal Torque_Click 
        { 
            get;
            set; 
        }

        /// <summary>
        /// Only the TorqueTester layout sets the release torque.
        /// </summary>
        [ReadOnly(true)]
        [Category("Torque")]
        public Decimal Torque_Release 
        { 
            get;
            set; 
        }

        [ReadOnly(true)]
        [Category("Torque")]
        public Decimal Torque_Lower_Limit 
        { 
            get;
            set; 
        }

        [ReadOnly(true)]
        [Category("Torque")]
        public Decimal Torque_Upper_Limit 
        {
            get;
            set; 
        }

        [ReadOnly(true)]
        [Category("Angle")]
        public Decimal Angle_Max 
        { 
            get;
            set; 
        }

        /// <summary>
        /// Zero for DAZ, which has no click values; not assigned by TorqueTester.
        /// </summary>
        [ReadOnly(true)]
        [Category("Angle")]
        public Decimal Angle_Click 
        { 
            get;
            set; 
        }

        [ReadOnly(true)]
        [Category("Angle")]
        public Decimal Angle_Lower_Limit 
        {
            get;
            set; 
        }

        [ReadOnly(true)]
        [Category("Angle")]
        public Decimal Angle_Upper_Limit 
        { 
            get;
            set; 
        }

        /// <summary>
        /// The column holding the snug point differs by layout: group 24 for the long wrench
        /// layouts, the last decimal for the short and minimal ones, group 7 for MPC and group 13
        /// for DAZ and TN9000.
        /// </summary>
        [ReadOnly(true)]
        [Category("Torque")]
        public Decimal Snugpoint 
        { 
            get;
            set; 
        }

        /// <summary>
        /// Null until a layout assigns it. DAZ never does, and the minimal wrench layout stores 16
        /// false bits.
        /// </summary>
        [ReadOnly(true)]
        [Category("Status")]
        public BitArray Status
        {
            get;
            set;
        }

        /// <summary>
        /// A new list on each Parse call, filled from Status through the table of the matching
        /// layout.
        /// </summary>
        [ReadOnly(true)]
        [Category("Status")]
        public List<SSC_Messages> SSC
        {
            get;
            set;
        }

        /// <summary>
        /// A new list on each Parse call. The long wrench layouts fill it from the wrench status
        /// word, and the others only add Multibolt.
        /// </summary>
        [ReadOnly(true)]
        [Category("Status")]
        public List<WSC_Messages> WSC
        {
            get;
            set;
        }

        /// <summary>
        /// Captured with an optional leading '!', so the text may start with that character.
        /// </summary>
        [ReadOnly(true)]
        [Category("Status")]
        public string Status_String
        {
            get;
            set;
        }

        [ReadOnly(true)]
        [Category("Status")]
        public WrenchStatus Status_Wrench
        {
            get;
            set;
        }

        /// <summary>
        /// Only the two long wrench layouts set the measured time and its upper limit.
        /// </summary>
        [ReadOnly(true)]
        [Category("Measurement")]
        public Decimal Time_Measurement 
        { 
            get;
            set; 
        }

        [ReadOnly(true)]
        [Category("Measurement")]
        public Decimal Time_Upper_Limit 
        { 
            get;
            set; 
        }

        /// <summary>
        /// The first digit of the ten-digit sequence number in the first wrench layout, or group 22
        /// in the second.
        /// </summary>
        [ReadOnly(true)]
        [Category("Sequence")]
        public Int32 Sequence_ID 
        { 
            get;
            set; 
        }

        /// <summary>
        /// Assigned only in the first wrench layout, and there it is 0 unless the user-ID tail has
        /// a fourth part.
        /// </summary>
        [ReadOnly(true)]
        [Category("Sequence")]
        public Int32 Sequence_Counter 
        { 
            get;
            set; 
        }

        [ReadOnly(true)]
        [Category("Sequence")]
        public Int32 Job_ID 
        { 
            // Three digits in the first wrench layout, or four digits taken from the end of the
            // sequence number in the second.
            get;
            set; 
        }

        [ReadOnly(true)]
        [Category("Sequence")]
        public Int32 JobStep 
        { 
            get;
            set; 
        }

        /// <summary>
        /// The last four digits of the sequence number in the first wrench layout, and always 0 in
        /// the second.
        /// </summary>
        [ReadOnly(true)]
        [Category("Sequence")]
        public Int32 Bolt_ID 
        { 
            get;
            set; 
        }

        /// <summary>
        /// In the long wrench layouts, group 20 fills this counter, group 18 fills IIO, group 21
        /// fills MNO and group 19 fills INO.
        /// </summary>
        [ReadOnly(true)]
        [Category("Sequence")]
        public Int32 SIO 
        { 
            get;
            set; 
        }

        [ReadOnly(true)]
        [Category("Sequence")]
        public Int32 IIO
        { 
            get;
            set; 
        }

        [ReadOnly(true)]
        [Category("Sequence")]
        public Int32 MNO 
        { 
            get;
            set; 
        }

        [ReadOnly(true)]
        [Category("Sequence")]
        public Int32 INO 
        { 
            get;
            set; 
        }

        #endregion
    }
}
