using System;
using System.Xml.Serialization;

using global::Common;
using global::Common.Target;
using Oval5.Results;
using pelsaTro.Common;

namespace Oval5
{
    /// <summary>
    /// A definition's result comes from its criteria tree, or from its class when it has none.
    /// </summary>
    public class DefinitionType : OvalGenericItem
    {
        #region Serializable Values

        private string _class;
        private Metadata _metadata;
        private NotesType _notes;
        private CriteriaType _criteria;

        [XmlAttribute(AttributeName="class", DataType="string", Namespace="http://oval.mitre.org/XMLSchema/oval-definitions-5")]
        public string myclass
        {
            get { return _class; }
            set { _class = value; }
        }

        /// <summary>
        /// metadata comes from defintion specific schema
        /// </summary>
        [XmlElement("metadata", typeof(Metadata), Namespace="http://oval.mitre.org/XMLSchema/oval-definitions-5")]
        public Metadata metadata
        {
            get { return _metadata; }
            set { _metadata = value; }
        }

        /// <summary>
        /// notes come from definition specific schema
        /// </summary>
        [XmlElement("notes", typeof(NotesType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5")]
        public NotesType notes
        {
            get { return _notes; }
            set { _notes = value; }
        }

        [XmlElement("criteria", typeof(CriteriaType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5")]
        public CriteriaType criteria
        {
            get { return _criteria; }
            set { _criteria = value; }
        }
        #endregion

        /** Process this definition using the given Target and definition.  The definition already has
         * a reference to the criteria.  So all we're doing here is calling the process function of
         * of the criteria.
         *
         * @param t the target this criteria will check.
         * @param resDefinition the result definition that will hold the results
         *
         * @return a DefinitionReturn structure that holds the results for this criteria.
         */
        public DefinitionReturn Process(Target t, RES_DefinitionType resDefinition)
        {
            DefinitionReturn dr = null;

            //We have criteria so handle it
            if (criteria != null)
            {
                // The result node is created first so that the child nodes attach to it while the
                // criteria are processed.
                resDefinition.Criteria = new RES_CriteriaType(criteria);
                dr = criteria.Process(t, resDefinition.Criteria);
            }
            //If we have no criteria...
            else
            {
                // With no criteria, "inventory" in any case gives TRUE. Any other non-empty class
                // keeps the constructor's default result, and a missing or empty class gives
                // NOT_EVALUATED.
                dr = new DefinitionReturn();

                //And we're using the inventory class find out its the only 
                //class left (OVAL5.3 Schema enum) and say its a TRUE
                if (!String.IsNullOrEmpty(_class))
                {
                    if (_class.ToUpper() == "INVENTORY")
                        dr.result = OvalEnum.ResultEnumeration.TRUE_RESULT;
                }
                else
                    dr.result = OvalEnum.ResultEnumeration.NOT_EVALUATED_RESULT;
            }

            resDefinition._result = dr.result;

            return dr;
        }
    }

}
