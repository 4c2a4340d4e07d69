namespace xccdf
{
    using pelsaTro.Common;
    using pelsaTro.Common.Target;
    using System;
    using System.Collections.Generic;
    using xccdf.types;

    // This is the main class of this script. It contains all possible
    // elements and/or attributes of the Rule type.
    
    public class ruleType : selectableItemType
    {
        #region !!! attribute fields !!!

        // Begin class attribute information

        protected bool _multiple;
        [System.Xml.Serialization.XmlAttribute("multiple", DataType = "boolean")]
        public bool multiple
        {
            get { return this._multiple; }
            set { this._multiple = value; }
        }

        protected XCCDFEnum.roleEnum _role;
        [System.Xml.Serialization.XmlAttribute(AttributeName = "role", DataType = "string")]
        public string role
        {

            get
            {
                if (_role == XCCDFEnum.roleEnum.FULL_ROLE)
                { return null; }
                return _role.GetStringValue();
            }
            set { this._role = (XCCDFEnum.roleEnum)StringEnum.Parse(typeof(XCCDFEnum.roleEnum), value, true); }
        }

        protected XCCDFEnum.severityEnum _severity;
        [System.Xml.Serialization.XmlAttribute(AttributeName = "severity", DataType = "string")]
        public string severity
        {
            get
            {
                if (_severity == XCCDFEnum.severityEnum.UNKOWN_SEV)
                { return null; }
                return _severity.GetStringValue();
            }
            set { this._severity = (XCCDFEnum.severityEnum)StringEnum.Parse(typeof(XCCDFEnum.severityEnum), value, true); }
        }

        // End class attribute information

        #endregion

        #region !!! field declarations !!!

        // Begin class 'references' and 'values' declaration(s)

        private System.Collections.Generic.List<htmlTextWithSubType> _profile_note = new System.Collections.Generic.List<htmlTextWithSubType>();
        [System.Xml.Serialization.XmlElement("profile-note", typeof(xccdf.types.htmlTextWithSubType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public System.Collections.Generic.List<xccdf.types.htmlTextWithSubType> profile_note
        {
            get { return _profile_note; }
            set { this._profile_note = value; }
        }

        private List<fixTextType> _fixtext = new List<fixTextType>();
        [System.Xml.Serialization.XmlElement("fixtext", typeof(xccdf.types.fixTextType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public System.Collections.Generic.List<xccdf.types.fixTextType> fixtext
        {
            get { return _fixtext; }
            set { this._fixtext = value; }
        }

        private List<identType> _ident = new List<identType>();
        [System.Xml.Serialization.XmlElement("ident", typeof(xccdf.types.identType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public List<xccdf.types.identType> ident
        {
            get { return _ident; }
            set { this._ident = value; }
        }

        private List<checkType> _checkList = new List<checkType>();
        [System.Xml.Serialization.XmlElement("check", typeof(checkType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public System.Collections.Generic.List<checkType> CheckList
        {
            get { return _checkList; }
            set { this._checkList = value; }
        }

        private List<complexCheckType> _complex_check = new List<complexCheckType>();
        [System.Xml.Serialization.XmlElement("complex-check", typeof(complexCheckType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public System.Collections.Generic.List<complexCheckType> complex_check
        {
            get { return _complex_check; }
            set { this._complex_check = value; }
        }

        // End class declarations

        #endregion

        #region !!! MANUALLY inserted class-specific methods for general use !!!

        public ruleType()
        {
            this._role = XCCDFEnum.roleEnum.FULL_ROLE;
            this._severity = XCCDFEnum.severityEnum.UNKOWN_SEV;

            //Just define the defaults for weight here.
            this._weight = 1.0M;
        }
        #region married methods
        
        // This is a Helper method.
        private static string getRefineValue(pelsaTro.Common.Target.Target t, valueType vType)
        {
            string profileName = t.profileName;
            String ret = "";
            XccdfDoc xccdfDoc = (XccdfDoc)t.xccdf_doc;
            profileType foundProfile = null;

            foreach (profileType profile in xccdfDoc.bm.Profile)
                if(profile.id == profileName)
                    foundProfile = profile;

            if (foundProfile != null)
            {
                profileRefineValueType RefineValue2 = foundProfile.refine_value.Find(delegate(profileRefineValueType refineValue) { if (refineValue.idref == vType.id) { return true; } else { return false; } });
                if (RefineValue2 != null)
                {
                    ret = vType.GetValue(RefineValue2.selector);
                }
            }
            return ret;
        }

        #endregion
        #endregion
    }
}
