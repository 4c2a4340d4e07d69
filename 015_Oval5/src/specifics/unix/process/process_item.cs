/*
 * Holds the values gathered for one Unix process as an OVAL system-characteristics item. The
 * values sit in private fields behind public read/write properties, which XmlSerializer uses to
 * write and read the item under the unix namespace set by the attributes. Each property passes
 * values through with no checks, so any of them may stay null when a value was not gathered.
 */
using System;
using System.Xml.Serialization;
using Oval5.Items;

namespace Oval5.specifics.unix.process
{
    [Serializable()]
    [XmlRoot(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#unix", IsNullable = false)]
    [XmlType(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#unix")]
    public class process_item : ItemEntity
    {
        #region properties
        /// <summary>
        /// The integer attributes (pid, ppid, priority, ruid, user_id) use the int entity type, and
        /// every other attribute is carried as a string entity.
        /// </summary>
        private EntityItemStringType m_command;
        private EntityItemStringType m_exec_time;
        private EntityItemIntType m_pid;
        private EntityItemIntType m_ppid;
        private EntityItemIntType m_priority;
        private EntityItemIntType m_ruid;
        private EntityItemStringType m_scheduling_class;
        private EntityItemStringType m_start_time;
        private EntityItemStringType m_tty;
        private EntityItemIntType m_user_id;
        #endregion

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to rebuild an item when reading
        /// XML.
        /// </summary>
        public process_item()
            : base()
        { }

        /// <summary>
        /// Passes id, value, datatype, object-entity flag and status straight to ItemEntity and
        /// sets no process attribute, so the caller fills them in afterwards through the
        /// properties.
        /// </summary>
        public process_item(int id, string value, OvalEnum.Datatype datatype, bool isObjectEntity, OvalEnum.SCStatus status)
            : base(id, value, datatype, isObjectEntity, status)
        { }

        #region XML Serialization

        public EntityItemStringType command
        {
            get { return this.m_command; }
            set { this.m_command = value; }
        }

        public EntityItemStringType exec_time
        {
            get { return this.m_exec_time; }
            set { this.m_exec_time = value; }
        }

        public EntityItemIntType pid
        {
            get { return this.m_pid; }
            set { this.m_pid = value; }
        }

        public EntityItemIntType ppid
        {
            get { return this.m_ppid; }
            set { this.m_ppid = value; }
        }

        public EntityItemIntType priority
        {
            get { return this.m_priority; }
            set { this.m_priority = value; }
        }

        public EntityItemIntType ruid
        {
            get { return this.m_ruid; }
            set { this.m_ruid = value; }
        }

        public EntityItemStringType scheduling_class
        {
            get { return this.m_scheduling_class; }
            set { this.m_scheduling_class = value; }
        }

        public EntityItemStringType start_time
        {
            get { return this.m_start_time; }
            set { this.m_start_time = value; }
        }

        public EntityItemStringType tty
        {
            get { return this.m_tty; }
            set { this.m_tty = value; }
        }

        public EntityItemIntType user_id
        {
            get { return this.m_user_id; }
            set { this.m_user_id = value; }
        }

        #endregion
    }
}
