namespace Oval5 {
    #region usings
    using System.Xml.Serialization;
    #endregion Usings

    /// <summary>
    /// <para>The xinetd_parser_state enumeration type
    /// is a simple type that enumerates states of an
    /// xinetd parser.</para>
    /// </summary>
    public enum xinetd_parser_state
    {
        /// <summary>
        /// The values are given explicitly, so reordering the members keeps each state's number.
        /// </summary>
        NONE = 0,
        DEFAULTS = 1,
        DEFAULTS_ITEMS = 2,
        MATCHED_SERVICE = 3,
        MATCHED_SERVICE_ITEMS = 4,
        UNMATCHED_SERVICE = 5,
        UNMATCHED_SERVICE_ITEMS = 6,
    }
}
