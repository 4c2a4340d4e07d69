/*
 * Collects result definitions in a dictionary keyed by definition id and shows them to
 * XmlSerializer as a list. AddDefinition is a get-or-create call. It builds the results entry from
 * a definitions-side DefinitionType the first time an id is seen, and returns that same entry on
 * later calls with the same id.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using pelsaTro.Common;

namespace Oval5.Results
{
	[Serializable]
	[XmlTypeAttribute()]
	public class RES_DefinitionsType
	{
		private Dictionary<string, RES_DefinitionType> _definitionList = new Dictionary<string, RES_DefinitionType>();

		/// <summary>
		/// Contains a collection of OVAL Results Definition Schema Types.
		///  Internal logic uses the dictionary list.
		/// </summary>
		[XmlElement("definition", typeof(RES_DefinitionType), Namespace = "http://oval.mitre.org/XMLSchema/oval-results-5")]
		public List<RES_DefinitionType> Definitions
		{
			get
			{
				// Each get returns a fresh copy of the dictionary's values, so changes to the
				// returned list do not reach _definitionList.
				List<RES_DefinitionType> defsToReturn = new List<RES_DefinitionType>(_definitionList.Count);
				defsToReturn.AddRange(_definitionList.Values);
				return defsToReturn;
			}
			set
			{
				// Assigning this property empties _definitionList. The entries of the assigned
				// list are not stored.
				_definitionList.Clear();
			}
		}

		public RES_DefinitionType AddDefinition(Oval5.DefinitionType def)
		{
			RES_DefinitionType defToReturn;
			// On a repeated id the existing entry is returned unchanged. Its version is not
			// refreshed from def, so a later DefinitionType with the same id but version 3 still
			// yields the entry created with the first version.
			if (!_definitionList.ContainsKey(def.id))
			{
				defToReturn = new RES_DefinitionType(def.id, def.version);
				_definitionList.Add(def.id, defToReturn);
			}
			else
			{
				defToReturn = _definitionList[def.id];
			}
			return defToReturn;
		}
	}
}
