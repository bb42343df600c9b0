namespace TriangleNet.Log
{
    using System;

    /// <summary>
    /// Represents a item stored in the log.
    /// </summary>
    public interface ILogItem
    {
        /// <summary>
        /// Gets the timestamp of the item.
        /// </summary>
        DateTime Time { get; }

        /// <summary>
        /// Gets the level of the item.
        /// </summary>
        LogLevel Level { get; }

        /// <summary>
        /// Gets the message of the item.
        /// </summary>
        string Message { get; }

        /// <summary>
        /// Gets the info of the item.
        /// </summary>
        string Info { get; }
    }
}
