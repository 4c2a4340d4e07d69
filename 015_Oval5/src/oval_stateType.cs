/*
 * Base for OVAL states, which test collected items against expected values. A subclass supplies
 * the per-item Compare. The virtual Compare walks an object's collected items, compares only those
 * whose status is EXISTS_STATUS, and appends each result to ResultEnumerations. The shown code
 * never clears that list, so repeated calls accumulate results. getResult is a shared helper that
 * parses both strings according to a datatype name and passes them to the matching oval_testType
 * comparer. The combining operator defaults to AND and can be set by name through myoperator.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using pelsaTro.Common;
using global::Common.Target;
using static Oval5.OvalEnum;

namespace Oval5
{
	public abstract class oval_stateType : OvalGenericItem
	{
		#region Properties
		[XmlElement("notes", typeof(NotesType), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5")]
		public NotesType notes { get; set; }

		protected string _currentTestId;
		[XmlIgnore]
		public string CurrentTestId { get { return _currentTestId; } set { _currentTestId = value; } }

		[XmlIgnore]
		public OvalEnum.Operator _operator;

		[XmlIgnore]
		public string myoperator
		{
			get { return _operator.ToString(); }
			set
			{
				// An unparsable or null name is caught and logged, and _operator keeps its
				// previous value, which is AND unless it was already changed.
				try
				{
					OvalEnum.Operator val = (OvalEnum.Operator)Enum.Parse(typeof(OvalEnum.Operator), value);
					_operator = val;
				}
				catch (Exception e)
				{
					Log.writeline(3, 5, e.Message);
					Log.writeline(3, 5, e.StackTrace);
				}
			}
		}

		protected List<ResultEnumeration> _resultEnumerations;

		[XmlIgnore]
		public List<ResultEnumeration> ResultEnumerations { get { return _resultEnumerations; } }
		#endregion

		#region Constructors
		protected oval_stateType()
		{
			_operator = OvalEnum.Operator.AND_OPERATOR;  //default operator to AND based on spec
			_resultEnumerations = new List<ResultEnumeration>(); ;
		}
		#endregion

		#region Functions
		public abstract ResultEnumeration Compare(Target t, ItemEntity collectedItem);

		public virtual void Compare(Target t, oval_objectType obj, DefinitionReturn dr)
		{
			ResultEnumeration compareResult;
			foreach (KeyValuePair<string, ItemEntity> entity in obj.CollectedItems)
			{
				// Items with any other status add no entry to ResultEnumerations, so they neither
				// pass nor fail the state.
				if (entity.Value.Status == SCStatus.EXISTS_STATUS)
				{
					compareResult = Compare(t, entity.Value);
					_resultEnumerations.Add(compareResult);
				}
				else
					Log.writeline(Log.LogArea.OTHER, System.Diagnostics.TraceLevel.Info, string.Format("Skipping item with status {0}", entity.Value.Status));
			}
		}

		protected ResultEnumeration getResult(string itemData, string stateData, string dataType, OvalEnum.Operation operation)
		{
			ResultEnumeration result = ResultEnumeration.UNKNOWN_RESULT;
			// The datatype name is matched case-insensitively, so "int" and "INT" both select the
			// integer branch. Any unlisted name falls through and returns UNKNOWN_RESULT.
			switch (dataType.ToUpper())
			{
				case "STRING":
					result = oval_testType.StringValueCompare(itemData, stateData, operation);
					break;
				case "INT":
					int itemDataInt = 0;
					int stateDataInt = 0;
					// Both strings must parse, or the result is ERROR_RESULT. For example, "10"
					// against "abc" never reaches the comparer.
					if (Int32.TryParse(itemData, out itemDataInt) && Int32.TryParse(stateData, out stateDataInt))
						result = oval_testType.IntValueCompare(itemDataInt, stateDataInt, operation);
					else
						result = ResultEnumeration.ERROR_RESULT;

					break;
				case "BOOLEAN":
					bool itemDataBool = false;
					bool stateDataBool = false;
					if (bool.TryParse(itemData, out itemDataBool) && bool.TryParse(stateData, out stateDataBool))
						result = oval_testType.BooleanValueCompare(itemDataBool, stateDataBool, operation);
					else
						result = ResultEnumeration.ERROR_RESULT;
					break;
				case "VERSION":
					Version itemVersion = null;
					Version stateVersion = null;
					try
					{
						itemVersion = new Version(itemData);
						stateVersion = new Version(stateData);
					}
					catch (Exception)
					{
						result = ResultEnumeration.ERROR_RESULT;
						Log.writeline(Log.LogArea.OTHER, System.Diagnostics.TraceLevel.Info, string.Format("Error comparing result: getResult(): Version: itemData({0}): stateData({1})", itemData, stateData));
					}
					// If either Version constructor threw, at least one version stays null and the
					// ERROR_RESULT set in the catch is kept. "1.2.3" and "1.10" both parse and go
					// to the comparer.
					if (itemVersion != null && stateVersion != null)
						result = oval_testType.VersionValueCompare(itemVersion, stateVersion, operation);

					break;
				case "FLOAT":
					float itemDataFloat = 0;
					float stateDataFloat = 0;
					if (float.TryParse(itemData, out itemDataFloat) && float.TryParse(stateData, out stateDataFloat))
						result = oval_testType.FloatValueCompare(itemDataFloat, stateDataFloat, operation);
					else
						result = ResultEnumeration.ERROR_RESULT;
					break;
				default:
					break;
			}

			return result;
		}
		#endregion
	}
}
