/*
 * Describes one chart request as XML: graph type, which column holds timestamps, Y-axis unit,
 * output directory and title, plus the image files to write, per-column display settings and an
 * optional extra legend. Each array property is backed by a private ArrayList. Its getter returns
 * a fresh copy, so editing the returned array leaves the object unchanged, and assigning null
 * keeps the current contents instead of clearing them.
 */
using System;
using System.Collections;
using System.Xml.Serialization;

namespace ChartsDN
{
	/// <summary>
	/// Summary description for ChartInfo.
	/// </summary>
	/// 
	[XmlRoot("chartInfo")]
	public class ChartInfo
	{

		[XmlArrayItem(ElementName="file", Type=typeof(ChartFileInfo))]
		[XmlArray(ElementName="files")]
		public ChartFileInfo[] Files 
		{
			get 
			{
				ChartFileInfo[] arr = new ChartFileInfo[files.Count];
				files.CopyTo(arr);
				return arr;
			}
			set 
			{
				if (value == null)
				{ return; }
				files.Clear();
				foreach (ChartFileInfo r in value)
				{ files.Add(r); }
			}
		} 

		[XmlArrayItem(ElementName="columnInfo", Type=typeof(ColumnInfo))]
		[XmlArray(ElementName="columnInfos")]
		public ColumnInfo[] ColumnInfos 
		{
			get 
			{
				ColumnInfo[] arr = new ColumnInfo[columnInfos.Count];
				columnInfos.CopyTo(arr);
				return arr;
			}
			set 
			{
				if (value == null)
				{ return; }
				columnInfos.Clear();
				foreach (ColumnInfo r in value)
				{ columnInfos.Add(r); }
			}
		} 

		/// <summary>
		/// Cast to CreateChartsClass.eGraphType when building a series; codes outside that enum
		/// fall back to a line series.
		/// </summary>
		[XmlElement]
		public int chartType;

		/// <summary>
		/// Index of the field holding seconds since 1970, used to place points on the X axis; -1
		/// switches to labels taken from the first field instead.
		/// </summary>
		[XmlElement]
		public int dateTimeCol;

		[XmlElement]
		public string outputDirectory;

		/// <summary>
		/// Read as a unit code in the order unknown, bytes, K, MB, GB, and used to scale byte
		/// columns down before plotting.
		/// </summary>
		[XmlElement]
		public int yAxisUnit;

		private ArrayList files = new ArrayList();
		private ArrayList columnInfos = new ArrayList();

		[XmlElement]
		public string reportTitle;

		[XmlElement]
		public ExtraLegend extraLegend;

		public ChartInfo()
		{
		}
	}

	public class ExtraLegend
	{
		[XmlArrayItem(ElementName="item", Type=typeof(string))]
		[XmlArray(ElementName="items")]
		public string[] Items 
		{
			get 
			{
				string[] arr = new string[items.Count];
				items.CopyTo(arr);
				return arr;
			}
			set 
			{
				if (value == null)
				{ return; }
				items.Clear();
				foreach (string r in value)
				{ items.Add(r); }
			}
		} 

		[XmlElement("title")]
		public string title;

		private ArrayList items = new ArrayList();
	}

	/// <summary>
	/// Summary description for ChartFileInfo.
	/// </summary>
	public class ChartFileInfo
	{
		[XmlElement]
		public int width;

		[XmlElement]
		public int height;

		[XmlElement(ElementName="filename")]
		public string fileName;


		public ChartFileInfo()
		{
		}
	}

	/// <summary>
	/// Summary description for ColumnInfo.
	/// </summary>
	public class ColumnInfo
	{
		[XmlElement(ElementName="display", DataType="boolean")]
		public bool bDisplay;

		[XmlElement]
		public int displayHint;

		public ColumnInfo()
		{
		}
	}
}
