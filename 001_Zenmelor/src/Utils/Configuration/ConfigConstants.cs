/*
 * Holds configuration options read from XML and converts their argument values between strings and
 * typed objects. ConfigOption parses one option element into localized names and texts, flags, an
 * access level and indexed PARAM arguments, and Set_Language picks the strings for the current
 * language. The static converters turn stored strings into typed values and back, using en-US
 * formatting, so numbers use a dot separator whatever the machine culture is. ConfigSet keys
 * options by category name and then by option name, reads and writes argument values by index, and
 * creates missing categories and options on demand. ArgumentStrings collects the display or raw
 * strings for one argument's value, default and range bounds.
 */
using System;
using System.Text.RegularExpressions;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Globalization;

namespace Zenmelor.Utils.Configuration
{
    /// <summary>
    /// One configuration option: its localized texts, its flags, and a dictionary of arguments
    /// keyed by parameter index. It is built from an XML element, from a plain argument array, or
    /// empty.
    /// </summary>
    public class ConfigOption : ICloneable
    {
        public string Name { get; internal set; }
        /// <summary>
        /// The name currently shown. Set_Language replaces it with the translation for the chosen
        /// language, or with Name when no translation exists.
        /// </summary>
        public string Display_Name { get; private set; }
        /// <summary>
        /// The information text for the current language. Set_Language sets it to "" when there is
        /// no translation.
        /// </summary>
        public string Information { get; private set; }
        /// <summary>
        /// Information texts per language from the option's "text" elements. Only the first entry
        /// for each language is kept.
        /// </summary>
        public Dictionary<Language, string> Info { get; private set; }
        /// <summary>
        /// Display names per language from the option's "name" elements. Only the first entry for
        /// each language is kept.
        /// </summary>
        public Dictionary<Language, string> Display_Names { get; private set; }
        public bool ReadOnly { get; internal set; }
        public Access_Level Access_Level { get; internal set; }
        public bool Profile_Parameters { get; internal set; }
        /// <summary>
        /// The keys come from each PARAM's "index" attribute, so they may have gaps. When built
        /// from an array, the keys run 0..n-1.
        /// </summary>
        public Dictionary<int, ConfigArgument> Arguments { get; internal set; }
        /// <summary>
        /// ConfigSet.Set_ConfigOption_Value sets this to true whenever it writes a value into this
        /// option.
        /// </summary>
        public bool ArgumentsChanged { get; internal set; }
        public bool Enabled { get; internal set; }
        public bool ShowEnabled { get; internal set; }
        public bool Valid { get; internal set; }

        /// <summary>
        /// MemberwiseClone makes a shallow copy. The clone shares the same Arguments, Info and
        /// Display_Names dictionaries with the original, so changes through one are seen by the
        /// other.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Shared by every constructor so that the dictionaries are never null. Access_Level starts
        /// as Service here, but Parse_Info sets User when no "accesslvl" element is present.
        /// </summary>
        private void Initialize()
        {
            this.Name = "";
            this.Display_Name = "";
            this.Information = "";
            this.Enabled = true;
            this.ShowEnabled = false;
            this.Profile_Parameters = false;
            this.ReadOnly = false;
            this.Access_Level = Access_Level.Service;
            this.Info = new Dictionary<Language, string>();
            this.Display_Names = new Dictionary<Language, string>();
            this.Arguments = new Dictionary<int, ConfigArgument>();
            this.ArgumentsChanged = false; // indicates whether a parameter was changed
            this.Valid = false; // indicates whether the tag was successfully parsed
        }

        internal ConfigOption()
        {
            this.Initialize();
        }

        /// <summary>
        /// Each array element becomes the argument at its array position, so args[0] is key 0. args
        /// must be non-null, since its Length is read. The option is marked Valid without any XML
        /// parsing.
        /// </summary>
        internal ConfigOption(string optionName, ConfigArgument[] args)
        {
            this.Initialize();
            this.Name = optionName;
            this.Display_Name = optionName;

            for (int index = 0; index < args.Length; index++)
            {
                this.Arguments.Add(index, args[index]);
            }
            this.Valid = true;
        }


