/*
 * Access levels use gapped values 1, 4 and 5; Configuration is 4, so Disconnect is 0 and Observer
 * 1.
 */
using System.ComponentModel.DataAnnotations;
using System.Windows.Forms;

namespace Zenmelor.Utils.Configuration
{
    public enum Access_Level { User = 1, Service = 4, Developer = 5 }
    public enum Access_Level_KeepAlive { Disconnect, Observer, Configuration = 4 }
}
