/*
 * Defines the record type for SCCS history data and the object that gathers it from a Unix target.
 * sccs_object.DoCollect asks the target's file finder for files, either by a single filepath or by
 * path plus filename with behaviors. It then runs sccs prs over SSH on each found file through
 * PerformSccsQuery, which turns the first seven-field output line into an sccs_item. Names the
 * finder reports as missing become DOES_NOT_EXIST items instead. Every item goes into
 * collectedItems keyed by its id string, where sccs_state.Compare later reads its entities.
 */
using System;
using System.Xml.Serialization;
using System.IO;
using System.Diagnostics;
using System.Collections.Generic;
using Oval5.FileFinders;
using global::Common;
using global::Common.Target;
using Oval5.Common;
using pelsaTro.Common;
using Oval5.Items;

namespace Oval5
{
	/// <summary>
	/// Serialized as an item in the unix system-characteristics namespace; each property holds one
	/// string entity, and a property left null is simply omitted from the XML.
	/// </summary>
	[XmlRoot(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#unix", IsNullable = false), XmlType(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#unix")]
	[Serializable]
	public class sccs_item : ItemEntity
	{
		/// <summary>
		/// XmlSerializer needs this parameterless constructor to create instances.
		/// </summary>
		public sccs_item() { }
		/// <summary>
		/// Passes id, value, datatype, the object-entity flag and the overall status straight to
		/// ItemEntity; every caller in this file passes an empty value and STRING_TYPE.
		/// </summary>
		public sccs_item(int id, string value, OvalEnum.Datatype datatype, bool isObjectEntity, OvalEnum.SCStatus status)
			: base(id, value, datatype, isObjectEntity, status) { }
		private Oval5.Items.EntityItemStringType m_filepath;
		public Oval5.Items.EntityItemStringType filepath
		{
			get { return m_filepath; }
			set { m_filepath = value; }
		}

		private Oval5.Items.EntityItemStringType m_path;
		public Oval5.Items.EntityItemStringType path
		{
			get { return m_path; }
			set { m_path = value; }
		}

		private Oval5.Items.EntityItemStringType m_filename;
		public Oval5.Items.EntityItemStringType filename
		{
			get { return m_filename; }
			set { m_filename = value; }
		}

		/// <summary>
		/// module_name through what_string are set only by PerformSccsQuery, one per prs output
		/// field, and stay null when that field is empty.
		/// </summary>
		private Oval5.Items.EntityItemStringType m_module_name;
		public Oval5.Items.EntityItemStringType module_name
		{
			get { return m_module_name; }
			set { m_module_name = value; }
		}

		private Oval5.Items.EntityItemStringType m_module_type;
		public Oval5.Items.EntityItemStringType module_type
		{
			get { return m_module_type; }
			set { m_module_type = value; }
		}

		private Oval5.Items.EntityItemStringType m_release;
		public Oval5.Items.EntityItemStringType release
		{
			get { return m_release; }
			set { m_release = value; }
		}

		private Oval5.Items.EntityItemStringType m_level;
		public Oval5.Items.EntityItemStringType level
		{
			get { return m_level; }
			set { m_level = value; }
		}

		private Oval5.Items.EntityItemStringType m_branch;
		public Oval5.Items.EntityItemStringType branch
		{
			get { return m_branch; }
			set { m_branch = value; }
		}

		private Oval5.Items.EntityItemStringType m_sequence;
		public Oval5.Items.EntityItemStringType sequence
		{
			get { return m_sequence; }
			set { m_sequence = value; }
		}

		private Oval5.Items.EntityItemStringType m_what_string;
		public Oval5.Items.EntityItemStringType what_string
		{
			get { return m_what_string; }
			set { m_what_string = value; }
		}
	}
	/// <summary>
	/// Either filepath or the path and filename pair selects the files; DoCollect uses filepath
	/// whenever it is set.
	/// </summary>
	public class sccs_object : oval_objectType
	{
		/// <summary>
		/// Search behaviors from the independent namespace; they reach the file finder only in the
		/// path and filename search.
		/// </summary>
		private Oval5.Behaviors.FileBehaviors.FileBehaviors m_behaviors;
		[XmlElement("behaviors", typeof(Oval5.Behaviors.FileBehaviors.FileBehaviors), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#independent")]
		public Oval5.Behaviors.FileBehaviors.FileBehaviors behaviors
		{
			get { return m_behaviors; }
			set { m_behaviors = value; }
		}

		private EntityObjectStringType m_filepath;
		public EntityObjectStringType filepath
		{
			get { return m_filepath; }
			set { m_filepath = value; }
		}

		private EntityObjectStringType m_path;
		public EntityObjectStringType path
		{
			get { return m_path; }
			set { m_path = value; }
		}

		private EntityObjectStringType m_filename;
		public EntityObjectStringType filename
		{
			get { return m_filename; }
			set { m_filename = value; }
		}

		/// <summary>
		/// Returns COMPLETE_FLAG with a TRUE result whenever the search runs without throwing, even
		/// if no file is found, because missing names are recorded as DOES_NOT_EXIST items rather
		/// than as a failure.
		/// </summary>
		protected override OvalEnum.Flag DoCollect(Target t, DefinitionReturn dr)
		{
			// check to see if already collected , if so return true

			OvalEnum.Flag Flag = OvalEnum.Flag.NOT_COLLECTED_FLAG;
			UnixTarget ut = null;
			try
			{
				// A second call on the same object reuses the items from the first call and skips
				// the remote queries.
				if (CollectedItems.Count > 0)
				{
					dr.result = OvalEnum.ResultEnumeration.TRUE_RESULT;
					return OvalEnum.Flag.COMPLETE_FLAG;
				}

				dr.result = OvalEnum.ResultEnumeration.NOT_EVALUATED_RESULT; //default result is not evaluated.
				// A non-Unix target leaves the result NOT_EVALUATED and the flag NOT_COLLECTED.
				if (!(t is UnixTarget)) return Flag;
				ut = (UnixTarget)t;
				BaseFileFinder fileFinder = null;
				List<Pair<string, string>> files = null;
				fileFinder = (BaseFileFinder)t.FileFinder;
				// When both forms are set, filepath wins, and path, filename and behaviors are
				// ignored.
				if (filepath != null)
					files = fileFinder.SearchFiles(filepath);
				else
					files = fileFinder.SearchFiles(path, filename, behaviors);
				if (files != null && files.Count > 0)
				{
					// Each pair carries a directory in First and a file name in Second.
					foreach (Pair<string, string> file in files)
					{
						// An empty Second means the directory matched but no file name did, so the
						// finder fills in the names to report as missing under that directory.
						if (file.Second == string.Empty)
						{
							// "filename_does_not_exist"
							List<string> files_not_found = new List<string>();
							if (fileFinder.ReportFileNameDoesNotExist(file.First, filename, files_not_found))
							{
								foreach (string file_not_found in files_not_found)
								{
									int itemId = t.GetNextItemId();
									sccs_item item = new sccs_item(itemId, string.Empty, OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS);
									// The item marks the directory EXISTS, while filepath and
									// filename are marked DOES_NOT_EXIST.
									item.filepath = new EntityItemStringType(Common.Common.BuildFilePath(file.First, file_not_found, t.PathSeparator));
									item.filepath.status = OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS;
									item.path = new EntityItemStringType(file.First);
									item.path.status = OvalEnum.SCStatus.EXISTS_STATUS;
									item.filename = new EntityItemStringType(file_not_found);
									item.filename.status = OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS;
									collectedItems.Add(itemId.ToString(), item);
								}
							}
						}
						else
						{
							// Each found file goes to the SSH query, which adds at most one item
							// for it.
							PerformSccsQuery(file.First, file.Second, ut);
						}
					}
				}
				else // no results returned from filefinder
				{
					// Nothing matched, so the same selector form is used to work out which part is
					// missing.
					if (filepath != null)
					{
						List<string> filepath_not_foud = new List<string>();
						if (fileFinder.ReportFilePathDoesNotExist(filepath, filepath_not_foud))
						{
							List<string> path_not_found = new List<string>();
							foreach (string file_not_found in filepath_not_foud)
							{
								int itemId = t.GetNextItemId();
								// pair.First is used as the directory and pair.Second as the file
								// name; if the split returns null, only filepath is set on the
								// item.
								Pair<string, string> pair = t.SplitFilePath(file_not_found);
								sccs_item item = new sccs_item(itemId, string.Empty, OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS);
								item.filepath = new EntityItemStringType(file_not_found);
								item.filepath.status = OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS;
								if (pair != null)
								{
									// These local entities shadow the object's own path and
									// filename properties. They ask the finder about exactly this
									// directory and this name with an equals operation.
									EntityObjectStringType path = new EntityObjectStringType();
									path.text = pair.First;
									path._check = OvalEnum.Check.ALL_CHECK;
									path._operation = OvalEnum.Operation.EQUALS_OPERATION;
									EntityObjectStringType filename = new EntityObjectStringType();
									filename.text = pair.Second;
									filename._operation = OvalEnum.Operation.EQUALS_OPERATION;
									filename._check = OvalEnum.Check.ALL_CHECK;
									item.path = new EntityItemStringType(pair.First);
									// The directory and the name get separate statuses, so a
									// missing file in an existing directory yields path EXISTS and
									// filename DOES_NOT_EXIST.
									if (fileFinder.ReportPathDoesNotExist(path, path_not_found))
									{
										item.path.status = OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS;
									}
									else
									{
										item.path.status = OvalEnum.SCStatus.EXISTS_STATUS;
									}
									item.filename = new EntityItemStringType(pair.Second);
									if (fileFinder.ReportFileNameDoesNotExist(pair.First, filename, path_not_found))
									{
										item.filename.status = OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS;
									}
									else
									{
										item.filename.status = OvalEnum.SCStatus.EXISTS_STATUS;
									}
								}
								collectedItems.Add(itemId.ToString(), item);
							}
						}
					}
					else
					{
						List<string> path_does_not_exist = new List<string>();
						// Each directory reported missing becomes an item that carries only path
						// and an item-level DOES_NOT_EXIST status. If no directory is reported
						// missing, no item is added.
						if (fileFinder.ReportPathDoesNotExist(path, path_does_not_exist))
						{
							foreach (string s in path_does_not_exist)
							{
								int itemId = t.GetNextItemId();
								sccs_item item = new sccs_item(itemId, string.Empty, OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS);
								item.path = new EntityItemStringType(s);
								item.Status = OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS;
								collectedItems.Add(itemId.ToString(), item);
							}
						}
					}
				}
				dr.result = OvalEnum.ResultEnumeration.TRUE_RESULT;
				Flag = OvalEnum.Flag.COMPLETE_FLAG;
			}
			catch (Exception e)
			{
				// Any exception, including one thrown by the finder or the SSH session, becomes
				// ERROR_RESULT and ERROR_FLAG and is logged with the target address.
				dr.result = OvalEnum.ResultEnumeration.ERROR_RESULT;
				Flag = OvalEnum.Flag.ERROR_FLAG;
				Log.Logger.TraceEvent(TraceEventType.Error, 0001, "sccs_object({0}): {1}", t.IP, e.ToString());
			}
			return Flag;
		}

		/// <summary>
		/// Runs sccs prs on one file and adds one EXISTS item from the first output line that
		/// splits into seven fields; a failed command, or output with no such line, is only logged
		/// and adds no item.
		/// </summary>
		private void PerformSccsQuery(string spath, string sname, UnixTarget ut)
		{
			string query_path = ut.PathCombine(spath, sname);
			// The -d format makes prs print the module name, type, release, level, branch, the
			// :DS: keyword and the what string, separated by '|'. The path is wrapped in single
			// quotes, and each embedded quote becomes '\'' so the shell reads the path as one
			// argument; for example, a'b becomes 'a'\''b'.
			string cmd = "sccs prs -d\":M:|:Y:|:R:|:L:|:B:|:DS:|:W:\" '" + (query_path ?? string.Empty).Replace("'", "'\\''") + "'";

			string output = null;
			uint retval = 0;
			retval = ut.SSH_Session.DoCommand(cmd, ut.SSH_Session.CommandMode, out output);
			// A nonzero exit status drops this file with no item, and DoCollect still finishes as
			// complete.
			if (retval != 0)
			{
				Log.Logger.TraceEvent(TraceEventType.Error, 0001, "sccs_object({0}): command '{1}' failed, retval = {2}", ut.IP, cmd, retval);
				return;
			}

			StringReader sr = new StringReader(output);
			while (true)
			{
				string tline = sr.ReadLine();
				if (tline == null) break;
				// Blank lines are skipped; trimming also removes trailing spaces from the last
				// field.
				tline = tline.Trim();
				if (tline.Length > 0)
				{
					string[] tparts = tline.Split(new char[] { '|' });
					// A line with any other field count, such as one whose what string contains
					// '|', is skipped, and the next line is tried.
					if (tparts.Length == 7)
					{
						#region parsing
						#region example output
						// module;        1.4;    
						// module;        MR; 	   
						// module;        85; 	   
						// module;        0;  	   
						// module;        0;  	   
						// module;        1;  	   
						// module;        /src/example/module.h 1.4;							   

						/*
						:M: - Module name of the SCCS file
						:Y: - Module type flag as specified by the
						-t key-letter in ge44(4S)
						:R: - Release number
						:L: - Level number
						:B: - Branch number
						:S: - Sequence number
						:W: - A form of what(1) identification string
						*/
						#endregion

						int itemId = ut.GetNextItemId();
						sccs_item item = new sccs_item(itemId, string.Empty, OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.EXISTS_STATUS);

						item.filepath = new EntityItemStringType(query_path);
						item.path = new EntityItemStringType(spath);
						item.filename = new EntityItemStringType(sname);
						// Split never yields null, so the length test decides. An empty field
						// leaves its entity null, and a state that compares that entity then ends
						// in ERROR_RESULT.
						if (tparts[0] != null && tparts[0].Length > 0) item.module_name = new EntityItemStringType(tparts[0]);
						if (tparts[1] != null && tparts[1].Length > 0) item.module_type = new EntityItemStringType(tparts[1]);
						if (tparts[2] != null && tparts[2].Length > 0) item.release = new EntityItemStringType(tparts[2]);
						if (tparts[3] != null && tparts[3].Length > 0) item.level = new EntityItemStringType(tparts[3]);
						if (tparts[4] != null && tparts[4].Length > 0) item.branch = new EntityItemStringType(tparts[4]);
						if (tparts[5] != null && tparts[5].Length > 0) item.sequence = new EntityItemStringType(tparts[5]);
						if (tparts[6] != null && tparts[6].Length > 0) item.what_string = new EntityItemStringType(tparts[6]);
						collectedItems.Add(itemId.ToString(), item);
						return; // just collect 1
						#endregion
					}
				}
			}
			// Reached only when no output line had seven fields.
			Log.Logger.TraceEvent(TraceEventType.Error, 0001, "sccs_object({0}): no response to: '{1}'", ut.IP, cmd);
		}

	}
}
