/*
 * Represents one selectable value of a list-style argument range, built either from an entry XML
 * element or from a bare text token. An entry supplies a value plus display names and help texts
 * keyed by language. Set_Language copies the chosen language's strings into Display_Name and
 * Information.
 */
namespace Zenmelor.Utils.Configuration {
    using System;
    using System.Collections.Generic;
    using System.Text.RegularExpressions;
    using System.Xml.Linq;
    
    public class ArgumentRangeListItem {
        public Object Value { get; private set;
        }
        
        public string Display_Name { get; private set;
        }
        
        public string Information { get; private set;
        }
        
        public Dictionary<Language, string> Info { get; internal set;
        }
        
        public Dictionary<Language, string> Display_Names { get; internal set;
        }
        
        public ArgumentRangeListItem(string info, string argType) {
            // These defaults keep every property non-null even on the bare-token path, where no
            // names or texts are read.
            this.Value = "";
            this.Display_Name = "";
            this.Information = "";
            this.Info = new Dictionary<Language, string>();
            this.Display_Names = new Dictionary<Language, string>();
            // The entry form is detected by the literal tag text, ignoring case; anything else is
            // treated as a single raw value.
            if (Regex.IsMatch(info, "<entry>", RegexOptions.IgnoreCase)) {
                // seems to be a single entry of a range list
                XElement xeEntry = XElement.Parse(info);
                // A value child is required: Element returns null when it is missing, and reading
                // Value would throw. The text is converted to argType by
                // ConfigOption.Convert_StringValue_ToObject.
                Value = ConfigOption.Convert_StringValue_ToObject(argType, xeEntry.Element("value").Value);
                // Elements returns an empty sequence rather than null, so an entry without name
                // children just skips the loop.
                if ( (xeEntry.Elements("name") != null) ) {
                    foreach (XElement xeName in xeEntry.Elements("name")) {
                        // Every name child needs a language attribute, because Attribute returns
                        // null when it is absent. The codes de, en, fr, es, it and sv map to the
                        // six languages, and other codes are ignored. For a repeated code only the
                        // first name is kept, so two English names "Low" and "Slow" leave "Low".
                        switch (xeName.Attribute("language").Value) {
                            case "de":
                                if ( !(this.Display_Names.ContainsKey(Language.Deutsch)) ) {
                                    this.Display_Names.Add(Language.Deutsch, xeName.Value.Trim());
                                }
                                break;
                            case "en":
                                if ( !(this.Display_Names.ContainsKey(Language.English)) ) {
                                    this.Display_Names.Add(Language.English, xeName.Value.Trim());
                                }
                                break;
                            case "fr":
                                if ( !(this.Display_Names.ContainsKey(Language.French)) ) {
                                    this.Display_Names.Add(Language.French, xeName.Value.Trim());
                                }
                                break;
                            case "es":
                                if ( !(this.Display_Names.ContainsKey(Language.Spanish)) ) {
                                    this.Display_Names.Add(Language.Spanish, xeName.Value.Trim());
                                }
                                break;
                            case "it":
                                if ( !(this.Display_Names.ContainsKey(Language.Italian)) ) {
                                    this.Display_Names.Add(Language.Italian, xeName.Value.Trim());
                                }
                                break;
                            case "sv":
                                if ( !(this.Display_Names.ContainsKey(Language.Swedish)) ) {
                                    this.Display_Names.Add(Language.Swedish, xeName.Value.Trim());
                                }
                                break;
                            default:
                                break;
                        }
                    }
                }
                // Help texts follow the same rules as names but fill Info instead of
                // Display_Names.
                if ( (xeEntry.Elements("text") != null) ) {
                    foreach (XElement xeText in xeEntry.Elements("text")) {
                        switch (xeText.Attribute("language").Value) {
                            case "de":
                                if ( !(this.Info.ContainsKey(Language.Deutsch)) ) {
                                    this.Info.Add(Language.Deutsch, xeText.Value.Trim());
                                }
                                break;
                            case "en":
                                if ( !(this.Info.ContainsKey(Language.English)) ) {
                                    this.Info.Add(Language.English, xeText.Value.Trim());
                                }
                                break;
                            case "fr":
                                if ( !(this.Info.ContainsKey(Language.French)) ) {
                                    this.Info.Add(Language.French, xeText.Value.Trim());
                                }
                                break;
                            case "es":
                                if ( !(this.Info.ContainsKey(Language.Spanish)) ) {
                                    this.Info.Add(Language.Spanish, xeText.Value.Trim());
                                }
                                break;
                            case "it":
                                if ( !(this.Info.ContainsKey(Language.Italian)) ) {
                                    this.Info.Add(Language.Italian, xeText.Value.Trim());
                                }
                                break;
                            case "sv":
                                if ( !(this.Info.ContainsKey(Language.Swedish)) ) {
                                    this.Info.Add(Language.Swedish, xeText.Value.Trim());
                                }
                                break;
                            default:
                                break;
                        }
                    }
                }
                // English is applied at once, so Display_Name and Information are filled before
                // any caller picks a language.
                this.Set_Language(Language.English);
                return;
            }
            // In the bare form the whole string is the value, as already trimmed by ArgumentRange
            // for comma lists. No names or texts exist, so Display_Name stays empty until
            // Set_Language gives it "Entry".
            Value = ConfigOption.Convert_StringValue_ToObject(argType, info);
        }
        
        /// <summary>
        /// Falls back to the fixed name "Entry" and an empty text when the language has no entry.
        /// Calling it again with another language overwrites both.
        /// </summary>
        public void Set_Language(Language language) {
            if (this.Display_Names.ContainsKey(language)) {
                this.Display_Name = this.Display_Names[language];
            }
            else {
                this.Display_Name = "Entry";
            }
            if (this.Info.ContainsKey(language)) {
                this.Information = this.Info[language];
            }
            else {
                this.Information = "";
            }
        }
    }
}
