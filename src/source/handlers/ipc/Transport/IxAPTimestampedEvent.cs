using System;

namespace PRINOLOR.xAP.Framework.Transport
{
    /// <summary>
    /// An event that carries the time it happened
    /// </summary>
    public interface IxAPTimestampedEvent
    {
        DateTime TimeStamp { get; }
    }
}
