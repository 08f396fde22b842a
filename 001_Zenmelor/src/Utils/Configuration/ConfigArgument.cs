/*
 * Wraps one configuration value whose type is fixed by the first value stored and converts every
 * later assignment to that type. The Value setter chooses a conversion from the stored type name
 * and, when Info is set, from Info.Format.Type. Hex formats parse strings in base 16, and other
 * formats use en-US number rules. ValueType can change the fixed type and re-converts the current
 * value, Set_Language refreshes the texts held in Info, and Find_RangeItemIndex locates the value
 * among Info's list items.
 */
namespace Zenmelor.Utils.Configuration {
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    
    public class ConfigArgument {
        private Object argvalue;
        
        /// <summary>
        /// This is the full type name, such as "System.Int32", that the Value setter converts to.
        /// The empty string marks that no value has been stored yet.
        /// </summary>
        private string argumentType;
        
        public Object Value {
            get {
                return this.argvalue;
            }
            set {
                // Both constructors make the first assignment, which stores the value unchanged
                // and fixes its runtime type name as the argument type. A null arg therefore
                // throws at GetType.
                if ( (this.argumentType == "") ) {
                    this.argvalue = value;
                    this.argumentType = value.GetType().FullName;
                }
                else {
                    // Every path inside this block returns, so the switch further down runs only
                    // when Info is null.
                    if ( (this.Info != null) ) {
                        switch (this.Info.Format.Type) {
                            // Under a hex format, a string stored into an Int32 argument is parsed
                            // in base 16, so "1F" gives 31. Values that are not strings are
                            // converted directly.
                            case ArgumentFormatType.Precise_Hex:
                            case ArgumentFormatType.Hex:
                                switch (this.argumentType) {
                                    // this entry is of a specific type that is fixed
                                    case "System.String":
                                        this.argvalue = Convert.ToString(value);
                                        return;
                                    case "System.Int32":
                                        if ( (value.GetType().FullName == "System.String") ) {
                                            this.argvalue = Convert.ToInt32((string)value, 16);
                                        }
                                        else {
                                            this.argvalue = Convert.ToInt32(value);
                                        }
                                        return;
                                    // Types without a hex conversion, Boolean and Double among
                                    // them, take the value unchanged, so the stored runtime type
                                    // may then differ from argumentType.
                                    default:
                                        this.argvalue = value;
                                        return;
                                }
                            default:
                                switch (this.argumentType) {
                                    // this entry is of a specific type that is fixed
                                    case "System.String":
                                        this.argvalue = Convert.ToString(value);
                                        return;
                                    case "System.Boolean":
                                        // "value as string" is null for values that are not
                                        // strings, and null is not equal to "". So only an empty
                                        // string is skipped, and it leaves the previous value in
                                        // place.
                                        if ( ((value as string) != "") ) {
                                            this.argvalue = Convert.ToBoolean(value);
                                        }
                                        return;
                                    case "System.Double":
                                        if ( ((value as string) != "") ) {
                                            // en-US fixes the decimal separator to a dot, so "2.5"
                                            // parses the same on any machine culture.
                                            this.argvalue = Convert.ToDouble(value, new CultureInfo("en-US"));
                                        }
                                        return;
                                    case "System.Decimal":
                                        if ( ((value as string) != "") ) {
                                            this.argvalue = Convert.ToDecimal(value, new CultureInfo("en-US"));
                                        }
                                        return;
                                    case "System.Int32":
                                        if ( ((value as string) != "") ) {
                                            this.argvalue = Convert.ToInt32(value, new CultureInfo("en-US"));
                                        }
                                        return;
                                    default:
                                        this.argvalue = value;
                                        return;
                                }
                        }
                    }
                    switch (this.argumentType) {
                        // this entry is of a specific type that is fixed
                        case "System.String":
                            this.argvalue = Convert.ToString(value);
                            break;
                        case "System.Boolean":
                            if ( ((value as string) != "") ) {
                                this.argvalue = Convert.ToBoolean(value);
                            }
                            break;
                        case "System.Double":
                            if ( ((value as string) != "") ) {
                                this.argvalue = Convert.ToDouble(value, new CultureInfo("en-US"));
                            }
                            break;
                        case "System.Decimal":
                            if ( ((value as string) != "") ) {
                                this.argvalue = Convert.ToDecimal(value, new CultureInfo("en-US"));
                            }
                            break;
                        case "System.Int32":
                            if ( ((value as string) != "") ) {
                                this.argvalue = Convert.ToInt32(value, new CultureInfo("en-US"));
                            }
                            break;
                        default:
                            this.argvalue = value;
                            break;
                    }
                }
            }
        }
        
