/*
 * Holds a table read from XML: a dataset has a title, an instance id and rows, each row is a list
 * of fields, and each field carries its value as text plus an integer type code. As in ChartInfo,
 * the array properties copy out of private ArrayLists on every get and ignore a null set.
 */
using System;
using System.Collections;
using System.Xml.Serialization;

namespace ChartsDN
{
	/// <summary>
	/// Summary description for PADataSet.
	/// </summary>
	/// 

	[XmlRoot("dataset")]
	public class PADataSet
	{

		[XmlArrayItem(ElementName="r", Type=typeof(PARow))]
		[XmlArray(ElementName="rows")]
		public PARow[] Rows 
		{
			get 
			{
				PARow[] arr = new PARow[rows.Count];
				rows.CopyTo(arr);
				return arr;
			}
			set 
			{
				if (value == null)
				{ return; }
				rows.Clear();
				foreach (PARow r in value)
				{ rows.Add(r); }
			}
		} 
		
		private ArrayList rows = new ArrayList();
		
		[XmlElement("title")]
		public string dataSetTitle;

		[XmlElement("instanceID")]
		public string dataSetInstanceID;
		
		public PADataSet()
		{
		}
	}

	/// <summary>
	/// Summary description for PARow.
	/// </summary>
	public class PARow
	{
		private ArrayList fieldList = new ArrayList();
		
		public PARow()
		{
		}
		[XmlElement("f")]
		public PAField[] Fields 
		{
			get 
			{
				PAField[] arr = new PAField[fieldList.Count];
				fieldList.CopyTo(arr);
				return arr;
			}
			set 
			{
				if (value == null)
				{ return; }

				PAField[] arr2 = (PAField[]) value;
				fieldList.Clear();
				foreach (PAField r in arr2)
				{ fieldList.Add(r); }
			}
		} 
	}

	/// <summary>
	/// Summary description for PAField.
	/// </summary>
	public class PAField
	{
		[XmlAttribute("v")]
		public string val = "";

		/// <summary>
		/// Type code read by CreateChartsClass as eSQLDataType; the val text is parsed as a number
		/// only for the DOUBLE and INT64 codes.
		/// </summary>
		[XmlAttribute("ft")]
		public int    dataType;

		public PAField()
		{
		}
	}
}
