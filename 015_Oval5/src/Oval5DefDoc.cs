using System;
using System.Collections.Generic;

using pelsaTro.Common;
using global::Common;
using global::Common.Target;

namespace Oval5
{
    /// <summary>
    /// Wraps one definitions file. It holds an id-to-item map that the static getters reach through
    /// the target's current document.
    /// </summary>
    public class Oval5DefDoc : IeEyeDoc
    {
        private String fileName;
        public oval_definitions o_def;
        /// <summary>
        /// Keyed by item id. The first item registered for an id wins.
        /// </summary>
        Dictionary<String, OvalGenericItem> OvalItems = new Dictionary<string, OvalGenericItem>();

        public void SetFilename(String s) { fileName = s; }

        public Oval5DefDoc(String filename) { fileName = filename; }

        public String FileName { get { return fileName; } }

        /// <summary>
        /// Load a definition XML resource.
        /// </summary>
        /// <param name="t">The target which will process the resource.</param>
        public Boolean load(Target t)
        {
            try
            {
                // Any exception from reading or resolving is logged, and false is returned. o_def
                // may still hold the loaded data if resolve threw.
                o_def = (oval_definitions)XMLFreeze.Thaw(fileName, typeof(oval_definitions));
                return resolve(t);
            }
            catch (Exception e)
            {
                Log.writeline(1, 1, e.ToString());
            }
            return false;
        }

        /// <summary>
        /// Resolve any cross-references within the OVAL XML resource.
        /// </summary>
        /// <param name="target">The target the definitions' object which <see cref="load"/> has loaded.</param>
        /// <returns>True, in the case that the resolution of the definitions is successful; False otherwise.</returns>
        public Boolean resolve(Target target)
        {
            // False only when nothing is loaded, because the outcome of o_def.Resolve is not
            // checked.
            if (o_def != null)
            {
                o_def.Resolve(target);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Process the state variables of this scan.
        /// </summary>
        /// <param name="t">The target this document will check.</param>
        public Boolean Process(Target t)
        {
            // Needs load or Create to have set o_def first, or this throws. It always returns true
            // otherwise.
            o_def.Process_Definitions(t);
            return true;
        }

        /// <summary>
        /// Process the state variables of a specific definition $x.
        /// </summary>
        /// <param name="t">the target this document will check.</param>
        /// <param name="x">the name of the definition for which variables will be processed.</param>
        /// <returns>the result of the processing of the definition in question.</returns>
        public static DefinitionReturn process_definition(Target t, string x)
        {
            return oval_definitions.Process_Definition(t, x);
        }

        /// <summary>
        /// Saves any changes to the XML resource.
        /// </summary>
        /// <returns>True, if the changes are saved and no exceptions are thrown; False otherwise.</returns>
        public Boolean Save()
        {
            try
            {
                return XMLFreeze.Freeze(fileName, o_def, null, null);
            }
            catch (Exception e)
            {
                Log.writeline(1, 1, e.ToString());
            }
            return false;
        }

        /// <summary>
        /// Creates a new XML definitions file.
        /// </summary>
        /// <returns>True, if the underlying data structure is valid; False otherwise.</returns>
        public Boolean Create()
        {
            o_def = new oval_definitions();
            return true;
        }

        /// <summary>
        /// Gets the item with the given ID, or null if it is not known.
        /// </summary>
        /// <param name="id"></param>
        public OvalGenericItem GetOvalItem(String id)
        {
            // A null id throws, because Dictionary does not accept null keys.
            if (OvalItems.ContainsKey(id))
            {
                OvalGenericItem myreturn;
                OvalItems.TryGetValue(id, out myreturn);

                return myreturn;
            }
            return null;
        }

        /// <summary>
        /// Adds the given item unless an item with its ID is already known.
        /// </summary>
        /// <param name="ogi"></param>
        public Boolean PutOvalItem(Target t, OvalGenericItem ogi)
        {
            // A duplicate id is ignored and still returns true. A null ogi.id throws.
            if (!OvalItems.ContainsKey(ogi.id))
                OvalItems.Add(ogi.id, ogi);
            return true;

        }

        /// <summary>
        /// Gets the state with the given ID.
        /// </summary>
        /// <param name="t"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public static oval_stateType GetOvalState(Target t, String id)
        {
            // The current document must be an Oval5DefDoc, or the as-cast gives null and the
            // lookup throws. The cast below throws if the id belongs to another item type, but an
            // unknown id gives null.
            Oval5DefDoc myDoc = t.oval_CurrentDoc as Oval5DefDoc;
            return (oval_stateType)myDoc.GetOvalItem(id);
        }

        /// <summary>
        /// Gets the test with the given ID.
        /// </summary>
        /// <param name="t"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public static oval_testType GetOvalTest(Target t, String id)
        {
            Oval5DefDoc myDoc = t.oval_CurrentDoc as Oval5DefDoc;
            return (oval_testType)myDoc.GetOvalItem(id);
        }

        /// <summary>
        /// Gets the object with the given ID.
        /// </summary>
        /// <param name="t"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public static oval_objectType GetOvalObject(Target t, String id)
        {
            Oval5DefDoc myDoc = t.oval_CurrentDoc as Oval5DefDoc;
            return (oval_objectType)myDoc.GetOvalItem(id);
        }

        /**
         * Gets the definition with the given ID or null if
         * it doesn't exist.
         */
        public static DefinitionType GetOvalDef(Target t, String id)
        {
            Oval5DefDoc myDoc = t.oval_CurrentDoc as Oval5DefDoc;
            return (DefinitionType)myDoc.GetOvalItem(id);
        }

        /**
         * Gets the variable with the given ID or null if
         * it doesn't exist.
         */
        public static variables.oval_variableType GetOvalVar(Target t, String id)
        {
            Oval5DefDoc myDoc = t.oval_CurrentDoc as Oval5DefDoc;
            return (variables.oval_variableType)myDoc.GetOvalItem(id);
        }
    }

}
