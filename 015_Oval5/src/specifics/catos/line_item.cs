using System;
using System.Xml.Serialization;
using global::Common.Target;
using Oval5.Items;
using static Oval5.OvalEnum;

namespace Oval5.specifics.catos
{
	/// <summary>
	/// line_item represents a line in the output of a CatOS 'Show' command if available.
	/// </summary>
	[Serializable]
	[XmlType(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#catos")]
	[XmlRoot(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#catos", IsNullable = false)]
	public class line_item : ItemEntity
	{
		/// <summary>
		/// Each item is one output line. The data is held in config_line, while the base value
		/// stays empty.
		/// </summary>
		public EntityItemStringType show_subcommand { get; set; }
		public EntityItemStringType config_line { get; set; }

		public line_item() : base() { }
		/// <summary>
		/// line_object calls this with an empty value and EXISTS status.
		/// </summary>
		public line_item(Int32 id, string value, Datatype datatype, bool isObjectEntity, SCStatus status)
			: base(id, value, datatype, isObjectEntity, status) { }
	}
}
