/*
 * Holds one collected item: an id, a list of string values, a datatype, an existence status and a
 * dictionary of named child entities. Only Id is written as an XML attribute, and XmlSerializer
 * ignores the rest. Subclasses add typed entity properties, which GetEntityItemByFieldName reads
 * back by name through reflection.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Oval5.Items;
using static Oval5.OvalEnum;

namespace Oval5
{
	public class ItemEntity
	{
		[XmlAttribute("id")]
		public Int32 Id { get; set; }

		[XmlIgnore]
		public List<string> Values { get { return _values; } set { _values = value; } }
		private List<string> _values = new List<string>();

		[XmlIgnore]
		public Datatype DataType { get; set; }

		[XmlIgnore]
		public bool IsObjectEntity { get; set; }

		[XmlIgnore]
		public SCStatus Status { get; set; }

		[XmlIgnore]
		public Dictionary<string, ItemEntity> Elements { get; set; }

		public ItemEntity()
		{
		}

		public ItemEntity(Int32 id, string value, Datatype datatype, bool isObjectEntity, SCStatus status)
			: this()
		{
			Id = id;
			_values.Add(value);
			DataType = datatype;
			IsObjectEntity = isObjectEntity;
			Status = status;
			// Only this constructor creates Elements, so an instance built with the parameterless
			// constructor keeps it null.
			Elements = new Dictionary<string, ItemEntity>();
		}

		public List<EntityItemBaseType> GetEntityItemByFieldName(string fieldName)
		{
			List<EntityItemBaseType> L = new List<EntityItemBaseType>();
			object o = null;

			// All Properties of this class (specific)
			Type thisType = this.GetType();
			// GetProperty looks on the runtime type, so it finds a subclass's entity property. An
			// unknown name leaves o null and yields an empty list.
			System.Reflection.PropertyInfo pinfo = thisType.GetProperty(fieldName);
			if (pinfo != null)
				o = pinfo.GetValue(this, null);

			if (o is EntityItemAnyType)
				L.Add((EntityItemBaseType)o);
			if (o is List<EntityItemBaseType>)
				return (List<EntityItemBaseType>)o;
			if (o is List<EntityItemAnyType>)
			{
				List<EntityItemAnyType> tmpL = (List<EntityItemAnyType>)o;
				foreach (EntityItemAnyType obj in tmpL)
					L.Add((EntityItemBaseType)obj);
			}

			return L;
		}
	}
}
