/*
 * Computes time differences in seconds between date values produced by child components. Each
 * string is turned into seconds since the 1970 epoch by a dispatcher that picks one parser per
 * datetime format, and every parser returns 0 when its input cannot be parsed. With one child, the
 * current time is the minuend. With more, each value of the first child is paired with each value
 * of the second, and every pair's difference is emitted.
 */
using System;
using System.Xml.Serialization;
using Oval5.variables.LocalVariable.ComponentGroupTypes;
using pelsaTro.Common;
using System.Globalization;
using System.Collections.Generic;

namespace Oval5.variables.ComponentGroupTypes.FunctionGroupTypes
{
    public class TimeDifferenceFunctionType : FunctionGroup
    {
        /// <summary>
        /// Without a DatetimeFormat attribute, strings are parsed as year_month_day.
        /// </summary>
        DateTimeFormatEnumeration _datetimeFormat = DateTimeFormatEnumeration.year_month_day;

        #region XML Properties
        [XmlAttribute]
        public string DatetimeFormat
        {
            get
            {
                // NIL maps to null, so the attribute is left out when serialized.
                return _datetimeFormat != DateTimeFormatEnumeration.NIL ? StringEnum.GetStringValue(_datetimeFormat) : null;
            }
            set
            {
                _datetimeFormat = (DateTimeFormatEnumeration)StringEnum.Parse(typeof(DateTimeFormatEnumeration), value, true);
            }
        }

        #endregion

        public override string GetVariableValue(global::Common.Target.Target t)
        {
            return "";
        }

        #region private class methods

        /// <summary>
        /// Needs at least one child. A second child supplies the subtrahends, and children after
        /// the second are ignored. The output holds one value per pair: the first-set value minus
        /// the second-set value.
        /// </summary>
        public override ComponentValue ComputeValue(global::Common.Target.Target t)
        {
            ComponentValue returns = new ComponentValue();
            List<long> lvDates = new List<long>();
            List<long> lvSecondDates = new List<long>();
            DateTime firstDateTime;
            DateTime epochTime;
            long ticks;
            ComponentValue firstValue;
            long firstDiff;
            ComponentValue firstValue2;
            ComponentValue secondValue;
            long firstDiff2;
            long secondDiff;
            if (this.lvComponents.Count == 1)
            {
                // The current time is local wall-clock time measured from the epoch with no
                // time-zone conversion, and Convert.ToInt64 rounds the fractional seconds to the
                // nearest whole second.
                firstDateTime = System.DateTime.Now;
                epochTime = new DateTime(1970, 1, 1);
                ticks = 0;
                ticks = System.Convert.ToInt64(firstDateTime.Subtract(epochTime).TotalSeconds);
                lvDates.Add(ticks);
                firstValue = lvComponents[0].ComputeValue(t);
                foreach (string firstString in firstValue.Values)
                {
                    firstDiff = getSecondsSinceEpoch(firstString, _datetimeFormat);
                    lvSecondDates.Add(firstDiff);
                }
            }
            else
            {
                firstValue2 = lvComponents[0].ComputeValue(t);
                secondValue = lvComponents[1].ComputeValue(t);
                foreach (string firstString2 in firstValue2.Values)
                {
                    firstDiff2 = getSecondsSinceEpoch(firstString2, _datetimeFormat);
                    lvDates.Add(firstDiff2);
                }
                foreach (string secondString in secondValue.Values)
                {
                    secondDiff = getSecondsSinceEpoch(secondString, _datetimeFormat);
                    lvSecondDates.Add(secondDiff);
                }
            }
            long timediff;
            // Every first-set value is paired with every second-set value, so parsed values {200,
            // 300} against {100} give "100" and "200".
            foreach (long i in lvDates)
            {
                foreach (long j in lvSecondDates)
                {
                    timediff = i - j;
                    returns.Values.Add(timediff.ToString());
                }
            }
            return returns;
        }

