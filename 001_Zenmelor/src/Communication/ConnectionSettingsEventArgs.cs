/*
 * Event payload pairing a Connection with a Connection_Settings object; both are fixed at
 * construction, exposed read-only, and stored as given without null checks.
 */
using System;

namespace Zenmelor.Communication
{
    internal class ConnectionSettingsEventArgs : EventArgs
    {
        private Connection connection;
        public Connection Connection
        {
            get { return connection; }
        }

        private Connection_Settings settings;
        public Connection_Settings Settings
        {
            get { return settings; }
        }

        public ConnectionSettingsEventArgs(Connection connection, Connection_Settings settings)
        {
            this.connection = connection;
            this.settings = settings;
        }
    }
}