        /// <summary>
        /// Setting the type name re-runs the Value setter on the current value when its runtime
        /// type differs. A stored "42" set to System.Int32 becomes 42, or 66 under a hex format. A
        /// failed conversion or a null value is swallowed and keeps the old value under the new
        /// type name.
        /// </summary>
        public string ValueType {
            get {
                return this.argumentType;
            }
            internal set {
                this.argumentType = value;
                try {
                    if ( (this.argumentType != this.argvalue.GetType().FullName) ) {
                        this.Value = this.argvalue;
                    }
                } catch {
                }
            }
        }
        
        public ArgumentInfo Info { get; internal set;
        }
        
        public string Type { get; internal set;
        }
        
        /// <summary>
        /// Info is assigned after Value, so the first assignment never consults it. This overload
        /// gives an empty ArgumentInfo, whose Name is empty.
        /// </summary>
        public ConfigArgument(Object arg, string type) {
            this.Type = type;
            this.argumentType = "";
            this.Value = arg;
            this.Info = new ArgumentInfo();
        }
        
        /// <summary>
        /// info may be null, which sends later assignments to the fallback conversions and makes
        /// Find_RangeItemIndex return 0. Set_Language, however, needs a non-null Info.
        /// </summary>
        public ConfigArgument(Object arg, string type, ArgumentInfo info) {
            this.Type = type;
            this.argumentType = "";
            this.Value = arg;
            this.Info = info;
        }
        
        /// <summary>
        /// This writes into the ArgumentInfo object itself, so every holder of that instance sees
        /// the new texts. Without a translation the display name falls back to Info.Name and the
        /// text to empty.
        /// </summary>
        public void Set_Language(Language language) {
            if ( this.Info.Display_Names.ContainsKey(language) ) {
                this.Info.Display_Name = this.Info.Display_Names[language];
            }
            else {
                this.Info.Display_Name = this.Info.Name;
            }
            if ( this.Info.Info.ContainsKey(language) ) {
                this.Info.Information = this.Info.Info[language];
            }
            else {
                this.Info.Information = "";
            }
        }
        
        /// <summary>
        /// Finds the first item in Info.Range.Items that equals Value once both are converted to
        /// ValueType with en-US rules; items 1, 2 and 5 with Value 5 give 2. A non-list format, a
        /// null Info, a value type outside the five handled, or no match all give 0, the same
        /// result as a match at the first item.
        /// </summary>
        public int Find_RangeItemIndex() {
            bool found = false;
            int i = 0;
            if ( (this.Info != null) ) {
                if ( (this.Info.Format.Type == ArgumentFormatType.List) ) {
                    for (i = 0; (i < this.Info.Range.Items.Count); i++) {
                        switch (this.ValueType) {
                            case "System.String":
                                // A conversion that fails, such as an item "abc" for an Int32
                                // argument, throws out of the method.
                                if ( (Convert.ToString(this.Info.Range.Items[i].Value, new CultureInfo("en-US")) == Convert.ToString(this.Value, new CultureInfo("en-US"))) ) {
                                    found = true;
                                }
                                break;
                            case "System.Boolean":
                                if ( (Convert.ToBoolean(this.Info.Range.Items[i].Value, new CultureInfo("en-US")) == Convert.ToBoolean(this.Value, new CultureInfo("en-US"))) ) {
                                    found = true;
                                }
                                break;
                            case "System.Double":
                                if ( (Convert.ToDouble(this.Info.Range.Items[i].Value, new CultureInfo("en-US")) == Convert.ToDouble(this.Value, new CultureInfo("en-US"))) ) {
                                    found = true;
                                }
                                break;
                            case "System.Decimal":
                                if ( (Convert.ToDecimal(this.Info.Range.Items[i].Value, new CultureInfo("en-US")) == Convert.ToDecimal(this.Value, new CultureInfo("en-US"))) ) {
                                    found = true;
                                }
                                break;
                            case "System.Int32":
                                if ( (Convert.ToInt32(this.Info.Range.Items[i].Value, new CultureInfo("en-US")) == Convert.ToInt32(this.Value, new CultureInfo("en-US"))) ) {
                                    found = true;
                                }
                                break;
                        }
                        // The break inside the switch only leaves the switch. This one ends the
                        // loop before i is incremented, so i still points at the match.
                        if ( found ) {
                            break;
                        }
                    }
                }
            }
            if ( !(found) ) {
                i = 0;
            }
            return i;
        }
    }
}
