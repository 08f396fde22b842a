using System;

namespace Zenmelor.Devices
{
    /// <summary>
    /// Base class of the devices.
    /// </summary>
    internal abstract partial class Device
    {
        /// <summary>
        /// Gets the wrench type of its code, Undefined for an unknown code.
        /// </summary>
        internal static WrenchType Get_WrenchType(int code)
        {
            return Enum.IsDefined(typeof(WrenchType), code) ? (WrenchType)code : WrenchType.Undefined;
        }
    }
}
