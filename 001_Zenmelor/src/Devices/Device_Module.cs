/*
 * Models a device module with sixteen output and sixteen input submodule slots, whose kinds are
 * fixed by the module type when it is constructed. Parse maps a hex type code to a module type,
 * builds the module, then sets each slot's Active flag from hex bit masks, and returns null for an
 * unknown code. Create_ActionScheme works the other way: it folds a list of slot indexes into a
 * 16-bit mask, formats it as hex, and pairs it with a three-field, space-separated parameter
 * string chosen by the requested state. ActionScheme only carries those two strings.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using System.ComponentModel.DataAnnotations;

using Zenmelor.Utils;

namespace Zenmelor.Devices
{
    public class Device_Module
    {
        /// <summary>
        /// Keyed 0 to 15, and the constructor fills every one of those keys, so indexer lookups on
        /// them succeed.
        /// </summary>
        private Dictionary<int, SubModule> subModulesOut;
        private Dictionary<int, SubModule> subModulesIn;

        public ModuleType Type { get; private set; }

        public string SerialNumber { get; private set; }

        public string ID { get; set; }

        /// <summary>
        /// Returns the live dictionary, not a copy, so callers see slot changes made by Parse. The
        /// SubModule setters are internal, so outside code can read a slot's Type and Active but
        /// not change them.
        /// </summary>
        public Dictionary<int, SubModule> SubModules_Out
        {
            get
            {
                return subModulesOut;
            }
        }

        public Dictionary<int, SubModule> SubModules_In
        {
            get
            {
                return subModulesIn;
            }
        }

        public Device_Module(ModuleType type, string serialNumber, string id)
        {
            this.Type = type;
            this.SerialNumber = serialNumber;
            this.ID = id;

            subModulesIn = new Dictionary<int, SubModule>();
            subModulesOut = new Dictionary<int, SubModule>();

            // Every slot starts as None and inactive, and the switch below only retypes the slots
            // a given module type has.
            for (int i = 0; i < 16; i++)
            {
                subModulesOut.Add(i, new SubModule(SubModuleType.None));
                subModulesIn.Add(i, new SubModule(SubModuleType.None));
            }

            // Only FRL01 and ESL04 get typed slots, while IOExpander_Sealed and Operator_Panel
            // keep all 32 slots as None. The default return only leaves the constructor early,
            // after both dictionaries are already filled.
            switch (type)
            {
                case ModuleType.Stacklight_FRL01:
                    SubModules_Out[0].Type = SubModuleType.Output;
                    SubModules_Out[1].Type = SubModuleType.Output;
                    SubModules_Out[2].Type = SubModuleType.Output;
                    break;
                // ESL04 layout: outputs 0–4 are stacklights, 5–6 switchlights, 7–8 buzzers, 9–10
                // plain outputs, and 11–15 stay None. Inputs 0–1 are plain inputs, 2–5 switches,
                // and 6–15 stay None.
                case ModuleType.Stacklight_ESL04:
                    SubModules_Out[0].Type = SubModuleType.Stacklight;
                    SubModules_Out[1].Type = SubModuleType.Stacklight;
                    SubModules_Out[2].Type = SubModuleType.Stacklight;
                    SubModules_Out[3].Type = SubModuleType.Stacklight;
                    SubModules_Out[4].Type = SubModuleType.Stacklight;
                    SubModules_Out[5].Type = SubModuleType.Switchlight;
                    SubModules_Out[6].Type = SubModuleType.Switchlight;
                    SubModules_Out[7].Type = SubModuleType.Buzzer;
                    SubModules_Out[8].Type = SubModuleType.Buzzer;
                    SubModules_Out[9].Type = SubModuleType.Output;
                    SubModules_Out[10].Type = SubModuleType.Output;
                    SubModules_In[0].Type = SubModuleType.Input;
                    SubModules_In[1].Type = SubModuleType.Input;
                    SubModules_In[2].Type = SubModuleType.Switch;
                    SubModules_In[3].Type = SubModuleType.Switch;
                    SubModules_In[4].Type = SubModuleType.Switch;
                    SubModules_In[5].Type = SubModuleType.Switch;
                    break;
                default:
                    return;
            }
        }

        /// <summary>
        /// The numeric values match the hex codes Parse accepts, so "0A" selects 0x000A and "0C"
        /// selects 0x000C.
        /// </summary>
        public enum ModuleType
        {
            [Display(Description = "FRL01")]
            Stacklight_FRL01 = 0x0000,
            [Display(Description = "ESL04")]
            Stacklight_ESL04 = 0x000A,
            [Display(Description = "IOExpander sealed")]
            IOExpander_Sealed = 0x000C,
            [Display(Description = "Operator Panel")]
            Operator_Panel = 0x0008
        }

        /// <summary>
        /// Create_ActionScheme has no case of its own for Timed, so Timed goes through its default
        /// branch.
        /// </summary>
        public enum SubModuleState
        {
            [Display(Description = "On")]
            On = 0,
            [Display(Description = "Off")]
            Off = 1,
            [Display(Description = "Timed")]
            Timed = 2,
            [Display(Description = "Flash")]
            Flash = 3,
            [Display(Description = "Flash_Timed")]
            Flash_Timed = 4
        }

        public enum SubModuleInputState
        {
            [Display(Description = "Off")]
            Off = 0,
            [Display(Description = "On")]
            On = 1
        }

        public enum SubModuleType
        {
            [Display(Description = "None")]
            None = 0x0000,
            [Display(Description = "Stacklight")]
            Stacklight = 0x0001,
            [Display(Description = "Switchlight")]
            Switchlight = 0x0002,
            [Display(Description = "Buzzer")]
            Buzzer = 0x0003,
            [Display(Description = "Output")]
            Output = 0x0004,
            [Display(Description = "Input")]
            Input = 0x0005,
            [Display(Description = "Switch")]
            Switch = 0x0006
        }

        public class SubModule
        {
            public SubModuleType Type { get; internal set; }
            public bool Active { get; internal set; }

            internal SubModule(SubModuleType type)
            {
                this.Type = type;
                this.Active = false;
            }
        }

        /// <summary>
        /// Calls the full overload with "0000" as both the input and the output mask.
        /// </summary>
        internal static Device_Module Parse(string serialNumber, string id, string typeString)
        {
            return Parse(serialNumber, id, typeString, "0000", "0000");
        }

        internal static Device_Module Parse(string serialNumber, string id, string typeString, string input, string output)
        {
            bool isValid = false;
            Device_Module module;

            // ToUpper lets "a" or "0a" match, and both the one-digit and two-digit forms are
            // accepted. A null typeString throws here. An unknown code still builds a placeholder
            // FRL01 with an empty serial and ID, so the mask loops below have a module to work on.
            // isValid then makes the method return null instead.
            switch (typeString.ToUpper())
            {
                case "0":
                case "00":
                    module = new Device_Module(ModuleType.Stacklight_FRL01, serialNumber, id);
                    isValid = true;
                    break;
                case "8":
                case "08":
                    module = new Device_Module(ModuleType.Operator_Panel, serialNumber, id);
                    isValid = true;
                    break;
                case "A":
                case "0A":
                    module = new Device_Module(ModuleType.Stacklight_ESL04, serialNumber, id);
                    isValid = true;
                    break;
                case "C":
                case "0C":
                    module = new Device_Module(ModuleType.IOExpander_Sealed, serialNumber, id);
                    isValid = true;
                    break;
                default:
                    module = new Device_Module(ModuleType.Stacklight_FRL01, "", "");
                    isValid = false;
                    break;
            }

            // Bit i of the decoded input mask becomes the Active flag of input slot i. The
            // ContainsKey check skips any bit whose index has no slot.
            BitArray inBits = Utils.Utils.HexToBitArray(input, 16);
            for (int i = 0; i < inBits.Count; i++)
            {
                if (module.SubModules_In.ContainsKey(i))
                {
                    module.SubModules_In[i].Active = inBits[i];
                }
            }

            BitArray outBits = Utils.Utils.HexToBitArray(output, 16);
            for (int i = 0; i < outBits.Count; i++)
            {
                if (module.SubModules_Out.ContainsKey(i))
                {
                    module.SubModules_Out[i].Active = outBits[i];
                }
            }

            // An unknown type code returns null, and the placeholder module built for it is
            // dropped.
            if (isValid)
            {
                return module;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// The slot list becomes a mask: {0, 2} sets bits 0 and 2, an empty list sets none, and a
        /// repeated index just sets the same bit again. An index outside 0–15 throws from the
        /// BitArray indexer. With Flash, period 0.5 and dutyCycle 50, the parameters come out as
        /// "on 0.5 50".
        /// </summary>
        public ActionScheme Create_ActionScheme(List<int> affectedSubModules, SubModuleState state, decimal duration, decimal period, int dutyCycle)
        {
            // Fixed en-US culture makes decimals always use a dot, for example 1.5 rather than
            // "1,5", whatever the machine's locale.
            System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("en-US");

            int n = 16;
            BitArray bits;
            List<string> elements;
            string paramString;

            bits = new BitArray(n);
            foreach (int k in affectedSubModules)
            {
                bits[k] = true;
            }

            elements = new List<string>();
            // The first field is "on", "off" or a duration, the second is the period and the third
            // is the duty cycle. Steady states set the last two to "0". Timed with duration 3
            // gives "3 0 0", and Flash_Timed with 10, 1 and 25 gives "10 1 25".
            switch (state)
            {
                case SubModuleState.On:
                    elements.Add("on");
                    elements.Add("0");
                    elements.Add("0");
                    break;
                case SubModuleState.Off:
                    elements.Add("off");
                    elements.Add("0");
                    elements.Add("0");
                    break;
                case SubModuleState.Flash:
                    elements.Add("on");
                    elements.Add(period.ToString(ci));
                    elements.Add(dutyCycle.ToString(ci));
                    break;
                case SubModuleState.Flash_Timed:
                    elements.Add(duration.ToString(ci));
                    elements.Add(period.ToString(ci));
                    elements.Add(dutyCycle.ToString(ci));
                    break;
                default:
                    elements.Add(duration.ToString(ci));
                    elements.Add("0");
                    elements.Add("0");
                    break;
            }

            // Appending a space after each element and trimming at the end leaves single spaces
            // between fields. Decimal formatting keeps scale, so 2.50m becomes "2.50".
            paramString = "";
            foreach (string element in elements)
            {
                paramString += element + " ";
            }
            paramString = paramString.Trim();
            
            // SubID holds the hex form of the slot mask, not the module's ID or serial number.
            return new ActionScheme(Utils.Utils.BitArrayToHex(bits), paramString);
        }

        /// <summary>
        /// An immutable pair of strings. default(ActionScheme) has both fields null, so only the
        /// internal constructor produces filled values.
        /// </summary>
        public struct ActionScheme
        {
            private string subID;
            private string parameters;

            public string SubID
            {
                get
                {
                    return subID;
                }
            }

            public string Parameters
            {
                get
                {
                    return parameters;
                }
            }

            internal ActionScheme(string subID, string parameters)
            {
                this.subID = subID;
                this.parameters = parameters;
            }
        }
    }
}
