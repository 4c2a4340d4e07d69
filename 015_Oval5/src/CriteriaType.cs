using System;
using System.Xml.Serialization;
using System.Collections.Generic;

using pelsaTro.Common;
using global::Common.Target;

using Oval5.Results;

namespace Oval5
{
    public class CriteriaType
    {
        /// <summary>Note that this has no serializable value of its own it reads from the existing value</summary>
        [XmlAttribute(AttributeName="operator", DataType="string")]
        public String myoperator
        {
            get
            {
                if (_operator == OvalEnum.Operator.UNKNOWN_OPERATOR)
                {
                    return null;
                }
                return pelsaTro.Common.StringEnum.GetStringValue(_operator);
            }
            set 
            {
                _operator = (OvalEnum.Operator)pelsaTro.Common.StringEnum.Parse(typeof(OvalEnum.Operator), value, true);
            }
        }

        [XmlIgnore]
        public OvalEnum.Operator _operator = OvalEnum.Operator.AND_OPERATOR;
        private DefinitionReturn dr = null;

        private bool resolved = false;

        #region Serializable Values

        private List<CriterionType> _criterion = new List<CriterionType>();
        private List<CriteriaType> _expanded_criteria = new List<CriteriaType>();
        private List<CriteriaType> _criteria = new List<CriteriaType>();
        private List<extend_definitionType> _extend_definition = new List<extend_definitionType>();

        /// <summary>
        /// This lists each criterion that must be TRUE for this definition 
        /// to evaluate to TRUE.
        /// </summary>
        [XmlElement("criterion", typeof(CriterionType), Namespace="http://oval.mitre.org/XMLSchema/oval-definitions-5")]
        public List<CriterionType> criterion
        {
            get { return _criterion; }
            set { _criterion = value; }
        }

        /// <summary>
        /// This is a child criteria of a child criteria.
        /// </summary>
        [XmlElement("criteria", typeof(CriteriaType), Namespace="http://oval.mitre.org/XMLSchema/oval-definitions-5")]
        public List<CriteriaType> criteria
        {
            get { return _criteria; }
            set { _criteria = value; }
        }

        [XmlElement("extend_definition", typeof(extend_definitionType), Namespace="http://oval.mitre.org/XMLSchema/oval-definitions-5")]
        public List<extend_definitionType> extend_definition
        {
            get { return _extend_definition; }
            set { _extend_definition = value; }
        }
        #endregion

        protected bool _negate;
        [XmlAttribute(DataType = "boolean")]
        public bool negate
        {
            get { return _negate; }
            set { _negate = value; }
        }

        protected string _comment;
        [XmlAttribute(DataType = "string")]
        public string comment
        {
            get { return _comment; }
            set { _comment = value; }
        }

        /** This stands for a TRUE result in the xml */
        int result_true;
        /** This stands for a FALSE result in the xml */
        int result_false;
        /** This stands for an ERROR result in the xml */
        int result_error;
        /** This stands for an UNKNOWN result in the xml*/
        int result_unknown;
        /** This stands for a NOT_EVALUATED result in the xml */
        int result_noteval;
        /** This stands for a NOT APPLICABLE result in the xml */
        int result_notapplic;

        /** The result node filled when this criteria was first processed */
        RES_CriteriaType processedResult;

        #region process

        /*
         * Process this criteria according to defintion style processing.
         * 
         * @param targ the target this criteria will check.
         * @param resCriteria the resulting RES criteria this process shall hold.
         * 
         * @return a DefinitionReturn structure that holds the results for this criteria.
         */
        public DefinitionReturn Process(Target targ, RES_CriteriaType resCriteria)
        {
            // processed before (a definition run again, e.g. through extend_definition): the new
            // result node gets the children and result of the first one
            if (dr != null)
            {
                resCriteria.criteria.AddRange(processedResult.criteria);
                resCriteria.criterion.AddRange(processedResult.criterion);
                resCriteria.extend_definition.AddRange(processedResult.extend_definition);
                resCriteria._result = dr.result;
                return dr;
            }

            dr = new DefinitionReturn();
            processedResult = resCriteria;

            //We may have raw OVAL CriterionType data or we may have
            //extend_definition components to dereference (reference by value
            //or reference by id)..
            Resolve(targ);

            CycleCriteria(targ, criteria, resCriteria);
            CycleExtendedDefinition(targ, _extend_definition, resCriteria);
            CycleCriterion(targ, resCriteria);

            ResultOperator();

            // code to negate the result.
            negateResult();

            resCriteria._result = dr.result;

            return dr;
        }

