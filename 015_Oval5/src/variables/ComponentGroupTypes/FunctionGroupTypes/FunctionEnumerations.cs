namespace Oval5.variables.ComponentGroupTypes.FunctionGroupTypes {
    #region using
    using pelsaTro.Common;
    using System.CodeDom.Compiler;
    #endregion
    /// <summary>
    /// The ArithmeticEnumeration enumeration is used to represent the arithmetic functions
    /// that can be performed on a set of numbers.
    /// </summary>
    public enum ArithmeticEnumeration
    {
        NIL = 0,
        [StringValue("add")]
        add = 1,
        [StringValue("multiply")]
        multiply = 2,
    }
    /// <summary>
    /// The DateTimeFormatEnumeration enumeration is used to represent all the Date/Time date formats
    /// supported in the DateTimeFormat entity. It is an enumeration used to represent all the support
    /// OVAL Date/Time encoding schemes as specified by the
    /// <see cref="IetfDatetime.IetfDatetimeFormatEnumeration">IetfDatetimeFormatEnumeration</see>.
    /// </summary>
    public enum DateTimeFormatEnumeration
    {
        NIL = 0,
        [StringValue("year_month_day")]
        year_month_day = 1,
        [StringValue("month_day_year")]
        month_day_year = 2,
        [StringValue("day_month_year")]
        day_month_year = 3,
        [StringValue("win_filetime")]
        win_filetime = 4,
        [StringValue("seconds_since_epoch")]
        seconds_since_epoch = 5,
    }
}
