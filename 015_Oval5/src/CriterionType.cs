using System;
using System.Xml.Serialization;

using global::Common;
using global::Common.Target;
using pelsaTro.Common;

using Oval5.Results;

namespace Oval5
{
    /// <summary>
    /// Evaluates one test reference. The first result, after negation, is cached in dr, so later
    /// calls neither rerun the test nor negate it again.
    /// </summary>
    public class CriterionType
    {
        [XmlIgnore]
        public DefinitionReturn dr = null;
        private bool resolved = false;

        #region Serializable Values
        protected string _test_ref;
        [XmlAttribute(DataType = "string")]

        public string test_ref
        {
            get { return _test_ref; }
            set { _test_ref = value; }
        }
        protected string _comment;
        [XmlAttribute(DataType = "string")]

        public string comment
        {
            get { return _comment; }
            set { _comment = value; }
        }
        protected bool _negate;
        [XmlAttribute(DataType = "boolean")]

        public bool negate
        {
            get { return _negate; }
            set { _negate = value; }
        }
        #endregion

        private oval_testType test;


        /**
         * This will return a test object that matches this criterion.
         * All criterion MUST have a test object (may be in UserRegistry)
         * to be considered an acceptable OVAL XML file.
         */
        [XmlIgnore]
        public oval_testType CriterionTest
        {
            get
            {
                return test;
            }
        }

        /*
         * Process this single criterion.  This method will call the 
         * process method of the test its associated with and then
         * handle the negation was well.
         * 
         * Note that this process works off the OS context to 
         * take into account variables that occur within targets.
         * 
         * @param t     the target this criterion will check.
         */
        public DefinitionReturn Process(Target t)
        {
            // Resolve must have set the test first, because a null test makes this call throw.
            if (dr != null)
                return dr;

            // the test keeps its own result (other criteria may share the test): negate a copy
            DefinitionReturn testDr = test.Process(t);
            // Negation swaps only TRUE and FALSE, as negateResult does.
            dr = new DefinitionReturn(_negate ? negateResult(testDr.result) : testDr.result);
            dr.MessageCode = testDr.MessageCode;
            dr.MessageString = testDr.MessageString;

            return dr;
        }


        /**
         * Helper function to return the negation of the given result.
         * Results other than TRUE and FALSE are returned unchanged.
         */
        internal static OvalEnum.ResultEnumeration negateResult(OvalEnum.ResultEnumeration result)
        {
            // Used both here and for extend_definition negation, so both follow the same rule.
            if (result == OvalEnum.ResultEnumeration.TRUE_RESULT)
                return OvalEnum.ResultEnumeration.FALSE_RESULT;
            else if (result == OvalEnum.ResultEnumeration.FALSE_RESULT)
                return OvalEnum.ResultEnumeration.TRUE_RESULT;
            else
                return result;
        }

        /**
         * This method must be called on the resulting xml document to cache
         * any internal resources that would normally be resolved by the 
         * process method.
         * 
         * @param t the target for which this resolve applies.
         * 
         * @return  true, if the resolve was successful.
         */
        public bool Resolve(Target t)
        {
            //Do nothing if this has already been resolved
            if (resolved)
                return true;

            try
            {
                if (test == null)
                {
                    // GetOvalTest casts, so a test_ref naming a different item type throws here
                    // and is logged below.
                    test = Oval5DefDoc.GetOvalTest(t, _test_ref);
                    resolved = true;
                    return true;
                }
 
            }
            catch (Exception e)
            {
                // resolved stays false after a failure, so a later call tries the lookup again.
                Log.writeline(1, 1, e.ToString());
            }

            return false;
        }
    }
}
