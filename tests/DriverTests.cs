using System;
using System.IO;
using System.Linq;
using HidLibrary;
using Xunit;
using Zenmelor;
using Zenmelor.Devices;
using Zenmelor.Devices.USB_PMC;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// The USB_PMC driver on the simulated keypad of the HidLibrary stand-in.
    /// </summary>
    public class DriverTests : IDisposable
    {
        internal readonly string plugFile = Path.GetTempFileName();

        internal static USB_PMC Connect(string plugFile)
        {
            Environment.SetEnvironmentVariable("USB_PMC_SIMULATOR", plugFile);
            HidDevice device = HidDevices.Enumerate().Single();
            USB_PMC pmc = new USB_PMC(device, device.Attributes.ProductId);
            Assert.Equal(Status.Complete, pmc.Initialize(null, 3, new Port_Configuration("ff", "ff"), false).Status);
            return pmc;
        }

        public void Dispose()
        {
            File.Delete(plugFile);
        }

        [Fact]
        public void Initialize_reads_versions_serial_numbers_and_configuration()
        {
            USB_PMC pmc = Connect(plugFile);

            Assert.Equal("v01.00.02.03", pmc.Firmware.ToString());
            Assert.Equal("PMC-SIM-0123456789ABCDEF", pmc.Hardware_SN);
            Assert.Equal("FS000000", pmc.SerialNumber);
            Assert.Equal(192, pmc.Configuration.Get_ConfigOption_Value("KEYPAD", "KEYPADMAX", 0, 1));
            Assert.Equal("12x12", pmc.Configuration.Get_ConfigOption_Value("KEYPAD", "SIZE", 0, 1));
            Assert.Equal(11, pmc.Configuration.Get_ConfigOption_Value("KEYPAD", "RATE", 0, 1));
        }
    }
}
