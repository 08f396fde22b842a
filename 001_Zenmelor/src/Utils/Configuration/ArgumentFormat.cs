/*
 * Parses a short format code such as "%d5.2" or "%x8" into a format type, plus optional digit and
 * precision counts that ArgumentInfo and ConfigArgument read when converting and listing values.
 * The first word character picks the type, and any digits and dots after it refine it. Anything it
 * does not recognise leaves the plain String format.
 */
namespace Zenmelor.Utils.Configuration {
    using System;
    using System.Text.RegularExpressions;
    
    public class ArgumentFormat {
        public ArgumentFormatType Type { get; private set;
        }
        
        public int Precision { get; private set;
        }
        
        public int Digits { get; private set;
        }
        
        public ArgumentFormat(string info) {
            // The search may match anywhere in info, and leading percent signs are optional. Group
            // 1 is the first word character and group 2 the run of digits and dots after it, so
            // "%D10.3" gives "D" and "10.3". Because \w also matches digits, an input like "5"
            // yields "5" and falls to the String default.
            Match m = Regex.Match(info, "[\\%]*(\\w)([\\d\\.]*)", RegexOptions.IgnoreCase);
            if ( !(m.Success) ) {
                this.Type = ArgumentFormatType.String;
                this.Precision = 0;
                this.Digits = 0;
                return;
            }
            // The defaults are set again here, so a letter with no case, for example "q", ends as
            // String with both counts at zero.
            this.Type = ArgumentFormatType.String;
            this.Precision = 0;
            this.Digits = 0;
            switch (m.Groups[1].Value.ToUpper()) {
                case "S":
                    // string
                    Type = ArgumentFormatType.String;
                    return;
                case "L":
                    // list
                    Type = ArgumentFormatType.List;
                    return;
                // Color ignores any digits that follow the letter.
                case "C":
                    // color #44332211
                    Type = ArgumentFormatType.Color;
                    break;
                case "D":
                    // numeric value 123.456
                    Type = ArgumentFormatType.Number;
                    // Group 2 is searched again for a number with an optional fraction. "5.2" sets
                    // Digits 5 and Precision 2, and "5" sets Digits 5 and Precision 0. An empty
                    // group 2 fails the match and keeps plain Number.
                    Match m2_1 = Regex.Match(m.Groups[2].Value, "(\\d+)[\\.]*(\\d*)", RegexOptions.IgnoreCase);
                    if ( m2_1.Success ) {
                        Type = ArgumentFormatType.Precise_Number;
                        try {
                            this.Digits = Convert.ToInt32(m2_1.Groups[1].Value);
                            if ( (m2_1.Groups[2].Value != "") ) {
                                this.Precision = Convert.ToInt32(m2_1.Groups[2].Value);
                            }
                            else {
                                this.Precision = 0;
                            }
                        } catch {
                            this.Precision = 0;
                            this.Digits = 0;
                        }
                    }
                    break;
                case "X":
                    // hex input 0xABCD1234
                    Type = ArgumentFormatType.Hex;
                    // This uses the same parsing as the D case, so "%x8" gives Precise_Hex with
                    // Digits 8 and Precision 0.
                    Match m2_2 = Regex.Match(m.Groups[2].Value, "(\\d+)[\\.]*(\\d*)", RegexOptions.IgnoreCase);
                    if ( m2_2.Success ) {
                        Type = ArgumentFormatType.Precise_Hex;
                        try {
                            this.Digits = Convert.ToInt32(m2_2.Groups[1].Value);
                            if ( (m2_2.Groups[2].Value != "") ) {
                                this.Precision = Convert.ToInt32(m2_2.Groups[2].Value);
                            }
                            else {
                                this.Precision = 0;
                            }
                        } catch {
                            this.Precision = 0;
                            this.Digits = 0;
                        }
                    }
                    break;
            }
        }
    }
}
