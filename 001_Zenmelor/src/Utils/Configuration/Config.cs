/*
 * Keeps device settings as a tree: profile number, then ConfigSet, then categories, then options,
 * then indexed arguments. Parse builds the tree from a ROOT document that holds a version element
 * and a CONFIG element. Create_XML_File writes the tree back to that layout, and Copy works by
 * doing both in turn. Check_Default_Config_Path finds a folder through a current-user registry
 * value, loads a matching embedded resource, and either keeps the stored file in that folder or
 * overwrites it, depending on the firmware versions. The static SetConfig, SaveConfig and
 * LoadConfig helpers work on a separate DEVICE/CONFIG document that the caller passes by ref.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Zenmelor.Devices;
using Microsoft.Win32;
using Zenmelor.Utils.Registry;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace Zenmelor.Utils.Configuration
{
    public class Config
    {
        /// <summary>
        /// Keyed by profile number. Parse and the Set_ methods create entries on demand, so a
        /// profile exists only once something has been stored under it. Parse replaces the whole
        /// dictionary.
        /// </summary>
        public Dictionary<int, ConfigSet> Profile_Configurations { get; private set; }
        /// <summary>
        /// Parse reads this from the root's version element, or uses "0.0.0" when that element is
        /// missing. The parameterless constructor starts it from an empty string instead.
        /// </summary>
        public Firmware Version { get; internal set; }
        /// <summary>
        /// The instance SaveConfig writes here only when this is not empty.
        /// </summary>
        public String Filename { get; set; }
        /// <summary>
        /// When false, Create_XML_File emits only the version and an empty CONFIG element.
        /// </summary>
        public Boolean Valid { get; internal set; }

        /// <summary>
        /// Creates an empty but valid configuration. Check_Default_Config_Path uses it as the
        /// starting value of cfg before any resource has been matched.
        /// </summary>
        internal Config()
        {
            this.Valid = true;
            this.Profile_Configurations = new Dictionary<int, ConfigSet>();
            this.Version = new Firmware("");
            this.Filename = "";
        }

        /// <summary>
        /// Valid stays false when the document is null or Parse fails. Filename is assigned in
        /// either case, so a failed load still knows where it would be saved.
        /// </summary>
        internal Config(String filename, XDocument configFile)
        {
            this.Valid = false;
            this.Profile_Configurations = new Dictionary<int, ConfigSet>();

            if ((configFile != null) && (this.Parse(configFile)))
                this.Valid = true;
            this.Filename = filename;
        }

        /// <summary>
        /// Pushes the language down to every profile's set. Each ConfigSet decides what that means
        /// for its own categories.
        /// </summary>
        public void Set_Language(Language language)
        {
            foreach (ConfigSet profile_configuration in this.Profile_Configurations.Values)
                profile_configuration.Set_Language(language);
        }

        /// <summary>
        /// Returns null when no root path can be obtained, when creating the folder or reading the
        /// resources throws, or when no resource name matches. In the last two cases it first
        /// clears the rootpath registry value, so the next call goes through SetRootPath again.
        /// </summary>
        internal static Config Check_Default_Config_Path(String settingsName)
        {
            Config cfg = new Config();
            // The registry key is SOFTWARE, then a fixed vendor folder, then
            // Application.ProductName, under the current user's hive.
            String root = "SOFTWARE\\Zenmelor\\" + Application.ProductName;
            String path = User_Registry.GetRegistryItem(Microsoft.Win32.Registry.CurrentUser, root, "rootpath");


            // An empty registry value means no folder has been chosen yet, so SetRootPath is asked
            // for one. If that also yields an empty string, the method falls through to return
            // null.
            if (path == "")
                path = User_Registry.SetRootPath(root, "rootpath");
            Boolean found = false;
            if (path != "")
            {
                // The stored copy lives in an XML subfolder of the root path and uses settingsName
                // as its file name.
                String filename = Path.Combine(path, "XML", settingsName);
                try
                {
                    if (!Directory.Exists(Path.Combine(path, "XML")))
                        Directory.CreateDirectory(Path.Combine(path, "XML"));

                    // Resources are searched in the assembly that called this method, which is not
                    // necessarily the one that defines Config.
                    Assembly assembly = Assembly.GetCallingAssembly();
                    String[] names = assembly.GetManifestResourceNames();
                    // settingsName is used as a case-insensitive regex that may match anywhere in
                    // the resource name, and the first match wins. For example, "cfg.xml" matches
                    // "App.Resources.cfg.xml", and its dot would also match any other character.
                    foreach (String name in names)
                        if (Regex.IsMatch(name, settingsName, RegexOptions.IgnoreCase | RegexOptions.Compiled))
                        {
                            using (Stream stream = assembly.GetManifestResourceStream(name))
                                cfg = new Config(filename, XDocument.Load(stream));
                            found = true;
                            break;
                        }
                }
                catch
                {
                    // The registry value is cleared so that a bad root path is not reused on the
                    // next call.
                    User_Registry.SetRegistryItem(Microsoft.Win32.Registry.CurrentUser, root, "rootpath", "");
                    return null;
                }

                if (found)
                {
                    try
                    {
                        // When a stored file exists, it competes with the embedded defaults.
                        // Otherwise the embedded config is written out and returned.
                        if (File.Exists(filename))
                        {
                            Config oldCfg = new Config(filename, XDocument.Load(filename));
                            // When the embedded version's Compare against the stored version gives
                            // zero or less, the stored file and the values saved in it are
                            // returned unchanged. Only a result above zero lets the embedded
                            // config overwrite the file.
                            if (cfg.Version.Compare(oldCfg.Version) <= 0)
                                return oldCfg;
                            cfg.SaveConfig();
                            return cfg;
                        }
                        else
                        {
                            cfg.SaveConfig();
                            return cfg;
                        }
                    }
                    catch (Exception e)
                    {
                        // Reading or saving the stored file failed. The embedded config is still
                        // returned, but it may not be on disk.
                        return cfg;
                    }
                }
                else
                {
                    // No resource matched settingsName, so the root path is cleared and null is
                    // returned.
                    User_Registry.SetRegistryItem(Microsoft.Win32.Registry.CurrentUser, root, "rootpath", "");
                    return null;
                }
            }
            else
                return null;
        }

        /// <summary>
        /// Returns a copy of this config with every option removed that cfg also has under the same
        /// profile, category and name, with equal metadata and equal arguments. What remains is the
        /// set of options that differ or that exist only here. Options that exist only in cfg are
        /// not added. Categories and profiles left empty are pruned.
        /// </summary>
        public Config CompareTo(Config cfg)
        {
            // The working copy is rebuilt through XML, so it can lack entries that this config
            // holds. This is why every removal below checks ContainsKey on difCfg first.
            Config difCfg = this.Copy();

            foreach (int profile in Profile_Configurations.Keys)
            {
                if (cfg.Profile_Configurations.ContainsKey(profile))
                {
                    foreach (String category_String in Profile_Configurations[profile].Categories.Keys)
                    {
                        if (cfg.Profile_Configurations[profile].Categories.ContainsKey(category_String))
                        {
                            foreach (String option_String in Profile_Configurations[profile].Categories[category_String].Options.Keys)
                            {
                                if (cfg.Profile_Configurations[profile].Categories[category_String].Options.ContainsKey(option_String))
                                {
                                    ConfigOption option = Profile_Configurations[profile].Categories[category_String].Options[option_String];
                                    ConfigOption option_other = cfg.Profile_Configurations[profile].Categories[category_String].Options[option_String];

                                    // The argument count and each flag must match before the
                                    // arguments are compared one by one. A mismatch in any of them
                                    // keeps the option in the result.
                                    if ((option.Arguments.Count == option_other.Arguments.Count) && (option.Access_Level == option_other.Access_Level) &&
                                        (option.Enabled == option_other.Enabled) && (option.Profile_Parameters == option_other.Profile_Parameters) &&
                                        (option.ReadOnly == option_other.ReadOnly) && (option.ShowEnabled == option_other.ShowEnabled))
                                    {
                                        Boolean equal = true;
                                        // Arguments are matched by index. The static Equals
                                        // compares values rather than references, so two boxed
                                        // numbers with the same value are equal, and so are two
                                        // nulls.
                                        foreach (int param in option.Arguments.Keys)
                                        {
                                            if (!((option.Arguments[param].ValueType == option_other.Arguments[param].ValueType) && (option.Arguments[param].Type == option_other.Arguments[param].Type) &&
                                                Equals(option.Arguments[param].Value, option_other.Arguments[param].Value)))
                                            {
                                                equal = false;
                                                break;
                                            }
                                        }
                                        // Only a fully equal option is dropped from the copy. The
                                        // original config is not changed.
                                        if (equal)
                                            difCfg.Remove_ConfigOption(category_String, option_String, profile);
                                    }
                                }
                            }
                        }
                        // Runs for every category of this profile, whether or not cfg had that
                        // category. It removes the category only when the comparison emptied all
                        // of its options.
                        if (difCfg.Profile_Configurations.ContainsKey(profile) && difCfg.Profile_Configurations[profile].Categories.ContainsKey(category_String) && (difCfg.Profile_Configurations[profile].Categories[category_String].Options.Count == 0))
                            difCfg.Profile_Configurations[profile].Categories.Remove(category_String);
                    }
                    // The profile is dropped once its last category has been removed.
                    if (difCfg.Profile_Configurations.ContainsKey(profile) && (difCfg.Profile_Configurations[profile].Categories.Count == 0))
                        difCfg.Profile_Configurations.Remove(profile);
                }
            }
            return difCfg;
        }

        /// <summary>
        /// This is a deep copy by serialization. Only what Create_XML_File writes and Parse reads
        /// survives it. Options whose Valid flag is false lose their values, and ArgumentsChanged
        /// is not carried over.
        /// </summary>
        public Config Copy()
        {
            return new Config(this.Filename, this.Create_XML_File());
        }

        /// <summary>
        /// Builds the ROOT document. Categories and options from all profiles are merged into one
        /// tree. Metadata for each option comes from the lowest-numbered profile that has it, and
        /// that option's PARAM elements carry one value element per profile.
        /// </summary>
        internal XDocument Create_XML_File()
        {
            XDocument xDoc = XDocument.Parse("<?xml version=\"1.0\" encoding=\"UTF-8\"?>\r\n" +
                                            "<ROOT></ROOT>");
            xDoc.Element("ROOT").Add(new XElement("version", this.Version.ToString()));
            xDoc.Element("ROOT").Add(new XElement("CONFIG"));
            XElement xConfig = xDoc.Element("ROOT").Element("CONFIG");
            // An invalid config is written as a version element plus an empty CONFIG element.
            if (this.Valid)
            {
                if (this.Profile_Configurations.Keys.Count == 0)
                    return xDoc;
                // Profiles are visited in ascending key order. The first profile that has a
                // category or option therefore supplies its names, texts and ranges.
                foreach (KeyValuePair<int, ConfigSet> PConfig in Profile_Configurations.OrderBy(x => x.Key))
                {
                    foreach (ConfigCategory category in PConfig.Value.Categories.Values)
                    {
                        XElement xCategory;
                        // The category element is created only once. Later profiles reuse it, so
                        // their texts are merged into the same element.
                        if (xConfig.Element(category.Name) == null)
                        {
                            xCategory = new XElement(category.Name);
                            xConfig.Add(xCategory);
                        }
                        xCategory = xConfig.Element(category.Name);

                        // Adds one name per language. A language already present, which can happen
                        // when an earlier profile wrote it, is skipped, so the first text for a
                        // language wins. The same scheme repeats below for texts and at option,
                        // entry and PARAM level.
                        foreach (Language language in category.Display_Names.Keys)
                        {
                            Boolean add = false;
                            String lang = Utils.GetDescription(language);
                            foreach (XElement display_name in xCategory.Elements("name"))
                            {
                                if (display_name.Attribute("language").Value == lang)
                                {
                                    add = true;
                                    break;
                                }
                            }
                            if (!add)
                                xCategory.Add(new XElement("name", new XAttribute("language", lang), category.Display_Names[language]));
                        }


                        foreach (Language language in category.Info.Keys)
                        {
                            Boolean add = false;
                            String lang = Utils.GetDescription(language);
                            foreach (XElement info_text in xCategory.Elements("text"))
                            {
                                if (info_text.Attribute("language").Value == lang)
                                {
                                    add = true;
                                    break;
                                }
                            }
                            if (!add)
                                xCategory.Add(new XElement("text", new XAttribute("language", lang), category.Info[language]));
                        }

                        foreach (ConfigOption option in category.Options.Values)
                        {
                            // An earlier profile already wrote this option together with the
                            // values of all profiles, so it is not written again.
                            if (xCategory.Element(option.Name) != null)
                                continue;
                            // Flags are stored as Convert.ToString of booleans, which gives "True"
                            // or "False".
                            XElement xOption = new XElement(option.Name, new XAttribute("enabled", Convert.ToString(option.Enabled)), new XAttribute("showEnabled", Convert.ToString(option.ShowEnabled)));
                            xOption.Add(new XElement("profileparameters", Convert.ToString(option.Profile_Parameters)));
                            xOption.Add(new XElement("readonly", Convert.ToString(option.ReadOnly)));
                            // The access level is stored as its integer value, not as a name.
                            xOption.Add(new XElement("accesslvl", (int)option.Access_Level));

                            foreach (Language language in option.Display_Names.Keys)
                            {
                                Boolean add = false;
                                String lang = Utils.GetDescription(language);
                                foreach (XElement display_name in xOption.Elements("name"))
                                {
                                    if (display_name.Attribute("language").Value == lang)
                                    {
                                        add = true;
                                        break;
                                    }
                                }
                                if (!add)
                                    xOption.Add(new XElement("name", new XAttribute("language", lang), option.Display_Names[language]));
                            }


                            foreach (Language language in option.Info.Keys)
                            {
                                Boolean add = false;
                                String lang = Utils.GetDescription(language);
                                foreach (XElement info_text in xOption.Elements("text"))
                                {
                                    if (info_text.Attribute("language").Value == lang)
                                    {
                                        add = true;
                                        break;
                                    }
                                }
                                if (!add)
                                    xOption.Add(new XElement("text", new XAttribute("language", lang), option.Info[language]));
                            }

                            // Each argument index becomes a PARAM element whose attributes are
                            // index, argument name and type.
                            foreach (int index in option.Arguments.Keys)
                            {
                                XElement xParam = new XElement("PARAM", new XAttribute("index", index),
                                                                        new XAttribute("name", option.Arguments[index].Info.Name),
                                                                        new XAttribute("type", option.Arguments[index].Type));

                                // Looks up this same option in every profile, so one PARAM carries
                                // the values of all profiles. Values are written only for options
                                // that exist in that profile and are marked Valid.
                                foreach (int profile in this.Profile_Configurations.Keys)
                                {
                                    ConfigOption cOption = this.Get_ConfigOption(category.Name, option.Name, profile);
                                    if ((cOption != null) && (cOption.Valid))
                                    {
                                        ConfigOption.ArgumentStrings args = cOption.Convert_Argument_ToString(index, true);
                                        xParam.Add(new XElement("value", new XAttribute("profile", profile.ToString()), args.Value));
                                    }
                                }

                                ConfigArgument arg = option.Arguments[index];

                                xParam.Add(new XElement("argType", arg.ValueType));

                                ConfigOption.ArgumentStrings argString = option.Convert_Argument_ToString(index, true);

                                // The default value text comes from the option that supplied the
                                // metadata, not from each profile.
                                xParam.Add(new XElement("default", argString.DefaultValue));

                                // The shape of the range depends on the format. Numeric and hex
                                // formats get min, max and step. A List format gets one entry per
                                // item. Any other format gets an empty range element.
                                switch (arg.Info.Format.Type)
                                {
                                    case ArgumentFormatType.Precise_Number:
                                    case ArgumentFormatType.Number:
                                    case ArgumentFormatType.Precise_Hex:
                                    case ArgumentFormatType.Hex:
                                        xParam.Add(new XElement("range", new XElement("min", argString.RangeMin),
                                                                         new XElement("max", argString.RangeMax),
                                                                         new XElement("step", argString.RangeStep)));
                                        break;
                                    case ArgumentFormatType.List:
                                        xParam.Add(new XElement("range", ""));
                                        foreach (ArgumentRangeListItem item in arg.Info.Range.Items)
                                        {
                                            // An empty entry is appended and then fetched back
                                            // with Last, so that its value and localized texts can
                                            // be filled in.
                                            xParam.Element("range").Add(new XElement("entry", ""));
                                            XElement xEntry = xParam.Element("range").Elements().Last<XElement>();
                                            xEntry.Add(new XElement("value", Convert.ToString(item.Value)));

                                            foreach (Language language in item.Display_Names.Keys)
                                            {
                                                Boolean add = false;
                                                String lang = Utils.GetDescription(language);
                                                foreach (XElement display_name in xEntry.Elements("name"))
                                                {
                                                    if (display_name.Attribute("language").Value == lang)
                                                    {
                                                        add = true;
                                                        break;
                                                    }
                                                }
                                                if (!add)
                                                    xEntry.Add(new XElement("name", new XAttribute("language", lang), item.Display_Names[language]));
                                            }


                                            foreach (Language language in item.Info.Keys)
                                            {
                                                Boolean add = false;
                                                String lang = Utils.GetDescription(language);
                                                foreach (XElement info_text in xEntry.Elements("text"))
                                                {
                                                    if (info_text.Attribute("language").Value == lang)
                                                    {
                                                        add = true;
                                                        break;
                                                    }
                                                }
                                                if (!add)
                                                    xEntry.Add(new XElement("text", new XAttribute("language", lang), item.Info[language]));
                                            }
                                        }
                                        break;
                                    default:
                                        xParam.Add(new XElement("range", ""));
                                        break;
                                }
                                // The format text is the format type's description with size
                                // details appended. For example, Precise_Number with 4 digits and
                                // precision 2 appends "4.2", while Precise_Hex with 4 digits
                                // appends only "4".
                                String format = Utils.GetDescription(arg.Info.Format.Type);
                                if (arg.Info.Format.Type == ArgumentFormatType.Precise_Number)
                                    format += String.Format("{0}.{1}", arg.Info.Format.Digits, arg.Info.Format.Precision);
                                else if (arg.Info.Format.Type == ArgumentFormatType.Precise_Hex)
                                    format += String.Format("{0}", arg.Info.Format.Digits);
                                xParam.Add(new XElement("format", format));

                                foreach (Language language in arg.Info.Display_Names.Keys)
                                {
                                    Boolean add = false;
                                    String lang = Utils.GetDescription(language);
                                    foreach (XElement display_name in xParam.Elements("name"))
                                    {
                                        if (display_name.Attribute("language").Value == lang)
                                        {
                                            add = true;
                                            break;
                                        }
                                    }
                                    if (!add)
                                        xParam.Add(new XElement("name", new XAttribute("language", lang), arg.Info.Display_Names[language]));
                                }


                                foreach (Language language in arg.Info.Info.Keys)
                                {
                                    Boolean add = false;
                                    String lang = Utils.GetDescription(language);
                                    foreach (XElement info_text in xParam.Elements("text"))
                                    {
                                        if (info_text.Attribute("language").Value == lang)
                                        {
                                            add = true;
                                            break;
                                        }
                                    }
                                    if (!add)
                                        xParam.Add(new XElement("text", new XAttribute("language", lang), arg.Info.Info[language]));
                                }

                                // The PARAM is attached only after all of its children are built.
                                // Likewise, the option is attached to the category after all of
                                // its PARAMs.
                                xOption.Add(xParam);
                            }
                            xCategory.Add(xOption);
                        }
                    }
                }
            }
            return xDoc;
        }

        /// <summary>
        /// Starts by resetting Valid and the profile dictionary, so a failed parse leaves an empty,
        /// invalid tree. Version may keep its previous value. Returns true even when some options
        /// were skipped.
        /// </summary>
        internal Boolean Parse(XDocument xDoc)
        {
            this.Valid = false;
            this.Profile_Configurations = new Dictionary<int, ConfigSet>();

            if (xDoc != null)
            {
                try
                {
                    // A loaded XDocument has one root element, so this loop normally runs once.
                    foreach (XElement root in xDoc.Elements())
                    {
                        if (root.Element("version") != null)
                            this.Version = new Firmware(root.Element("version").Value);
                        else
                            this.Version = new Firmware("0.0.0");

                        // A missing CONFIG element causes an exception here, which the outer catch
                        // turns into a false result.
                        foreach (XElement xCategory in root.Element("CONFIG").Elements())
                        {
                            foreach (XElement xOption in xCategory.Elements())
                            {
                                // Children without a PARAM element are skipped. This includes the
                                // category's own name and text elements, because they are also
                                // children of the category element.
                                if (xOption.Element("PARAM") != null)
                                {
                                    // Any error inside one option's PARAM elements, such as a bad
                                    // index or a missing profile attribute, is swallowed. The rest
                                    // of that option is skipped, and parsing continues with the
                                    // next option.
                                    try
                                    {
                                        foreach (XElement xParam in xOption.Elements("PARAM"))
                                        {
                                            Int32 parameterIndex = Convert.ToInt32(xParam.Attribute("index").Value);

                                            foreach (XElement xValue in xParam.Elements("value"))
                                            {
                                                // Profiles come only from the profile attributes of
                                                // value elements, and each one is created on first
                                                // use.
                                                int profile = Convert.ToInt32(xValue.Attribute("profile").Value);
                                                if (!this.Profile_Configurations.ContainsKey(profile))
                                                    this.Profile_Configurations.Add(profile, new ConfigSet());
                                                ConfigSet pConfig = this.Profile_Configurations[profile];

                                                String category = xCategory.Name.LocalName;
                                                if (!pConfig.Categories.ContainsKey(category))
                                                    pConfig.Categories.Add(category, new ConfigCategory(xCategory));
                                                ConfigCategory cat = pConfig.Categories[category];

                                                String option = xOption.Name.LocalName;
                                                if (!cat.Options.ContainsKey(option))
                                                    cat.Options.Add(option, new ConfigOption(xOption));
                                                ConfigOption opt = cat.Options[option];

                                                // The value text is converted according to the
                                                // argument's ValueType. It is stored through
                                                // Set_ConfigOption_Value, which also sets
                                                // ArgumentsChanged to true.
                                                this.Set_ConfigOption_Value(category, option, parameterIndex, profile, ConfigOption.Convert_StringValue_ToObject(opt.Arguments[parameterIndex].ValueType, xValue.Value));
                                                // Marks the option as having a loaded value.
                                                // Create_XML_File writes values only for options
                                                // marked Valid.
                                                opt.Valid = true;
                                            }
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                    }
                                }

                            }
                        }

                    }
                }
                catch (Exception e)
                {
                    return false;
                }
                // Valid is set even when some options were skipped by the inner catch.
                this.Valid = true;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same as the full overload, but with empty default, range, format, access level,
        /// visibility and long name, and no info texts.
        /// </summary>
        internal static Boolean SetConfig(ref XDocument xDoc, String groupName, String option, String name, Int32 parameterIndex, Int32 profile, String value, String argType)
        {
            return SetConfig(ref xDoc, groupName, option, name, parameterIndex, profile, value, argType, "", "", "", "", "", "", new Dictionary<Language, string>());
        }

        /// <summary>
        /// Sets one value in a DEVICE/CONFIG document, creating the group, option and PARAM
        /// elements as needed. A negative profile means every value element of that PARAM. Returns
        /// false if an exception occurs after the option element has been located or created.
        /// </summary>
        internal static Boolean SetConfig(ref XDocument xDoc, String groupName, String option, String name, Int32 parameterIndex, Int32 profile, String value, String argType, String defaultValue, String range,
                                  String format, String acclvl, String visible, String longname, Dictionary<Language, String> infoText)
        {
            // A null document, or one without DEVICE/CONFIG, is replaced by a fresh empty one.
            // This is why xDoc is passed by ref, and any previous content is discarded.
            if ((xDoc == null) || (xDoc.Element("DEVICE") == null) || (xDoc.Element("DEVICE").Element("CONFIG") == null))
            {
                String xml = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\r\n" +
                                            "<DEVICE><CONFIG></CONFIG></DEVICE>";
                xDoc = XDocument.Parse(xml);
            }
            if (xDoc.Element("DEVICE").Element("CONFIG").Element(groupName) == null)
                xDoc.Element("DEVICE").Element("CONFIG").Add(new XElement(groupName));
            XElement xGroup = xDoc.Element("DEVICE").Element("CONFIG").Element(groupName);

            // This placeholder element named "empty" signals that no matching option was found.
            XElement xOption = new XElement("empty");
            // Options are matched by element name together with their "name" attribute, so several
            // options can share an element name.
            foreach (XElement ele in xGroup.Elements(option))
            {
                if ((ele.Attribute("name").Value != null) && (ele.Attribute("name").Value == name))
                {
                    xOption = ele;
                    break;
                }
            }
            // A new option gets a profile attribute of "No" and PARAM elements 0 through
            // parameterIndex, all with the same metadata. For example, parameterIndex 2 creates
            // PARAM elements 0, 1 and 2, each with one empty value element.
            if (xOption.Name == "empty")
            {
                xOption = new XElement(option, new XAttribute("name", name),
                                               new XAttribute("profile", "No"));
                xGroup.Add(xOption);

                for (int i = 0; i <= parameterIndex; i++)
                {
                    XElement xParam = new XElement("PARAM", new XAttribute("index", i));
                    // A negative profile is recorded as profile "0" when the value element is
                    // created.
                    if (profile >= 0)
                        xParam.Add(new XElement("value", new XAttribute("profile", profile.ToString())));
                    else
                    {
                        xParam.Add(new XElement("value", new XAttribute("profile", "0")));

                    }
                    xParam.Add(new XElement("argType", argType));
                    xParam.Add(new XElement("default", defaultValue));
                    xParam.Add(new XElement("range", range));
                    xParam.Add(new XElement("format", format));
                    xParam.Add(new XElement("accesslvl", acclvl));
                    // The long name goes on the PARAM as a "name" attribute, not as a child
                    // element.
                    xParam.Add(new XAttribute("name", longname));
                    foreach (Language language in infoText.Keys)
                        xParam.Add(new XElement("text", infoText[language], new XAttribute("language", Utils.GetDescription(language))));
                    xOption.Add(xParam);
                }

            }

            try
            {
                // For an existing option that lacks this index, every missing PARAM from 0 up to
                // parameterIndex is added, and PARAM elements already present are left alone.
                if (xOption.Elements("PARAM").Where(arg => arg.Attribute("index").Value == parameterIndex.ToString()).Count() == 0)
                {
                    for (int i = 0; i <= parameterIndex; i++)
                    {
                        if (xOption.Elements("PARAM").Where(arg => arg.Attribute("index").Value == i.ToString()).Count() == 0)
                        {
                            XElement xParam = new XElement("PARAM", new XAttribute("index", i));
                            if (profile >= 0)
                                xParam.Add(new XElement("value", new XAttribute("profile", profile.ToString())));
                            else
                            {
                                xParam.Add(new XElement("value", new XAttribute("profile", "0")));

                            }
                            xParam.Add(new XElement("argType", argType));
                            xParam.Add(new XElement("default", defaultValue));
                            xParam.Add(new XElement("range", range));
                            xParam.Add(new XElement("format", format));
                            xParam.Add(new XElement("accesslvl", acclvl));
                            xParam.Add(new XAttribute("name", longname));
                            foreach (Language language in infoText.Keys)
                                xParam.Add(new XElement("text", infoText[language], new XAttribute("language", Utils.GetDescription(language))));
                            xOption.Add(xParam);
                        }

                    }
                }
                // Ensures that the PARAM at this index has a value element for the profile.
                // AddFirst places it ahead of the metadata children.
                if (xOption.Elements("PARAM").Where(arg => arg.Attribute("index").Value == parameterIndex.ToString()).Elements("value").Where(arg => arg.Attribute("profile").Value == profile.ToString()).Count() == 0)
                {
                    foreach (XElement argument in xOption.Elements("PARAM").Where(arg => arg.Attribute("index").Value == parameterIndex.ToString()))
                    {
                        if (profile >= 0)
                            argument.AddFirst(new XElement("value", new XAttribute("profile", profile.ToString())));
                        else
                        {
                            argument.AddFirst(new XElement("value", new XAttribute("profile", "0")));

                        }
                    }
                }
                // For a non-negative profile, only that profile's value element is set. For a
                // negative profile, every value element in the PARAM receives the same value.
                if (profile >= 0)
                    xOption.Elements("PARAM").Where(arg => arg.Attribute("index").Value == parameterIndex.ToString()).Elements("value").Where(arg => arg.Attribute("profile").Value == profile.ToString()).First().Value = value;
                else
                {
                    foreach (XElement xValue in xOption.Elements("PARAM").Where(arg => arg.Attribute("index").Value == parameterIndex.ToString()).Elements("value"))
                    {
                        xValue.Value = value;

                    }

                }
                // The document is changed in place, and the caller must save it separately.
                return true;
            }
            catch (Exception e)
            {
                // Changes made before the exception stay in the document.
                return false;
            }
        }


        /// <summary>
        /// Clears the flag that every Set_ConfigOption and Set_ConfigOption_Value call sets. Call
        /// it after the changes have been consumed.
        /// </summary>
        public void Reset_ArgumentsChanged()
        {
            foreach (ConfigSet profile in this.Profile_Configurations.Values)
                foreach (ConfigCategory category in profile.Categories.Values)
                    foreach (ConfigOption option in category.Options.Values)
                        option.ArgumentsChanged = false;
        }

        /// <summary>
        /// Applies the option to every existing profile and creates it where it is missing.
        /// </summary>
        public Boolean Set_ConfigOption(String category, ConfigOption option)
        {
            return this.Set_ConfigOption(category, option, true);
        }

        public Boolean Set_ConfigOption(String category, ConfigOption option, Int32 profile)
        {
            return this.Set_ConfigOption(category, option, profile, true);
        }

        /// <summary>
        /// Returns false if any profile fails. With no profiles at all, it does nothing and returns
        /// true.
        /// </summary>
        public Boolean Set_ConfigOption(String category, ConfigOption option, Boolean createIfNotExistent)
        {
            Boolean ret = true;
            foreach (int profile in this.Profile_Configurations.Keys)
                if (!this.Set_ConfigOption(category, option, profile, createIfNotExistent))
                    ret = false;
            return ret;
        }

        /// <summary>
        /// A missing option is created together with its profile and category, and Clone() is
        /// stored rather than the caller's instance. An existing option has its argument values
        /// copied by index, and unknown indexes are added only when createIfNotExistent is true.
        /// Returns false only when the option is missing and creation is off.
        /// </summary>
        public Boolean Set_ConfigOption(String category, ConfigOption option, Int32 profile, Boolean createIfNotExistent)
        {
            ConfigOption selOption = this.Get_ConfigOption(category, option.Name, profile);
            if (selOption == null)
            {
                if (!createIfNotExistent)
                    return false;

                //Create profile if not existing
                if (!this.Profile_Configurations.ContainsKey(profile))
                    this.Profile_Configurations.Add(profile, new ConfigSet());
                ConfigSet pConfig = this.Profile_Configurations[profile];

                //Create category if not existing
                if (!pConfig.Categories.ContainsKey(category))
                    pConfig.Categories.Add(category, new ConfigCategory(category));
                ConfigCategory cat = pConfig.Categories[category];

                //Create option if not existing
                if (!cat.Options.ContainsKey(option.Name))
                    cat.Options.Add(option.Name, (ConfigOption)option.Clone());
                selOption = cat.Options[option.Name];
            }

            else
                foreach (int i in option.Arguments.Keys)
                {
                    if (selOption.Arguments.ContainsKey(i))
                        selOption.Arguments[i].Value = option.Arguments[i].Value;
                    else if (createIfNotExistent)
                        selOption.Arguments.Add(i, new ConfigArgument(option.Arguments[i].Value, "Config.Argument"));
                }
            // Set even when no values actually changed, because Reset_ArgumentsChanged and its
            // callers look only at this flag.
            selOption.ArgumentsChanged = true;
            return true;
        }

        public Boolean Set_ConfigOption_Value(String category, String option, Int32 parameterIndex, Object value)
        {
            return this.Set_ConfigOption_Value(category, option, parameterIndex, value, true);
        }

        public Boolean Set_ConfigOption_Value(String category, String option, Int32 parameterIndex, Int32 profile, Object value)
        {
            return this.Set_ConfigOption_Value(category, option, parameterIndex, profile, value, true);
        }

        /// <summary>
        /// Writes the value into every existing profile. With no profiles, nothing is stored and
        /// the result is still true.
        /// </summary>
        public Boolean Set_ConfigOption_Value(String category, String option, Int32 parameterIndex, Object value, Boolean createIfNotExistent)
        {
            Boolean ret = true;
            foreach (int profile in this.Profile_Configurations.Keys)
                if (!this.Set_ConfigOption_Value(category, option, parameterIndex, profile, value, createIfNotExistent))
                    ret = false;
            return ret;
        }

        /// <summary>
        /// An existing option has the argument at that index replaced or added. A missing option is
        /// created when allowed. Returns false only when the option is missing and creation is off.
        /// </summary>
        public Boolean Set_ConfigOption_Value(String category, String option, Int32 parameterIndex, Int32 profile, Object value, Boolean createIfNotExistent)
        {
            ConfigOption selOption = this.Get_ConfigOption(category, option, profile);
            if (selOption == null)
            {
                if (!createIfNotExistent)
                    return false;

                // Earlier slots are filled with empty-string placeholders. For example,
                // parameterIndex 2 gives the arguments "", "" and value.
                ConfigArgument[] args = new ConfigArgument[parameterIndex + 1];
                for (int index = 0; index < parameterIndex; index++)
                    args[index] = new ConfigArgument("", "Config.Parameter");
                args[parameterIndex] = new ConfigArgument(value, "Config.Parameter");
                selOption = new ConfigOption(option, args);

                //Create profile if not existing
                if (!this.Profile_Configurations.ContainsKey(profile))
                    this.Profile_Configurations.Add(profile, new ConfigSet());
                ConfigSet pConfig = this.Profile_Configurations[profile];

                //Create category if not existing
                if (!pConfig.Categories.ContainsKey(category))
                    pConfig.Categories.Add(category, new ConfigCategory(category));
                ConfigCategory cat = pConfig.Categories[category];

                //Create option if not existing
                if (!cat.Options.ContainsKey(option))
                    cat.Options.Add(option, selOption);
                selOption = cat.Options[option];
            }
            else if (selOption.Arguments.ContainsKey(parameterIndex))
                selOption.Arguments[parameterIndex].Value = value;
            else
                selOption.Arguments.Add(parameterIndex, new ConfigArgument(value, "Config.Parameter"));
            selOption.ArgumentsChanged = true;
            return true;
        }

        /// <summary>
        /// Returns null when the option or the index is missing, which callers cannot tell apart
        /// from a stored null value.
        /// </summary>
        public Object Get_ConfigOption_Value(String category, String option, Int32 parameterIndex, Int32 profile)
        {
            ConfigOption selOption = this.Get_ConfigOption(category, option, profile);
            if (selOption == null)
                return null;
            if (selOption.Arguments.ContainsKey(parameterIndex))
                return selOption.Arguments[parameterIndex].Value;
            return null;
        }

        /// <summary>
        /// Returns the first match in the dictionary's enumeration order, which is not guaranteed
        /// to be ascending by profile number.
        /// </summary>
        public ConfigOption Get_ConfigOption(String category, String option)
        {
            foreach (ConfigSet profile in this.Profile_Configurations.Values)
            {
                ConfigOption cOption = profile.Get_ConfigOption(category, option);
                if (cOption != null)
                    return cOption;
            }
            return null;
        }

        /// <summary>
        /// Returns null for an unknown profile instead of throwing.
        /// </summary>
        public ConfigOption Get_ConfigOption(String category, String option, int profile)
        {
            if (this.Profile_Configurations.ContainsKey(profile))
                return this.Profile_Configurations[profile].Get_ConfigOption(category, option);
            return null;
        }

        /// <summary>
        /// Does nothing when the profile does not exist.
        /// </summary>
        public void Remove_ConfigOption(String category, String option, int profile)
        {
            if (this.Profile_Configurations.ContainsKey(profile))
                this.Profile_Configurations[profile].Remove_ConfigOption(category, option);
        }

        /// <summary>
        /// Removes the option from every profile. CompareTo uses the single-profile overload
        /// instead.
        /// </summary>
        public void Remove_ConfigOption(String category, String option)
        {
            foreach (int profile in this.Profile_Configurations.Keys)
                this.Remove_ConfigOption(category, option, profile);
        }

        /// <summary>
        /// Does nothing when the profile does not exist.
        /// </summary>
        public void Remove_ConfigCategory(String category, int profile)
        {
            if (this.Profile_Configurations.ContainsKey(profile))
                this.Profile_Configurations[profile].Remove_ConfigCategory(category);
        }

        /// <summary>
        /// Removes the category from every profile.
        /// </summary>
        public void Remove_ConfigCategory(String category)
        {
            foreach (int profile in this.Profile_Configurations.Keys)
                this.Remove_ConfigCategory(category, profile);
        }

        /// <summary>
        /// Deletes any existing file and then saves the document. Returns false for a null document
        /// or any exception.
        /// </summary>
        internal static Boolean SaveConfig(ref XDocument xDoc, String fileName)
        {
            if (xDoc != null)
            {
                try
                {
                    if (File.Exists(fileName))
                        File.Delete(fileName);

                    xDoc.Save(fileName);

                    return true;
                }
                catch (Exception e)
                {
                    return false;
                }
            }
            return false;

        }
        /// <summary>
        /// Serializes the current tree through Create_XML_File. With an empty Filename, nothing is
        /// written, yet true is returned.
        /// </summary>
        internal Boolean SaveConfig()
        {
            XDocument xDoc = this.Create_XML_File();
            if (xDoc != null)
            {
                try
                {
                    // An empty Filename skips the write, as with the configs produced by the
                    // parameterless constructor.
                    if (this.Filename != "")
                    {
                        if (File.Exists(this.Filename))
                            File.Delete(this.Filename);

                        xDoc.Save(this.Filename);
                    }
                    return true;
                }
                catch (Exception e)
                {
                    return false;
                }
            }
            return false;

        }

        /// <summary>
        /// Replaces xDoc with the file's contents only when the file exists and the caller passed a
        /// non-null document. Any other case, or a load error, leaves xDoc unchanged and returns
        /// false.
        /// </summary>
        internal static Boolean LoadConfig(ref XDocument xDoc, String fileName, String rootID)
        {

            if (File.Exists(fileName))
            {
                if (xDoc != null)
                {
                    try
                    {
                        xDoc = XDocument.Load(fileName);
                        return true;
                    }
                    catch (Exception e)
                    {
                        return false;
                    }
                }
                return false;
            }
            return false;

        }
    }
}
