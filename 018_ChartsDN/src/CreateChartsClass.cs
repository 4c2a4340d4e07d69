/*
 * Renders charts with the dotnetCHARTING WinForms library from a ChartInfo configuration and rows
 * of typed fields. GetSeriesFromDataSet picks one numeric column as the Y value, scales byte
 * counts to the configured unit and marks zero readings on uptime charts. It labels each point
 * with a converted timestamp or the first field. CreatePlaceHolderCharts writes a fixed image,
 * titled to ask for a refresh, to every configured file. The private enums mirror the integer
 * codes stored in PAField.dataType, ColumnInfo.displayHint and ChartInfo.yAxisUnit.
 */
using System;
using System.Drawing;
using System.Diagnostics;
using System.Xml.Serialization;
namespace ChartsDN
{
	/// <summary>
	/// Summary description for CreateChartsClass.
	/// </summary>
	public class CreateChartsClass   
	{
		public CreateChartsClass()
		{
		}


		/// <summary>
		/// Joins the two inputs with one space into output and returns true in every case; for
		/// example, ("abc", 7) gives "abc 7".
		/// </summary>
		public bool RoundTripPingTest(string input, int iInput, ref string output)
		{
			string intermediate = string.Format("{0} {1}", input, iInput);
			output = intermediate;

			return true;
		}



		private string[] unitStrings = new string[]  {	"???",
														  "Bytes",
														  "K",
														  "MB",
														  "GB",
														  "",
														  "%",
														  "ms",
														  ""};


		/// <summary>
		/// Matches the numeric codes in PAField.dataType; only DOUBLE and INT64 produce plotted
		/// values.
		/// </summary>
		private enum eSQLDataType
		{
			sdtUNKNOWN = 0,
			sdtTEXT = 1,
			sdtDOUBLE = 2,
			sdtINT64 = 3,
			sdtBLOB = 4,
			sdtNULL = 5
		};


		private enum eColumnDisplayType
		{
			cdtUNKNOWN = -1,
			cdtDEFAULT = 0,
			cdtDATETIME = 1,
			cdtPERCENT = 2,
			cdtBYTES = 3,
			cdtFILETIME = 4,
			cdtID = 5
		};

		
		private enum eUnits
		{
			uUNKNOWN,
			uBYTES,
			uK,
			uMB,
			uGB,
			uSmartU,
			uPercentage,
			uMS,
			uUNSPECIFIED
		}
		/// <summary>
		/// ChartInfo.chartType:  [0..5]
		/// </summary>
		public enum eGraphType
		{
			gtLINE = 0,
			gtBAR,
			gtPIE,
			gtHORIZONTALBAR,
			gtSIMPLE_LINE,
			gtUPTIME
		}



		/// <summary>
		/// Y value substituted for a zero reading on uptime charts, so a down period still draws a
		/// visible bar, topped by a red X marker.
		/// </summary>
		private const double cUptimeDown = 5.0;	//magic number PA uses

		/// <summary>
		/// Any failure, such as an unwritable directory or a bad file entry, is swallowed and
		/// leaves whatever images were already written in place.
		/// </summary>
		private void CreatePlaceHolderCharts(ChartInfo ci)
		{
			try
			{
				dotnetCHARTING.WinForms.Chart ch = new dotnetCHARTING.WinForms.Chart();
				ch.Application = "YOUR-DOTNETCHARTING-LICENSE-KEY";

				ch.FileManager.FileQuality = 100;
				ch.FileManager.ImageFormat = dotnetCHARTING.WinForms.ImageFormat.Png;
				ch.FileManager.CleanupPeriod = new TimeSpan(0);
				ch.TempDirectory = ci.outputDirectory;
			
				ch.TitleBox.Position = dotnetCHARTING.WinForms.TitleBoxPosition.TopMiddle;
				ch.Type = dotnetCHARTING.WinForms.ChartType.Combo;
				string mod = "{monitoring service}";
				long pid = 0;

				try 
				{
					mod = Process.GetCurrentProcess().ProcessName;
					pid = Process.GetCurrentProcess().Id;
				}
				catch(Exception)
				{
				}


				ch.Title = String.Format("Generating chart...\r\nPlease refresh in a few moments.\r\n\r\n(Info: {0}.exe, pid={1})", mod, pid);

				dotnetCHARTING.WinForms.SeriesCollection c = new dotnetCHARTING.WinForms.SeriesCollection();
				// The fixed seed gives the same two bar heights, each below 50, on every call.
				Random r = new Random(1);

				dotnetCHARTING.WinForms.Series s = new  dotnetCHARTING.WinForms.Series();
				s.Name = "Busy...";
			
				for(int i = 0 ; i < 2 ; i++)
				{
					dotnetCHARTING.WinForms.Element e = new  dotnetCHARTING.WinForms.Element();
					e.YValue = r.Next(50);
					s.Elements.Add(e);
				}

				c.Add(s);

				ch.Margin = "40";
				ch.TitleBox.Padding = 20;
				ch.LegendBox.Visible = false;
				ch.ChartAreaSpacing = 20;
				ch.ChartArea.Padding = 40;

				ch.SeriesCollection.Add(c);
				// The same chart is saved once per file entry, with its size capped at 600 by 400;
				// for example, an 800x300 entry is saved as 600x300.
				foreach(ChartFileInfo cfi in ci.Files)
				{
					ch.FileManager.FileName = cfi.fileName;
					ch.Width = cfi.width;
					if(ch.Width > 600)
					{
						ch.Width = 600;
					}

					ch.Height = cfi.height;
					if(ch.Height > 400)
					{
						ch.Height = 400;
					}

					ch.FileManager.SaveImage(ch.GetChartBitmap(), true);
				}
				
			}
			catch(Exception)
			{
			}

		}

