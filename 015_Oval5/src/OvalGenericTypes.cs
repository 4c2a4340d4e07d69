/*
 * Models OVAL objects for XML serialization and turns an object's set element into a dictionary of
 * collected items keyed by string. Collect runs subclass collection only when the scan monitor
 * allows it, and CollectSet stores the result of ProcessSet as the object's collected items.
 * ProcessSet either recurses through nested sets or, for a simple set, looks up at most two
 * referenced objects, collects each and filters their items by state. It then combines the two
 * results with Union, Intersection or Compelement according to the set operator.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using global::Common.Target;
using static Oval5.OvalEnum;
using RetHelper;
using pelsaTro.Common;

namespace Oval5
{
	/// <summary>
	/// OvalGenericItem is the generic abstract base class for objects and states.
	/// </summary>
	public abstract class OvalGenericItem
	{
		#region Properties

		/// <summary>
		/// Backing fields are protected so subclasses can set them directly; XmlSerializer writes
		/// the public properties as attributes named id, comment and version.
		/// </summary>
		protected string _id;
		[XmlAttribute(DataType = "ID")]
		public string id { get { return _id; } set { _id = value; } }

		protected string _comment;
		[XmlAttribute(DataType = "string")]
		public string comment { get { return _comment; } set { _comment = value; } }

		protected int _version;
		[XmlAttribute(DataType = "int")]
		public int version { get { return _version; } set { _version = value; } }

		#endregion
	}

	/// <summary>
	/// Represents the oval_objectType for the Oval XML Schema.
	/// </summary>
	public abstract  class oval_objectType : OvalGenericItem
	{
		#region Properties

		private SetType _set;
		[XmlElement("set", typeof(SetType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5")]
		public SetType myset { get { return _set; } set { _set = value; } }

		/// <summary>
		/// Holds the items this object found, keyed by string; it starts empty in the constructor,
		/// CollectSet replaces it wholesale, and ProcessSet reads it after calling Collect on
		/// referenced objects.
		/// </summary>
		protected Dictionary<string, ItemEntity> collectedItems;
		[XmlIgnore]
		public Dictionary<string, ItemEntity> CollectedItems { get { return collectedItems; } }

		private NotesType _notes;
		[XmlElement("notes", typeof(NotesType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5")]
		public NotesType notes { get { return _notes; } set { _notes = value; } }

		#endregion

		#region Constructor

		protected oval_objectType() : base()
		{
			collectedItems = new Dictionary<string, ItemEntity>();
		}

		#endregion

		#region Functions

		/// <summary>
		/// Subclasses do the actual item gathering here; callers go through Collect so the scan
		/// status check runs first.
		/// </summary>
		protected abstract OvalEnum.Flag DoCollect(Target t, DefinitionReturn dr);
		public OvalEnum.Flag Collect(Target t, DefinitionReturn dr)
		{
			// For any status other than Continue nothing is collected, and ScanPausedException
			// carries the current status out to the caller.
			if (ScanMonitor.ScanStatus == RetHelper.RetHelper.ScanWindowAction.Continue)
				return DoCollect(t, dr);
			else
				throw new ScanPausedException(ScanMonitor.ScanStatus);
		}

		public OvalEnum.Flag CollectSet(Target t, DefinitionReturn dr)
		{
			// The previous contents of collectedItems are discarded, and COMPLETE_FLAG is returned
			// whatever the set produced.
			collectedItems = ProcessSet(myset, t, dr);
			return OvalEnum.Flag.COMPLETE_FLAG;
		}

		public static Dictionary<string, ItemEntity> ProcessSet(SetType setType, global::Common.Target.Target t, DefinitionReturn dr)
		{   
			Dictionary<string, ItemEntity> collectedItemsFromFilters = new Dictionary<string, ItemEntity>();
			Dictionary<string, ItemEntity> collectedSet1 = null;
			Dictionary<string, ItemEntity> collectedSet2 = null;


			//simple
			if (setType.IsSimpleSet())
			{
				// Each referenced object is collected before filtering, because ApplyFilters reads
				// the CollectedItems that collection fills.
				oval_objectType oval_object = Oval5DefDoc.GetOvalObject(t, setType.object_reference[0]);
				oval_object.Collect(t, dr);
				collectedItemsFromFilters = ApplyFilters(setType, t, oval_object.CollectedItems);
				collectedSet1 = ApplyFilters(setType, t, oval_object.CollectedItems);

				// Only the first two references are used; with a single reference collectedSet2
				// stays null.
				if (setType.object_reference.Count > 1)
				{
					oval_objectType oval_object2 = Oval5DefDoc.GetOvalObject(t, setType.object_reference[1]);
					oval_object2.Collect(t, dr);
					collectedSet2 = ApplyFilters(setType, t, oval_object2.collectedItems);
				}
			}
			else
			{
				// A nested set is evaluated recursively to a dictionary, and only the first two
				// child sets are read.
				collectedSet1 = ProcessSet(setType.myset[0], t, dr);
				if (setType.myset.Length > 1)
					collectedSet2 = ProcessSet(setType.myset[1], t, dr);
			}

			//process if it is complex..
			switch (setType._set_operator)
			{
				// For any other operator the result is whatever was assigned before the switch:
				// the filtered first object for a simple set, or an empty dictionary for nested
				// sets.
				case OvalEnum.SetOperator.UNION_SET_OPERATOR:
					collectedItemsFromFilters = Union(collectedSet1, collectedSet2);
					break;
				case OvalEnum.SetOperator.COMPLEMENT_SET_OPERATOR:
					collectedItemsFromFilters = Compelement(collectedSet1, collectedSet2);
					break;
				case OvalEnum.SetOperator.INTERSECTION_SET_OPERATOR:
					collectedItemsFromFilters = Intersection(collectedSet1, collectedSet2);
					break;
				default:
					break;
			}
			return collectedItemsFromFilters;
		}

		public static Dictionary<string, ItemEntity> ApplyFilters(SetType set, Target t, Dictionary<string, ItemEntity> collectedSet)
		{
			// there are no filters so return set transparently
			if (set.filter == null || set.filter.Count == 0)
				return collectedSet;

			Dictionary<string, ItemEntity> setWithFiltersApplied = new Dictionary<string, ItemEntity>();

			List<string> filterIdentifiers = set.filter;
			List<oval_stateType> filterStates = new List<oval_stateType>();
			// Each filter id is resolved to a state once, before the loop, so every item is
			// compared against the same list.
			foreach (string filterObjId in filterIdentifiers)
				filterStates.Add(Oval5DefDoc.GetOvalState(t, filterObjId));

			// an item stays only when it matches none of the filters
			foreach (KeyValuePair<string, ItemEntity> kvp in collectedSet)
				if (filterStates.TrueForAll(filterState => filterState.Compare(t, kvp.Value) == ResultEnumeration.FALSE_RESULT))
					setWithFiltersApplied.Add(kvp.Key, kvp.Value);

			return setWithFiltersApplied;
		}

		/// <summary>
		/// On a key present in both sets, the entity from collectedSet1 is kept; for example {a,b}
		/// and {b,c} give a and b from the first set, plus c. A null argument contributes nothing.
		/// </summary>
		public static Dictionary<string, ItemEntity> Union(Dictionary<string, ItemEntity> collectedSet1, Dictionary<string, ItemEntity> collectedSet2)
		{
			Dictionary<string, ItemEntity> retDictionary = new Dictionary<string, ItemEntity>();

			if (collectedSet1 != null)
				foreach (string id in collectedSet1.Keys)
					if (!retDictionary.ContainsKey(id))
						retDictionary.Add(id, collectedSet1[id]);
			if (collectedSet2 != null)
				foreach (string id in collectedSet2.Keys)
					if (!retDictionary.ContainsKey(id))
						retDictionary.Add(id, collectedSet2[id]);

			return retDictionary;
		}
		/// <summary>
		/// Keeps keys present in both sets and takes the entity from collectedSet1 when both loops
		/// could add it; {a,b} and {b,c} give only b. A null collectedSet2 yields an empty result.
		/// </summary>
		public static Dictionary<string, ItemEntity> Intersection(Dictionary<string, ItemEntity> collectedSet1, Dictionary<string, ItemEntity> collectedSet2)
		{
			Dictionary<string, ItemEntity> retDictionary = new Dictionary<string, ItemEntity>();

			foreach (string id in collectedSet1.Keys)
				if (collectedSet2 != null && collectedSet2.ContainsKey(id) && !retDictionary.ContainsKey(id))
					retDictionary.Add(id, collectedSet1[id]);
			if (collectedSet2 != null)
				foreach (string id in collectedSet2.Keys)
					if (collectedSet1.ContainsKey(id) && !retDictionary.ContainsKey(id))
						retDictionary.Add(id, collectedSet2[id]);

			return retDictionary;
		}
		/// <summary>
		/// Keeps keys of collectedSet1 that are absent from collectedSet2; {a,b} against {b,c}
		/// gives a. If either argument is null, the result is empty.
		/// </summary>
		public static Dictionary<string, ItemEntity> Compelement(Dictionary<string, ItemEntity> collectedSet1, Dictionary<string, ItemEntity> collectedSet2)
		{
			Dictionary<string, ItemEntity> retDictionary = new Dictionary<string, ItemEntity>();

			if (collectedSet1 != null && collectedSet2 != null)
				foreach (string id in collectedSet1.Keys)
					if (!collectedSet2.ContainsKey(id) && !retDictionary.ContainsKey(id))
						retDictionary.Add(id, collectedSet1[id]);

			return retDictionary;
		}


		#endregion
	}
}