        /// <summary>
        /// Name is taken from the element's local name. Valid ends up true only when Parse_Info
        /// succeeds.
        /// </summary>
        internal ConfigOption(XElement option)
        {
            this.Initialize();
            this.Name = option.Name.LocalName;
            // store config information tag from xml file in ConfigOption object

            if (this.Parse_Info(option))
            {
                this.Valid = true;
            }
        }

        /*********************************************************************************************/
        public void Set_Language(Language language)
        {
            // informs config handler that gui language has changed
            // determines display name, information, value range strings

            if (this.Display_Names.ContainsKey(language))
            {
                // Picks the translated name when one was parsed for this language; otherwise it
                // falls back to the raw element name.
                this.Display_Name = this.Display_Names[language];
            }
            else
            {
                this.Display_Name = this.Name;
            }
            if (this.Info.ContainsKey(language))
            {
                this.Information = this.Info[language];
            }
            else
            {
                this.Information = "";
            }

            // Each argument is switched to the same language so that its own names and texts match
            // the option's.
            foreach (var arg in this.Arguments.Values)
            {
                arg.Set_Language(language);
            }
        }

        /// <summary>
        /// Turns a stored string into the .NET type named by its full type name. Unknown names and
        /// "System.String" return the string unchanged. An empty string is returned as "" even for
        /// numeric types. A failed conversion is swallowed and the original string is returned, so
        /// ("System.Int32", "42") gives the int 42, but ("System.Int32", "4x") gives the string
        /// "4x".
        /// </summary>
        public static object Convert_StringValue_ToObject(string type, string value)
        {
            object output = value;
            try
            {
                switch (type)
                {
                    case "System.String":
                    default:
                        output = value;
                        break;
                    case "System.Boolean":
                        if (value != "")
                        {
                            output = Convert.ToBoolean(value);
                        }
                        break;
                    case "System.Double":
                        if (value != "")
                        {
                            // The en-US culture makes "1.5" parse as one and a half on any
                            // machine. Under a comma-decimal culture it would be read differently.
                            output = Convert.ToDouble(value, new CultureInfo("en-US"));
                        }
                        break;
                    case "System.Decimal":
                        if (value != "")
                        {
                            output = Convert.ToDecimal(value, new CultureInfo("en-US"));
                        }
                        break;
                    case "System.Int32":
                        if (value != "")
                        {
                            output = Convert.ToInt32(value, new CultureInfo("en-US"));
                        }
                        break;
                }
            }
            catch { }
            return output;
        }

        /// <summary>
        /// Formats the argument's own current Value.
        /// </summary>
        public static string Convert_Object_ToString(ConfigArgument arg, bool rawOutput)
        {
            return Convert_Object_ToString(arg, arg.Value, rawOutput);
        }

