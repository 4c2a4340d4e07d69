/*
 * Holds an OVAL state made of optional entities that describe a registry location and its data,
 * and checks a collected registry object against it. The object-based Compare tests each entity
 * that is set, in a fixed order, and stops testing once one gives FALSE. The value entity is
 * compared according to its declared datatype, after any variable reference is expanded. Each call
 * adds one result to the inherited _resultEnumerations list instead of returning it, while the
 * item-based overload does no comparison.
 */
using System;
using System.Xml.Serialization;
using global::Common.Target;

namespace Oval5
{
	/// <summary>
	/// Summary description for registry_stateType.
	/// </summary>
	[Serializable]
	[XmlType]
	public class registry_stateType : oval_stateType
    {
        /**********  Properties  **********************/
        public EntityStateStringType hive {get; set;}
        public EntityStateStringType key {get; set;}
        public EntityStateStringType name {get; set;}
        public EntityStateStringType type {get; set;}
        /// <summary>
        /// Only value is compared by its _datatype; hive, key, name and type are always compared as
        /// plain strings.
        /// </summary>
        public EntityStateStringType value {get; set;}


        /*************  Methods  **********************/
        // This method compares the values collected by the registry object with the state; the first
        // entity that does not match gives the result.
        public override void Compare(Target t, oval_objectType obj, DefinitionReturn dr)
        {
            // The cast throws InvalidCastException if obj is not a registry_objectType.
            registry_objectType collected_object = (registry_objectType)obj;
            // If no entity is set, UNKNOWN_RESULT is what gets recorded.
            OvalEnum.ResultEnumeration itemres = OvalEnum.ResultEnumeration.UNKNOWN_RESULT;
            if (this.hive != null)
            {
                itemres= oval_testType.StringValueCompare(collected_object.hive, this.hive.text, this.hive._operation);
            }
            // Only FALSE stops the chain; a later entity can still replace TRUE or any other
            // result with its own.
            if (this.key != null && itemres != OvalEnum.ResultEnumeration.FALSE_RESULT)
            {
                itemres = oval_testType.StringValueCompare(collected_object.key, this.key.text, this.key._operation);
            }

            if (this.name != null && itemres != OvalEnum.ResultEnumeration.FALSE_RESULT)
            {
                itemres = oval_testType.StringValueCompare(collected_object.name, this.name.text, this.name._operation);
            }

            if (this.type != null && itemres != OvalEnum.ResultEnumeration.FALSE_RESULT)
            {
                itemres = oval_testType.StringValueCompare(collected_object.type, this.type.text, this.type._operation);
            }

            if (this.value != null && itemres != OvalEnum.ResultEnumeration.FALSE_RESULT)
            {
                switch (value._datatype)
                {
                    case OvalEnum.Datatype.INTEGER_TYPE:
                        // ExpandVar is called before value.text is read, in this branch and in
                        // every branch below.
                        if (!String.IsNullOrEmpty(value.var_ref))
                            value.ExpandVar(t, _currentTestId);

                        // TryParse sets its output to 0 when parsing fails, so unparsable text on
                        // either side is compared as 0.
                        var svalue = 0;
                        Int32.TryParse(value.text, out svalue);
                        int val = 0;
                        Int32.TryParse(collected_object._value_string, out val);
                        // The cached integer is tried first and the parsed string only after a
                        // FALSE. For example, a state of 5 with _value_int 0 and _value_string "5"
                        // fails the first test and passes the second.
                        itemres = oval_testType.IntValueCompare(collected_object._value_int, svalue, this.value._operation);
                        if (itemres == OvalEnum.ResultEnumeration.FALSE_RESULT)
                            itemres = oval_testType.IntValueCompare(val, svalue, this.value._operation);
                        break;
                    case OvalEnum.Datatype.FLOAT_TYPE:
                        if (!String.IsNullOrEmpty(value.var_ref))
                            value.ExpandVar(t, _currentTestId);

                        float fvalue = 0f;
                        // Both strings are parsed with the current culture, and a parse failure
                        // yields 0f.
                        float.TryParse(value.text, out fvalue);
                        float val2 = 0f;
                        float.TryParse(collected_object._value_string, out val2);
                        itemres = oval_testType.FloatValueCompare(val2, fvalue, this.value._operation);
                        break;
                    case OvalEnum.Datatype.STRING_TYPE:
                        if (!String.IsNullOrEmpty(value.var_ref))
                            value.ExpandVar(t, _currentTestId);
                        // A non-null string array is compared as a whole, and otherwise the single
                        // string is used.
                        if (collected_object._value_strings != null)
                        {
                            itemres = oval_testType.StringArrayValueCompare((string[])collected_object._value_strings, value.text, this.value._operation);
                            break;
                        }
                        else
                        {
                            itemres = oval_testType.StringValueCompare(collected_object._value_string, value.text, this.value._operation);
                        }
                        break;
                    case OvalEnum.Datatype.BOOLEAN_TYPE:
                        if (!String.IsNullOrEmpty(value.var_ref))
                            value.ExpandVar(t, _currentTestId);
                        // The collected side is true only when _value_int is exactly 1.
                        // Boolean.Parse throws unless the text is "true" or "false" in any case.
                        itemres = oval_testType.BooleanValueCompare(collected_object._value_int == 1, Boolean.Parse(value.text), this.value._operation);
                        break;
                    case OvalEnum.Datatype.BINARY_TYPE:
                        if (!String.IsNullOrEmpty(value.var_ref))
                            value.ExpandVar(t, _currentTestId);
                        // Only the state text is upper-cased, with invariant rules; the collected
                        // string is passed unchanged.
                        itemres = oval_testType.StringValueCompare(collected_object._value_string, value.text.ToUpperInvariant(), this.value._operation);
                        break;
                    case OvalEnum.Datatype.VERSION_TYPE:
                        if (!String.IsNullOrEmpty(value.var_ref))
                            value.ExpandVar(t, _currentTestId);
                        itemres = oval_testType.VersionValueCompare(collected_object._value_string, value.text, this.value._operation);
                        break;
                    // Datatypes not listed here leave itemres as the earlier entities set it.
                    default:
                        break;
                }
            }
            // Exactly one entry is added for each call, whatever path was taken.
            _resultEnumerations.Add(itemres);
        }
        public override OvalEnum.ResultEnumeration Compare(Target t,ItemEntity collectedItem)
        {
            // This overload ignores both arguments and adds nothing to _resultEnumerations.
            return OvalEnum.ResultEnumeration.UNKNOWN_RESULT;
        }
    }
	
}
