/*
 * Refers to another variable through var_ref. GetVariableValue resolves it with
 * Oval5DefDoc.GetOvalVar and returns its value, or an empty string when no variable matches.
 * ComputeValue returns an empty value set with the default NOT_COLLECTED flag, so inside
 * product-forming parents such as concat it contributes no combinations.
 */
using System.Xml.Serialization;
using Oval5.variables.LocalVariable.ComponentGroupTypes;
using Oval5;

namespace Oval5.variables.ComponentGroupTypes
{
    public class variableCompnentType : ComponentGroup
    {
        string _var_ref;

        #region XML Properties
        [XmlAttribute]
        public string var_ref { get { return _var_ref; } set { _var_ref = value; } }
        #endregion

        public override string GetVariableValue(global::Common.Target.Target t)
        {
            string returns = "";
            oval_variableType var = Oval5DefDoc.GetOvalVar(t, var_ref);
            if (var != null)
            {
                returns = var.GetVariableValue(t);
            }
            return returns;
        }

        public override ComponentValue ComputeValue(global::Common.Target.Target t)
        {
            return new ComponentValue();
        }
    }
}