        /// <summary>
        /// With rawOutput the value is written in en-US form for storage. Otherwise arg.Info.Format
        /// chooses a display form. Any exception, such as a null value in the default branch,
        /// leaves the result as "".
        /// </summary>
        public static string Convert_Object_ToString(ConfigArgument arg, object value, bool rawOutput)
        {
            string output = "";
            try
            {
                if (rawOutput)
                {
                    switch (arg.ValueType)
                    {
                        case "System.String":
                        case "System.Boolean":
                            output = Convert.ToString(value);
                            break;
                        case "System.Double":
                            // The unboxing casts require the boxed value to be exactly the
                            // declared type. A string left unconverted by
                            // Convert_StringValue_ToObject, or an int stored under
                            // "System.Double", throws here and yields "".
                            output = ((double)value).ToString(new CultureInfo("en-US"));
                            break;
                        case "System.Decimal":
                            output = ((decimal)value).ToString(new CultureInfo("en-US"));
                            break;
                        case "System.Int32":
                            output = ((int)value).ToString(new CultureInfo("en-US"));
                            break;
                        default:
                            output = value.ToString();
                            break;
                    }
                }
                else
                {
                    switch (arg.ValueType)
                    {
                        case "System.String":
                        case "System.Boolean":
                            output = Convert.ToString(value);
                            break;
                        case "System.Double":
                        case "System.Decimal":
                            switch (arg.Info.Format.Type)
                            {
                                case ArgumentFormatType.List:
                                default:
                                    // Double and decimal values both go through Convert.ToDecimal
                                    // before formatting, so a double is shown in decimal form with
                                    // en-US separators.
                                    output = Convert.ToDecimal(value, new CultureInfo("en-US")).ToString(new CultureInfo("en-US"));
                                    break;
                                case ArgumentFormatType.Precise_Number:
                                    // Builds a custom pattern with Digits '#' signs before "0."
                                    // and Precision '#' signs after it. For example, Digits 2 and
                                    // Precision 3 give "{0:##0.###}", so 3.14159 becomes "3.142"
                                    // and 2.5 becomes "2.5". The '#' signs drop trailing zeros.
                                    string formatDigits = "";
                                    for (int i = 0; i < arg.Info.Format.Digits; i++)
                                    {
                                        formatDigits += "#";
                                    }
                                    string formatPrecision = "";
                                    for (int i = 0; i < arg.Info.Format.Precision; i++)
                                    {
                                        formatPrecision += "#";
                                    }
                                    output = String.Format(new CultureInfo("en-US"), "{0:" + formatDigits + "0." + formatPrecision + "}", Convert.ToDecimal(value, new CultureInfo("en-US")));
                                    break;
                            }
                            break;
                        case "System.Int32":
                            switch (arg.Info.Format.Type)
                            {
                                case ArgumentFormatType.Hex:
                                    // Lower-case hex with no padding, so 255 becomes "ff".
                                    // Negative ints appear in two's complement, so -1 becomes
                                    // "ffffffff".
                                    output = ((int)value).ToString("x");
                                    break;
                                case ArgumentFormatType.Precise_Hex:
                                    // A positive Digits pads with zeros to that width, so 255 with
                                    // Digits 4 becomes "00ff". Zero or less falls back to plain
                                    // hex.
                                    if (arg.Info.Format.Digits > 0)
                                    {
                                        output = ((int)value).ToString("x" + arg.Info.Format.Digits);
                                    }
                                    else
                                    {
                                        output = ((int)value).ToString("x");
                                    }
                                    break;
                                case ArgumentFormatType.Number:
                                    output = ((int)value).ToString();
                                    break;
                                case ArgumentFormatType.Precise_Number:
                                    // Zero-padded decimal: 7 with Digits 3 becomes "007". With
                                    // Digits 0 the specifier "D0" adds no padding.
                                    output = ((int)value).ToString("D" + arg.Info.Format.Digits);
                                    break;
                                case ArgumentFormatType.String:
                                case ArgumentFormatType.List:
                                default:
                                    output = ((int)value).ToString();
                                    break;
                            }
                            break;
                        default:
                            output = value.ToString();
                            break;
                    }
                }
            }
            catch { }
            return output;
        }

        /// <summary>
        /// Returns the strings of one argument. An index at or beyond Count gives an
        /// ArgumentStrings with every field "". The check assumes the keys run 0..Count-1. With
        /// gaps in the PARAM indexes, the lookup on the next line needs the key to exist.
        /// </summary>
        public ArgumentStrings Convert_Argument_ToString(int argumentIndex, bool rawOutput)
        {
            if (argumentIndex >= this.Arguments.Count)
            {
                return new ArgumentStrings(null, true);
            }
            return new ArgumentStrings(this.Arguments[argumentIndex], rawOutput);
        }

