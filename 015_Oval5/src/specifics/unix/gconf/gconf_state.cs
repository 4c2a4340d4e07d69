/*
 * Holds the expected properties of a gconf entry and checks a gconf_item against them. Compare
 * tests is_default, is_writable, key, mod_user, mod_time, source, type and value in that order,
 * skipping entities the state leaves null. It returns the first result that is not TRUE, and a
 * state with no entities matches any gconf_item. Booleans, integers, strings and the value list
 * each go to the matching oval_testType comparison helper.
 */
namespace Oval5.specifics.unix.gconf
{
    using System.Xml.Serialization;
    using Oval5;
    using Oval5.Items;
    using pelsaTroTrace = pelsaTro.Common.Log;
    using System.Diagnostics;
    using global::Common;
    using global::Common.Target;
    using System;

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
    [System.Xml.Serialization.XmlRootAttribute("gconf_state", Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix", IsNullable = false)]
    public class gconf_state : oval_stateType
    {
        /// <summary>
        /// A field left null means that property is not checked.
        /// </summary>
        private EntityStateBoolType m_is_default;
        private EntityStateBoolType m_is_writable;
        private EntityStateStringType m_key;
        private EntityStateIntType m_mod_time;
        private EntityStateStringType m_mod_user;
        private EntityStateStringType m_source;
        private EntityStateGconfTypeType m_type;
        private EntityStateAnySimpleType m_value;

        public EntityStateStringType key
        {
            get { return m_key; }
            set { m_key = value; }
        }

        public EntityStateStringType source
        {
            get { return m_source; }
            set { m_source = value; }
        }

        public EntityStateGconfTypeType type
        {
            get { return m_type; }
            set { m_type = value; }
        }

        public EntityStateBoolType is_writable
        {
            get { return m_is_writable; }
            set { m_is_writable = value; }
        }

        public EntityStateStringType mod_user
        {
            get { return m_mod_user; }
            set { m_mod_user = value; }
        }

        public EntityStateIntType mod_time
        {
            get { return m_mod_time; }
            set { m_mod_time = value; }
        }

        public EntityStateBoolType is_default
        {
            get { return m_is_default; }
            set { m_is_default = value; }
        }

        public EntityStateAnySimpleType value
        {
            get { return m_value; }
            set { m_value = value; }
        }

        /// <summary>
        /// Requires the item's runtime type to be exactly gconf_item; anything else, a subclass
        /// included, returns ERROR_RESULT without comparing.
        /// </summary>
        public override OvalEnum.ResultEnumeration Compare(Target t, ItemEntity item)
        {
            OvalEnum.ResultEnumeration result = OvalEnum.ResultEnumeration.TRUE_RESULT;
            if (item.GetType() != typeof(gconf_item))
            {
                return OvalEnum.ResultEnumeration.ERROR_RESULT;
            }
            try
            {
                gconf_item systemItem = (gconf_item)item;

                if( this.is_default != null )
                {
                    // The item's parsed BoolValue is compared with the state's value, so the item
                    // entity must be present. A null entity throws, and the catch below turns that
                    // into ERROR_RESULT.
                    result = oval_testType.BooleanValueCompare(systemItem.is_default.BoolValue, is_default.Value, is_default._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                }

                if (this.is_writable != null)
                {
                    result = oval_testType.BooleanValueCompare(systemItem.is_writable.BoolValue, this.is_writable.Value, this.is_writable._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                }

                if (this.key != null)
                {
                    result = oval_testType.StringValueCompare(systemItem.key.Value, this.key.text, this.key._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                }

                if (this.mod_user != null)
                {
                    result = oval_testType.StringValueCompare(systemItem.mod_user.Value, this.mod_user.text, this.mod_user._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                }

                if (this.mod_time != null)
                {
                    // mod_time is compared as integers, so 1200 against 900 follows numeric order,
                    // whereas string order would put "1200" first.
                    result = oval_testType.IntValueCompare(systemItem.mod_time.IntValue, this.mod_time.IntValue, this.mod_time._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                }

                if (this.source != null)
                {
                    result = oval_testType.StringValueCompare(systemItem.source.Value, source.text, source._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                }

                if (this.type != null)
                {
                    // type is compared as a plain string against the state's text, despite its
                    // dedicated entity type.
                    result = oval_testType.StringValueCompare(systemItem.type.Value, type.text, type._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                }

                if (this.value != null)
                {
                    // The item's value entities are copied into a string array of the same length,
                    // so entities "a" and "b" give {"a","b"}. The whole array is then checked in
                    // one call against the state's text and operation.
                    string[] valueArray = new string[systemItem.value.Length];

                    int i = 0;
                    foreach (EntityItemAnySimpleType entity in systemItem.value)
                    {
                        valueArray[i] = entity.Value;
                        i++;
                    }
                                       
                    result = oval_testType.StringArrayValueCompare(valueArray, this.value.text, this.value._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                }
            }
            catch (Exception ex)
            {
                // Exceptions from a null item entity or from a comparison helper are logged with
                // the target IP and this state's id and returned as ERROR_RESULT.
                result = OvalEnum.ResultEnumeration.ERROR_RESULT;
                pelsaTroTrace.Logger.TraceEvent(TraceEventType.Error, 0, "gconf_state({0}): Error Compare: StateID:{1} , Exception:{2}", t.IP, id, ex.ToString());
            }
            return result;
        }
    }
}
