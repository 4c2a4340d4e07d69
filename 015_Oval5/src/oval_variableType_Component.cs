namespace Oval5
{
    public class ComponentGroup : local_variableType
    { }

    public class objectComponentType : ComponentGroup
    {
        string _object_ref;
        string _item_field;
        [System.Xml.Serialization.XmlAttribute]
        public string object_ref
        {
            get { return _object_ref; }
            set { _object_ref = value; }
        }
        [System.Xml.Serialization.XmlAttribute]
        public string item_field
        {
            get { return _item_field; }
            set { _item_field = value; }
        }

        /// <summary>
        /// Returns the collected registry value only when collection yields TRUE and a value string
        /// exists; otherwise an empty string.
        /// </summary>
        public override string GetVariableValue(pelsaTro.Common.Target t)
        {
            // The referenced object must be a registry_objectType, or no value is returned.
            registry_objectType obj = Oval5DefDoc.GetOvalObject(t, object_ref) as registry_objectType;

            if (obj != null)
            {
                DefinitionReturn dr = new DefinitionReturn();
                obj.Collect(t, dr);
                if (dr.result == OvalEnum.ResultEnumeration.TRUE_RESULT && obj._value_string!=null)
                {
                    return obj._value_string;
                }
            }
            return "";
        }
    }

    public class literalComponentType : ComponentGroup
    {
        protected string _text;
        [System.Xml.Serialization.XmlText]
        public string text
        {
            get { return _text; }
            set { _text = value; }
        }

        /// <summary>
        /// Returns the element text as written, with no conversion for the declared datatype.
        /// </summary>
        public override string GetVariableValue(pelsaTro.Common.Target t)
        {
            return text;
        }
    }

    public class variableCompnentType : ComponentGroup
    {
        string _var_ref;
        [System.Xml.Serialization.XmlAttribute]
        public string var_ref
        {
            get { return _var_ref; }
            set { _var_ref = value; }
        }

        /// <summary>
        /// Always returns an empty string; var_ref is not followed here.
        /// </summary>
        public override string GetVariableValue(pelsaTro.Common.Target t)
        {
            return "";
        }
    }
}
