/*
 * Groups the XCCDF enumerations inside a sealed class with a private constructor, so the class
 * only scopes them and cannot be instantiated. Each enum reserves 0 as Invalid with no text. Every
 * other member carries a StringValue attribute giving the exact token used in documents, which
 * lets StringEnum convert between members and XML strings. Real values start at 1, so a field left
 * at its default reads as Invalid rather than as a real value.
 */
using System.Xml.Serialization;

using pelsaTro.Common;

namespace xccdf
{
    public sealed class XCCDFEnum
    {
        private XCCDFEnum() { }

        /// <summary>
        /// message-severity-enumeration, defines the available message severities, used to associate a level of
        /// importance to a message.
        /// </summary>
        public enum MsgSevEnum
        {
            Invalid = 0,

            [StringValue("error")]
            ERROR_MSGSEV = 1,

            [StringValue("warning")]
            WARNING_MSGSEV = 2,

            [StringValue("info")]
            INFO_MSGSEV = 3
        }

        /// <summary>
        /// operation-enumeration, value restrictions.
        /// </summary>
        public enum Operation
        {
            Invalid = 0,

            [StringValue("equals")]
            EQUALS_OPERATION = 1,

            /// <summary>
            /// These tokens contain spaces, so matching has to use the StringValue text rather than
            /// the member name.
            /// </summary>
            [StringValue("not equal")]
            NOT_EQUAL_OPERATION = 2,

            [StringValue("greater than")]
            GREATER_THAN_OPERATION = 3,

            [StringValue("less than")]
            LESS_THAN_OPERATION = 4,

            [StringValue("greater than or equal")]
            GREATER_THAN_OR_EQUAL_OPERATION = 5,

            [StringValue("less than or equal")]
            LESS_THAN_OR_EQUAL_OPERATION = 6,

            [StringValue("bitwise and")]
            BITWISE_AND_OPERATION = 7,

            [StringValue("bitwise or")]
            BITWISE_OR_OPERATION = 8,

            [StringValue("pattern match")]
            PATTERN_MATCH_OPERATION = 9,

            [StringValue("case insensitive equals")]
            CASE_INSENSITIVE_EQUALS = 10,

            [StringValue("case insensitive not equal")]
            CASE_INSENSITIVE_NOT_EQUALS = 11,

            /// <summary>
            /// AND and OR share this enum with the comparison operations and use upper-case tokens,
            /// unlike the lower-case ones before them.
            /// </summary>
            [StringValue("AND")]
            AND = 12,

            [StringValue("OR")]
            OR = 13

        }

        /// <summary>
        /// result-enumeration, scoring results
        /// </summary>
        public enum resultEnum
        {
            /// <summary>
            /// Multi-word results are written without separators, for example notapplicable, unlike
            /// the spaced tokens of Operation.
            /// </summary>
            Invalid = 0,

            [StringValue("pass")]
            PASS_RESULT = 1,

            [StringValue("fail")]
            FAIL_RESULT = 2,

            [StringValue("unknown")]
            UNKNOWN_RESULT = 3,

            [StringValue("error")]
            ERROR_RESULT = 4,

            [StringValue("notchecked")]
            NOT_CHECKED_RESULT = 5,

            [StringValue("notapplicable")]
            NOT_APPLICABLE_RESULT = 6,

            [StringValue("notselected")]
            NOT_SELECTED_RESULT = 7,

            [StringValue("informational")]
            INFORMATIONAL_RESULT = 8,

            [StringValue("fixed")]
            FIXED_RESULT = 9
        }

        /// <summary>
        /// role-enumeration, definition of how a rule is evaluated.
        /// </summary>
        public enum roleEnum
        {
            Invalid = 0,

            /// <summary>
            /// full is the first real role, at 1, so a default-initialised roleEnum is Invalid
            /// rather than full.
            /// </summary>
            [StringValue("full")]
            FULL_ROLE = 1,

            [StringValue("unscored")]
            UNSCORED_ROLE = 2,

            [StringValue("unchecked")]
            UNCHECKED_ROLE = 3
        }

        /// <summary>
        /// severity-enumeration, high-level estimate of the severity of a result if a rule fails.
        /// </summary>
        public enum severityEnum
        {
            Invalid = 0,

            [StringValue("unknown")]
            UNKOWN_SEV = 1,

            [StringValue("info")]
            INFO_SEV = 2,

            [StringValue("low")]
            LOW_SEV = 3,

            [StringValue("medium")]
            MEDIUM_SEV = 4,

            /// <summary>
            /// Numeric values rise with severity, from unknown at 1 to high at 5, so comparing the
            /// numbers orders members by severity.
            /// </summary>
            [StringValue("high")]
            HIGH_SEV = 5
        }

        /// <summary>
        /// strategy-enumeration, a strategy by which a rule may bring a system into compliance.
        /// </summary>
        public enum strategyEnum
        {
            Invalid = 0,

            /// <summary>
            /// unknown is a real token that can appear in a document and has its own member,
            /// distinct from Invalid, which has no text.
            /// </summary>
            [StringValue("unknown")]
            UNKNOWN_STRATEGY = 1,

            [StringValue("configure")]
            CONFIG_STRATEGY = 2,

            [StringValue("combination")]
            COMBINE_STRATEGY = 3,

            [StringValue("disable")]
            DISABLE_STRATEGY = 4,

            [StringValue("enable")]
            ENABLE_STRATEGY = 5,

            [StringValue("patch")]
            PATCH_STRATEGY = 6,

            [StringValue("policy")]
            POLICY_STRATEGY = 7,

            [StringValue("restrict")]
            RESTRICT_STRATEGY = 8,

            [StringValue("update")]
            UPDATE_STRATEGY = 9
        }

        /// <summary>
        /// valType-enumeration, types that Value items may have
        /// </summary>
        public enum valType
        {
            Invalid = 0,

            [StringValue("number")]
            NUMBER_VAL = 1,

            [StringValue("string")]
            STRING_VAL = 2,

            [StringValue("boolean")]
            BOOL_VAL = 3
        }
    }
}
