/*
 * Groups configuration options under a named category and holds the category's display names and
 * help texts per language. A category is made either from a bare name or from an XML element. For
 * an element, its local name becomes Name and its name and text children fill the language
 * dictionaries. Set_Language picks the strings for one language and passes that language on to
 * every option in Options.
 */
namespace Zenmelor.Utils.Configuration {
    using System;
    using System.Collections.Generic;
    using System.Linq.Expressions;
    using System.Xml.Linq;
    
    public class ConfigCategory {
        public string Name { get; internal set;
        }
        
        public string Display_Name { get; private set;
        }
        
        public string Information { get; private set;
        }
        
        public Dictionary<Language, string> Info { get; private set;
        }
        
        public Dictionary<Language, string> Display_Names { get; private set;
        }
        
        /// <summary>
        /// Options are keyed by string. Neither constructor nor Parse_Info adds any, so a new
        /// category starts with none.
        /// </summary>
        public Dictionary<string, ConfigOption> Options { get; private set;
        }
        
        internal ConfigCategory(string name) {
            this.Name = name;
            this.Display_Name = "";
            this.Information = "";
            this.Info = new Dictionary<Language, string>();
            this.Display_Names = new Dictionary<Language, string>();
            this.Options = new Dictionary<string, ConfigOption>();
        }
        
        /// <summary>
        /// Parse_Info's result is not checked, so a null or malformed element still yields a
        /// category, possibly with an empty Name or partly filled dictionaries.
        /// </summary>
        internal ConfigCategory(XElement xeCategory) {
            this.Name = "";
            this.Display_Name = "";
            this.Information = "";
            this.Info = new Dictionary<Language, string>();
            this.Display_Names = new Dictionary<Language, string>();
            this.Options = new Dictionary<string, ConfigOption>();
            this.Parse_Info(xeCategory);
        }
        
        /// <summary>
        /// Until this is called, Display_Name and Information are empty. Afterwards a missing
        /// translation shows Name and an empty text.
        /// </summary>
        public void Set_Language(Language language) {
            if (this.Display_Names.ContainsKey(language)) {
                this.Display_Name = this.Display_Names[language];
            }
            else {
                this.Display_Name = this.Name;
            }
            if (this.Info.ContainsKey(language)) {
                this.Information = this.Info[language];
            }
            else {
                this.Information = "";
            }
            // Each option is switched as well, so one call on the category updates all the texts
            // beneath it.
            foreach (ConfigOption option in this.Options.Values) {
                option.Set_Language(language);
            }
        }
        
        /// <summary>
        /// Returns true once all name and text children are read, and false for a null element or
        /// for any exception. Entries added before an exception stay in the dictionaries.
        /// </summary>
        internal bool Parse_Info(XElement category) {
            if ( (category != null) ) {
                try {
                    // The element's tag itself becomes the category name, so <network> gives
                    // "network".
                    this.Name = category.Name.LocalName;
                    // Elements never returns null, so this test always passes, and a category
                    // without name children just skips the loop.
                    if ( (category.Elements("name") != null) ) {
                        foreach (XElement xeName in category.Elements("name")) {
                            // A name child without a language attribute makes Attribute return
                            // null, and the Value access throws, ending the parse with false. Only
                            // the first name per language is kept, and the dictionaries are never
                            // cleared. So calling Parse_Info again cannot replace a language
                            // already read, though it does overwrite Name.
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
                                // Unknown codes such as "pt" are skipped without error.
                                default:
                                    break;
                            }
                        }
                    }
                    // Help texts use the same six codes and the same first-wins rule, filling
                    // Info.
                    if ( (category.Elements("text") != null) ) {
                        foreach (XElement xeText in category.Elements("text")) {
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
                    return true;
                } catch {
                    return false;
                }
            }
            else {
                return false;
            }
        }
    }
}