        #region Config Parsing
        /// <summary>
        /// Reads an option element in order: localized names, the enabled and showEnabled
        /// attributes, the readonly, profileparameters and accesslvl elements, the localized texts,
        /// then each PARAM. Any exception outside a PARAM, such as a name or text element without a
        /// "language" attribute, or a non-numeric accesslvl, aborts the parse and sets Valid false.
        /// A null element also returns false.
        /// </summary>
        internal bool Parse_Info(XElement option)
        {
            if (option != null)
            {
                try
                {
                    this.Name = option.Name.LocalName;

                    // option names for display in different languages
                    if (option.Elements("name") != null)
                    {
                        foreach (var def in option.Elements("name"))
                        {
                            // Only the codes de, en, fr, es, it and sv are used, and other codes
                            // are ignored. Because of the ContainsKey checks, the first element
                            // for each language wins and later duplicates are skipped.
                            switch (def.Attribute("language").Value)
                            {
                                case "de":
                                    if (!this.Display_Names.ContainsKey(Language.Deutsch))
                                    {
                                        this.Display_Names.Add(Language.Deutsch, def.Value.Trim());
                                    }
                                    break;
                                case "en":
                                    if (!this.Display_Names.ContainsKey(Language.English))
                                    {
                                        this.Display_Names.Add(Language.English, def.Value.Trim());
                                    }
                                    break;
                                case "fr":
                                    if (!this.Display_Names.ContainsKey(Language.French))
                                    {
                                        this.Display_Names.Add(Language.French, def.Value.Trim());
                                    }
                                    break;
                                case "es":
                                    if (!this.Display_Names.ContainsKey(Language.Spanish))
                                    {
                                        this.Display_Names.Add(Language.Spanish, def.Value.Trim());
                                    }
                                    break;
                                case "it":
                                    if (!this.Display_Names.ContainsKey(Language.Italian))
                                    {
                                        this.Display_Names.Add(Language.Italian, def.Value.Trim());
                                    }
                                    break;
                                case "sv":
                                    if (!this.Display_Names.ContainsKey(Language.Swedish))
                                    {
                                        this.Display_Names.Add(Language.Swedish, def.Value.Trim());
                                    }
                                    break;
                            }
                        }
                    }
                    // other Config Options
                    // is option enabled or disabled by default?
                    if (option.Attribute("enabled") != null)
                    {
                        // The comparison ignores case, so "True" and "TRUE" enable the option. Any
                        // other value disables it, and a missing attribute leaves it enabled.
                        string value = option.Attribute("enabled").Value.ToUpper();
                        if (value == "TRUE")
                        {
                            this.Enabled = true;
                        }
                        else
                        {
                            this.Enabled = false;
                        }
                    }
                    else
                    {
                        this.Enabled = true;
                    }

                    // should the option's "enabled" status be shown and modifiable as needed for basic settings?
                    if (option.Attribute("showEnabled") != null)
                    {
                        // Uses the same rule as "enabled", but a missing attribute means false.
                        string value = option.Attribute("showEnabled").Value.ToUpper();
                        if (value == "TRUE")
                        {
                            this.ShowEnabled = true;
                        }
                        else
                        {
                            this.ShowEnabled = false;
                        }
                    }
                    else
                    {
                        this.ShowEnabled = false;
                    }
                    // Unlike enabled and showEnabled, readonly and profileparameters are child
                    // elements, not attributes. Their text is compared with "TRUE" ignoring case.
                    if (option.Element("readonly") != null)
                    {
                        string value = option.Element("readonly").Value.ToUpper();
                        if (value == "TRUE")
                        {
                            this.ReadOnly = true;
                        }
                        else
                        {
                            this.ReadOnly = false;
                        }
                    }
                    else
                    {
                        this.ReadOnly = false;
                    }
                    if (option.Element("profileparameters") != null)
                    {
                        string value = option.Element("profileparameters").Value.ToUpper();
                        if (value == "TRUE")
                        {
                            this.Profile_Parameters = true;
                        }
                        else
                        {
                            this.Profile_Parameters = false;
                        }
                    }
                    else
                    {
                        this.Profile_Parameters = false;
                    }
                    
                    if (option.Element("accesslvl") != null)
                    {
                        // Levels 1 to 3 map to User, 4 to Service and 5 to Developer. Any other
                        // number, such as 7, matches no case and leaves the Service value set by
                        // Initialize. A missing element gives User.
                        switch (Convert.ToInt32(option.Element("accesslvl").Value))
                        {
                            case 1:
                            case 2:
                            case 3:
                                this.Access_Level = Access_Level.User;
                                break;
                            case 4:
                                this.Access_Level = Access_Level.Service;
                                break;
                            case 5:
                                this.Access_Level = Access_Level.Developer;
                                break;
                        }
                    }
                    else
                    {
                        this.Access_Level = Access_Level.User;
                    }
                    

                    // option information in different languages
                    if (option.Elements("text") != null)
                    {
                        // Information texts follow the same language mapping and first-wins rule
                        // as the display names above.
                        foreach (var info in option.Elements("text"))
                        {
                            switch (info.Attribute("language").Value)
                            {
                                case "de":
                                    if (!this.Info.ContainsKey(Language.Deutsch))
                                    {
                                        this.Info.Add(Language.Deutsch, info.Value.Trim());
                                    }
                                    break;
                                case "en":
                                    if (!this.Info.ContainsKey(Language.English))
                                    {
                                        this.Info.Add(Language.English, info.Value.Trim());
                                    }
                                    break;
                                case "fr":
                                    if (!this.Info.ContainsKey(Language.French))
                                    {
                                        this.Info.Add(Language.French, info.Value.Trim());
                                    }
                                    break;
                                case "es":
                                    if (!this.Info.ContainsKey(Language.Spanish))
                                    {
                                        this.Info.Add(Language.Spanish, info.Value.Trim());
                                    }
                                    break;
                                case "it":
                                    if (!this.Info.ContainsKey(Language.Italian))
                                    {
                                        this.Info.Add(Language.Italian, info.Value.Trim());
                                    }
                                    break;
                                case "sv":
                                    if (!this.Info.ContainsKey(Language.Swedish))
                                    {
                                        this.Info.Add(Language.Swedish, info.Value.Trim());
                                    }
                                    break;
                            }
                        }
                    }
                    // Parameters (Option Arguments)
                    foreach (var param in option.Elements("PARAM"))
                    {
                        // Each PARAM has its own try block. A bad PARAM, for example one without
                        // an "index" attribute, is skipped while the others are still read. Any
                        // changes already applied to that PARAM's argument are kept.
                        try
                        {
                            int index = Convert.ToInt32(param.Attribute("index").Value);

                            // The first PARAM with a given index creates a placeholder argument.
                            // Later PARAMs with the same index update that same argument.
                            if (!this.Arguments.ContainsKey(index))
                            {
                                this.Arguments.Add(index, new ConfigArgument("", ""));
                            }

                            var arg = this.Arguments[index];
                            // asd is the argument's Info. The name, display names, range, default,
                            // format and texts below are written through it.
                            var asd = arg.Info;

                            // The "name" attribute is taken only while Info.Name is still empty.
                            // Otherwise, or when the attribute is missing, Name is set to "". So a
                            // second PARAM with the same index clears a name set by the first.
                            if (asd.Name == "" && param.Attribute("name") != null)
                            {
                                asd.Name = param.Attribute("name").Value;
                            }
                            else
                            {
                                asd.Name = "";
                            }

                            if (param.Elements("name") != null)
                            {
                                foreach (var pname in param.Elements("name"))
                                {
                                    switch (pname.Attribute("language").Value)
                                    {
                                        case "de":
                                            if (!asd.Display_Names.ContainsKey(Language.Deutsch))
                                            {
                                                asd.Display_Names.Add(Language.Deutsch, pname.Value.Trim());
                                            }
                                            break;
                                        case "en":
                                            if (!asd.Display_Names.ContainsKey(Language.English))
                                            {
                                                asd.Display_Names.Add(Language.English, pname.Value.Trim());
                                            }
                                            break;
                                        case "fr":
                                            if (!asd.Display_Names.ContainsKey(Language.French))
                                            {
                                                asd.Display_Names.Add(Language.French, pname.Value.Trim());
                                            }
                                            break;
                                        case "es":
                                            if (!asd.Display_Names.ContainsKey(Language.Spanish))
                                            {
                                                asd.Display_Names.Add(Language.Spanish, pname.Value.Trim());
                                            }
                                            break;
                                        case "it":
                                            if (!asd.Display_Names.ContainsKey(Language.Italian))
                                            {
                                                asd.Display_Names.Add(Language.Italian, pname.Value.Trim());
                                            }
                                            break;
                                        case "sv":
                                            if (!asd.Display_Names.ContainsKey(Language.Swedish))
                                            {
                                                asd.Display_Names.Add(Language.Swedish, pname.Value.Trim());
                                            }
                                            break;
                                    }
                                }
                            }
                            // ValueType must be set before the range and default are read, because
                            // both use it to choose the conversion. A missing or empty argType
                            // means "System.String".
                            if (param.Element("argType") != null)
                            {
                                var pvalueType = param.Element("argType");
                                if (pvalueType.Value != "")
                                {
                                    this.Arguments[index].ValueType = pvalueType.Value;
                                }
                                else
                                {
                                    this.Arguments[index].ValueType = "System.String";
                                }
                            }
                            else
                            {
                                this.Arguments[index].ValueType = "System.String";
                            }
                            // A missing or empty "type" attribute gives "Config.Parameter".
                            if (param.Attribute("type") != null)
                            {
                                var ptype = param.Attribute("type");
                                if (ptype.Value != "")
                                {
                                    this.Arguments[index].Type = ptype.Value;
                                }
                                else
                                {
                                    this.Arguments[index].Type = "Config.Parameter";
                                }
                            }
                            else
                            {
                                this.Arguments[index].Type = "Config.Parameter";
                            }
                            if (param.Element("range") != null)
                            {
                                var range = param.Element("range");
                                // ArgumentRange receives the whole range element as XML text, tags
                                // included, together with the value type.
                                asd.Range = new ArgumentRange(range.ToString(), this.Arguments[index].ValueType);
                                string defaultValue = "";
                                // An explicit default element takes priority. Otherwise a range
                                // text with ';' and at least two non-empty tokens uses its last
                                // token: "0;100;50" gives "50", while "0;" leaves only one token
                                // and no default.
                                if (param.Element("default") != null)
                                {
                                    defaultValue = param.Element("default").Value;
                                }
                                else if (Regex.IsMatch(param.Element("range").Value, ";", RegexOptions.Compiled | RegexOptions.IgnoreCase))
                                {
                                    string[] tokens = param.Element("range").Value.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                                    if (tokens.Length > 1)
                                    {
                                        defaultValue = tokens[tokens.Length - 1].Trim();
                                    }
                                }
                                if (defaultValue != "")
                                {
                                    // The default is converted to the argument's type. When no
                                    // default was found, the argument's current Value is used. A
                                    // default is set only when a range element exists.
                                    asd.Default_Value = Convert_StringValue_ToObject(this.Arguments[index].ValueType, defaultValue);
                                }
                                else
                                {
                                    asd.Default_Value = this.Arguments[index].Value;
                                }
                            }
                            if (param.Element("format") != null)
                            {
                                asd.Format = new ArgumentFormat(param.Element("format").Value);
                            }
                            // Info texts are replaced with a new dictionary for every PARAM, so
                            // texts from an earlier PARAM with the same index are dropped. Display
                            // names, by contrast, accumulate.
                            asd.Info = new Dictionary<Language, string>();
                            foreach (var info in param.Elements("text"))
                            {
                                switch (info.Attribute("language").Value)
                                {
                                    case "de":
                                        if (!asd.Info.ContainsKey(Language.Deutsch))
                                        {
                                            asd.Info.Add(Language.Deutsch, info.Value.Trim());
                                        }
                                        break;
                                    case "en":
                                        if (!asd.Info.ContainsKey(Language.English))
                                        {
                                            asd.Info.Add(Language.English, info.Value.Trim());
                                        }
                                        break;
                                    case "fr":
                                        if (!asd.Info.ContainsKey(Language.French))
                                        {
                                            asd.Info.Add(Language.French, info.Value.Trim());
                                        }
                                        break;
                                    case "es":
                                        if (!asd.Info.ContainsKey(Language.Spanish))
                                        {
                                            asd.Info.Add(Language.Spanish, info.Value.Trim());
                                        }
                                        break;
                                    case "it":
                                        if (!asd.Info.ContainsKey(Language.Italian))
                                        {
                                            asd.Info.Add(Language.Italian, info.Value.Trim());
                                        }
                                        break;
                                    case "sv":
                                        if (!asd.Info.ContainsKey(Language.Swedish))
                                        {
                                            asd.Info.Add(Language.Swedish, info.Value.Trim());
                                        }
                                        break;
                                }
                            }
                        }
                        catch (Exception) { }
                    }
                    // Reached even when some PARAMs were skipped by their inner catch, so Valid
                    // does not mean every argument was read.
                    this.Valid = true;
                    return true;
                }
                catch
                {
                    this.Valid = false;
                    return false;
                }
            }
            else
            {
                this.Valid = false;
                return false;
            }
        }
        #endregion Config Parsing

