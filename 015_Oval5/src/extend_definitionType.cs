/*
 * Models an extend_definition element, whose definition_ref, comment and negate values are XML
 * attributes. Resolve looks up the referenced definition through the target's current document and
 * returns that definition's criteria.
 */
using System;
using System.Xml.Serialization;
using pelsaTro.Common;
using global::Common.Target;

namespace Oval5
{
    public class extend_definitionType
    {
        #region Serializable Values

        protected string _definition_ref;

        [XmlAttribute(DataType = "string")]
        public string definition_ref
        {
            get { return _definition_ref; }
            set { _definition_ref = value; }
        }

        protected string _comment;
        [XmlAttribute(DataType = "string")]
        public string comment
        {
            get { return _comment; }
            set { _comment = value; }
        }

        /// <summary>
        /// Resolve ignores this flag; CriteriaType.CycleExtendedDefinition applies it to the
        /// processed result instead.
        /// </summary>
        protected bool _negate;

        [XmlAttribute(DataType = "boolean")]
        public bool negate
        {
            get { return _negate; }
            set { _negate = value; }
        }

        #endregion

        /*
         * Resolves this extend_definition in the given Target.
         * 
         * @param t the target to resolve this in.
         * 
         * @return the CriteriaType instance it links to is returned, or null
         * if an error occurred.
         */
        public CriteriaType Resolve(Target t)
        {
            try
            {
                // With no reference there is nothing to look up, and the method falls through to
                // return null.
                if (_definition_ref != null)
                {
                    DefinitionType od = Oval5DefDoc.GetOvalDef(t, _definition_ref);
                    // An unknown id or a definition without criteria also yields null, so
                    // CriteriaType.Resolve adds nothing to its expanded list.
                    if (od != null && od.criteria != null)
                    {
                        return od.criteria;
                    }
                }
            }
            catch (Exception e)
            {
                // Lookup exceptions are logged, not rethrown, and the caller sees null.
                Log.writeline(1, 1, e.ToString());
            }
            return null;
        }
    }

}
