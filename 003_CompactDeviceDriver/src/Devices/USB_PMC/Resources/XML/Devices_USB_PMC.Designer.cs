namespace Zenmelor.Devices.USB_PMC.Resources.XML
{
    /// <summary>
    /// Settings of the USB PMC devices ("USB_PMC", "USB_PMC972"): their configuration in the format of Config.Parse.
    /// </summary>
    internal class Devices_USB_PMC
    {
        private static System.Resources.ResourceManager resourceMan;

        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new System.Resources.ResourceManager("Zenmelor.Devices.USB_PMC.Resources.XML.Devices_USB_PMC", typeof(Devices_USB_PMC).Assembly);
                return resourceMan;
            }
        }
    }
}