        // for easy debugging
        public string ToString(ConfigArgument[] args) {
            // Joins the display-formatted values of the given array, not of this option's
            // Arguments, each with a leading space. Two arguments holding 5 and "a" give " 5 a",
            // and an empty array gives "".
            string output = "";
            foreach (var arg in args)
            {
                output += " " + ConfigOption.Convert_Object_ToString(arg, arg.Value, false);
            }
            return output;
        }

        #region class ArgumentStrings
        /// <summary>
        /// A value snapshot of the strings for one argument. A null argument leaves all five fields
        /// as "".
        /// </summary>
        public struct ArgumentStrings
        {
            public string Value { get; private set; }
            public string DefaultValue { get; private set; }
            public string RangeMin { get; private set; }
            public string RangeMax { get; private set; }
            public string RangeStep { get; private set; }

            /// <summary>
            /// The ": this()" call initializes the struct's auto-property backing fields before the
            /// properties are assigned. Older C# versions require this in struct constructors.
            /// </summary>
            public ArgumentStrings(ConfigArgument arg, bool rawOutput)
                : this()
            {
                this.Value = "";
                this.DefaultValue = "";
                this.RangeMin = "";
                this.RangeMax = "";
                this.RangeStep = "";
                if (arg != null)
                {
                    this.Value = ConfigOption.Convert_Object_ToString(arg, arg.Value, rawOutput);
                    this.DefaultValue = ConfigOption.Convert_Object_ToString(arg, arg.Info.Default_Value, rawOutput);
                    // The range bounds and step use the argument's own format, so they match
                    // Value. Each field that fails to convert becomes "" on its own.
                    this.RangeMin = ConfigOption.Convert_Object_ToString(arg, arg.Info.Range.Min, rawOutput);
                    this.RangeMax = ConfigOption.Convert_Object_ToString(arg, arg.Info.Range.Max, rawOutput);
                    this.RangeStep = ConfigOption.Convert_Object_ToString(arg, arg.Info.Range.Step, rawOutput);
                }
            }
        }
        #endregion class ArgumentStrings
    }

