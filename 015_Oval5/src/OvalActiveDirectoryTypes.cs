/*
 * Declares the Windows active-directory test, object and state classes, plus an auditeventpolicy
 * test class, as XML-serializable OVAL types. Neither collection nor evaluation reads the target.
 * activedirectory_objectType.DoCollect marks the definition result ERROR with a
 * not-yet-implemented message and code and returns NOT_COLLECTED. The state's definition-level
 * Compare records ERROR the same way, and its per-item Compare answers UNKNOWN. The properties
 * only hold deserialized entities in plain backing fields.
 */
using System;
using System.Xml.Serialization;
using pelsaTro.Common;
using System.Management;
using System.Xml;
using global::Common.Target;
using Microsoft.Win32;
using Oval5.Items;

namespace Oval5
{
    #region Test

    /// <summary>
    /// activedirectory_testType complex type.
    /// </summary>
    [Serializable]
    [XmlType]
    public class activedirectory_testType : oval_testType
    {
        /// <summary>
        /// Adds nothing to oval_testType beyond giving the serializer a distinct type named after
        /// this class.
        /// </summary>
        public activedirectory_testType()
            : base()
        {
        }
    }

    #endregion

    #region Object
    /// <summary>
    /// activedirectory_objectType complex type.
    /// </summary>
    /// 
    [Serializable]
    [XmlType]
    public class activedirectory_objectType : oval_objectType
    {
        /// <summary>
        /// Reports its outcome through dr rather than by throwing. The result becomes ERROR, the
        /// message text names the runtime type, and the OVAL_E_NOT_YET_IMPLEMENTED code is added,
        /// so the message and code lists each gain one entry.
        /// </summary>
        protected override OvalEnum.Flag DoCollect(Target t, DefinitionReturn dr)
        {
            dr.result = OvalEnum.ResultEnumeration.ERROR_RESULT;
            dr.MessageString.Add(string.Format("{0}:Not Yet Implemented", this.GetType().ToString()));
            dr.MessageCode.Add(OvalEnum.MessageCodeEnumeration.OVAL_E_NOT_YET_IMPLEMENTED);
            // NOT_COLLECTED is returned whatever naming_context, relative_dn or attribute hold.
            return OvalEnum.Flag.NOT_COLLECTED_FLAG;
        }

        /// <summary>
        /// Backing fields for the three object entities; they stay null when the definition omits
        /// the matching element.
        /// </summary>
        private EntityObjectNamingContextType _naming_context;
        private EntityObjectStringType _relative_dn;
        private EntityObjectStringType _attribute;

        /// <summary>
        /// naming_context element.
        /// </summary>
        [XmlElement("naming_context", typeof(EntityObjectNamingContextType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        public EntityObjectNamingContextType naming_context
        {
            get { return this._naming_context; }
            set { this._naming_context = value; }
        }

        /// <summary>
        /// relative_dn element.
        /// </summary>
        [XmlElement("relative_dn", typeof(EntityObjectStringType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        public EntityObjectStringType relative_dn
        {
            get { return this._relative_dn; }
            set { this._relative_dn = value; }
        }

        /// <summary>
        /// attribute element.
        /// </summary>
        [XmlElement("attribute", typeof(EntityObjectStringType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        public EntityObjectStringType attribute
        {
            get { return this._attribute; }
            set { this._attribute = value; }
        }
    }

    #endregion

    #region State
    /// <summary>
    /// activedirectory_stateType complex type.
    /// </summary>
    /// 
    [Serializable]
    [XmlType]
    public class activedirectory_stateType : oval_stateType
    {
        /// <summary>
        /// Backing fields for the six state entities; neither Compare overload reads them.
        /// </summary>
        private EntityStateNamingContextType _naming_context;
        private EntityStateStringType _relative_dn;
        private EntityStateStringType _attribute;
        private EntityStateStringType _object_class;
        private EntityStateStringType _adstype;
        private EntityStateStringType _value;


        /// <summary>
        /// Reports the same way as DoCollect, and also appends ERROR to the inherited
        /// _resultEnumerations, so the state's result list gains one ERROR entry on each call.
        /// </summary>
        public override void Compare(Target t, oval_objectType obj, DefinitionReturn dr)
        {
            dr.result = OvalEnum.ResultEnumeration.ERROR_RESULT;
            dr.MessageString.Add(string.Format("{0}:Not Yet Implemented", this.GetType()));
            dr.MessageCode.Add(OvalEnum.MessageCodeEnumeration.OVAL_E_NOT_YET_IMPLEMENTED);
            _resultEnumerations.Add(OvalEnum.ResultEnumeration.ERROR_RESULT);
        }

        /// <summary>
        /// The per-item comparison ignores both arguments and answers UNKNOWN, so no field of this
        /// state affects the result.
        /// </summary>
        public override OvalEnum.ResultEnumeration Compare(Target t, ItemEntity collectedItem)
        {
            return OvalEnum.ResultEnumeration.UNKNOWN_RESULT;
        }

        /// <summary>
        /// naming_context element.
        /// </summary>
        public EntityStateNamingContextType naming_context
        {
            get { return this._naming_context; }
            set { this._naming_context = value; }
        }

        /// <summary>
        /// relative_dn element.
        /// </summary>
        public EntityStateStringType relative_dn
        {
            get { return this._relative_dn; }
            set { this._relative_dn = value; }
        }

        /// <summary>
        /// attribute element.
        /// </summary>
        public EntityStateStringType attribute
        {
            get { return this._attribute; }
            set { this._attribute = value; }
        }

        /// <summary>
        /// object_class element.
        /// </summary>
        public EntityStateStringType object_class
        {
            get { return this._object_class; }
            set { this._object_class = value; }
        }

        /// <summary>
        /// adstype element.
        /// </summary>
        public EntityStateStringType adstype
        {
            get { return this._adstype; }
            set { this._adstype = value; }
        }

        /// <summary>
        /// value element.
        /// </summary>
        public EntityStateStringType value
        {
            // Inside the setter, value is the C# setter argument rather than this property, and
            // the assignment stores that argument in _value.
            get { return this._value; }
            set { this._value = value; }
        }
    }

    #endregion

    #region Test

    /// <summary>
    /// auditeventpolicy_testType complex type.
    /// </summary>
    [Serializable]
    [XmlType]
    public class auditeventpolicy_testType : oval_testType
    {
        /// <summary>
        /// Adds nothing to oval_testType beyond its own serializable type.
        /// </summary>
        public auditeventpolicy_testType()
            : base()
        {
        }
    }

    #endregion
}