        /*
         * Calculates based upon the operator in the OVAL criteria
         * what the true result of summing all subcriteria/subcriterion
         * is.
         */
        private void ResultOperator()
        {
            OvalEnum.ResultEnumeration result = dr.result;

            switch (_operator)
            {
                case OvalEnum.Operator.AND_OPERATOR:
                    if (result_false > 0) { result = OvalEnum.ResultEnumeration.FALSE_RESULT; }
                    else if (result_error > 0) { result = OvalEnum.ResultEnumeration.ERROR_RESULT; }
                    else if (result_unknown > 0) { result = OvalEnum.ResultEnumeration.UNKNOWN_RESULT; }
                    else if (result_noteval > 0) { result = OvalEnum.ResultEnumeration.NOT_EVALUATED_RESULT; }
                    else if (result_true > 0) { result = OvalEnum.ResultEnumeration.TRUE_RESULT; }
                    else if (result_notapplic > 0) { result = OvalEnum.ResultEnumeration.NOT_APPLICABLE_RESULT; }
                    else { result = OvalEnum.ResultEnumeration.UNKNOWN_RESULT; }
                    break;

                case OvalEnum.Operator.OR_OPERATOR:
                    if (result_true > 0) { result = OvalEnum.ResultEnumeration.TRUE_RESULT; }
                    else if (result_error > 0) { result = OvalEnum.ResultEnumeration.ERROR_RESULT; }
                    else if (result_unknown > 0) { result = OvalEnum.ResultEnumeration.UNKNOWN_RESULT; }
                    else if (result_noteval > 0) { result = OvalEnum.ResultEnumeration.NOT_EVALUATED_RESULT; }
                    else if (result_false > 0) { result = OvalEnum.ResultEnumeration.FALSE_RESULT; }
                    else if (result_notapplic > 0) { result = OvalEnum.ResultEnumeration.NOT_APPLICABLE_RESULT; }
                    else { result = OvalEnum.ResultEnumeration.UNKNOWN_RESULT; }
                    break;

                case OvalEnum.Operator.XOR_OPERATOR:
                    if (result_error > 0) { result = OvalEnum.ResultEnumeration.ERROR_RESULT; }
                    else if (result_unknown > 0) { result = OvalEnum.ResultEnumeration.UNKNOWN_RESULT; }
                    else if (result_noteval > 0) { result = OvalEnum.ResultEnumeration.NOT_EVALUATED_RESULT; }
                    else if (result_true % 2 > 0) { result = OvalEnum.ResultEnumeration.TRUE_RESULT; }
                    else if (result_true > 0 || result_false > 0) { result = OvalEnum.ResultEnumeration.FALSE_RESULT; }
                    else if (result_notapplic > 0) { result = OvalEnum.ResultEnumeration.NOT_APPLICABLE_RESULT; }
                    else { result = OvalEnum.ResultEnumeration.UNKNOWN_RESULT; }
                    break;

                case OvalEnum.Operator.ONE:
                    if (result_true > 1) { result = OvalEnum.ResultEnumeration.FALSE_RESULT; }
                    else if (result_error > 0) { result = OvalEnum.ResultEnumeration.ERROR_RESULT; }
                    else if (result_unknown > 0) { result = OvalEnum.ResultEnumeration.UNKNOWN_RESULT; }
                    else if (result_noteval > 0) { result = OvalEnum.ResultEnumeration.NOT_EVALUATED_RESULT; }
                    else if (result_true == 1) { result = OvalEnum.ResultEnumeration.TRUE_RESULT; }
                    else if (result_false > 0) { result = OvalEnum.ResultEnumeration.FALSE_RESULT; }
                    else if (result_notapplic > 0) { result = OvalEnum.ResultEnumeration.NOT_APPLICABLE_RESULT; }
                    else { result = OvalEnum.ResultEnumeration.UNKNOWN_RESULT; }
                    break;
            }

            dr.result = result;
        }

