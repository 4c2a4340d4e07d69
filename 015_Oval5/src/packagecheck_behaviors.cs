/*
 * Holds three boolean options that serialize as XML attributes, each false unless set. The
 * DefaultValue(false) marks let XmlSerializer omit an attribute that is still false. The
 * constructor sets the same defaults, so a missing attribute reads back as false.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Oval5
{
	[Serializable]
	[XmlType(Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#solaris")]
	public class packagecheck_behaviors
	{
		private bool m_fileattributes_only;
		private bool m_filecontents_only;
		private bool m_no_volatileeditable;


		public packagecheck_behaviors()
		{
			m_fileattributes_only = false;
			m_filecontents_only = false;
			m_no_volatileeditable = false;
		}

		[XmlAttribute]
		[DefaultValue(false)]
		public bool fileattributes_only { get { return m_fileattributes_only; } set { m_fileattributes_only = value; } }
		[XmlAttribute]
		[DefaultValue(false)]
		public bool filecontents_only { get { return m_filecontents_only; } set { m_filecontents_only = value; } }
		[XmlAttribute]
		[DefaultValue(false)]
		public bool no_volatileeditable { get { return m_no_volatileeditable; } set { m_no_volatileeditable = value; } }
	}//class
}//namespace
