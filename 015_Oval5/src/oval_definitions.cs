using System;
using System.Xml.Serialization;
using Oval5.variables;
using global::Common.Target;
using System.Xml;
using pelsaTro.Common;
using RetHelper;
using Oval5.Results;

namespace Oval5
{
    /// <summary>
    /// The ovalDefinitionsType provides a container for the Definitions, Tests, Objects, States and Variables Types. The Definitions, Tests, States, Objects and Variables elements in turn serve as containers for all components of a particular OVAL Definition. All children of the ovalDefinitionsType element are optional. Note that it is still necessary, however, to include at least one element, such as the definitions type which defines the root OVAL Definition. 
    /// </summary>
    [XmlRoot("oval_definitions", Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5", IsNullable = false)]
    public class oval_definitions
    {
        /// <summary>
        /// Placed in the XSI namespace so the xsi:schemaLocation attribute is read and written back
        /// unchanged.
        /// </summary>
        [XmlAttribute(DataType = "string", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
        public string schemaLocation { get; set; }

        private GeneratorType _generator;

        public GeneratorType generator
        {
            get { return _generator; }
            set { _generator = value; }
        }

        /// <summary>
        /// Specification of OVAL Definitions 
        /// </summary>
        private DefinitionsType _definitions = null;

        /// <summary>
        /// Specification of OVAL Definitions 
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("definitions", typeof(DefinitionsType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5")]
        public DefinitionsType definitions
        {
            get
            {
                return _definitions;
            }
            set
            {
                _definitions = value;
            }
        }

        /// <summary>
        /// Specification of OVAL Tests 
        /// </summary>
        public TestsType tests { get; set; }

        /// <summary>
        /// Specification of OVAL Objects 
        /// </summary>
        private ObjectsType _objects = null;

        /// <summary>
        /// Specification of OVAL Objects 
        /// </summary>
        public ObjectsType objects
        {
            get
            {
                return _objects;
            }
            set
            {
                _objects = value;
            }
        }

        /// <summary>
        /// Specification of OVAL States 
        /// </summary>
        private StatesType _states = null;
        /// <summary>
        /// Specification of OVAL States 
        /// </summary>
        public StatesType states
        {
            get
            {
                return _states;
            }
            set
            {
                _states = value;
            }
        }

        /// <summary>
        /// Specification of OVAL Variables 
        /// </summary>
        private VariablesType _variables;
        /// <summary>
        /// Specification of OVAL Variables 
        /// </summary>
        public VariablesType variables
        {
            get
            {
                return _variables;
            }
            set
            {
                _variables = value;
            }
        }

        /// <summary>
        /// Looks up one definition by id, adds its entry to the current system's results, and
        /// processes it. An unknown id gives NOT_APPLICABLE_RESULT without touching the results
        /// document.
        /// </summary>
        public static DefinitionReturn Process_Definition(Target t, string def)
        {
            try
            {
                // Throws InvalidCastException if the current results document is not an
                // Oval5ResDoc. The general catch below turns that into UNKNOWN_RESULT.
                Oval5ResDoc doc = (Oval5ResDoc)t.oval_CurrentResultsDoc;

                DefinitionType d = Oval5DefDoc.GetOvalDef(t, def);
                if (d != null)
                {
                    SystemType s = doc.o_res.results.GetSystem(t);
                    // The results entry is created before processing so that d.Process can fill it
                    // in.
                    RES_DefinitionType r = s.Definitions.AddDefinition(d);
                    DefinitionReturn dr = d.Process(t, r);

                    return dr;
                }
                else
                {
                    //Id ran when identified a CPE cdf:product with no Oval5 defs
                    return new DefinitionReturn(OvalEnum.ResultEnumeration.NOT_APPLICABLE_RESULT);
                }

            }
            catch (ScanPausedException)
            {
                // Rethrown so that a paused scan reaches the caller instead of being reported as
                // an unknown result.
                throw;
            }
            catch (Exception e)
            {
                Log.writeline(Log.EventType.ERROR, Log.ModuleType.OVAL5, e.Message);
                Log.writeline(Log.EventType.ERROR, Log.ModuleType.OVAL5, e.StackTrace);

                // Any other failure is logged and reported as UNKNOWN_RESULT rather than thrown.
                return new DefinitionReturn(OvalEnum.ResultEnumeration.UNKNOWN_RESULT);
            }

        }

        /// <summary>
        /// Needs definitions and its DefinitionList to be non-null, or a NullReferenceException is
        /// thrown. There is no try/catch, so an exception from one definition, including
        /// ScanPausedException, stops the loop and propagates.
        /// </summary>
        public bool Process_Definitions(Target t)
        {
            Oval5ResDoc doc = (Oval5ResDoc)t.oval_CurrentResultsDoc;
            SystemType s = doc.o_res.results.GetSystem(t);
            bool ret = false;

            foreach (Oval5.DefinitionType d in this.definitions.DefinitionList)
            {
                RES_DefinitionType r = s.Definitions.AddDefinition(d);
                // Only the result is kept from DefinitionReturn; its message codes and strings are
                // dropped.
                r._result = d.Process(t, r).result;
            }
            return ret;
        }

        /// <summary>
        /// Resolves DocInsert's in the OVAL Document
        /// </summary>
        /// <returns></returns>
        public bool Resolve(Target t)
        {
            // The current document must be an Oval5DefDoc; otherwise the cast throws and nothing
            // is registered.
            Oval5DefDoc od = (Oval5DefDoc)t.oval_CurrentDoc;

            //DEFINITIONS GO HERE
            if (this._definitions != null)
            {
                if (this._definitions.DefinitionList != null)
                {
                    foreach (DefinitionType d in this._definitions.DefinitionList)
                    {
                        // Every definition, object, state, variable and test is handed to
                        // PutOvalItem in that group order. An absent group, or an absent list
                        // inside one, is skipped.
                        od.PutOvalItem(t, d);
                    }
                }
            }

            //OBJECTS GO HERE
            if (this._objects != null)
            {
                if (this._objects.oval_objects != null)
                {
                    foreach (oval_objectType o in this._objects.oval_objects)
                    {
                        od.PutOvalItem(t, o);
                    }
                }
            }

            //STATES GO HERE
            if (this._states != null)
            {
                if (this._states.oval_states != null)
                {
                    foreach (oval_stateType s in this._states.oval_states)
                    {
                        od.PutOvalItem(t, s);
                    }
                }
            }

            //VARIABLES GO HERE
            if (this._variables != null)
            {
                if (this._variables.oval_variables != null)
                {
                    foreach (oval_variableType v in this._variables.oval_variables)
                    {
                        od.PutOvalItem(t, v);
                    }
                }
            }

            //TESTS GO HERE
            if (this.tests != null)
            {
                if (this.tests.oval_tests != null)
                {
                    foreach (oval_testType tt in this.tests.oval_tests)
                    {
                        od.PutOvalItem(t, tt);
                    }
                }
            }

            // Always returns true; failures show up only as exceptions from the cast or from
            // PutOvalItem.
            return true;
        }
    }
}
