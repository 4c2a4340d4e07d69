using System;
using System.Xml.Serialization;
using pelsaTro.Common;

namespace Oval5
{
	public class CritereonType
	{
        [XmlIgnoreAttribute()]
        public DefinitionReturn dr;
        bool resolved=false;

		protected string _test_ref;
		protected string _comment;
		protected bool _negate = false;

		[XmlAttribute(DataType="string")]
		public string test_ref
		{
			get { return _test_ref; }
			set { _test_ref = value; }
		}
		
		[XmlAttribute(DataType="string")]
		public string comment
		{
			get { return _comment; }
			set { _comment = value; }
		}
		
		[XmlAttribute(DataType="boolean")]
		public bool negate
		{
			get { return _negate; }
			set { _negate = value; }
		}
		
		oval_testType test;//reference to the test

        /// <summary>
        /// Caches the first result in dr, so later calls return it without running the test again
        /// or re-applying the negation.
        /// </summary>
        public DefinitionReturn Process(Target t)
        {
            if (dr != null)
                return dr;

            dr = test.Process(t);

            // Negation swaps only TRUE and FALSE; every other result passes through unchanged.
            if (_negate)
            {
                if (dr.result == eResults.FALSE)
                    dr.result = eResults.TRUE;
                else if (dr.result == eResults.TRUE)
                    dr.result = eResults.FALSE;
            }

            return dr;
        }

        /// <summary>
        /// Looks up the referenced test by test_ref once; returns false if the lookup throws and
        /// the error is logged.
        /// </summary>
        public bool Resolve(Target t)
        {
            if (resolved)
                return true;

            try
            {
                // When test is already set, resolved stays false and the method returns false.
                if (test==null)
                {
                    test = Oval5DefDoc.GetOvalTest(t, _test_ref);
                    resolved = true;
                    return true;
                }
            }
            catch (Exception ex)
            {
                Log.writeline(eLogLevels.l1, eMsgLevel.Error, ex.Message);
            }
                       

            return false;
       }

    }
}