        /// <summary>
        /// Uses the DateTimeFormat to get the seconds since epoch
        /// </summary>
        /// <param name="timeString">The string to parse into a time</param>
        /// <param name="dateTimeFormatEnumeration">The DateTimeFormat of the string being parsed</param>
        /// <returns>Seconds since epoch</returns>
        private long getSecondsSinceEpoch(string timeString, DateTimeFormatEnumeration dateTimeFormatEnumeration)
        {
            // A format that has no case here returns 0 for every string.
            switch (dateTimeFormatEnumeration)
            {
                case (DateTimeFormatEnumeration.year_month_day):
                    return getYearMonthDay(timeString);
                case (DateTimeFormatEnumeration.month_day_year):
                    return getMonthDayYear(timeString);
                case (DateTimeFormatEnumeration.day_month_year):
                    return getDayMonthYear(timeString);
                case (DateTimeFormatEnumeration.win_filetime):
                    return getWinFileTime(timeString);
                case (DateTimeFormatEnumeration.seconds_since_epoch):
                    return getSecondsSinceEpoch(timeString);
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Converts a string with a year_month_day DateTimeFormat into Seconds since Epoch
        /// </summary>
        /// <param name="timeString">The string to convert</param>
        /// <returns>Seconds since Epoch</returns>
        private long getYearMonthDay(string timeString)
        {
            long secondsSinceEpoch = 0;
            // The trailing space is kept so that a time part can be appended, and it is trimmed
            // off when there is no time part.
            string dateTimeFormat = "yyyyMMdd ";
            DateTime date = DateTime.MinValue;
            DateTime epochTime = new DateTime(1970, 1, 1);
            // Separators are tested in the order T, slash, hyphen, and the first match wins. Text
            // with a hyphen and a colon is parsed with "yyyy-MM-dd HH:mm:ss", and text with
            // neither a separator nor a colon uses "yyyyMMdd".
            if (timeString.Contains("T"))
            {
                // T is not a custom format specifier, so it matches a literal T between the date
                // and the time.
                dateTimeFormat = "yyyyMMddT";
            }
            else if (timeString.Contains("/"))
            {
                dateTimeFormat = "yyyy/MM/dd ";
            }
            else if (timeString.Contains("-"))
            {
                dateTimeFormat = "yyyy-MM-dd ";
            }
            if (timeString.Contains(":"))
            {
                dateTimeFormat += "HH:mm:ss";
            }
            else
            {
                dateTimeFormat = dateTimeFormat.TrimEnd();
            }
            // TryParseExact requires the whole string to match the chosen format; on a mismatch
            // the result stays 0.
            bool success = DateTime.TryParseExact(timeString, dateTimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out date);
            if (success)
            {
                secondsSinceEpoch = System.Convert.ToInt64(date.Subtract(epochTime).TotalSeconds);
            }
            return secondsSinceEpoch;
        }

        /// <summary>
        /// Converts a string with a month_day_year DateTimeFormat into Seconds since Epoch
        /// </summary>
        /// <param name="timestring">The string to convert</param>
        /// <returns>Seconds since Epoch</returns>
        private long getMonthDayYear(string timestring)
        {
            long secondsSinceEpoch = 0;
            string dateTimeFormat = "MM/dd/yyyy";
            DateTime date = DateTime.MinValue;
            DateTime epochTime = new DateTime(1970, 1, 1);
            string[] parts;
            string part;
            bool success;
            TimeSpan elapsed;
            // A comma means a month-name form. A first part longer than three characters, such as
            // "January", selects the full name (MMMM), and "Jan" selects the abbreviation (MMM).
            if (timestring.Contains(","))
            {
                parts = timestring.Split(',');
                part = parts[0].Trim();
                if (part.Length > 3)
                {
                    dateTimeFormat = "MMMM, dd yyyy";
                }
                else
                {
                    dateTimeFormat = "MMM, dd yyyy";
                }
            }
            else
            {
                if (timestring.Contains("/"))
                {
                    dateTimeFormat = "MM/dd/yyyy";
                }
                // This test runs after the slash test, so a string containing both separators ends
                // up with the hyphen format.
                if (timestring.Contains("-"))
                {
                    dateTimeFormat = "MM-dd-yyyy";
                }
            }
            // A colon appends " HH:mm:ss", so the time must use 24-hour fields and be separated
            // from the date by a single space.
            if (timestring.Contains(":"))
            {
                dateTimeFormat += " HH:mm:ss";
            }
            success = DateTime.TryParseExact(timestring, dateTimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out date);
            if (success)
            {
                elapsed = date.Subtract(epochTime);
                secondsSinceEpoch = System.Convert.ToInt64(elapsed.TotalSeconds);
            }
            return secondsSinceEpoch;
        }

        /// <summary>
        /// Converts a string with a day_month_year DateTimeFormat into Seconds since Epoch
        /// </summary>
        /// <param name="timestring">The string to convert</param>
        /// <returns>Seconds since Epoch</returns>
        private long getDayMonthYear(string timestring)
        {
            long secondsSinceEpoch = 0;
            string dateTimeFormat = "dd/MM/yyyy";
            DateTime date = DateTime.MinValue;
            DateTime epochTime = new DateTime(1970, 1, 1);
            // Selection works as in the month-first parser: slash by default, hyphen when present
            // (the hyphen wins over the slash), and a time part when a colon appears.
            if (timestring.Contains("/"))
            {
                dateTimeFormat = "dd/MM/yyyy";
            }
            if (timestring.Contains("-"))
            {
                dateTimeFormat = "dd-MM-yyyy";
            }
            if (timestring.Contains(":"))
            {
                dateTimeFormat += " HH:mm:ss";
            }
            if (!String.IsNullOrEmpty(dateTimeFormat))
            {
                bool success = DateTime.TryParseExact(timestring, dateTimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out date);
                if (success)
                {
                    secondsSinceEpoch = System.Convert.ToInt64(date.Subtract(epochTime).TotalSeconds);
                }
            }
            return secondsSinceEpoch;
        }

        /// <summary>
        /// Converts a string with a win_filetime DateTimeFormat into Seconds since Epoch
        /// </summary>
        /// <param name="timestring">The string to convert</param>
        /// <returns>Seconds since Epoch</returns>
        private long getWinFileTime(string timestring)
        {
            long secondsSinceEpoch = 0;
            long filetime = 0;
            double seconds;
            DateTime secondDate;
            // The string is read as hexadecimal digits without a 0x prefix, which
            // NumberStyles.HexNumber does not accept.
            bool success = Int64.TryParse(timestring, System.Globalization.NumberStyles.HexNumber, CultureInfo.InvariantCulture, out filetime);
            DateTime epochTime = new DateTime(1970, 1, 1);
            if (success)
            {
                // Integer division turns 100-nanosecond units into whole seconds and drops the
                // remainder before the value becomes a double.
                seconds = filetime / 10000000;
                secondDate = new DateTime(1601, 1, 1);
                // Seconds are counted from the 1601 FILETIME base and then measured from the 1970
                // epoch. Hex "989680" is 10000000 units, one second after the base, which gives
                // -11644473599.
                secondDate = secondDate.AddSeconds(seconds);
                secondsSinceEpoch = System.Convert.ToInt64(secondDate.Subtract(epochTime).TotalSeconds);
            }
            return secondsSinceEpoch;
        }

        /// <summary>
        /// Converts a string with a seconds_since_epoch DateTimeFormat into Seconds since Epoch
        /// </summary>
        /// <param name="timestring">The string to convert</param>
        /// <returns>Seconds since Epoch</returns>
        private long getSecondsSinceEpoch(string timestring)
        {
            long seconds = 0;
            long secondEpoch = 0;
            DateTime epochTime = new DateTime(1970, 1, 1);
            // Only a plain decimal integer is accepted.
            bool success = Int64.TryParse(timestring, out secondEpoch);
            if (success)
            {
                // The resulting DateTime has unspecified kind, which both IsDaylightSavingTime and
                // ToUniversalTime treat as local time.
                DateTime date = epochTime.AddSeconds(secondEpoch);
                // During daylight saving time, one hour is taken off before the conversion.
                if (date.IsDaylightSavingTime())
                {
                    date = date.AddHours(-1);
                }
                // ToUniversalTime shifts the value by the local UTC offset, so the returned count
                // differs from the input by that offset. On a machine at UTC+2 outside daylight
                // saving time, "3600" becomes -3600.
                date = date.ToUniversalTime();
                seconds = System.Convert.ToInt64(date.Subtract(epochTime).TotalSeconds);
            }
            return seconds;
        }
        #endregion
    }
}
