using System;

namespace pelsaTro.Common
{
    public static class StringEnumExtensions
    {
        /// <summary>
        /// The value's [StringValue] text, as StringEnum.GetStringValue gives it.
        /// </summary>
        public static string GetStringValue(this Enum value)
        {
            return StringEnum.GetStringValue(value);
        }
    }
}
