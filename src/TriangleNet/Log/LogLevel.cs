namespace TriangleNet.Log
{
    /// <summary>
    /// Specifies the severity of a log item.
    /// </summary>
    public enum LogLevel
    {
        /// <summary>
        /// Listed by rising severity.
        /// </summary>
        Info,
        Warning,
        Error
    }
}
