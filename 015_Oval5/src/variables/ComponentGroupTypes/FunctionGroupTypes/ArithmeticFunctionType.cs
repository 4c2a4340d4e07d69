/*
 * Combines the numeric values of child components by addition or multiplication. ComputeValue
 * folds the children left to right through combineTwoComponentValues, which pairs every value of
 * one set with every value of the other. The result count is therefore the product of the
 * children's value counts.
 */
using System.Xml.Serialization;
using Oval5.variables.LocalVariable.ComponentGroupTypes;
using pelsaTro.Common;

namespace Oval5.variables.ComponentGroupTypes.FunctionGroupTypes
{
    public class ArithmeticFunctionType : FunctionGroup
    {
        ArithmeticEnumeration _arithmetic_operation;

        #region XML Properties
        [XmlAttribute]
        public string arithmetic_operation
        {
            get
            {
                // NIL maps to null so XmlSerializer leaves the attribute out.
                return _arithmetic_operation != ArithmeticEnumeration.NIL ? StringEnum.GetStringValue(_arithmetic_operation) : null;
            }
            set
            {
                _arithmetic_operation = (ArithmeticEnumeration)StringEnum.Parse(typeof(ArithmeticEnumeration), value, true);
            }
        }
        #endregion

        public override string GetVariableValue(global::Common.Target.Target t)
        {
            return "";
        }

        /// <summary>
        /// Needs at least two child components; with fewer, the list indexer throws
        /// ArgumentOutOfRangeException. Three children a, b and c evaluate as (a op b) op c.
        /// </summary>
        public override ComponentValue ComputeValue(global::Common.Target.Target t)
        {
            ComponentValue returns = new ComponentValue();
            returns = combineTwoComponentValues(this.lvComponents[0].ComputeValue(t), this.lvComponents[1].ComputeValue(t));
            for (int i = 2; i < this.lvComponents.Count; i++)
            {
                returns = combineTwoComponentValues(returns, this.lvComponents[i].ComputeValue(t));
            }
            return returns;
        }

        /// <summary>
        /// Left values form the outer loop: {"2","3"} add {"10"} gives {"12","13"}. Text that does
        /// not parse counts as 0, and an operation other than add or multiply yields 0 for every
        /// pair.
        /// </summary>
        private ComponentValue combineTwoComponentValues(ComponentValue valueSet1, ComponentValue valueSet2)
        {
            ComponentValue returns = new ComponentValue();
            double value1;
            double value2;
            double resultInt;
            foreach (string vs1 in valueSet1.Values)
            {
                value1 = 0;
                double.TryParse(vs1, out value1);
                foreach (string vs2 in valueSet2.Values)
                {
                    value2 = 0;
                    double.TryParse(vs2, out value2);
                    resultInt = 0;
                    switch (this._arithmetic_operation)
                    {
                        case ArithmeticEnumeration.add:
                            resultInt = value1 + value2;
                            break;
                        case ArithmeticEnumeration.multiply:
                            resultInt = value1 * value2;
                            break;
                    }
                    returns.Values.Add(resultInt.ToString());
                }
            }
            return returns;
        }
    }
}
