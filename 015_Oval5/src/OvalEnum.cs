/*
 * Holds the enumerations for schema keywords. Each keyword is attached to its member by a
 * StringValue attribute, so StringEnum can convert in both directions. Members sharing the value 0
 * mark an unset state and carry no keyword. MessageLevelEnumeration instead relies on its
 * lowercase member names for XmlSerializer. Two static classes hold integer message codes.
 */
using pelsaTro.Common;
using System.Xml.Serialization;
namespace Oval5
{

    /// <summary>
    /// Sealed with a private constructor, so it serves only as a container for the nested types.
    /// </summary>
    public sealed class OvalEnum
    {
        private OvalEnum()
        {
        }
        /// <summary>
        /// NOT_SET, UNDEFINED and Unknown are the same value, 0, so testing for any of them is one
        /// test, and Enum.ToString on 0 may print any of the three names.
        /// </summary>
        public enum Check
        {
            NOT_SET = 0,
            UNDEFINED = 0,
            Unknown = 0,
            [StringValue("all")]
            ALL_CHECK = 1,
            [StringValue("at least one")]
            AT_LEAST_ONE_CHECK = 2,
            [StringValue("none exist")]
            NONE_EXIST_CHECK = 3,
            [StringValue("only one")]
            ONLY_ONE_CHECK = 4,
            [StringValue("none satisfy")]
            NONE_SATISFY = 5,
        }
        /// <summary>
        /// Member names differ from their keywords, for example ANY is "any_exist" and NONE is
        /// "none_exist", so text must be converted through StringValue.
        /// </summary>
        public enum CheckExistence
        {
            NOT_SET = 0,
            Unknown = 0,
            [StringValue("all_exist")]
            ALL_EXIST = 1,
            [StringValue("any_exist")]
            ANY = 2,
            [StringValue("at_least_one_exists")]
            AT_LEAST_ONE = 3,
            [StringValue("only_one_exists")]
            ONLY_ONE = 4,
            [StringValue("none_exist")]
            NONE = 5,
        }
        public enum Content
        {
            NONE = 0,
            [StringValue("thin")]
            THIN = 1,
            [StringValue("full")]
            FULL = 2,
        }
        /// <summary>
        /// STRING_TYPE is the default that EntityItemBaseType sets and omits from XML;
        /// FILESET_VERSION's keyword is "fileset_revision".
        /// </summary>
        public enum Datatype
        {
            NIL = 0,
            UNKNOWN_DATATYPE = 0,
            [StringValue("string")]
            STRING_TYPE = 1,
            [StringValue("int")]
            INTEGER_TYPE = 2,
            [StringValue("ios_version")]
            IOS_VERSION_TYPE = 3,
            [StringValue("binary")]
            BINARY_TYPE = 4,
            [StringValue("boolean")]
            BOOLEAN_TYPE = 5,
            [StringValue("evr_string")]
            EVR_STRING_TYPE = 6,
            [StringValue("float")]
            FLOAT_TYPE = 7,
            [StringValue("version")]
            VERSION_TYPE = 8,
            [StringValue("fileset_revision")]
            FILESET_VERSION = 9,
            [StringValue("record")]
            RECORD_TYPE = 10,
            [StringValue("ipv4_address")]
            IPV4_ADDRESS_TYPE = 11,
            [StringValue("ipv6_address")]
            IPV6_ADDRESS_TYPE = 12,
        }
        /// <summary>
        /// Has no member for 0, so a default Family value matches no keyword.
        /// </summary>
        public enum Family
        {
            [StringValue("ios")]
            IOS = 1,
            [StringValue("macos")]
            MACOS = 2,
            [StringValue("unix")]
            UNIX = 3,
            [StringValue("windows")]
            WINDOWS = 4,
            [StringValue("pixos")]
            PIXOS = 5,
        }
        public enum Flag
        {
            NOT_SET = 0,
            [StringValue("error")]
            ERROR_FLAG = 1,
            [StringValue("complete")]
            COMPLETE_FLAG = 2,
            [StringValue("incomplete")]
            INCOMPLETE_FLAG = 3,
            [StringValue("does not exist")]
            DOES_NOT_EXIST_FLAG = 4,
            [StringValue("not collected")]
            NOT_COLLECTED_FLAG = 5,
            [StringValue("not applicable")]
            NOT_APPLICABLE_FLAG = 6,
        }
        public enum Level
        {
            NOT_SET = 0,
            [StringValue("debug")]
            DEBUG_LEVEL = 1,
            [StringValue("error")]
            ERROR_LEVEL = 2,
            [StringValue("fatal")]
            FATAL_LEVEL = 3,
            [StringValue("info")]
            INFO_LEVEL = 4,
            [StringValue("warning")]
            WARNING_LEVEL = 5,
        }
        /// <summary>
        /// Serialized by member name, so the lowercase names are the XML text. Its values start at
        /// 0, while the matching Level members start at 1, so casting Level.ERROR_LEVEL (2) gives
        /// fatal rather than error.
        /// </summary>
        [XmlType(Namespace = "http://oval.mitre.org/XMLSchema/oval-common-5")]
        public enum MessageLevelEnumeration
        {
            debug,
            error,
            fatal,
            info,
            warning,
        }
        public enum Operation
        {
            NONE = 0,
            UNKNOWN_OPERATION = 0,
            [StringValue("equals")]
            EQUALS_OPERATION = 1,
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
            [StringValue("subset of")]
            SUBSET_OF_OPERATION = 12,
            [StringValue("superset of")]
            SUPERSET_OF_OPERATION = 13,
        }
        public enum Operator
        {
            NONE = 0,
            UNKNOWN_OPERATOR = 0,
            [StringValue("AND")]
            AND_OPERATOR = 1,
            [StringValue("OR")]
            OR_OPERATOR = 2,
            [StringValue("XOR")]
            XOR_OPERATOR = 3,
            [StringValue("ONE")]
            ONE = 4,
        }
        /// <summary>
        /// A file finder candidate is kept only when Analyze returns TRUE_RESULT; every other
        /// result, including UNKNOWN_RESULT and ERROR_RESULT, drops it.
        /// </summary>
        public enum ResultEnumeration
        {
            NONE = 0,
            NOT_SET = 0,
            [StringValue("true")]
            TRUE_RESULT = 1,
            [StringValue("false")]
            FALSE_RESULT = 2,
            [StringValue("unknown")]
            UNKNOWN_RESULT = 3,
            [StringValue("error")]
            ERROR_RESULT = 4,
            [StringValue("not evaluated")]
            NOT_EVALUATED_RESULT = 5,
            [StringValue("not applicable")]
            NOT_APPLICABLE_RESULT = 6,
        }
        /// <summary>
        /// Starts at 1, so 0 is an unnamed state that EntityItemBaseType.ovalstatus writes as null,
        /// which leaves the attribute out.
        /// </summary>
        public enum SCStatus
        {
            [StringValue("error")]
            ERROR_STATUS = 1,
            [StringValue("exists")]
            EXISTS_STATUS = 2,
            [StringValue("does not exist")]
            DOES_NOT_EXIST_STATUS = 3,
            [StringValue("not collected")]
            NOT_COLLECTED_STATUS = 4,
        }
        public enum SetOperator
        {
            NONE = 0,
            [StringValue("COMPLEMENT")]
            COMPLEMENT_SET_OPERATOR = 1,
            [StringValue("INTERSECTION")]
            INTERSECTION_SET_OPERATOR = 2,
            [StringValue("UNION")]
            UNION_SET_OPERATOR = 3,
        }
        /// <summary>
        /// Codes for DefinitionReturn.MessageCode; 1: the message is in MessageString.
        /// </summary>
        public static class MessageCodeEnumeration
        {
            /// <summary>
            /// A const, so its value is copied into compiled callers, and changing it requires
            /// rebuilding them.
            /// </summary>
            public const int OVAL_E_NOT_YET_IMPLEMENTED = 1;
        }
    }

    /// <summary>
    /// Message codes for DefinitionReturn.MessageCode; 1: the message is in MessageString.
    /// </summary>
    public static class MSG
    {
        /// <summary>
        /// Has the same value as MessageCodeEnumeration.OVAL_E_NOT_YET_IMPLEMENTED, so a
        /// MessageCode of 1 alone does not show which constant set it.
        /// </summary>
        public const int SCRIPT_INVALID = 1;
    }
}
