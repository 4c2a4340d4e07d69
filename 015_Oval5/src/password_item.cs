/*
 * Holds one collected account record as system-characteristics entities. password_object fills it
 * from the seven colon-separated fields of a passwd line, and password_state.Compare reads it.
 * Each property wraps a private backing field with no extra logic. user_id and group_id are int
 * entities and stay null when their text did not parse as a number.
 */
using System;
using System.Xml.Serialization;

using OvalEnum = Oval5.OvalEnum;
using Oval5.Items;

namespace Oval5
{
	/// <summary>
	/// Serialized into the unix system-characteristics namespace, not the definitions namespace
	/// used by the state.
	/// </summary>
	[XmlRoot(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#unix", IsNullable = false)]
	[Serializable]
	[XmlType(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#unix")]
    public class password_item : ItemEntity
	{
        #region Private data members
		private EntityItemStringType m_username;
		private EntityItemStringType m_password;
		private EntityItemIntType m_user_id;
		private EntityItemIntType m_group_id;
		private EntityItemStringType m_gcos;
		private EntityItemStringType m_home_dir;
        private EntityItemStringType m_login_shell;
		#endregion
		
		#region Constructors
		/// <summary>
		/// Parameterless constructor, which XmlSerializer needs to create instances.
		/// </summary>
		public password_item(){ }
		/// <summary>
		/// Passes id, value, datatype, the object-entity flag and status straight to ItemEntity.
		/// </summary>
		public password_item(
            int id, string value, OvalEnum.Datatype datatype, bool isObjectEntity, OvalEnum.SCStatus status) :
            base(id, value, datatype, isObjectEntity, status){ }
        #endregion

        #region Public properties
        public EntityItemStringType username
        {
            get { return m_username; }
            set { m_username = value; }
        }
        public EntityItemStringType password
        {
            get { return m_password; }
            set { m_password = value; }
        }
        public EntityItemIntType user_id
        {
            get { return m_user_id; }
            set { m_user_id = value; }
        }
        public EntityItemIntType group_id
        {
            get { return m_group_id; }
            set { m_group_id = value; }
        }
        public EntityItemStringType gcos
        {
            get { return m_gcos; }
            set { m_gcos = value; }
        }
        public EntityItemStringType home_dir
        {
            get { return m_home_dir; }
            set { m_home_dir = value; }
        }
        public EntityItemStringType login_shell
        {
            get { return m_login_shell; }
            set { m_login_shell = value; }
        }
        #endregion
	}
}
