/*
 * Tests the configuration model read from an embedded XML resource. The tests cover parsing of
 * categories, options and argument metadata, reads and writes per profile, saving and reading
 * back, copies and comparison, and the choice of a default configuration file below a root path
 * kept in the registry. Load gives each test its own fresh Config, so changes made in one test do
 * not reach another. The last test writes a current-user registry value and a temporary directory,
 * and resets both at its end.
 */
using System.IO;
using System.Reflection;
using System.Xml.Linq;
using Xunit;
using Zenmelor.Utils.Configuration;
using Zenmelor.Utils.Registry;

namespace Tests
{
    public class ConfigTests
    {
        /// <summary>
        /// Builds a Config with an empty filename from the embedded Test_Config.xml. The resource
        /// name carries the prefix Tests, so renaming the resource or that namespace breaks every
        /// test that calls this.
        /// </summary>
        internal static Config Load()
        {
            // The stream is disposed once XDocument.Load has read it, so the Config receives only
            // the parsed document.
            using (Stream stream = typeof(ConfigTests).Assembly.GetManifestResourceStream("Tests.Test_Config.xml"))
                return new Config("", XDocument.Load(stream));
        }

        [Fact]
        public void Parse_gives_categories_options_arguments_ranges_formats_and_names_in_the_language()
        {
            Config config = Load();
            Assert.True(config.Valid);
            Assert.Equal("v01.02.00.00", config.Version.ToString());
            Assert.Equal(new[] { 1, 2 }, config.Profile_Configurations.Keys);
            // Display names come in the chosen language, so the German names below need this call
            // first.
            config.Set_Language(Language.Deutsch);

            ConfigCategory gen = config.Profile_Configurations[2].Categories["GEN"];
            Assert.Equal("Allgemein", gen.Display_Name);
            ConfigOption error = gen.Options["ERROR"];
            Assert.Equal("Fehlercode", error.Display_Name);
            Assert.Equal(Access_Level.Service, error.Access_Level);
            Assert.Equal(17, error.Arguments[0].Value);
            // The error code is formatted as two hexadecimal digits, enough for its range maximum
            // of 255.
            Assert.Equal(ArgumentFormatType.Precise_Hex, error.Arguments[0].Info.Format.Type);
            Assert.Equal(2, error.Arguments[0].Info.Format.Digits);
            Assert.Equal(255, error.Arguments[0].Info.Range.Max);
            Assert.True(gen.Options["COUNTRY"].ReadOnly);
            Assert.Equal(ArgumentFormatType.Number, gen.Options["COUNTRY"].Arguments[0].Info.Format.Type);

            ConfigArgument delay = config.Get_ConfigOption("KEYPAD", "DELAY", 1).Arguments[0];
            Assert.Equal(ArgumentFormatType.List, delay.Info.Format.Type);
            // A list-format argument keeps its choices as range items with display names, and its
            // value is the item's string "500", not a number.
            Assert.Equal(new[] { "150 ms", "500 ms" }, delay.Info.Range.Items.ConvertAll(i => i.Display_Name));
            Assert.Equal("500", delay.Value);
        }

        [Fact]
        public void Ranges_listed_with_spaces_arguments_made_with_their_info_and_a_precise_zero()
        {
            ArgumentRange steps = new ArgumentRange("<range>1, 10, 1</range>", "System.Int32");
            Assert.Equal(new object[] { 1, 10, 1 }, new[] { steps.Min, steps.Max, steps.Step });
            Assert.Equal(new object[] { "a", "b" }, new ArgumentRange("<range>a, b</range>", "System.String").Items.ConvertAll(i => i.Value));

            ConfigArgument weight = new ConfigArgument(0m, "Config.Argument", new ArgumentInfo { Format = new ArgumentFormat("%d3.2") });
            Assert.Equal("0", ConfigOption.Convert_Object_ToString(weight, false));
            weight.Value = "1.5";
            Assert.Equal(1.5m, weight.Value);
        }

        [Fact]
        public void Values_are_got_and_set_per_profile_unchecked_against_range_and_list()
        {
            Config config = Load();
            // Get_ConfigOption_Value takes category, option, argument index and profile. COUNTRY
            // holds 49 in profile 1 and 1 in profile 2.
            Assert.Equal(49, config.Get_ConfigOption_Value("GEN", "COUNTRY", 0, 1));
            Assert.Equal(1, config.Get_ConfigOption_Value("GEN", "COUNTRY", 0, 2));
            // 300 lies above the COUNTRY maximum of 99 and "9999" is not among the DELAY items,
            // yet both writes return true, so values are stored without checking range or list.
            Assert.True(config.Set_ConfigOption_Value("GEN", "COUNTRY", 0, 2, 300));
            Assert.True(config.Set_ConfigOption_Value("KEYPAD", "DELAY", 0, 1, "9999"));
            Assert.Equal(300, config.Get_ConfigOption_Value("GEN", "COUNTRY", 0, 2));
            Assert.Equal(49, config.Get_ConfigOption_Value("GEN", "COUNTRY", 0, 1));
            Assert.Equal("9999", config.Get_ConfigOption_Value("KEYPAD", "DELAY", 0, 1));
            // An unknown option reads as null, and writing to it returns false.
            Assert.Null(config.Get_ConfigOption_Value("GEN", "MISSING", 0, 1));
            Assert.False(config.Set_ConfigOption_Value("GEN", "MISSING", 0, 1, 5, false));

            // Argument index 1 of LOG is kept apart from index 0, which keeps its empty string.
            Assert.True(config.Set_ConfigOption_Value("TOOLS", "LOG", 1, 1, "cfg"));
            Assert.Equal("cfg", config.Get_ConfigOption_Value("TOOLS", "LOG", 1, 1));
            Assert.Equal("", config.Get_ConfigOption_Value("TOOLS", "LOG", 0, 1));
        }

