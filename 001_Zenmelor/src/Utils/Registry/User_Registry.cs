using System;
using System.IO;
using Microsoft.Win32;

namespace Zenmelor.Utils.Registry
{
    /// <summary>
    /// Values of the current user's registry (Mono keeps the registry in files).
    /// </summary>
    internal static class User_Registry
    {
        /// <summary>
        /// Gets a value below the root key, "" where there is none.
        /// </summary>
        internal static string GetRegistryItem(RegistryKey key, string root, string name)
        {
            using (RegistryKey sub = key.OpenSubKey(root))
                return sub == null ? "" : (sub.GetValue(name) as string ?? "");
        }

        internal static void SetRegistryItem(RegistryKey key, string root, string name, string value)
        {
            using (RegistryKey sub = key.CreateSubKey(root))
                sub.SetValue(name, value);
        }

        /// <summary>
        /// Sets the program's root folder (in the user's application data) as the value and returns it.
        /// </summary>
        internal static string SetRootPath(string root, string name)
        {
            string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), root.Replace('\\', Path.DirectorySeparatorChar));
            SetRegistryItem(Microsoft.Win32.Registry.CurrentUser, root, name, path);
            return path;
        }
    }
}
