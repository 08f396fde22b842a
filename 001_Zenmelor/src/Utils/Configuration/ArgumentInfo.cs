/*
 * Holds the descriptive data of one configuration argument: its name, display names and help texts
 * per language, its value range, its format code and a default value.
 */
namespace Zenmelor.Utils.Configuration {
    using System;
    using System.Collections.Generic;
    
    public class ArgumentInfo {
        public string Name { get; internal set;
        }
        
        public string Display_Name { get; internal set;
        }
        
        public string Information { get; internal set;
        }
        
        public Dictionary<Language, string> Info { get; internal set;
        }
        
        public Dictionary<Language, string> Display_Names { get; internal set;
        }
        
        public ArgumentRange Range { get; internal set;
        }
        
        public ArgumentFormat Format { get; internal set;
        }
        
        public object Default_Value { get; internal set;
        }
        
        /// <summary>
        /// Every property starts non-null, so callers can read Range, Format and both dictionaries
        /// without checks. Range and Format are built from empty descriptions, which give no range
        /// items and the String format.
        /// </summary>
        public ArgumentInfo() {
            this.Name = "";
            this.Display_Name = "";
            this.Information = "";
            this.Range = new ArgumentRange("", "System.String");
            this.Format = new ArgumentFormat("");
            this.Default_Value = "";
            this.Info = new Dictionary<Language, string>();
            this.Display_Names = new Dictionary<Language, string>();
        }
    }
}
