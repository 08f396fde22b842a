/*
 * Modal dialog around the configuration editor Config_UI, which fills the window. The static
 * CONFIG_CONTROL_* fields copy Config_UI's values, so callers can name the options passed as
 * controlsOptions through this class. When Config_UI raises DialogResultChanged, the dialog takes
 * over that result and closes. The caller then reads the edited configuration with GetNewConfig.
 */
using System.Drawing;
using System.Windows.Forms;
using Zenmelor.QuanoRen.Data;
using Zenmelor.Utils.Configuration;

namespace Zenmelor.Utils.Forms
{
    /// <summary>
    /// Settings is the dialog that hosts the configuration editor Config_UI.
    /// </summary>
    internal class Settings : Form
    {
        public static byte CONFIG_CONTROL_CLOSE = Config_UI.CONFIG_CONTROL_CLOSE;
        public static byte CONFIG_CONTROL_DEFAULT = Config_UI.CONFIG_CONTROL_DEFAULT;
        public static byte CONFIG_CONTROL_EXPORT = Config_UI.CONFIG_CONTROL_EXPORT;
        public static byte CONFIG_CONTROL_IMPORT = Config_UI.CONFIG_CONTROL_IMPORT;
        public static byte CONFIG_CONTROL_PREVIOUS = Config_UI.CONFIG_CONTROL_PREVIOUS;
        public static byte CONFIG_CONTROL_SAVE = Config_UI.CONFIG_CONTROL_SAVE;
        public static byte CONFIG_CONTROL_SAVE_AS_DEFAULT = Config_UI.CONFIG_CONTROL_SAVE_AS_DEFAULT;
        public static byte CONFIG_CONTROL_LOGINLVL = Config_UI.CONFIG_CONTROL_LOGINLVL;

        private readonly Config_UI config_UI;

        public Settings(Config config, Access_Level loginLvl, Language language, int controlsOptions)
        {
            Text = "Settings";
            ClientSize = new Size(800, 600);
            StartPosition = FormStartPosition.CenterParent;
            // The flag true and controlsOptions go to Config_UI unchanged, and Config_UI decides
            // what they enable.
            config_UI = new Config_UI(config, loginLvl, language, true, controlsOptions) { Dock = DockStyle.Fill };
            config_UI.DialogResultChanged += (sender, dr) => { DialogResult = dr; Close(); };
            Controls.Add(config_UI);
        }

        /// <summary>
        /// This works after ShowDialog has returned, because a form shown modally is not disposed
        /// when it closes, so config_UI still holds the edits.
        /// </summary>
        public Config GetNewConfig()
        {
            return config_UI.GetNewConfig();
        }
    }
}
