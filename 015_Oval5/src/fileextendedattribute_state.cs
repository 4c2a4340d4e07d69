/*
 * Evaluates an OVAL unix state for extended file attributes against one collected item. Compare
 * first requires the item to be exactly a fileextendedattribute_item. It then checks each entity
 * the state sets, in the fixed order filepath, path, filename, attribute_name, value, through
 * oval_testType.StringValueCompare. Unset entities are skipped, the first result that is not TRUE
 * is returned at once, and any exception becomes ERROR with a log entry.
 */
using System;
using System.Xml.Serialization;
using System.Diagnostics;
using global::Common;
using global::Common.Target;
using pelsaTro.Common;
using Oval5.Items;

namespace Oval5
{
    /// <summary>
    /// Each entity property left null means the state places no constraint on that part of the
    /// item.
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
    [XmlRoot(Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix", IsNullable = false)]
    public class fileextendedattribute_state : oval_stateType
	{
        private EntityStateStringType m_filepath;
        public EntityStateStringType filepath
        {
            get { return m_filepath; }
            set { m_filepath = value; }
        }
        private EntityStateStringType m_path;
        public EntityStateStringType path
        {
            get { return m_path; }
            set { m_path = value; }
        }
        private EntityStateStringType m_filename;
        public EntityStateStringType filename
        {
            get { return m_filename; }
            set { m_filename = value; }
        }
        private EntityStateStringType m_attribute_name;
        public EntityStateStringType attribute_name
        {
            get { return m_attribute_name; }
            set { m_attribute_name = value; }
        }

        /// <summary>
        /// Held as an any-simple-type entity, yet Compare passes its text to the same string
        /// comparer as the other four entities.
        /// </summary>
        private EntityStateAnySimpleType m_value;
        public EntityStateAnySimpleType value
        {
            get { return m_value; }
            set { m_value = value; }
        }

        /// <summary>
        /// The result starts at TRUE, so a state with no entities set matches any item of the right
        /// type.
        /// </summary>
        public override OvalEnum.ResultEnumeration Compare(Target t, ItemEntity item)
        {
            OvalEnum.ResultEnumeration result = OvalEnum.ResultEnumeration.TRUE_RESULT;

            // This is an exact type test, so an instance of a class derived from
            // fileextendedattribute_item also yields ERROR. It runs outside the try block, so a
            // null item throws to the caller instead of returning ERROR.
            if (item.GetType() != typeof(fileextendedattribute_item))
            {
                return OvalEnum.ResultEnumeration.ERROR_RESULT;
            }

            // If the item lacks an entity that the state does set, reading its Value throws a
            // NullReferenceException, which the catch below turns into ERROR.
            try
            {
                fileextendedattribute_item fe_item = (fileextendedattribute_item)item;
                if (filepath != null)
                {
                    result = oval_testType.StringValueCompare(fe_item.filepath.Value,
                        filepath.text, filepath._operation);
                    // Short-circuit: if filepath compares to anything other than TRUE, that result
                    // is returned, and path, filename, attribute_name and value are never
                    // examined.
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                    {
                        return result;
                    }
                }

                if (path != null)
                {
                    result = oval_testType.StringValueCompare(fe_item.path.Value,
                        path.text, path._operation);

                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                    {
                        return result;
                    }
                }

                if (filename != null)
                {
                    result = oval_testType.StringValueCompare(fe_item.filename.Value,
                        filename.text, filename._operation);

                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                    {
                        return result;
                    }
                }

                if (attribute_name != null)
                {
                    result = oval_testType.StringValueCompare(fe_item.attribute_name.Value,
                        attribute_name.text, attribute_name._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                    {
                        return result;
                    }
                }

                if (value != null)
                {
                    result = oval_testType.StringValueCompare(fe_item.value.Value, value.text,
                        value._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                    {
                        return result;
                    }
                }
            }
            catch (Exception e)
            {
                result = OvalEnum.ResultEnumeration.ERROR_RESULT;
                // Logs the target's IP, this state's id and the full exception text, then the
                // method still returns ERROR rather than rethrowing.
                Log.Logger.TraceEvent(TraceEventType.Error, 0,
                    string.Format("fileextendedattribute_state({0}): " +
                    "Error Compare: StateID:{1}, Exception:{2}",
                    t.IP, id, e.ToString()));
            }

            return result;
        }
    }
}
