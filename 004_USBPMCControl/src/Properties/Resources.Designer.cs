namespace Zenmelor.USB_PMC_Control.Properties
{
    /// <summary>
    /// Images of the program's tool strips and dialogs.
    /// </summary>
    internal class Resources
    {
        private static System.Resources.ResourceManager resourceMan;

        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new System.Resources.ResourceManager("Zenmelor.USB_PMC_Control.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static System.Globalization.CultureInfo Culture { get; set; }

        internal static System.Drawing.Bitmap Save_file_24x
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Save_file_24x", Culture); }
        }

        internal static System.Drawing.Bitmap layer_read_single
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("layer_read_single", Culture); }
        }

        internal static System.Drawing.Bitmap layer_write_single
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("layer_write_single", Culture); }
        }

        internal static System.Drawing.Bitmap layer_read_all
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("layer_read_all", Culture); }
        }

        internal static System.Drawing.Bitmap layer_write_all
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("layer_write_all", Culture); }
        }

        internal static System.Drawing.Bitmap Settings_24x
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Settings_24x", Culture); }
        }

        internal static System.Drawing.Bitmap RecON_24x
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("RecON_24x", Culture); }
        }

        internal static System.Drawing.Bitmap RecOFF_24x
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("RecOFF_24x", Culture); }
        }

        internal static System.Drawing.Bitmap Info_24x
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Info_24x", Culture); }
        }

        internal static System.Drawing.Bitmap Search_24x
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Search_24x", Culture); }
        }

        internal static System.Drawing.Bitmap Logo_58x20
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Logo_58x20", Culture); }
        }

        internal static System.Drawing.Bitmap RecycleBin_32x
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("RecycleBin_32x", Culture); }
        }

        internal static System.Drawing.Bitmap Info_16x
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Info_16x", Culture); }
        }
    }
}