        /*
         * Loops over each of the children CriterionType objects of this
         * CriteriaType and processes it while saving the results.
         */
        private void CycleCriterion(Target targ, RES_CriteriaType criteriaResult)
        {
            //sub loops around the criterion of this CriteriaType
            foreach (CriterionType child in criterion)
            {
                RES_CriterionType subCriterionResult = new RES_CriterionType(child);
                criteriaResult.criterion.Add( subCriterionResult );
            
                // OK, this loop for criterion
                DefinitionReturn childDr = child.Process(targ);

                // new return, merge with this criteria/criterion DefinitionReturn.
                subCriterionResult._result = childDr.result;
                if ( child.CriterionTest != null )
                    subCriterionResult.version = child.CriterionTest.version;

                for (int j = 0; j < childDr.MessageString.Count; j++)
                {
                    dr.MessageString.Add(childDr.MessageString.ToArray()[j]);
                    dr.MessageCode.Add(childDr.MessageCode.ToArray()[j]);
                }

                switch (childDr.result)
                {
                    case OvalEnum.ResultEnumeration.TRUE_RESULT:
                        result_true++;
                        break;
                    case OvalEnum.ResultEnumeration.FALSE_RESULT:
                        result_false++;
                        break;
                    case OvalEnum.ResultEnumeration.UNKNOWN_RESULT:
                        result_unknown++;
                        break;
                    case OvalEnum.ResultEnumeration.ERROR_RESULT:
                        result_error++;
                        break;
                    case OvalEnum.ResultEnumeration.NOT_EVALUATED_RESULT:
                        result_noteval++;
                        break;
                    case OvalEnum.ResultEnumeration.NOT_APPLICABLE_RESULT:
                        result_notapplic++;
                        break;
                    default:
                        Log.writeline(3, 5, "Unknown Error");
                        break;
                }
            } //child is this specific node
        }

        /*
         * Loops over each of the subdefinitions that are linked to this criteria
         * in a reference-by-value to processes the subdefinitions that those
         * components have urls pointing towards.
         */
        private void CycleExtendedDefinition(Target targ, List<extend_definitionType> defList, RES_CriteriaType criteriaResult)
        {
            foreach (extend_definitionType child in defList) 
            {
                // process the definition url.
                RES_extend_definitionType resExtDef = RES_extend_definitionType.extend_definitionTypeToRES_extend_definitionType(child);
                criteriaResult.extend_definition.Add(resExtDef);

                DefinitionReturn childDr = oval_definitions.Process_Definition(targ, child.definition_ref);
                OvalEnum.ResultEnumeration childResult = child.negate ? CriterionType.negateResult(childDr.result) : childDr.result;
                resExtDef._result = childResult;

                for (int j = 0; j < childDr.MessageString.Count; j++)
                {
                    dr.MessageString.Add(childDr.MessageString.ToArray()[j]);
                    dr.MessageCode.Add(childDr.MessageCode.ToArray()[j]);
                }

                switch (childResult)
                {
                    case OvalEnum.ResultEnumeration.TRUE_RESULT:
                        result_true++;
                        break;
                    case OvalEnum.ResultEnumeration.FALSE_RESULT:
                        result_false++;
                        break;
                    case OvalEnum.ResultEnumeration.UNKNOWN_RESULT:
                        result_unknown++;
                        break;
                    case OvalEnum.ResultEnumeration.ERROR_RESULT:
                        result_error++;
                        break;
                    case OvalEnum.ResultEnumeration.NOT_EVALUATED_RESULT:
                        result_noteval++;
                        break;
                    case OvalEnum.ResultEnumeration.NOT_APPLICABLE_RESULT:
                        result_notapplic++;
                        break;
                    default:
                        Log.writeline(3, 5, "Unknown Error");
                        break;
                }
            }
        }
        
