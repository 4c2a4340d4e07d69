/*
 * Defines XML-serializable OVAL definition types: sets of object references, an external variable
 * read from the target, the possible and restriction metadata for it, and object, state and item
 * classes for several test families. Objects collect through DoCollect, which stores an item in
 * collectedItems under a string key and returns a collection flag. States then check one item in
 * Compare and return a result, using the string comparison helpers on oval_testType. The family
 * and variable objects produce real items. The environmentvariable, filemd5, textfilecontent and
 * xmlfilecontent objects and states report an error with message code 3 instead of collecting.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml.Serialization;
using global::Common;
using global::Common.Target;
using pelsaTro.Common;
using Oval5.Items;
using Oval5.variables;
namespace Oval5 {
    #region Oval5 Definitions generic set type
    /// <summary>
    /// Groups object references under a set operator, with optional nested sets and filters;
    /// IsSimpleSet tells a set with no child sets from one built from child sets.
    /// </summary>
    public class SetType {
        protected List<string> _object_reference = new List<string>();
        [XmlIgnore]
        public OvalEnum.SetOperator _set_operator;
        [XmlAttribute(DataType = "string",
            Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5")]
        public String set_operator
        {
            // Returning null for NONE lets XmlSerializer leave the set_operator attribute out
            // instead of writing a value for the default.
            get
            {
                if (_set_operator == OvalEnum.SetOperator.NONE)
                    return null;
                else
                    return _set_operator.GetStringValue();
            }
            // Parses the incoming attribute text into the enum through StringEnum; the getter
            // turns that value back into text with GetStringValue.
            set { _set_operator = (OvalEnum.SetOperator)StringEnum.Parse(typeof(OvalEnum.SetOperator), value, true);  }
        }

        [XmlElement("object_reference",
            Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5")]
        public List<string> object_reference
        {
            get { return _object_reference; }
            set { _object_reference = value; }
        }
        /// <summary>
        /// Created lazily by myset, so it stays null until that property is read or assigned;
        /// IsSimpleSet treats null and empty alike.
        /// </summary>
        protected List<SetType> _set;
        [XmlElement("set",
            Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5")]
        public SetType[] myset
        {
            // Returns a fresh array each time, so changes made to the returned array do not reach
            // _set.
            get {
                if (_set == null) _set = new List<SetType>();
                return _set.ToArray();
            }
            // Appends instead of replacing: assigning an array of one set and then an array of two
            // leaves three entries. A null assignment is ignored and keeps the existing sets.
            set { 
                if (value != null)
                {
                    if (_set == null) _set = new List<SetType>();
                    _set.AddRange(value);
                }
            }
        }

        protected List<string> _filter;
        [XmlElement("filter",
            Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5")]
        public List<string> filter
        {
            get { return _filter; }
            set { _filter = value; }
        }
        /// <summary>
        /// Example: a set with two object_reference entries and no child set returns true; a set
        /// holding any child set returns false.
        /// </summary>
        public bool IsSimpleSet()
        {
            // this is a simple set if it has no child set.
            if (_set == null || _set.Count == 0)
                return true;
            return false;
        }
    } // public class setType 
    #endregion
    #region Oval5Def extensions
    #region VARIABLE IMPLEMENTATION
    // oval5 object extension
    public class external_variableType : oval_variableType {
        /// <summary>
        /// Reads the value once and caches it. The first call looks up this.id in the target's
        /// vardict and sets resolved; later calls return _myval without consulting the target, even
        /// for a different Target. An id missing from vardict leaves null from TryGetValue, which
        /// is turned into an empty string.
        /// </summary>
        public override string GetVariableValue(Target t) {
            if (resolved)
                return _myval;
            t.vardict.TryGetValue(this.id, out _myval);
            resolved = true;
            if (_myval == null)
                _myval = "";
            return _myval;
        }

        // so we can store a possible operation per variable during collection
        string _myvalOperation;
        /// <summary>
        /// Refreshes _myvalOperation only when the target has an entry for this id; otherwise it
        /// returns the value from an earlier call, or null if there was none.
        /// </summary>
        public override string GetVariableOperator(Target t)
        {
            if (t.vardictOperators.ContainsKey(this.id))
                _myvalOperation = t.vardictOperators[this.id];

            return _myvalOperation;
        }
        private List<PossibleType> _possible = new List<PossibleType>();
        [XmlElement("possible",
            typeof(PossibleType),
            Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5")]
        public List<PossibleType> possible
        {
            get { return _possible; }
            set { _possible = value; }
        }
        /// <summary>
        /// Wraps the single cached value in a one-element list tagged with this variable's id, so
        /// an external variable yields exactly one VariableValueType.
        /// </summary>
        public override List<VariableValueType> GetVariableValues(Target t)
        {
            List<VariableValueType> vvs = new List<VariableValueType>();
            VariableValueType vv = new VariableValueType();
            vv.variable_id = this.id;
            vv.Value = GetVariableValue(t);
            vvs.Add(vv);
            return vvs;
        }
        // cache the value
        string _myval = "";
    } // public class external_variableType
    /// <summary>
    /// Describes a permitted value for an external variable; it nests further possible elements and
    /// restriction elements, each list filled by appending in the same way as SetType.myset.
    /// </summary>
    public class PossibleType{

        private List<PossibleType> _possible;
        [XmlElement("possible", 
            typeof(PossibleType),
            Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5")]
        public PossibleType[] possible
        {
            get {
                if (_possible == null) _possible = new List<PossibleType>();
                return _possible.ToArray();
            }
            set
            {
                if (value != null)
                {
                   if (_possible == null) _possible = new List<PossibleType>();
                   _possible.AddRange(value);
                }
            }
        }

        private List<RestrictionType> _restriction;
        [XmlElement("restriction", 
            typeof(RestrictionType), 
            Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5")]
        public RestrictionType[] restriction
        {
            get {
                if (_restriction == null) _restriction = new List<RestrictionType>();
                return _restriction.ToArray();
            }
            set
            {
                if (value != null)
                {
                    if (_restriction == null) _restriction = new List<RestrictionType>();
                    _restriction.AddRange(value);
                }
            }
        }
    }
    /// <summary>
    /// A restriction carries a hint attribute, an operation attribute and the restricted value as
    /// the element's text content.
    /// </summary>
    public class RestrictionType
    {
        string _hint;
        [XmlAttribute(AttributeName = "hint", DataType="string")]
        public string hint
        {
            get { return _hint; }
            set { _hint = value; }
        }

        [XmlIgnore]
        public OvalEnum.Operation _operation;
        [XmlAttribute(AttributeName = "operation",
            DataType = "string")]
        public string myoperation
        {
            get
            {
                // As with SetType.set_operator, NONE maps to null so the operation attribute is
                // omitted on output.
                if (_operation == OvalEnum.Operation.NONE)
                    return null;
                else
                    return _operation.GetStringValue();
            }
            set { _operation = (OvalEnum.Operation)StringEnum.Parse(typeof(OvalEnum.Operation), value, true);  }
        }

        protected string _text;
        [XmlText()]
        public string text
        {
            get { return _text; }
            set { _text = value; }
        }
    }
    #endregion
    #region definition
    #region environmentvariable
    /// <summary>
    /// Adds no members; everything this test does comes from oval_testType.
    /// </summary>
    [Serializable]
    [XmlTypeAttribute()]
    public class environmentvariable_testType : oval_testType
    {
    }
    [Serializable]
    [XmlTypeAttribute()]
    public class environmentvariable_objectType : oval_objectType
    {
        /// <summary>
        /// Sets the whole definition result to ERROR, adds a message with code 3 and reports the
        /// object as not collected, without reading anything from the target.
        /// </summary>
        protected override OvalEnum.Flag DoCollect(Target t, DefinitionReturn dr)
        {
            dr.result = OvalEnum.ResultEnumeration.ERROR_RESULT;
            dr.MessageString.Add(string.Format("{0}:Not Yet Implemented", this.GetType().ToString()));
            dr.MessageCode.Add(3);
            return OvalEnum.Flag.NOT_COLLECTED_FLAG;
        }
    }
    [Serializable]
    [XmlTypeAttribute()]
    public class environmentvariable_stateType : oval_stateType
    {
        /// <summary>
        /// Records the error both on the DefinitionReturn and in this state's _resultEnumerations,
        /// so both places show ERROR for this state.
        /// </summary>
        public override void Compare(Target t, oval_objectType obj, DefinitionReturn dr)
        {
            dr.result = OvalEnum.ResultEnumeration.ERROR_RESULT;
            dr.MessageString.Add(string.Format("{0}:Not Yet Implemented", this.GetType()));
            dr.MessageCode.Add(3);
            this._resultEnumerations.Add(OvalEnum.ResultEnumeration.ERROR_RESULT);
            return;
        }
        /// <summary>
        /// The per-item comparison returns UNKNOWN rather than ERROR, unlike the three-argument
        /// Compare above.
        /// </summary>
        public override OvalEnum.ResultEnumeration Compare(Target t, ItemEntity collectedItem)
        {
     
            return OvalEnum.ResultEnumeration.UNKNOWN_RESULT;
        }
    }
    #endregion
    #region family
    [Serializable]
    [XmlTypeAttribute()]
    public class family_testType : oval_testType
    {
    }
    [Serializable]
    [XmlTypeAttribute()]
    public class unknown_testType : oval_testType
    {
    }
    [Serializable]
    [XmlTypeAttribute()]
    public class family_objectType : oval_objectType
    {
        /// <summary>
        /// Builds an item on each call but stores it under the "family" key only if none is there
        /// yet, so repeated collection keeps the first item. The family comes from the runtime
        /// Target type in the order checked: Linux and VM targets report "unix" like Unix targets,
        /// and a target of any unlisted type gets "undefined".
        /// </summary>
        protected override OvalEnum.Flag DoCollect(Target t, DefinitionReturn dr)
        {
            // this one is completely static, it's full coverage all the time and always exists.
            family_itemType item = new family_itemType(t.GetNextItemId(), "", OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.EXISTS_STATUS);
            if (!collectedItems.ContainsKey("family"))
            {
                if (t is WindowsTarget)
                    item.family = "windows";
                else if (t is UnixTarget)
                    item.family = "unix";
                else if (t is LinuxTarget)
                    item.family = "unix";
                else if (t is IOSTarget)
                    item.family = "ios";
                else if (t is PixOSTarget)
                    item.family = "pixos";
                else if (t is CatOSTarget)
                    item.family = "catos";
                else if (t is VMTarget)
                    item.family = "unix";
                else if (t is MacTarget)
                    item.family = "macos";
                else
                    item.family = "undefined";
                collectedItems.Add("family", item);
            }

            // Returns COMPLETE on every path, as nothing in this method queries the target.
            return OvalEnum.Flag.COMPLETE_FLAG;
        }
    }
    [Serializable]
    [XmlTypeAttribute()]
    public class family_stateType : oval_stateType
    {
        public EntityStateStringType family { get; set; }
        /// <summary>
        /// Uses an exact type check, so an item of any other type, a subclass of family_itemType
        /// included, gives ERROR. With no family entity in the state every family item matches and
        /// the result is TRUE; otherwise item.family is compared with the state's text using the
        /// state's operation.
        /// </summary>
        public override OvalEnum.ResultEnumeration Compare(Target t, ItemEntity collectedItem)
        {
            if (collectedItem.GetType() != typeof(family_itemType))
                return OvalEnum.ResultEnumeration.ERROR_RESULT;
            family_itemType item = (family_itemType)collectedItem;
            OvalEnum.ResultEnumeration tmpResult = OvalEnum.ResultEnumeration.TRUE_RESULT;
            if (family != null)
            {
                tmpResult = oval_testType.StringValueCompare(item.family, family.text, family._operation);
            }

            return tmpResult;
        }
    }
    [Serializable]
    [XmlTypeAttribute()]
    public class family_itemType : ItemEntity
    {
        public family_itemType()
            : base()
        {
            throw (new NotImplementedException("This is only here to satisfy XML serialization requirement."));
        }
        /// <summary>
        /// Passes id, value, datatype, object-entity flag and status straight to ItemEntity.
        /// </summary>
        public family_itemType(int id, String value, OvalEnum.Datatype datatype, bool isObjectEntity, OvalEnum.SCStatus status)
            : base(id, value, datatype, isObjectEntity, status)
        {
        }
        public string family { get; set; }
    }
    #endregion
    #region filemd5
    [Serializable]
    [XmlTypeAttribute()]
    public class filemd5_testType : oval_testType
    {
    }
    [Serializable]
    [XmlTypeAttribute()]
    public class filemd5_objectType : oval_objectType
    {
        /// <summary>
        /// Reports an error with message code 3 and a NOT_COLLECTED flag, as the
        /// environmentvariable object does.
        /// </summary>
        protected override OvalEnum.Flag DoCollect(Target t, DefinitionReturn dr)
        {
            dr.result = OvalEnum.ResultEnumeration.ERROR_RESULT;
            dr.MessageString.Add(string.Format("{0}:Not Yet Implemented", this.GetType().ToString()));
            dr.MessageCode.Add(3);
            return OvalEnum.Flag.NOT_COLLECTED_FLAG;
        }
    }
    [Serializable]
    [XmlTypeAttribute()]
    public class filemd5_stateType : oval_stateType
    {
        public override void Compare(Target t, oval_objectType obj, DefinitionReturn dr)
        {
            dr.result = OvalEnum.ResultEnumeration.ERROR_RESULT;
            dr.MessageString.Add(string.Format("{0}:Not Yet Implemented", this.GetType()));
            dr.MessageCode.Add(3);
            this._resultEnumerations.Add(OvalEnum.ResultEnumeration.ERROR_RESULT);
            return;
        }

        public override OvalEnum.ResultEnumeration Compare(Target t, ItemEntity collectedItem)
        {
            return OvalEnum.ResultEnumeration.UNKNOWN_RESULT;
        }
    }
    #endregion
    #region  textfilecontent
    [Serializable]
    [XmlTypeAttribute()]
    public class textfilecontent_testType : oval_testType
    {
    }
    [Serializable]
    [XmlTypeAttribute()]
    public class textfilecontent_objectType : oval_objectType
    {

        protected override OvalEnum.Flag DoCollect(Target t, DefinitionReturn dr)
        {
            dr.result = OvalEnum.ResultEnumeration.ERROR_RESULT;
            dr.MessageString.Add(string.Format("{0}:Not Yet Implemented", this.GetType().ToString()));
            dr.MessageCode.Add(3);
            return OvalEnum.Flag.NOT_COLLECTED_FLAG;
        }
    }
    [Serializable]
    [XmlTypeAttribute()]
    public class textfilecontent_stateType : oval_stateType
    {
        /// <summary>
        /// Records ERROR on the DefinitionReturn and in _resultEnumerations with message code 3, as
        /// the environmentvariable state does.
        /// </summary>
        public override void Compare(Target t, oval_objectType obj, DefinitionReturn dr)
        {
            dr.result = OvalEnum.ResultEnumeration.ERROR_RESULT;
            dr.MessageString.Add(string.Format("{0}:Not Yet Implemented", this.GetType()));
            dr.MessageCode.Add(3);
            this._resultEnumerations.Add(OvalEnum.ResultEnumeration.ERROR_RESULT);
            return;
        }

        public override OvalEnum.ResultEnumeration Compare(Target t, ItemEntity collectedItem)
        {

            return OvalEnum.ResultEnumeration.UNKNOWN_RESULT;
        }
    }
    #endregion
    #region variable
    [Serializable]
    [XmlTypeAttribute()]
    public class variable_testType : oval_testType
    {
    }
    [Serializable]
    [XmlTypeAttribute()]
    public class variable_objectType : oval_objectType
    {
        /// <summary>
        /// Names the variable whose value becomes the item's value; when it is null DoCollect
        /// stores no item.
        /// </summary>
        EntityObjectStringType _var_ref;
        public EntityObjectStringType var_ref
        {
            get { return _var_ref; }
            set { _var_ref = value; }
        }

        /// <summary>
        /// Keys the collected item by this object's id, so each variable object stores at most one
        /// item.
        /// </summary>
        private string getItemId()
        {
            return "variable_item:" + base.id;
        }

        /// <summary>
        /// Resolves var_ref to its variable and creates an item marked DOES_NOT_EXIST, raising it
        /// to EXISTS with one value when var_ref has non-empty text. The item is added only if
        /// nothing is stored under its key yet. An exception is logged with the object id and sets
        /// the flag to ERROR; otherwise the flag is COMPLETE, also when var_ref is null.
        /// </summary>
        protected override OvalEnum.Flag DoCollect(Target t, DefinitionReturn dr)
        {
            OvalEnum.Flag flag = OvalEnum.Flag.NOT_COLLECTED_FLAG;
            try
            {
                if (var_ref != null)
                {
                    oval_variableType tmpVar = Oval5DefDoc.GetOvalVar(t, var_ref.text);
                    // Starts as DOES_NOT_EXIST so that an empty reference yields an item with no
                    // value, which variable_stateType.Compare rejects.
                    variable_itemType item = new variable_itemType(t.GetNextItemId(), "", OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS);
                    // since there is only one variable per variable object, the object retrieved from the definition should be the correct one to return values for.
                    if (!string.IsNullOrEmpty(var_ref.text))
                    {
                        item.var_ref = new EntityItemVariableRefType(var_ref.text);
                        // For an external variable this returns the cached string, or an empty
                        // string when the target has no entry for it.
                        string varval = tmpVar.GetVariableValue(t);
                        item.var_value.Add(new EntityItemStringType(varval));
                        item.Status = OvalEnum.SCStatus.EXISTS_STATUS;
                    }

                    if (!collectedItems.ContainsKey(getItemId()))
                        collectedItems.Add(getItemId(), item);
                }
                flag = OvalEnum.Flag.COMPLETE_FLAG;
            }
            catch (Exception e)
            {
                Log.writeline(Log.LogArea.OVAL, System.Diagnostics.TraceLevel.Error, string.Format("Error collecting value:{0}:{1}:{2}", "variable_objectType", base.id, e));
                flag = OvalEnum.Flag.ERROR_FLAG;
            }
            // variables have no kids
            return flag;
        }
    }
    [Serializable]
    [XmlTypeAttribute()]
    public class variable_stateType : oval_stateType
    {
        EntityStateStringType _value;
        public EntityStateStringType value
        {
            get { return _value; }
            set { _value = value; }
        }

        /// <summary>
        /// Checks the item's exact type, rejects items without values, then compares every
        /// collected value with the state's value text and operation through
        /// StringArrayValueCompare. Example: an item built by variable_objectType holds one value,
        /// so vals has one element. An exception is logged with the state id and gives ERROR.
        /// </summary>
        public override OvalEnum.ResultEnumeration Compare(Target t, ItemEntity item)
        {
            OvalEnum.ResultEnumeration tmpResult = OvalEnum.ResultEnumeration.TRUE_RESULT;
            try
            {
                if (item.GetType() != typeof(variable_itemType))
                {
                    // bad compare. use proper class for this state.
                    return OvalEnum.ResultEnumeration.ERROR_RESULT;
                }
                variable_itemType tmpvari = (variable_itemType)item;
                // An item with no values, such as one from an empty var_ref, gives ERROR rather
                // than FALSE.
                if (tmpvari.var_value == null || tmpvari.var_value.Count <= 0)
                    return OvalEnum.ResultEnumeration.ERROR_RESULT;
                List<string> vals = new List<string>();
                foreach (EntityItemStringType entityItemStringType in tmpvari.var_value)
                {
                    vals.Add(entityItemStringType.Value);
                }

                tmpResult = oval_testType.StringArrayValueCompare(vals.ToArray(), this.value.text, this.value._operation);
            }
            catch (Exception e)
            {
                tmpResult = OvalEnum.ResultEnumeration.ERROR_RESULT;
                Log.writeline(Log.LogArea.OVAL, System.Diagnostics.TraceLevel.Error, string.Format("Error Compare value:StateID:{0}:Exception:{1}", base.id, e));
            }


            return tmpResult;
        }
    }
    [Serializable]
    [XmlTypeAttribute()]
    public class variable_itemType : ItemEntity
    {
        public variable_itemType()
            : base()
        {
            throw (new NotImplementedException("This is only here to satisfy XML serialization requirement."));
        }
        /// <summary>
        /// Creates the value list here because DoCollect adds to var_value right after
        /// construction.
        /// </summary>
        public variable_itemType(int id, String value, OvalEnum.Datatype datatype, bool isObjectEntity, OvalEnum.SCStatus status)
            : base(id, value, datatype, isObjectEntity, status)
        {
            var_value = new List<EntityItemStringType>();
        }
        public EntityItemVariableRefType var_ref { get; set; }
        /// <summary>
        /// Each entry is serialized as its own value element, so several values appear as repeated
        /// elements.
        /// </summary>
        [XmlElement(ElementName = "value")]
        public List<EntityItemStringType> var_value { get; set; }
    }
    #endregion
    #region xmlfilecontent
    [Serializable]
    [XmlTypeAttribute()]
    public class xmlfilecontent_testType : oval_testType
    {
    }
    [Serializable]
    [XmlTypeAttribute()]
    public class xmlfilecontent_objectType : oval_objectType
    {

        /// <summary>
        /// Reports an error with message code 3 and a NOT_COLLECTED flag, as the other objects of
        /// this kind here do.
        /// </summary>
        protected override OvalEnum.Flag DoCollect(Target t, DefinitionReturn dr)
        {
            dr.result = OvalEnum.ResultEnumeration.ERROR_RESULT;
            dr.MessageString.Add(string.Format("{0}:Not Yet Implemented", this.GetType().ToString()));
            dr.MessageCode.Add(3);
            return OvalEnum.Flag.NOT_COLLECTED_FLAG;
        }
    }
    [Serializable]
    [XmlTypeAttribute()]
    public class xmlfilecontent_stateType : oval_stateType
    {
        public override void Compare(Target t, oval_objectType obj, DefinitionReturn dr)
        {
            dr.result = OvalEnum.ResultEnumeration.ERROR_RESULT;
            dr.MessageString.Add(string.Format("{0}:Not Yet Implemented", this.GetType()));
            dr.MessageCode.Add(3);
            this._resultEnumerations.Add(OvalEnum.ResultEnumeration.ERROR_RESULT);
            return;
        }

        public override OvalEnum.ResultEnumeration Compare(Target t, ItemEntity collectedItem)
        {
            return OvalEnum.ResultEnumeration.UNKNOWN_RESULT;
        }
    }
    #endregion
    #region accesstoken
    /// <summary>
    /// Adds no members; the accesstoken test relies fully on oval_testType.
    /// </summary>
    [Serializable]
    [XmlTypeAttribute()]
    public class accesstoken_testType : oval_testType
    {
    }
    #endregion
    #endregion
    #endregion
} // namespace Oval5
