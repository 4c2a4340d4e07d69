/*
 * Evaluates a local variable by handing the work to its single component, which the serializer
 * creates from whichever of the nine listed child elements appears. GetVariableValue passes
 * through the component's single string, while GetVariableValues runs ComputeValue and wraps each
 * resulting string with this variable's id.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using global::Common.Target;
using pelsaTro.Common;

namespace Oval5
{
    /// <summary>
    /// This is the local_variable
    /// </summary>
    public class local_variableType : Oval5.variables.oval_variableType
    {
        /// <summary>
        /// The child element's name picks the component class: a concat element yields
        /// ConcatFunctionType and literal_component yields literalComponentType. If none of these
        /// elements is present, lvComponent stays null.
        /// </summary>
        [XmlElement("end", typeof(Oval5.variables.ComponentGroupTypes.FunctionGroupTypes.EndFunctionType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5")]
        [XmlElement("literal_component", typeof(Oval5.variables.ComponentGroupTypes.literalComponentType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5")]
        [XmlElement("escape_regex", typeof(Oval5.variables.ComponentGroupTypes.FunctionGroupTypes.EscapeRegexFunctionType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5")]
        [XmlElement("begin", typeof(Oval5.variables.ComponentGroupTypes.FunctionGroupTypes.BeginFunctionType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5")]
        [XmlElement("concat", typeof(Oval5.variables.ComponentGroupTypes.FunctionGroupTypes.ConcatFunctionType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5")]
        [XmlElement("substring", typeof(Oval5.variables.ComponentGroupTypes.FunctionGroupTypes.SubstringFunctionType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5")]
        [XmlElement("object_component", typeof(Oval5.variables.ComponentGroupTypes.objectComponentType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5")]
        [XmlElement("split", typeof(Oval5.variables.ComponentGroupTypes.FunctionGroupTypes.SplitFunctionType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5")]
        [XmlElement("variable_component", typeof(Oval5.variables.ComponentGroupTypes.variableCompnentType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5")]
        public Oval5.variables.LocalVariable.ComponentGroupTypes.ComponentGroup lvComponent { get; set; }

        public override string GetVariableValue(Target t)
        {
            return lvComponent.GetVariableValue(t);
        }

        public override string GetVariableOperator(Target t)
        {
            // No operator is supplied, so callers receive null for every local variable.
            return null;
        }

        public override List<Oval5.variables.VariableValueType> GetVariableValues(Target t)
        {
            List<Oval5.variables.VariableValueType> vvs = new List<Oval5.variables.VariableValueType>();
            // Each string in the computed Values becomes one entry carrying this.id, in the same
            // order. A component yielding "a" and "b" gives two entries with that same id, and
            // empty Values give an empty list.
            Oval5.variables.ComponentValue tmpcv = this.lvComponent.ComputeValue(t);

            foreach (string s in tmpcv.Values)
            {
                Oval5.variables.VariableValueType vv = new Oval5.variables.VariableValueType();
                vv.variable_id = this.id;
                vv.Value = s;
                vvs.Add(vv);
            }
            return vvs;
        }
    }
}
