/*
 * Defines the serializable item record for shadow account data on Unix. It holds one entity per
 * field and has no collection or comparison logic.
 */
using System;
using System.Xml.Serialization;
using Oval5.FileFinders;
using global::Common;
using global::Common.Target;
using Oval5.Common;
using Oval5.Items;
namespace Oval5
{
	/// <summary>
	/// Serialized in the unix system-characteristics namespace; null properties are left out of the
	/// XML.
	/// </summary>
	[XmlRoot(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#unix", IsNullable = false), XmlType(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#unix")]
	[Serializable]
	public class shadow_item : ItemEntity
	{
		/// <summary>
		/// XmlSerializer creates items through this parameterless constructor.
		/// </summary>
		public shadow_item() { }
		/// <summary>
		/// Forwards the id, value, datatype, object-entity flag and status to ItemEntity unchanged.
		/// </summary>
		public shadow_item(int id, string value, OvalEnum.Datatype datatype, bool isObjectEntity, OvalEnum.SCStatus status)
			: base(id, value, datatype, isObjectEntity, status) { }
		private Oval5.Items.EntityItemStringType m_username;
		public Oval5.Items.EntityItemStringType username
		{
			get { return m_username; }
			set { m_username = value; }
		}

		private Oval5.Items.EntityItemStringType m_password;
		public Oval5.Items.EntityItemStringType password
		{
			get { return m_password; }
			set { m_password = value; }
		}

		/// <summary>
		/// chg_lst through exp_date are integer entities, while username, password and flag are
		/// string entities.
		/// </summary>
		private Oval5.Items.EntityItemIntType m_chg_lst;
		public Oval5.Items.EntityItemIntType chg_lst
		{
			get { return m_chg_lst; }
			set { m_chg_lst = value; }
		}

		private Oval5.Items.EntityItemIntType m_chg_allow;
		public Oval5.Items.EntityItemIntType chg_allow
		{
			get { return m_chg_allow; }
			set { m_chg_allow = value; }
		}

		private Oval5.Items.EntityItemIntType m_chg_req;
		public Oval5.Items.EntityItemIntType chg_req
		{
			get { return m_chg_req; }
			set { m_chg_req = value; }
		}

		private Oval5.Items.EntityItemIntType m_exp_warn;
		public Oval5.Items.EntityItemIntType exp_warn
		{
			get { return m_exp_warn; }
			set { m_exp_warn = value; }
		}

		private Oval5.Items.EntityItemIntType m_exp_inact;
		public Oval5.Items.EntityItemIntType exp_inact
		{
			get { return m_exp_inact; }
			set { m_exp_inact = value; }
		}

		private Oval5.Items.EntityItemIntType m_exp_date;
		public Oval5.Items.EntityItemIntType exp_date
		{
			get { return m_exp_date; }
			set { m_exp_date = value; }
		}

		private Oval5.Items.EntityItemStringType m_flag;
		public Oval5.Items.EntityItemStringType flag
		{
			get { return m_flag; }
			set { m_flag = value; }
		}

		/// <summary>
		/// Uses its own entity type rather than a string entity.
		/// </summary>
		private Oval5.Items.EntityItemEncryptMethodType m_encrypt_method;
		public Oval5.Items.EntityItemEncryptMethodType encrypt_method
		{
			get { return m_encrypt_method; }
			set { m_encrypt_method = value; }
		}
	}
}
