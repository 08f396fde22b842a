/*
 * Builds the allowed values of an argument from a range description in one of three forms: XML
 * with min, max and step children, XML with a list of entry children, or comma-separated text.
 * Numeric bounds are converted to the argument's type name by
 * ConfigOption.Convert_StringValue_ToObject. List entries become ArgumentRangeListItem objects.
 */
namespace Zenmelor.Utils.Configuration {
    using System;
    using System.Collections.Generic;
    using System.Text.RegularExpressions;
    using System.Xml.Linq;
    
    public class ArgumentRange {
        public List<ArgumentRangeListItem> Items { get; private set;
        }
        
        public object Min { get; private set;
        }
        
        public object Max { get; private set;
        }
        
        public object Step { get; private set;
        }
        
        public ArgumentRange(string info, string argType) {
            // Min, Max and Step start as boxed int 0, so a description that sets no bounds leaves
            // them at 0 whatever argType is.
            this.Items = new List<ArgumentRangeListItem>();
            this.Min = 0;
            this.Max = 0;
            this.Step = 0;
            if ( (info != "") ) {
                // This form is checked first, so text containing both "<min>" and "<entry>" is
                // read as a bound range. The test ignores case, but the Element lookups below
                // match names exactly.
                if (Regex.IsMatch(info, "<min>", RegexOptions.IgnoreCase)) {
                    // seems to be a normal range
                    XElement range = XElement.Parse(info);
                    switch (argType) {
                        case "System.Double":
                            this.Min = ConfigOption.Convert_StringValue_ToObject(argType, range.Element("min").Value);
                            this.Max = ConfigOption.Convert_StringValue_ToObject(argType, range.Element("max").Value);
                            this.Step = ConfigOption.Convert_StringValue_ToObject(argType, range.Element("step").Value);
                            break;
                        case "System.Decimal":
                            this.Min = ConfigOption.Convert_StringValue_ToObject(argType, range.Element("min").Value);
                            this.Max = ConfigOption.Convert_StringValue_ToObject(argType, range.Element("max").Value);
                            this.Step = ConfigOption.Convert_StringValue_ToObject(argType, range.Element("step").Value);
                            break;
                        case "System.Int32":
                            this.Min = ConfigOption.Convert_StringValue_ToObject(argType, range.Element("min").Value);
                            this.Max = ConfigOption.Convert_StringValue_ToObject(argType, range.Element("max").Value);
                            this.Step = ConfigOption.Convert_StringValue_ToObject(argType, range.Element("step").Value);
                            break;
                        // Types other than Double, Decimal and Int32 get empty strings for all
                        // three bounds.
                        default:
                            this.Min = "";
                            this.Max = "";
                            this.Step = "";
                            break;
                    }
                    return;
                }
                if (Regex.IsMatch(info, "<entry>", RegexOptions.IgnoreCase)) {
                    // seems to be a named range
                    XElement xeRange = XElement.Parse(info);
                    // Each entry child is passed on as its own XML text, so the list item parses
                    // its value, names and texts itself. The items keep document order.
                    foreach (XElement xeEntry in xeRange.Elements("entry")) {
                        this.Items.Add(new ArgumentRangeListItem(xeEntry.ToString(), argType));
                    }
                } else {
                    // the text of the range element
                    info = Regex.Replace(info, "<[^>]*>", "");
                    // Only text with at least two word tokens joined by a comma goes on; a single
                    // bare value sets nothing.
                    if (Regex.IsMatch(info, "\\w+\\s*,\\s*\\w+", RegexOptions.IgnoreCase)) {
                        // seems to be a comma separated list, so normal or named range
                        switch (argType) {
                            // if this is a string-based type, that definitely does not yet exist, or a character based type -> entries
                            case "System.String":
                                // Each comma-separated token becomes a trimmed list item, and
                                // empty tokens from doubled commas are dropped.
                                foreach (string s in info.Split(new char[] {
                                            ','}, StringSplitOptions.RemoveEmptyEntries)) {
                                    this.Items.Add(new ArgumentRangeListItem(s.Trim(), argType));
                                }
                                return;
                            case "System.Double":
                                break;
                            case "System.Decimal":
                                break;
                            case "System.Int32":
                                break;
                            default:
                                // currently unsupported type for range declartion
                                return;
                        }
                        // if this is 3 entries (min, max, step) -> range
                        string[] args = info.Split(new char[] {
                                    ','}, StringSplitOptions.RemoveEmptyEntries);
                        // Only the first three tokens are used, as min, max and step. With two
                        // tokens all three stay 0, and with four the fourth is ignored. The tokens
                        // are not trimmed here, so "0, 100, 5" passes "0", " 100" and " 5" to the
                        // conversion.
                        if ( (args.Length >= 3) ) {
                            this.Min = ConfigOption.Convert_StringValue_ToObject(argType, args[0]);
                            this.Max = ConfigOption.Convert_StringValue_ToObject(argType, args[1]);
                            this.Step = ConfigOption.Convert_StringValue_ToObject(argType, args[2]);
                        }
                    }
                }
            }
        }
    }
}
