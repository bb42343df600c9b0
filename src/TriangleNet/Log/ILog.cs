namespace TriangleNet.Log
{
    using System.Collections.Generic;

    /// <summary>
    /// A log of typed items. Info, Warning and Error each add an item at that level.
    /// </summary>
    public interface ILog<T> where T : ILogItem
    {
        /// <summary>
        /// Adds a new item to the log.
        /// </summary>
        void Add(T item);

        /// <summary>
        /// Clears all log items.
        /// </summary>
        void Clear();

        /// <summary>
        /// Adds an info message to the log.
        /// </summary>
        void Info(string message);

        /// <summary>
        /// Adds an error message to the log.
        /// </summary>
        void Error(string message, string info);

        /// <summary>
        /// Adds a warning to the log.
        /// </summary>
        void Warning(string message, string info);

        /// <summary>
        /// The stored data.
        /// </summary>
        IList<T> Data { get; }

        /// <summary>
        /// The log level.
        /// </summary>
        LogLevel Level { get; }
    }
}
