/*
 * Models OVAL entity elements read from and written to XML, each holding a typed value, a
 * datatype, an operation and an optional variable reference, and compares collected values against
 * that value. The text property routes each incoming string into a storage field chosen by the
 * current datatype, so the datatype has to be set before the text to land in the right field. The
 * public Compare methods first call ExpandVar, which replaces the stored value with a referenced
 * variable's value, then dispatch on the datatype. Object entities add Analyze, which maps an
 * item's collection status to a result or compares its first value against each variable value and
 * merges the results with CombineResultsByCheck. State entities override ExpandVar so that an
 * external variable can also replace the stored operation.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml.Serialization;

namespace Oval5
{
    /// <summary>
    /// Shared base for object and state entities. It keeps one value field per datatype, and the
    /// getters, setters and compare methods pick the field by _datatype. The default datatype is
    /// string and the default operation is equals, so an element without those attributes compares
    /// as a plain string for equality.
    /// </summary>
    public abstract class EntityBase
    {
        #region - variable declaration -
        //used to store string values; also used to store the var ref if it exists
        [XmlIgnore]
        public OvalEnum.Datatype _datatype = OvalEnum.Datatype.STRING_TYPE;
        /// <summary>
        /// Defaults to equals, so an element without an operation attribute keeps that operation;
        /// it is replaced by the operation setter and, in state entities, by an operator taken from
        /// an external variable.
        /// </summary>
        [XmlIgnore]
        public OvalEnum.Operation _operation = OvalEnum.Operation.EQUALS_OPERATION;
        protected byte[] _text_binary;
        protected bool _text_boolean;
        protected string _text_evrstring = "";
        protected float _text_float;
        protected int _text_int;
        protected string _text_ios = "";
        protected string _text_string = "";
        /// <summary>
        /// Holds the raw value when the datatype has no dedicated field. For the known datatypes,
        /// the text getter moves a pending value from here into the typed field and then empties
        /// this field.
        /// </summary>
        protected string _text_unknown = "";
        protected string _text_version = "";
        /// <summary>
        /// Name of the variable whose value replaces the stored value when ExpandVar runs; null
        /// when the element carries its value inline.
        /// </summary>
        protected string _var_ref;
        #endregion

        /// <summary>
        /// Maps the datatype XML attribute to _datatype through StringEnum. The getter returns null
        /// for UNKNOWN_DATATYPE, and XmlSerializer omits an attribute whose value is null, so no
        /// datatype attribute is written in that case.
        /// </summary>
        [XmlAttribute(AttributeName = "datatype", DataType = "string")]
        public string datatype
        {
            get
            {
                if (this._datatype == OvalEnum.Datatype.UNKNOWN_DATATYPE)
                    return null;
                else
                    return pelsaTro.Common.StringEnum.GetStringValue(this._datatype);
            }
            set
            {
                this._datatype = (OvalEnum.Datatype)pelsaTro.Common.StringEnum.Parse(typeof(OvalEnum.Datatype), value, true);
            }
        }

        /// <summary>
        /// Exposes _operation as the "operation" XML attribute. As with datatype, returning null
        /// for UNKNOWN_OPERATION keeps the attribute out of the written XML.
        /// </summary>
        [XmlAttribute(AttributeName = "operation", DataType = "string")]
        public string myoperation
        {
            get
            {
                if (this._operation == OvalEnum.Operation.UNKNOWN_OPERATION)
                    return null;
                else
                    return pelsaTro.Common.StringEnum.GetStringValue(this._operation);
            }
            set
            {
                this._operation = (OvalEnum.Operation)pelsaTro.Common.StringEnum.Parse(typeof(OvalEnum.Operation), value, true);
            }
        }

        /// <summary>
        /// The var_ref XML attribute. ExpandVar and GetVariableValues resolve it against the
        /// definitions document for a given target.
        /// </summary>
        [XmlAttribute(DataType = "string")]
        public string var_ref
        {
            get { return _var_ref; }
            set { _var_ref = value; }
        }

        #region - functions -

        /// <summary>
        /// The element's XML text content. When var_ref is set, the getter returns an empty string,
        /// so the written element carries only the reference and not the value expanded from it.
        /// The setter goes through text, so the current datatype decides where the value is stored.
        /// </summary>
        [XmlText]
        public string ovaltext
        {
            get
            {
                if (!String.IsNullOrEmpty(_var_ref))
                    return "";

                return text;
            }
            set { text = value; }
        }

        /// <summary>
        /// Typed value as a string, kept out of XML serialization; ovaltext is the serialized form.
        /// </summary>
        [XmlIgnore]
        public string text
        {
            get
            {
                // Reading the value also migrates a pending value from _text_unknown into the
                // field for the current datatype. This covers a datatype that changed after the
                // value was stored.
                switch (this._datatype)
                {
                    case OvalEnum.Datatype.STRING_TYPE:
                        // Only values longer than one character are migrated. A pending "7" under
                        // INTEGER_TYPE stays in _text_unknown, and the getter returns the current
                        // _text_int.
                        if (_text_unknown.Length > 1)
                        {
                            _text_string = _text_unknown;
                            _text_unknown = "";
                        }
                        return _text_string;
                    case OvalEnum.Datatype.INTEGER_TYPE:
                        if (_text_unknown.Length > 1)
                        {
                            try
                            {
                                // On a failed parse, TryParse sets _text_int to 0, so a pending
                                // "abc" reads back as "0".
                                int.TryParse(_text_unknown, out _text_int);
                            }
                            catch (Exception exc)
                            {
                                pelsaTro.Common.Log.writeline(pelsaTro.Common.Log.LogArea.ComponentService, TraceLevel.Error, exc.ToString());
                            }
                            _text_unknown = "";
                        }
                        return _text_int.ToString();
                    case OvalEnum.Datatype.IOS_VERSION_TYPE:
                        if (_text_unknown.Length > 1)
                        {
                            try
                            {
                                _text_ios = _text_unknown;
                            }
                            catch (Exception exc)
                            {
                                pelsaTro.Common.Log.writeline(pelsaTro.Common.Log.LogArea.ComponentService, TraceLevel.Error, exc.ToString());
                            }
                            _text_unknown = "";
                        }
                        return _text_ios;
                    case OvalEnum.Datatype.BOOLEAN_TYPE:
                        if (_text_unknown.Length > 1)
                        {
                            try
                            {
                                bool.TryParse(_text_unknown, out _text_boolean);
                            }
                            catch (Exception exc)
                            {
                                pelsaTro.Common.Log.writeline(pelsaTro.Common.Log.LogArea.ComponentService, TraceLevel.Error, exc.ToString());
                            }
                            _text_unknown = "";
                        }
                        // Lowercased so the value reads back in the XML boolean form "true" or
                        // "false" rather than "True" or "False".
                        return _text_boolean.ToString().ToLowerInvariant();
                    case OvalEnum.Datatype.EVR_STRING_TYPE:
                        if (_text_unknown.Length > 1)
                        {
                            try
                            {
                                _text_evrstring = _text_unknown;
                            }
                            catch (Exception exc)
                            {
                                pelsaTro.Common.Log.writeline(pelsaTro.Common.Log.LogArea.ComponentService, TraceLevel.Error, exc.Message);
                            }
                            _text_unknown = "";
                        }
                        return _text_evrstring;
                    case OvalEnum.Datatype.FLOAT_TYPE:
                        if (_text_unknown.Length > 1)
                        {
                            try
                            {
                                float.TryParse(_text_unknown, out _text_float);
                            }
                            catch (Exception exc)
                            {
                                pelsaTro.Common.Log.writeline(pelsaTro.Common.Log.LogArea.ComponentService, TraceLevel.Error, exc.Message);
                            }
                            _text_unknown = "";
                        }
                        // float.ToString formats with the current culture, so the decimal
                        // separator in the returned text depends on the thread's culture.
                        return _text_float.ToString();
                    case OvalEnum.Datatype.VERSION_TYPE:
                        if (_text_unknown.Length > 1)
                        {
                            try
                            {
                                _text_version = _text_unknown;
                            }
                            catch (Exception exc)
                            {
                                pelsaTro.Common.Log.writeline(pelsaTro.Common.Log.LogArea.ComponentService, TraceLevel.Error, exc.Message);
                            }
                            _text_unknown = "";
                        }
                        return _text_version;
                    default:
                        // Datatypes without a dedicated field return the raw string unchanged.
                        return _text_unknown;
                }
            }
            set
            {
                // The value goes into the field for the datatype in effect at the moment of the
                // call. XmlSerializer applies attributes before element text, so the datatype
                // attribute is already set when ovaltext arrives. Known datatypes clear
                // _text_unknown so the getter does not overwrite the new value with an older
                // pending one.
                switch (this._datatype)
                {
                    case OvalEnum.Datatype.STRING_TYPE:
                        _text_string = value;
                        _text_unknown = "";
                        break;
                    case OvalEnum.Datatype.INTEGER_TYPE:
                        try
                        {
                            // A failed parse leaves _text_int at 0; "12x" therefore stores 0.
                            int.TryParse(value, out _text_int);
                        }
                        catch (Exception exc)
                        {
                            pelsaTro.Common.Log.writeline(pelsaTro.Common.Log.LogArea.ComponentService, TraceLevel.Error, exc.Message);
                        }
                        _text_unknown = "";
                        break;
                    case OvalEnum.Datatype.IOS_VERSION_TYPE:
                        _text_ios = value;
                        _text_unknown = "";
                        break;
                    case OvalEnum.Datatype.BOOLEAN_TYPE:
                        // Accepts the XML boolean forms "0" and "1" in addition to "true" and
                        // "false". bool.TryParse ignores case, so "TRUE" gives true, and any other
                        // string gives false.
                        if (value == "0")
                        {
                            _text_boolean = false;
                        }
                        else if (value == "1")
                        {
                            _text_boolean = true;
                        }
                        else
                        {
                            try
                            {
                                bool.TryParse(value, out _text_boolean);
                            }
                            catch (Exception exc)
                            {
                                pelsaTro.Common.Log.writeline(pelsaTro.Common.Log.LogArea.ComponentService, TraceLevel.Error, exc.Message);
                            }
                        }

                        _text_unknown = "";
                        break;
                    case OvalEnum.Datatype.EVR_STRING_TYPE:
                        _text_evrstring = value;
                        _text_unknown = "";
                        break;
                    case OvalEnum.Datatype.FLOAT_TYPE:
                        try
                        {
                            // Parsed with the current culture; a failed parse stores 0.
                            float.TryParse(value, out _text_float);
                        }
                        catch (Exception exc)
                        {
                            pelsaTro.Common.Log.writeline(pelsaTro.Common.Log.LogArea.ComponentService, TraceLevel.Error, exc.Message);
                        }
                        _text_unknown = "";
                        break;
                    case OvalEnum.Datatype.VERSION_TYPE:
                        _text_version = value;
                        _text_unknown = "";
                        break;
                    default:
                        // Unrecognised datatypes keep the string as-is, and it is only used by the
                        // default branches of the getter and the compare methods.
                        _text_unknown = value;
                        break;
                }
            }
        }

        #endregion


        #region - compare -

        /// <summary>
        /// compare with text
        /// </summary>
        protected OvalEnum.ResultEnumeration compare(string s)
        {
            // Compares an item value against the stored value as strings, except for VERSION_TYPE.
            // Numeric and boolean values go through their parsed form, so a stored "007" integer
            // compares as "7".
            switch (_datatype)
            {
                case OvalEnum.Datatype.STRING_TYPE:
                    return oval_testType.StringValueCompare(s, _text_string, _operation);
                case OvalEnum.Datatype.INTEGER_TYPE:
                    return oval_testType.StringValueCompare(s, this._text_int.ToString(), _operation);
                case OvalEnum.Datatype.IOS_VERSION_TYPE:
                    return oval_testType.StringValueCompare(s, _text_ios, _operation);
                case OvalEnum.Datatype.BOOLEAN_TYPE:
                    // bool.ToString yields "True" or "False", not the lowercase form the text
                    // getter returns.
                    return oval_testType.StringValueCompare(s, this._text_boolean.ToString(), _operation);
                case OvalEnum.Datatype.EVR_STRING_TYPE:
                    return oval_testType.StringValueCompare(s, this._text_evrstring, _operation);
                case OvalEnum.Datatype.FLOAT_TYPE:
                    return oval_testType.StringValueCompare(s, this._text_float.ToString(), _operation);
                case OvalEnum.Datatype.VERSION_TYPE:
                    // Both sides are normalized into System.Version first, so "1,2" and "1.2.0"
                    // are compared as numbers instead of as text.
                    Version v1 = ConvertToProperVersion(s);
                    Version v2 = ConvertToProperVersion(this._text_version);
                    return oval_testType.VersionValueCompare(v1, v2, _operation);
                default:
                    return oval_testType.StringValueCompare(s, _text_unknown, _operation);
            }
        }

        /// <summary>
        /// hot-path compare.  plugs the entity string as an argument.
        /// </summary>
        protected OvalEnum.ResultEnumeration compare(string item, string entityString)
        {
            // Compares against a caller-supplied string instead of the stored field, so one entity
            // can be checked against many variable values without changing its state. Every
            // datatype except VERSION_TYPE passes both strings through unchanged.
            switch (_datatype)
            {
                case OvalEnum.Datatype.STRING_TYPE:
                    return oval_testType.StringValueCompare(item, entityString, _operation);
                case OvalEnum.Datatype.INTEGER_TYPE:
                    return oval_testType.StringValueCompare(item, entityString, _operation);
                case OvalEnum.Datatype.IOS_VERSION_TYPE:
                    return oval_testType.StringValueCompare(item, entityString, _operation);
                case OvalEnum.Datatype.BOOLEAN_TYPE:
                    return oval_testType.StringValueCompare(item, entityString, _operation);
                case OvalEnum.Datatype.EVR_STRING_TYPE:
                    return oval_testType.StringValueCompare(item, entityString, _operation);
                case OvalEnum.Datatype.FLOAT_TYPE:
                    return oval_testType.StringValueCompare(item, entityString, _operation);
                case OvalEnum.Datatype.VERSION_TYPE:
                    Version v1 = ConvertToProperVersion(item);
                    Version v2 = ConvertToProperVersion(entityString);
                    return oval_testType.VersionValueCompare(v1, v2, _operation);
                default:
                    return oval_testType.StringValueCompare(item, entityString, _operation);
            }
        }

        /// <summary>
        /// ExpandVar runs first so that a referenced variable's value is already written into the
        /// typed fields when the switch reads them; skipping it would compare against the inline or
        /// previously expanded value.
        /// </summary>
        public OvalEnum.ResultEnumeration Compare(global::Common.Target.Target t, string s, string currentTestId)
        {
            ExpandVar(t, currentTestId);

            switch (_datatype)
            {
                case OvalEnum.Datatype.STRING_TYPE:
                    return oval_testType.StringValueCompare(s, _text_string, _operation);
                case OvalEnum.Datatype.INTEGER_TYPE:
                    return oval_testType.StringValueCompare(s, this._text_int.ToString(), _operation);
                case OvalEnum.Datatype.IOS_VERSION_TYPE:
                    return oval_testType.StringValueCompare(s, _text_ios, _operation);
                case OvalEnum.Datatype.BOOLEAN_TYPE:
                    return oval_testType.StringValueCompare(s, this._text_boolean.ToString(), _operation);
                case OvalEnum.Datatype.EVR_STRING_TYPE:
                    return oval_testType.StringValueCompare(s, this._text_evrstring, _operation);
                case OvalEnum.Datatype.FLOAT_TYPE:
                    return oval_testType.StringValueCompare(s, this._text_float.ToString(), _operation);
                case OvalEnum.Datatype.VERSION_TYPE:
                    Version v1 = ConvertToProperVersion(s);
                    Version v2 = ConvertToProperVersion(this._text_version);
                    return oval_testType.VersionValueCompare(v1, v2, _operation);
                default:
                    return oval_testType.StringValueCompare(s, _text_unknown, _operation);
            }
        }

        /// <summary>
        /// Integer form of Compare. Datatypes stored as strings are parsed first and yield
        /// ERROR_RESULT when the stored text is not an integer, and BOOLEAN_TYPE always yields
        /// ERROR_RESULT.
        /// </summary>
        public OvalEnum.ResultEnumeration Compare(global::Common.Target.Target t, int i, string currentTestId)
        {
            ExpandVar(t, currentTestId);

            int j;

            switch (_datatype)
            {
                case OvalEnum.Datatype.STRING_TYPE:
                    if (int.TryParse(this._text_string, out j))
                        return oval_testType.IntValueCompare(i, j, _operation);
                    else
                        return OvalEnum.ResultEnumeration.ERROR_RESULT;
                case OvalEnum.Datatype.INTEGER_TYPE:
                    return oval_testType.IntValueCompare(i, this._text_int, _operation);
                case OvalEnum.Datatype.IOS_VERSION_TYPE:
                    if (int.TryParse(this._text_ios, out j))
                        return oval_testType.IntValueCompare(i, j, _operation);
                    else
                        return OvalEnum.ResultEnumeration.ERROR_RESULT;
                case OvalEnum.Datatype.BOOLEAN_TYPE:
                    return OvalEnum.ResultEnumeration.ERROR_RESULT;
                case OvalEnum.Datatype.EVR_STRING_TYPE:
                    if (int.TryParse(this._text_evrstring, out j))
                        return oval_testType.IntValueCompare(i, j, _operation);
                    else
                        return OvalEnum.ResultEnumeration.ERROR_RESULT;
                case OvalEnum.Datatype.FLOAT_TYPE:
                    // The cast truncates toward zero, so a stored 3.9 compares as 3 and -2.7 as
                    // -2.
                    return oval_testType.IntValueCompare(i, (int)this._text_float, _operation);
                case OvalEnum.Datatype.VERSION_TYPE:
                    if (int.TryParse(this._text_version, out j))
                        return oval_testType.IntValueCompare(i, j, _operation);
                    else
                        return OvalEnum.ResultEnumeration.ERROR_RESULT;
                default:
                    if (int.TryParse(this._text_unknown, out j))
                        return oval_testType.IntValueCompare(i, j, _operation);
                    else
                        return OvalEnum.ResultEnumeration.ERROR_RESULT;
            }
        }

        /// <summary>
        /// Resolves var_ref for the target and writes the single value from GetVariableValue
        /// through the text setter, so it lands in the field for the current datatype. When the
        /// variable is not found, the stored value is left unchanged. For an external variable, the
        /// variable name is also recorded in the target's cache under the current test id.
        /// </summary>
        public virtual void ExpandVar(global::Common.Target.Target t, string currentTestId)
        {
            if (this.var_ref != null)
            {
                variables.oval_variableType test_var = Oval5DefDoc.GetOvalVar(t, var_ref);
                if (test_var != null)
                {
                    this.text = test_var.GetVariableValue(t);
                    // Matches the exact runtime type, so an instance of a subclass of
                    // external_variableType is not recorded.
                    if (Object.ReferenceEquals(test_var.GetType(), typeof(external_variableType)))
                    {
                        t.AddTestVariableCache(currentTestId, var_ref);
                    }
                }
            }
        }

        /// <summary>
        /// Same expansion as the overload above, but without recording external variables against a
        /// test.
        /// </summary>
        public virtual void ExpandVar(global::Common.Target.Target t)
        {
            if (this.var_ref != null)
            {
                variables.oval_variableType test_var = Oval5DefDoc.GetOvalVar(t, var_ref);
                if (test_var != null)
                {
                    this.text = test_var.GetVariableValue(t);
                }
            }
        }

        /// <summary>
        /// Returns every value of the referenced variable, or an empty list when var_ref is null or
        /// empty. Analyze uses this to compare one item value against each variable value.
        /// </summary>
        public virtual List<variables.VariableValueType> GetVariableValues(global::Common.Target.Target t)
        {
            List<variables.VariableValueType> item = new List<variables.VariableValueType>();
            if (!String.IsNullOrEmpty(this.var_ref))
            {
                variables.oval_variableType test_var = Oval5DefDoc.GetOvalVar(t, var_ref);
                item = test_var.GetVariableValues(t);
            }
            return item;
        }

        /// <summary>
        /// Normalizes a version string for System.Version: commas and hyphens become dots, and the
        /// string is then split on dots. null or "" gives 0.0.0, "5" becomes "5.0.0", "1,2-3"
        /// becomes 1.2.3, and "1.2.3.4.5" keeps only 1.2.3.4. Two to four parts go straight to the
        /// Version constructor, which throws on a non-numeric part such as "1.2a".
        /// </summary>
        private static Version ConvertToProperVersion(string version)
        {
            if (String.IsNullOrEmpty(version))
                return new Version(0, 0, 0);

            string item = version.Replace(',', '.').Replace('-', '.');
            string[] items = item.Split('.');
            if (items.Length == 1)
                return new Version(string.Format("{0}.0.0", items[0]));
            if (items.Length > 4)
                return new Version(string.Format("{0}.{1}.{2}.{3}", items[0], items[1], items[2], items[3]));
            return new Version(item);
        }

        /// <summary>
        /// This method combines a set of OvalEnum.ResultEnumeration into a single result based on the value 
        /// of the check attribute as defined in the OVAL Schema using the table defined in section 4.2.4 Result
        /// Table, available here: http://oval.mitre.org/language/documents/OVALDefinitionAuthorWhitepaper.pdf
        /// </summary>
        /// <param name="results">List<int>: The list of results to be combined</param>
        /// <param name="check">OvalEnum.Check: The value of the check attribute as defined in the OVAL Schema.</param>
        /// <returns>OvalEnum.ResultEnumeration</returns>
        public OvalEnum.ResultEnumeration CombineResultsByCheck(List<int> results, OvalEnum.Check check)
        {
            // An empty list yields UNKNOWN_RESULT. Any check value not handled below also leaves
            // UNKNOWN_RESULT, as does a combination that matches no branch.
            OvalEnum.ResultEnumeration curResult = OvalEnum.ResultEnumeration.UNKNOWN_RESULT;
            if (results.Count == 0)
                return curResult;
            int t = 0; //Number of TRUE_RESULTs
            int f = 0; //Number of FALSE_RESULTs
            int u = 0; //Number of UNKNOWN_RESULTs
            int e = 0; //Number of ERROR_RESULTs
            int ne = 0; //Number of NOT_EVALUATED_RESULTs
            int na = 0; //Number of NOT_APPLICABLE_RESULTs
            // Integers that are not one of the six results are counted nowhere and so do not
            // affect the outcome.
            foreach (int r in results)
            {
                OvalEnum.ResultEnumeration res = (OvalEnum.ResultEnumeration)r;
                switch (res)
                {
                    case OvalEnum.ResultEnumeration.TRUE_RESULT:
                        t++;
                        break;
                    case OvalEnum.ResultEnumeration.FALSE_RESULT:
                        f++;
                        break;
                    case OvalEnum.ResultEnumeration.UNKNOWN_RESULT:
                        u++;
                        break;
                    case OvalEnum.ResultEnumeration.ERROR_RESULT:
                        e++;
                        break;
                    case OvalEnum.ResultEnumeration.NOT_EVALUATED_RESULT:
                        ne++;
                        break;
                    case OvalEnum.ResultEnumeration.NOT_APPLICABLE_RESULT:
                        na++;
                        break;
                }
            }
            //If any results are NOT_APPLICABLE and there are no other results, return NOT_APPLICABLE
            if (na > 0 && ne == 0 && f == 0 && e == 0 && u == 0 && t == 0)
                return OvalEnum.ResultEnumeration.NOT_APPLICABLE_RESULT;
            //The order of the comparisons is critical as defined in Oval545.PDF section 4.2.4 Result Table.
            if (check == OvalEnum.Check.ALL_CHECK)
            {
                // ALL: [T,T] gives TRUE, [T,T,F] gives FALSE, and [T,E] gives ERROR.
                // NOT_APPLICABLE is not counted in these tests, so [T,NA] gives TRUE.
                if (t > 0 && f == 0 && e == 0 && u == 0 && ne == 0)
                    curResult = OvalEnum.ResultEnumeration.TRUE_RESULT;
                else if (f > 0)
                    curResult = OvalEnum.ResultEnumeration.FALSE_RESULT;
                else if (f == 0 && e > 0)
                    curResult = OvalEnum.ResultEnumeration.ERROR_RESULT;
                else if (u > 0 && f == 0 && e == 0)
                    curResult = OvalEnum.ResultEnumeration.UNKNOWN_RESULT;
                else if (ne > 0 && f == 0 && e == 0 && u == 0)
                    curResult = OvalEnum.ResultEnumeration.NOT_EVALUATED_RESULT;
            }
            else if (check == OvalEnum.Check.AT_LEAST_ONE_CHECK)
            {
                // AT_LEAST_ONE: a single TRUE wins, so [F,E,T] gives TRUE. Without any TRUE, an
                // error comes before an unknown, so [F,U] gives UNKNOWN.
                if (t > 0)
                    curResult = OvalEnum.ResultEnumeration.TRUE_RESULT;
                else if (f > 0 && t == 0 && u == 0 && e == 0 && ne == 0)
                    curResult = OvalEnum.ResultEnumeration.FALSE_RESULT;
                else if (e > 0 && t == 0)
                    curResult = OvalEnum.ResultEnumeration.ERROR_RESULT;
                else if (u > 0 && t == 0 && e == 0)
                    curResult = OvalEnum.ResultEnumeration.UNKNOWN_RESULT;
                else if (ne > 0 && u == 0 && t == 0 && e == 0)
                    curResult = OvalEnum.ResultEnumeration.NOT_EVALUATED_RESULT;
            }
            else if (check == OvalEnum.Check.NONE_SATISFY)
            {
                // NONE_SATISFY inverts the result: [F,F] gives TRUE and any TRUE gives FALSE.
                // [F,NE] gives NOT_EVALUATED because the last branch needs every other count to be
                // zero.
                if (t > 0)
                    curResult = OvalEnum.ResultEnumeration.FALSE_RESULT;
                else if (e > 0 && t == 0)
                    curResult = OvalEnum.ResultEnumeration.ERROR_RESULT;
                else if (u > 0 && e == 0 && t == 0)
                    curResult = OvalEnum.ResultEnumeration.UNKNOWN_RESULT;
                else if (ne > 0 && u == 0 && e == 0 && t == 0)
                    curResult = OvalEnum.ResultEnumeration.NOT_EVALUATED_RESULT;
                else if (f > 0 && ne == 0 && u == 0 && e == 0 && t == 0)
                    curResult = OvalEnum.ResultEnumeration.TRUE_RESULT;
            }
            else if (check == OvalEnum.Check.ONLY_ONE_CHECK)
            {
                // ONLY_ONE: [T,F,F] gives TRUE and [T,T] gives FALSE. [T,E] gives ERROR because
                // the first branch also needs zero errors, and [F,F] reaches the final branch and
                // gives FALSE.
                if (t == 1 && u == 0 && e == 0 && ne == 0)
                    curResult = OvalEnum.ResultEnumeration.TRUE_RESULT;
                else if (t > 1)
                    curResult = OvalEnum.ResultEnumeration.FALSE_RESULT;
                else if (e > 0 && t < 2)
                    curResult = OvalEnum.ResultEnumeration.ERROR_RESULT;
                else if (u > 0 && e == 0 && t < 2)
                    curResult = OvalEnum.ResultEnumeration.UNKNOWN_RESULT;
                else if (ne > 0 && u == 0 && e == 0 && t < 2)
                    curResult = OvalEnum.ResultEnumeration.NOT_EVALUATED_RESULT;
                else if (f > 0 && t != 1)
                    curResult = OvalEnum.ResultEnumeration.FALSE_RESULT;
            }
            return curResult;
        }

        #endregion compare
    }

    /// <summary>
    /// Empty abstract type with no members.
    /// </summary>
    public abstract class EntityItem
    {
    }

    /// <summary>
    /// Entity inside an OVAL object. It adds the check attribute, which decides how the comparisons
    /// against several variable values are merged in Analyze.
    /// </summary>
    public abstract class EntityObjectBase : EntityBase
    {
        #region - variable declaration -
        //used to store comparison 'check' attribute. xsd 'default' is "all"
        [XmlIgnore]
        public OvalEnum.Check _check = OvalEnum.Check.UNDEFINED;
        #endregion

        /// <summary>
        /// What check attribute on the object
        /// </summary>
        [XmlAttribute(DataType = "string")]
        public string check
        {
            // Returns null while _check is UNDEFINED, so no check attribute is written; Analyze
            // treats UNDEFINED as ALL_CHECK.
            get
            {
                if (this._check == OvalEnum.Check.UNDEFINED)
                    return null;
                else
                    return pelsaTro.Common.StringEnum.GetStringValue(this._check);
            }
            set
            {
                this._check = (OvalEnum.Check)pelsaTro.Common.StringEnum.Parse(typeof(OvalEnum.Check), value, true);
            }
        }

        /// <summary>
        /// Evaluates one collected item entity against this object entity. The result starts as
        /// ERROR_RESULT, so an exception, which is logged and swallowed, returns ERROR_RESULT. Only
        /// the first collected value, Values[0], is examined.
        /// </summary>
        public OvalEnum.ResultEnumeration Analyze(global::Common.Target.Target t, Oval5.ItemEntity itemEntity)
        {
            OvalEnum.ResultEnumeration curResult = OvalEnum.ResultEnumeration.ERROR_RESULT;
            try
            {
                // Status takes priority over values: ERROR and NOT_COLLECTED both give
                // ERROR_RESULT, and DOES_NOT_EXIST gives FALSE_RESULT without any comparison.
                if (itemEntity.Status == OvalEnum.SCStatus.ERROR_STATUS)
                {
                    return OvalEnum.ResultEnumeration.ERROR_RESULT;
                }
                else if (itemEntity.Status == OvalEnum.SCStatus.NOT_COLLECTED_STATUS)
                {
                    return OvalEnum.ResultEnumeration.ERROR_RESULT;
                }
                else if (itemEntity.Status == OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS)
                {
                    return OvalEnum.ResultEnumeration.FALSE_RESULT;
                }

                // Inline value: the item value is compared against the stored typed value.
                // ExpandVar is not called here.
                if (String.IsNullOrEmpty(this.var_ref))
                {
                    curResult = this.compare(itemEntity.Values[0]);
                }
                else
                {
                    // With a variable reference, the item value is compared against each variable
                    // value through the overload that takes the entity string, and the results are
                    // merged by the check attribute. A variable with no values gives
                    // UNKNOWN_RESULT.
                    List<variables.VariableValueType> values = this.GetVariableValues(t);
                    List<int> results = new List<int>();
                    foreach (Oval5.variables.VariableValueType item in values)
                    {
                        results.Add((int)compare(itemEntity.Values[0], item.Value));
                    }
                    curResult = this.CombineResultsByCheck(results, this._check == OvalEnum.Check.UNDEFINED ? OvalEnum.Check.ALL_CHECK : this._check);
                }                
            }
            catch (Exception anExc)
            {
                pelsaTro.Common.Log.writeline(pelsaTro.Common.Log.LogArea.State, TraceLevel.Error, anExc.ToString());
            }

            return curResult;
        }
    }

    public class EntityObjectStringType : EntityObjectBase
    {
    }

    public class EntityObjectProtocolType : EntityObjectBase
    {

    }
    public class EntityObjectNamingContextType : EntityObjectBase
    {

    }
    public class EntityObjectIPAddressType : EntityObjectBase
    {

    }
    /// <summary>
    /// Object entity with an integer view of its text.
    /// </summary>
    public class EntityObjectIntType : EntityObjectBase
    {
        private int intValue = 0;
        [XmlIgnore]
        public int IntValue
        {
            // Re-parses text on every read and caches the result in intValue; text that is not an
            // integer reads as 0.
            get
            {
                int.TryParse(this.text, out intValue);
                return intValue;
            }
            // Writes through text, so the value goes into the field for the current datatype,
            // which is _text_string under the default STRING_TYPE.
            set
            {
                intValue = value;
                this.text = intValue.ToString();
            }
        }
    }

    /// <summary>
    /// The XmlType namespace ties this type to the windows definitions namespace for XmlSerializer;
    /// the classes below do the same for their own namespaces.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
    public class EntityObjectRegistryHiveType : EntityObjectStringType
    {
    }

    /// <summary>
    /// Entity inside an OVAL state. It adds the entity_check and var_check attributes and lets an
    /// external variable replace the comparison operation.
    /// </summary>
    public abstract class EntityStateBase : EntityBase
    {
        #region - variable declaration -
        // used to store element attributes 'entity_check' and 'var_check'. xsd 'default' is "all"
        [XmlIgnore]
        public OvalEnum.Check _entity_check;
        [XmlIgnore]
        public OvalEnum.Check _var_check;

        #endregion

        /// <summary>
        /// Maps _var_check to the var_check XML attribute and omits it when UNDEFINED.
        /// </summary>
        [XmlAttribute(DataType = "string")]
        public string var_check
        {
            get
            {
                if (this._var_check == OvalEnum.Check.UNDEFINED)
                    return null;
                else
                    return pelsaTro.Common.StringEnum.GetStringValue(this._var_check);
            }
            set
            {
                this._var_check = (OvalEnum.Check)pelsaTro.Common.StringEnum.Parse(typeof(OvalEnum.Check), value, true);
            }
        }

        /// <summary>
        /// Maps _entity_check to the entity_check XML attribute and omits it when UNDEFINED.
        /// </summary>
        [XmlAttribute(DataType = "string")]
        public string entity_check
        {
            get
            {
                if (this._entity_check == OvalEnum.Check.UNDEFINED)
                    return null;
                else
                    return pelsaTro.Common.StringEnum.GetStringValue(this._entity_check);
            }
            set
            {
                this._entity_check = (OvalEnum.Check)pelsaTro.Common.StringEnum.Parse(typeof(OvalEnum.Check), value, true);
            }
        }

        /// <summary>
        /// Nullable, so "no operator" can be told apart from any actual operation value.
        /// </summary>
        [XmlIgnore]
        public Nullable<OvalEnum.Operation> ExternalValueOperator { get; set; }

        /// <summary>
        /// Does the same expansion as the base method without calling it. In addition, an external
        /// variable can supply an operator string that replaces _operation. The change stays on
        /// this instance and so affects every later comparison. A string that fails to parse is
        /// logged at verbose level and leaves the operation unchanged.
        /// </summary>
        public override void ExpandVar(global::Common.Target.Target t, string currentTestId)
        {
            if (this.var_ref != null)
            {
                variables.oval_variableType test_var = Oval5DefDoc.GetOvalVar(t, var_ref);
                if (test_var != null)
                {
                    this.text = test_var.GetVariableValue(t);
                    if (Object.ReferenceEquals(test_var.GetType(), typeof(external_variableType)))
                    {
                        t.AddTestVariableCache(currentTestId, var_ref);
                        string opVal = test_var.GetVariableOperator(t);
                        if (!String.IsNullOrEmpty(opVal))
                        {
                            try
                            {
                                _operation = (OvalEnum.Operation)pelsaTro.Common.StringEnum.Parse(typeof(OvalEnum.Operation), opVal, true);
                            }
                            catch (Exception exc)
                            {
                                pelsaTro.Common.Log.writeline(pelsaTro.Common.Log.LogArea.State, TraceLevel.Verbose, String.Format("EntityBase:ExpandVar:GetVariableOperator({0}):Msg:{1}", opVal, exc));
                            }
                        }
                    }
                }
            }
        }
    }

    public class EntityStateStringType : EntityStateBase
    {
    }

    public class EntityStateBoolType : EntityStateBase
    {
        /// <summary>
        /// True only when text equals "true" ignoring case. Under BOOLEAN_TYPE the getter already
        /// returns lowercase, and a string-typed "True" also matches, but "1" stored under
        /// STRING_TYPE reads as false.
        /// </summary>
        [XmlIgnore]
        public bool Value
        {
            get
            {
                return (string.Compare(this.text, "true", true) == 0);
            }
        }
    }

    public class EntityStateNamingContextType : EntityStateBase
    {
    }

    public class EntityStateIntType : EntityStateBase
    {
        [XmlIgnore]
        public int IntValue
        {
            get
            {
                // Reads _text_int directly without going through the text getter, so a pending
                // _text_unknown value is not migrated first. The value is 0 unless something was
                // stored while the datatype was INTEGER_TYPE.
                return this._text_int;
            }
        }
    }

    /// <summary>
    /// Derives from EntityObjectBase, so it carries the check attribute and Analyze rather than
    /// entity_check, var_check and the external-operator override.
    /// </summary>
    public class EntityStateProtocolType : EntityObjectBase
    {
    }

    [Serializable]
    [XmlType(Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5")]
    public class EntityStateIPAddressStringType : EntityStateStringType { }
    [Serializable]
    [XmlType(Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5")]
    public class EntityStateIPAddressType : EntityStateStringType { }
    [Serializable]
    [XmlType(Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
    public class EntityStateRegistryHiveType : EntityStateStringType { }
    [Serializable]
    [XmlType(Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
    public class EntityStateRegistryTypeType : EntityStateStringType { }
    /// <summary>
    /// Derives from EntityStateBase directly, not through EntityStateStringType; the same holds for
    /// EntityStateAnySimpleType.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5")]
    public class EntityStateAnyType : EntityStateBase { }
    [Serializable]
    [XmlType(Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5")]
    public class EntityStateAnySimpleType : EntityStateBase { }
    [Serializable]
    [XmlType(Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
    public class EntityStateServiceTypeType : EntityStateStringType { }
    [Serializable]
    [XmlType(Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
    public class EntityStateServiceStartTypeType : EntityStateStringType { }
    [Serializable]
    [XmlType(Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
    public class EntityStateServiceCurrentStateType : EntityStateStringType { }
    [Serializable]
    [XmlType(Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
    public class EntityStateServiceControlsAcceptedType : EntityStateStringType { }
    [Serializable]
    [XmlType(Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
    public class EntityStateEncryptMethodType : EntityStateStringType { }
    [Serializable]
    [XmlType(Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
    public class EntityStateInterfaceType : EntityStateStringType { }
    [Serializable]
    [XmlType(Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#linux")]
    public class EntityStateEVRStringType : EntityStateStringType { }
    [Serializable]
    [XmlType(Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#linux")]
    public class EntityStateFileSystemTypeType : EntityStateStringType { }
    [Serializable]
    [XmlType(Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#linux")]
    public class EntityStateHashTypeType : EntityStateStringType { }
    [Serializable]
    [XmlType(Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#linux")]
    public class EntityStateRpmVerifyResultType : EntityStateStringType { }
    [Serializable]
    [XmlType(Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
    public class EntityStateEndpointType : EntityStateStringType { }
    [Serializable]
    [XmlType(Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
    public class EntityStateWaitStatusType : EntityStateStringType { }
    [Serializable]
    [XmlType(Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
    public class EntityStateXinetdTypeStatusType : EntityStateStringType { }
    [Serializable]
    [XmlType(Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
    public class EntityStateCapabilityType : EntityStateStringType { }
    /// <summary>
    /// Object entity in the independent namespace, derived from EntityObjectStringType rather than
    /// from a state type.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#independent")]
    public class EntityObjectHashTypeType : EntityObjectStringType { }
    [Serializable]
    [XmlType(Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
    public class EntityStateRoutingTableFlagsType : EntityStateStringType { }
    [Serializable]
    [XmlType(Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
    public class EntityStateGconfTypeType : EntityStateStringType { }
    [Serializable]
    [XmlType(Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#solaris")]
    public class EntityStateSmfServiceStateType : EntityStateStringType { }
    [Serializable]
    [XmlType(Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#solaris")]
    public class EntityStateSmfProtocolType : EntityStateStringType { }
    [Serializable]
    [XmlType(Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#solaris")]
    public class EntityStatePermissionCompareType : EntityStateStringType { }
}
