/*
 * Decides whether a target matches CPE platform names by running the OVAL definitions that a CPE
 * dictionary lists as checks for each name. The list overloads of CheckPlatform treat a platform
 * list as an OR and stop at the first name that matches. The string overload caches each verdict
 * per name on the target. OVAL definition files and result documents are loaded or created once
 * and cached on the target, and processDefinition records each evaluated definition under the
 * target's IP.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using pelsaTro.Common;
using Common.Target;
using Oval5;
using xccdf.cpe;



namespace xccdf
{
	public class CPEDictionaryDoc : pelsaTro.Common.IeEyeDoc
	{
		private string _cpeDirectory;

		private xccdf.cpe.ListType _cpeList;

		/// <summary>
		/// The directory is the base for resolving each check's href to an OVAL definitions file,
		/// and the list supplies the cpe-item entries searched by name.
		/// </summary>
		public CPEDictionaryDoc(string cpeDirectory, xccdf.cpe.ListType cpeList)
		{
			this._cpeDirectory = cpeDirectory;
			this._cpeList = cpeList;
		}

		#region IeEyeDoc Members

		/// <summary>
		/// Nothing is loaded here because the dictionary arrives already parsed through the
		/// constructor.
		/// </summary>
		public bool load(Target t)
		{
			return true;
		}

		public bool Process(Target t)
		{
			throw new NotImplementedException();
		}

		public bool CheckPlatform(Target target, List<types.overideableIdrefType> platformTypes)
		{

			// An empty platform list means no restriction, so the item applies.
			if (platformTypes.Count == 0)
			{
				return true;
			}

			bool isApplicable = false;

			if (target.cpe_dictionary != null)
			{
				// Checks go through the target's own dictionary rather than this instance, and the
				// result stays false when the target has none.
				CPEDictionaryDoc cpeDoc = target.cpe_dictionary as CPEDictionaryDoc;

				foreach (types.overideableIdrefType pt in platformTypes)
				{
					isApplicable = cpeDoc.CheckPlatform(target, pt.idref);

					if (isApplicable)
					{
						break;
					}
				}


			}

			return isApplicable;
		}

		public bool CheckPlatform(Target target, List<types.idrefType> platformTypes)
		{

			if (platformTypes.Count == 0)
			{
				return true;
			}

			bool isApplicable = false;

			Log.writeline(Log.LogArea.General, TraceLevel.Verbose, string.Format("CPEDictionary.CheckPlatform:{0}", target.Address));
			if (target.cpe_dictionary != null)
			{
				CPEDictionaryDoc cpeDoc = target.cpe_dictionary as CPEDictionaryDoc;

				foreach (types.idrefType pt in platformTypes)
				{
					isApplicable = cpeDoc.CheckPlatform(target, pt.idref);

					if (isApplicable)
					{
						break;
					}
				}
			}

			return isApplicable;
		}

		/// <summary>
		/// Results are cached in t.CPEResults, so each name is evaluated at most once per target,
		/// and names are compared to the dictionary without regard to case.
		/// </summary>
		public bool CheckPlatform(Target t, string cpeName)
		{
			Log.writeline(Log.LogArea.General, TraceLevel.Verbose, string.Format("CPEDictionary.CheckPlatform:{0}:({1})", t.Address, cpeName));

			if (t.CPEResults.ContainsKey(cpeName))
			{
				Log.writeline(Log.LogArea.General, TraceLevel.Verbose, string.Format("CPEDictionary.CheckPlatform:{0}:({1}): Result Exist:{2}", t.Address, cpeName, t.CPEResults[cpeName]));
				return t.CPEResults[cpeName];
			}

			//look up cpeItemTypePlatform
			cpe.ItemType cpeItem = null;
			foreach (cpe.ItemType item in _cpeList.cpeitem)
			{
				if (item.name.ToUpper() == cpeName.ToUpper())
				{
					cpeItem = item;
					break;
				}
			}

			// A name that is missing from the dictionary, or listed without checks, counts as a
			// match.
			if (cpeItem == null || cpeItem.check == null)
			{
				t.CPEResults.Add(cpeName, true);
				Log.writeline(Log.LogArea.General, TraceLevel.Verbose, string.Format("CPEDictionary.CheckPlatform:{0}:({1}): cpeItem Null or cpeItemCheckNull", t.Address, cpeName));
				return true;
			}

			foreach (cpe.CheckType check in cpeItem.check)
			{
				Oval5DefDoc cpeOval;
				// A check with an href loads that OVAL file once per target and caches it under
				// its full path, while a check without one reuses the target's current OVAL
				// document.
				if (!string.IsNullOrEmpty(check.href))
				{
					string cpeFileName = Path.Combine(this._cpeDirectory, check.href);

					if (t.ovalDefDocs.ContainsKey(cpeFileName))
					{
						cpeOval = t.ovalDefDocs[cpeFileName] as Oval5DefDoc;
					}
					else
					{
						cpeOval = new Oval5DefDoc(cpeFileName);
						t.oval_CurrentDoc = cpeOval;
						cpeOval.load(t);
						t.ovalDefDocs.Add(cpeFileName, cpeOval);
					}
				}
				else
				{
					cpeOval = t.oval_CurrentDoc as Oval5DefDoc;
				}

				// The check text is the OVAL definition id, and only TRUE_RESULT counts, so false,
				// error or not-applicable results move on to the next check.
				DefinitionReturn defResult = processDefinition(t, cpeOval, check.Value);

				if (defResult.result == Oval5.OvalEnum.ResultEnumeration.TRUE_RESULT)
				{
					t.CPEResults.Add(cpeName, true);
					return true;
				}
			}

			// No check returned true, so the name is cached as not matching.
			t.CPEResults.Add(cpeName, false);
			return false;
		}

		/// <summary>
		/// Evaluates one definition and records it in a results document kept per target and
		/// definitions file. The file name replaces ':' with '-' and '%' with 's' in the IP, so IP
		/// fe80::1%4 with definitions file cpe-oval.xml gives fe80--1s4-cpe-oval-out.xml.
		/// </summary>
		private Oval5.DefinitionReturn processDefinition(Target t, Oval5.Oval5DefDoc cpeOval, string definitionID)
		{
			Log.writeline(Log.LogArea.General, TraceLevel.Verbose, string.Format("CPEDictionary.processDefinition:Start:{0}{1}", t.Address, definitionID));
			try
			{
				string cpeOvalResultsFile = Path.Combine(t.resultsPath,
					string.Format("{0}-{1}-out.xml",
						t.IP.Replace(':', '-').Replace('%', 's'),
						Path.GetFileNameWithoutExtension(cpeOval.FileName)));

				Log.writeline(Log.LogArea.General, TraceLevel.Verbose, string.Format("CPEDictionary.processDefinition:{0}", cpeOvalResultsFile));

				Oval5ResDoc resDoc = null;
				if (t.ovalResultDocs.ContainsKey(cpeOvalResultsFile))
				{
					resDoc = t.ovalResultDocs[cpeOvalResultsFile] as Oval5ResDoc;

				}
				else
				{
					resDoc = new Oval5ResDoc(cpeOvalResultsFile);
					resDoc.Create();
					t.ovalResultDocs.Add(cpeOvalResultsFile, resDoc);
				}

				DefinitionType d = null;
				// The search does not stop at a match, so if ids repeat, the last match is used.
				foreach (DefinitionType defInfo in cpeOval.o_def.definitions.DefinitionList)
				{
					if (definitionID == defInfo.id)
					{
						d = defInfo;
					}
				}

				if (d != null && resDoc != null)
				{

					Oval5.Results.SystemType systemResults = new Oval5.Results.SystemType();
					systemResults.SystemCharacteristics.system_info = t.systemInfo as Oval5.sc.sc_sytem_infoType;

					// The system entry for this IP is added only once, and later definitions are
					// added to that existing entry.
					if (!resDoc.o_res.results.SystemList.ContainsKey(t.IP))
					{
						resDoc.o_res.results.SystemList.Add(t.IP, systemResults);
					}

					Oval5.Results.RES_DefinitionType dResults = resDoc.o_res.results.SystemList[t.IP].Definitions.AddDefinition(d);

					// Points the target at this pair of definitions and results documents before
					// the definition is evaluated.
					t.oval_CurrentDoc = cpeOval;
					t.oval_CurrentResultsDoc = resDoc;

					return d.Process(t, dResults);

				}
			}
            catch (pelsaTro.Common.ScanPausedException)
            {
                throw;
            }
			catch (Exception ex)
			{
				Log.writeline(3, 5, ex.Message);
				Log.writeline(3, 5, ex.StackTrace);
				// Any failure other than a pause counts as false, so the platform is treated as
				// not matching.
				return new DefinitionReturn(Oval5.OvalEnum.ResultEnumeration.FALSE_RESULT);
			}

			// Reached when the id is not in the file, and CheckPlatform treats this like any other
			// result that is not true.
			return new DefinitionReturn(Oval5.OvalEnum.ResultEnumeration.NOT_APPLICABLE_RESULT);
		}

		public bool Save()
		{
			throw new NotImplementedException();
		}

		public bool Create()
		{
			throw new NotImplementedException();
		}

		#endregion

		/// <summary>
		/// Despite its name, this replaces the directory used to resolve check hrefs.
		/// </summary>
		public void SetFilename(string s)
		{
			this._cpeDirectory = s;
		}
	}
}