    /// <summary>
    /// Two-level store of options, keyed by category name and then by option name.
    /// </summary>
    public class ConfigSet
    {
        // the config file has been validated and read
        public Dictionary<string /*catname*/, ConfigCategory> Categories { get; private set; }
        // the validity of the config file:
        //      true: the config file has been successfully opened and parsed
        //      false: cannot be opened and/or mandatory information is missing
        public bool Valid { get; internal set; }

        internal ConfigSet()
        {
            this.Categories = new Dictionary<string, ConfigCategory>();
            // Valid starts as true and can only be changed by internal code.
            this.Valid = true;
        }

        public void Set_Language(Language language)
        {
            // Passes the language on to every category, which in turn reaches the options and
            // arguments.
            foreach (var cat in this.Categories.Values)
            {
                cat.Set_Language(language);
            }
        }
        public bool Set_ConfigOption_Value(string category, string option, int parameterIndex, object value)
        {
            // Defaults to creating the category and option when they are missing.
            return Set_ConfigOption_Value(category, option, parameterIndex, value, true);
        }
        /// <summary>
        /// Returns false only when the option is missing and creation is off. Otherwise it writes
        /// the value and sets ArgumentsChanged.
        /// </summary>
        public bool Set_ConfigOption_Value(string category, string option, int parameterIndex, object value, bool createIfNotExistent)
        {
            var curOption = this.Get_ConfigOption(category, option);
            if (curOption == null)
            {
                if (!createIfNotExistent)
                {
                    return false;
                }
                // A new option gets parameterIndex + 1 placeholder arguments, and only the target
                // index receives the value. For example, index 2 creates keys 0 to 2, with keys 0
                // and 1 left as placeholders. A negative index throws here or on the next
                // indexing.
                var args = new ConfigArgument[parameterIndex + 1];
                for (int index = 0; index < args.Length; index++)
                {
                    args[index] = new ConfigArgument("", "Config.Argument");
                }
                args[parameterIndex].Value = value;
                // The array constructor marks the new option Valid.
                curOption = new ConfigOption(option, args);
                if (!this.Categories.ContainsKey(category))
                {
                    // A missing category is created under the same name before the option is added
                    // to it.
                    this.Categories.Add(category, new ConfigCategory(category));
                }
                var cat = this.Categories[category];
                if (!cat.Options.ContainsKey(option))
                {
                    cat.Options.Add(option, curOption);
                }
            }
            else if (curOption.Arguments.ContainsKey(parameterIndex))
            {
                curOption.Arguments[parameterIndex].Value = value;
            }
            else
            {
                // An existing option without this index gets a new argument built from the value.
                // Other indexes are left alone, so the keys may have gaps.
                curOption.Arguments.Add(parameterIndex, new ConfigArgument(value, "Config.Argument"));
            }
            curOption.ArgumentsChanged = true;

            return true;
        }
        /// <summary>
        /// Returns null when the option or the index is missing, and also when the stored value is
        /// itself null. Callers cannot tell these cases apart.
        /// </summary>
        public object Get_ConfigOption_Value(string category, string option, int parameterIndex)
        {
            var curOption = this.Get_ConfigOption(category, option);
            if (curOption == null)
            {
                return null;
            }

            if (curOption.Arguments.ContainsKey(parameterIndex))
            {
                return curOption.Arguments[parameterIndex].Value;
            }

            return null;
        }
        public ConfigOption Get_ConfigOption(string category, string option)
        {
            // Both the category and the option must exist. A missing category never throws.
            if (this.Categories.ContainsKey(category) && this.Categories[category].Options.ContainsKey(option))
            {
                return this.Categories[category].Options[option];
            }
            return null;
        }
        public void Remove_ConfigOption(string category, string option)
        {
            // Does nothing when the category or option is absent.
            if (this.Categories.ContainsKey(category) && this.Categories[category].Options.ContainsKey(option))
            {
                this.Categories[category].Options.Remove(option);
            }
        }
        public void Remove_ConfigCategory(string category)
        {
            // Dictionary.Remove returns false for a missing name and throws ArgumentNullException
            // for a null one.
            this.Categories.Remove(category);
        }
    }
}