        /*
         * Loops over each of the children of this criteria.
         * Which will loop right back into this class.
         */
        private void CycleCriteria(Target targ, List<CriteriaType> crit, RES_CriteriaType criteriaResult)
        {
            foreach (CriteriaType child in crit)
            {
                // We're now going to create a new result node.
                RES_CriteriaType newCriteriaResult = new RES_CriteriaType(child);
                criteriaResult.criteria.Add(newCriteriaResult);
                
                DefinitionReturn childDr = child.Process(targ, newCriteriaResult);
                newCriteriaResult._result = childDr.result;

                for (int j = 0; j < childDr.MessageString.Count; j++)
                {
                    dr.MessageString.Add(childDr.MessageString.ToArray()[j]);
                    dr.MessageCode.Add(childDr.MessageCode.ToArray()[j]);
                }

                switch (childDr.result)
                {
                    case OvalEnum.ResultEnumeration.TRUE_RESULT:
                        result_true++;
                        break;
                    case OvalEnum.ResultEnumeration.FALSE_RESULT:
                        result_false++;
                        break;
                    case OvalEnum.ResultEnumeration.UNKNOWN_RESULT:
                        result_unknown++;
                        break;
                    case OvalEnum.ResultEnumeration.ERROR_RESULT:
                        result_error++;
                        break;
                    case OvalEnum.ResultEnumeration.NOT_EVALUATED_RESULT:
                        result_noteval++;
                        break;
                    case OvalEnum.ResultEnumeration.NOT_APPLICABLE_RESULT:
                        result_notapplic++;
                        break;
                    default:
                        Log.writeline(3, 5, "Unknown Error");
                        break;
                }
            }
        }

        /*
         * Negates the result from the results accumulated for this
         * criteria over all of its criterion/criteria/extend_definition
         * elements.  This is handled same as OVAL Definition traditional
         * negation of something (such as not a test, not that extend_definition)
         * since this effects them (not a criteria).
         */
        private void negateResult()
        {
            if (_negate)
            {
                // code to negate the result
                if (dr.result == OvalEnum.ResultEnumeration.FALSE_RESULT)
                    dr.result = OvalEnum.ResultEnumeration.TRUE_RESULT;
                else if (dr.result == OvalEnum.ResultEnumeration.TRUE_RESULT)
                    dr.result = OvalEnum.ResultEnumeration.FALSE_RESULT;
            }
        }     

        #endregion

        /*
         * Thiserializable function converts all off the linked extend_definitionType
         * objects into CriteriaType objects.
         * 
         * @param t the target data to resolve everything against.
         * 
         * @return true, if the extend_definitionType -> criteria conversion is
         * successful.
         */
        public bool Resolve(Target t)
        {
            //Do nothing if this has already been resolved
            if (resolved)
                return true;

            CriteriaType tmp;

            // now we are going to fix up the extended_definitions by just moving
            // them into the criteria list.
            foreach (extend_definitionType ed in extend_definition)
            {
                tmp = ed.Resolve(t);
                if (tmp != null)
                    _expanded_criteria.Add(tmp);
            }

            // OK, those are then handled just like the default criteria list.
            foreach (CriteriaType thisCriteria in criteria)
            {
                //Make sure that criteria exists
                if (thisCriteria != null)
                    thisCriteria.Resolve(t);
            }

            // the variables we just added need to be resolved too.
            foreach (CriteriaType thisCriteria in _expanded_criteria)
            {
                //Make sure that criteria exists
                if (thisCriteria != null)
                    thisCriteria.Resolve(t);
            }

            foreach (CriterionType thisCriterion in criterion)
            {   //Make sure that criterion exists
                if (thisCriterion != null)
                    thisCriterion.Resolve(t);
            }
            resolved = true; //Mark as resolved
            return true;
        }
    }
}
