/*
 * Abstract base of every variable component. Child components are deserialized from XML into
 * lvComponents, with each listed element name in the OVAL definitions 5 namespace mapped to its
 * component class. Each subclass implements ComputeValue to turn a target into a ComponentValue.
 * GetVariableValue gives a single-string evaluation and caches it in resolvedval.
 */
using Oval5.variables.LocalVariable.ComponentGroupTypes;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Oval5.variables.LocalVariable.ComponentGroupTypes
{
    public abstract class ComponentGroup
    {
        /// <summary>
        /// Child components in document order.
        /// </summary>
        List<ComponentGroup> _lvComponents;
        ComponentValue _componentValue;
        /// <summary>
        /// Cache for GetVariableValue; a null or empty string counts as not yet resolved.
        /// </summary>
        string resolvedval;

 
        /// <summary>
        /// Function components call this on each child, so nested components are evaluated
        /// bottom-up.
        /// </summary>
        public abstract ComponentValue ComputeValue(global::Common.Target.Target t);

        #region XML Properties

        /// <summary>
        /// XmlSerializer chooses the subclass from the element name, so a child element not listed
        /// here is not read into lvComponents.
        /// </summary>
        [XmlElement("variable_component", typeof(variables.ComponentGroupTypes.variableCompnentType),
            Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5")]
        [XmlElement("concat", typeof(variables.ComponentGroupTypes.FunctionGroupTypes.ConcatFunctionType),
            Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5")]
        [XmlElement("begin", typeof(variables.ComponentGroupTypes.FunctionGroupTypes.BeginFunctionType),
            Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5")]
        [XmlElement("substring", typeof(variables.ComponentGroupTypes.FunctionGroupTypes.SubstringFunctionType),
            Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5")]
        [XmlElement("literal_component", typeof(variables.ComponentGroupTypes.literalComponentType),
            Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5")]
        [XmlElement("object_component", typeof(variables.ComponentGroupTypes.objectComponentType),
            Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5")]
        [XmlElement("end", typeof(variables.ComponentGroupTypes.FunctionGroupTypes.EndFunctionType),
            Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5")]
        [XmlElement("escape_regex", typeof(variables.ComponentGroupTypes.FunctionGroupTypes.EscapeRegexFunctionType),
            Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5")]
        [XmlElement("split", typeof(variables.ComponentGroupTypes.FunctionGroupTypes.SplitFunctionType),
            Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5")]
        public List<ComponentGroup> lvComponents
        {
            get { return _lvComponents; }
            set { _lvComponents = value; }
        }
        #endregion

        public virtual string GetVariableValue(global::Common.Target.Target t)
        {
            // A non-empty cached value is returned without touching the children, while an empty
            // result is recomputed on every call.
            if (!String.IsNullOrEmpty(resolvedval)) { return resolvedval; }
            // Each child overwrites the previous result, so the returned value is that of the last
            // child: children "a" then "b" give "b".
            foreach (ComponentGroup component in this.lvComponents)
            {
                resolvedval = component.GetVariableValue(t);
            }
            return resolvedval;
        }
    }
}