        [Fact]
        public void Saved_file_reads_back_to_the_same_values_and_ranges_and_copies_compare_equal()
        {
            Config config = Load();
            config.Set_ConfigOption_Value("GEN", "COUNTRY", 0, 2, 33);
            string file = Path.GetTempFileName();
            config.Filename = file;
            Assert.True(config.SaveConfig());

            XDocument saved = XDocument.Load(file);
            // The saved XML nests root, CONFIG, category and option elements. A single ERROR
            // element shows that saving does not write an option twice.
            Assert.Single(saved.Root.Element("CONFIG").Element("GEN").Elements("ERROR"));
            Config read = new Config(file, saved);
            Assert.Equal(33, read.Get_ConfigOption_Value("GEN", "COUNTRY", 0, 2));
            Assert.Equal(17, read.Get_ConfigOption_Value("GEN", "ERROR", 0, 2));
            // Range metadata survives the round trip: the COUNTRY maximum of 99 and both DELAY
            // list items.
            Assert.Equal(99, read.Get_ConfigOption("GEN", "COUNTRY", 1).Arguments[0].Info.Range.Max);
            Assert.Equal(2, read.Get_ConfigOption("KEYPAD", "DELAY", 1).Arguments[0].Info.Range.Items.Count);
            // CompareTo returns a Config holding only what differs, so an empty profile set means
            // the saved file equals the source.
            Assert.Empty(read.CompareTo(config).Profile_Configurations);

            Config copy = config.Copy();
            Assert.Equal(1, copy.Get_ConfigOption("GEN", "COUNTRY", 1).Arguments[0].Info.Range.Min);
            copy.Set_ConfigOption_Value("KEYPAD", "DELAY", 0, 1, "150");
            Config difference = copy.CompareTo(config);
            // The one change in the copy shows up only under profile 1 and only in the KEYPAD
            // category.
            Assert.Equal(new[] { 1 }, difference.Profile_Configurations.Keys);
            Assert.Equal(new[] { "KEYPAD" }, difference.Profile_Configurations[1].Categories.Keys);
            File.Delete(file);
        }

        [Fact]
        public void Default_configuration_path_keeps_the_newer_of_the_embedded_default_and_the_file()
        {
            // A random name under the temp path gives a root directory that does not exist yet.
            string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            // the product name that Application.ProductName gives inside the library under Mono
            string key = "SOFTWARE\\Zenmelor\\" + typeof(Config).Assembly.GetCustomAttribute<AssemblyProductAttribute>().Product;
            // Check_Default_Config_Path reads the rootpath value under this current-user key and
            // uses the file in its XML subdirectory.
            User_Registry.SetRegistryItem(Microsoft.Win32.Registry.CurrentUser, key, "rootpath", root);
            string file = Path.Combine(root, "XML", "Test_Config.xml");

            // With no file present, the embedded default is returned and also written to disk.
            Config first = Config.Check_Default_Config_Path("Test_Config.xml");
            Assert.Equal("v01.02.00.00", first.Version.ToString());
            Assert.True(File.Exists(file));

            // Raising the version and changing the COUNTRY value 49 to 44 makes the file newer
            // than the embedded default, so its 44 is read.
            File.WriteAllText(file, File.ReadAllText(file).Replace("v01.02.00.00", "v01.03.00.00").Replace(">49<", ">44<"));
            Config newer = Config.Check_Default_Config_Path("Test_Config.xml");
            Assert.Equal(44, newer.Get_ConfigOption_Value("GEN", "COUNTRY", 0, 1));

            // Now the file is older than the embedded default, so the default's 49 is returned and
            // the file is overwritten with the embedded version.
            File.WriteAllText(file, File.ReadAllText(file).Replace("v01.03.00.00", "v01.01.00.00"));
            Config older = Config.Check_Default_Config_Path("Test_Config.xml");
            Assert.Equal(49, older.Get_ConfigOption_Value("GEN", "COUNTRY", 0, 1));
            Assert.Contains("v01.02.00.00", File.ReadAllText(file));
            // Clears rootpath and removes the directory with its contents.
            User_Registry.SetRegistryItem(Microsoft.Win32.Registry.CurrentUser, key, "rootpath", "");
            Directory.Delete(root, true);
        }
    }
}
