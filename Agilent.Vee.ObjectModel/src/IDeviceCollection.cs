using System.Collections.Generic;

namespace Agilent.Vee.ObjectModel
{
    /// <summary>
    /// A collection of devices.
    /// </summary>
    public interface IDeviceCollection
    {
        IList<IDevice> Devices { get; }
    }
}