		/// <summary>
		/// Pins the Y axis for percentage data: scale 0 to 101, bounds -1 to 101, a tick every 20
		/// and no special zero tick.
		/// </summary>
		private void SetPercentChartAxis(ref dotnetCHARTING.WinForms.Chart chart1)
		{
			chart1.YAxis.ScaleRange.ValueHigh = 101;
			chart1.YAxis.ScaleRange.ValueLow = 0;
			chart1.YAxis.Maximum = 101;
			chart1.YAxis.Minimum = -1;
			chart1.YAxis.Interval = 20;
			chart1.YAxis.ZeroTick = null;
		}



		/// <summary>
		/// Builds one series with an element per row. The chart type only picks the series style:
		/// horizontal bar and uptime both use bars, and unknown codes use lines. Every row is read
		/// with the first row's field layout.
		/// </summary>
		private dotnetCHARTING.WinForms.Series GetSeriesFromDataSet(string seriesName, PARow[] dataSet2, ChartInfo ci)
		{
			dotnetCHARTING.WinForms.Series s = new  dotnetCHARTING.WinForms.Series();
			s.Name = seriesName;
			s.EmptyElement.Mode = dotnetCHARTING.WinForms.EmptyElementMode.X;

			switch((eGraphType)ci.chartType)
			{
				case eGraphType.gtLINE:
					s.Type = dotnetCHARTING.WinForms.SeriesType.Line;
					break;
				case eGraphType.gtBAR:
					s.Type = dotnetCHARTING.WinForms.SeriesType.Bar;
					break;
				case eGraphType.gtPIE:
					s.Type = dotnetCHARTING.WinForms.SeriesType.Pie;
					break;
				case eGraphType.gtHORIZONTALBAR:
					s.Type = dotnetCHARTING.WinForms.SeriesType.Bar;
					break;
				case eGraphType.gtSIMPLE_LINE:
				{
					s.Type = dotnetCHARTING.WinForms.SeriesType.Line;
					break;
				}
				case eGraphType.gtUPTIME:
					s.Type = dotnetCHARTING.WinForms.SeriesType.Bar;
					break;
				default:
					s.Type = dotnetCHARTING.WinForms.SeriesType.Line;
					break;
			}

			//set the legend to nothing...!
			s.LegendEntry.Value = "";
			
			//assume first column..
			int xIndex = 0;

			int nRows = dataSet2.GetLength(0);
			if(0 != nRows)
			{
				//get a sample row that as as many columns as the others.
				PARow row = dataSet2[0];

				int columnInfoCount = ci.ColumnInfos.GetLength(0);
				int columnInfoIndex = 0;

				// Walks the fields and the column infos in step, taking the first numeric,
				// displayed, non-DATETIME column. Because 0 is also the default, a match at field
				// 0 does not stop the scan, and if nothing later matches, the first field is
				// plotted.
				for(int i = 0 ; i < row.Fields.GetLength(0) ; i++)
				{
					PAField f = row.Fields[i];

					//only numeric data can be plotted as a value
					if(((int)eSQLDataType.sdtINT64 == f.dataType) || 
						((int)eSQLDataType.sdtDOUBLE == f.dataType))
					{
						if((columnInfoIndex < columnInfoCount) && ci.ColumnInfos[columnInfoIndex].bDisplay)
						{
							if(eColumnDisplayType.cdtDATETIME != (eColumnDisplayType)ci.ColumnInfos[columnInfoIndex].displayHint)
							{
								xIndex = i;
							}
						}
					}
					if(0 != xIndex)
					{
						break;
					}
					columnInfoIndex++;
				}
			}

			foreach(PARow thisRow in dataSet2)
			{
				PAField f = thisRow.Fields[xIndex];
				dotnetCHARTING.WinForms.Element e = new dotnetCHARTING.WinForms.Element();

				// Only DOUBLE and INT64 fields set convertedVal; every other type leaves it at 0,
				// which later becomes the Y value.
				double convertedVal = 0;
				switch((eSQLDataType)f.dataType)
				{
					case eSQLDataType.sdtDOUBLE:
						convertedVal = Convert.ToDouble(f.val);
						break;
					case eSQLDataType.sdtINT64:
						convertedVal = Convert.ToInt64(f.val);
						break;
					case eSQLDataType.sdtBLOB:
						e.YValue = 0.0;
						break;
					case eSQLDataType.sdtTEXT:
						e.YValue = 0.0;
						break;
					case eSQLDataType.sdtNULL:
						e.YValue = 0.0;
						break;
					case eSQLDataType.sdtUNKNOWN:
						e.YValue = 0.0;
						break;
					default:
						e.YValue = 0.0;
						break;

				}

				// Byte columns are divided down to the configured unit; for example, 3,145,728
				// with MB gives 3,145,728 / 1,048,576 = 3. Units other than K, MB and GB leave the
				// value unchanged.
				if(ci.ColumnInfos[xIndex].displayHint == (int) eColumnDisplayType.cdtBYTES)
				{
					switch((eUnits)ci.yAxisUnit)
					{
						case eUnits.uGB:
							convertedVal /= Math.Pow(1024.0, 3);
							break;
						case eUnits.uMB:
							convertedVal /= Math.Pow(1024.0, 2);
							break;
						case eUnits.uK:
							convertedVal /= 1024.0;
							break;
						case eUnits.uBYTES:
							break;
					}
				}

				//special call to graph uptimes on bar charts.
				if((((int)eGraphType.gtUPTIME) == ci.chartType) && (0 == convertedVal))
				{
					convertedVal = cUptimeDown;
					e.ForceMarker = true;
					e.Marker = new dotnetCHARTING.WinForms.ElementMarker( dotnetCHARTING.WinForms.ElementMarkerType.Xmark, 8, Color.Red);
				}

				e.YValue = convertedVal;

				//X Axis...Either a date or a character label.
				if(-1 != ci.dateTimeCol)
				{
					PAField xfield = thisRow.Fields[ci.dateTimeCol];
					e.XDateTime = DateTimeFromtimet64(Convert.ToInt64(xfield.val));
				}
				else
				{
					f = thisRow.Fields[0];
					switch((eSQLDataType)f.dataType)
					{
						case eSQLDataType.sdtTEXT:
							e.Name = f.val;
							break;
						case eSQLDataType.sdtINT64:
						case eSQLDataType.sdtDOUBLE:
							e.Name = e.YValue.ToString();
							break;
					}
				}
				s.Elements.Add(e);
			}
			return s;
		}


		/// <summary>
		/// Treats the input as seconds since the 1970 epoch converted to local time, at 10,000,000
		/// ticks per second; for example, 86,400 gives one day after that epoch. If the result
		/// falls in daylight saving time, that year's DST delta is added.
		/// </summary>
		private DateTime DateTimeFromtimet64(long time64t)
		{
			System.TimeZone tZone = System.TimeZone.CurrentTimeZone;
			DateTime epoch1970 = tZone.ToLocalTime(new System.DateTime(1970,1,1,0,0,0));
			DateTime convertedDateTime = epoch1970 + new TimeSpan(time64t * 10000000);
			if (tZone.IsDaylightSavingTime(convertedDateTime)) 
			{
				System.Globalization.DaylightTime daylightTime = tZone.GetDaylightChanges(convertedDateTime.Year);
				convertedDateTime = convertedDateTime + daylightTime.Delta;
			}
			return convertedDateTime;
		}

	}
}
