using System;
using System.Xml.Serialization;
using System.IO;
using System.Diagnostics;
using System.Collections.Generic;
using pelsaTro.Common;
using Oval5.Items;
using global::Common.Target;
using System.Text.RegularExpressions;
using System.Globalization;

namespace Oval5.specifics.unix.runlevel
{
	/// <summary>
	/// Lists services with chkconfig and keeps the service named by service_name at the requested
	/// runlevel.
	/// </summary>
	[XmlRoot(Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix", IsNullable = false), XmlType(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
	public class runlevel_object : oval_objectType
	{
		[XmlElement("runlevel", typeof(EntityObjectStringType))]
		public EntityObjectStringType runlevel { get; set; }

		[XmlElement("service_name", typeof(EntityObjectStringType))]
		public EntityObjectStringType service_name { get; set; }

		protected override OvalEnum.Flag DoCollect(Target t, DefinitionReturn dr)
		{
			OvalEnum.Flag Flag = OvalEnum.Flag.NOT_COLLECTED_FLAG;
			UnixTarget ut = (UnixTarget)t;
			string output = null;
			string command;
			uint retval;
			try
			{
				command = null;
                int cnt = 0;
                // RHAT_FEDORA gets the full /sbin path, and other flavors rely on the remote PATH.
                if (ut.Flavor == UnixTarget.UnixFlavor.RHAT_FEDORA)
                {
                    // The bracket is a character class, so it matches ":on", ":of" and ":o|". This
                    // keeps only lines holding level states.
                    command = "/sbin/chkconfig --list | grep \":o[n|f]\"";
                }
                else
                {
                    command = "chkconfig --list | grep \":o[n|f]\"";
                }

				retval = ut.SSH_Session.DoCommand(command, ut.SSH_Session.CommandMode, out output);
				// A failed command returns NOT_COLLECTED and leaves dr.result unchanged.
				if (0 != retval)
				{
					Log.Logger.TraceEvent(TraceEventType.Error, 0001, string.Format("runlevel_object({0}): chkconfig --list failed.", t.IP));
					return Flag;
				}
				StringReader sr = new StringReader(output);
                while (true)
                {
                    string tline = sr.ReadLine();
                    if (tline == null) break;
                    tline = tline.Trim();
                    
                    if (tline.Length > 0)
                    {
                        if (Regex.IsMatch(tline, ":o[n|f]"))
                        {
                            // cnt counts every status line, matched or not, so it shows whether
                            // chkconfig produced usable output at all.
                            cnt++;
                            // The name match ignores case and must be followed by whitespace, so
                            // "httpd" does not select "httpd2".
                            if (tline.StartsWith(service_name.text, true, CultureInfo.InvariantCulture) && tline.Length > service_name.text.Length && char.IsWhiteSpace(tline[service_name.text.Length]))
                            {
                                #region parsing
                                #region example output
                                /*
                                    crond           0:off   1:off   2:on    3:on    4:on    5:on    6:off
                                    cups            0:off   1:off   2:off   3:on    4:off   5:on    6:off
                                    cvs             0:off   1:off   2:off   3:off   4:off   5:off   6:off
                                    cvspserver      0:off   1:off   2:off   3:off   4:off   5:off   6:off
                                    httpd           0:off   1:off   2:off   3:off   4:off   5:off   6:off
                                    httpd2          0:off   1:off   2:off   3:off   4:off   5:off   6:off
                                    httpd2-perchild 0:off   1:off   2:off   3:off   4:off   5:off   6:off
                                    httpd2-prefork  0:off   1:off   2:on    3:on    4:on    5:on    6:off
                                    httpd2-worker   0:off   1:off   2:off   3:off   4:off   5:off   6:off
                                    identd          0:off   1:off   2:off   3:off   4:off   5:on    6:off
                                    inetd           0:off   1:off   2:off   3:off   4:off   5:off   6:off
                                    ircd            0:off   1:off   2:off   3:off   4:off   5:off   6:off
                                    isdn            0:off   1:off   2:off   3:on    4:off   5:on    6:off
                                    isdn4linux-server       0:off   1:off   2:off   3:off   4:off   5:off   6:off
                                    kadmin          0:off   1:off   2:off   3:off   4:off   5:off   6:off
                                    kdc             0:off   1:off   2:off   3:off   4:off   5:off   6:off
                                    kerberos4       0:off   1:off   2:off   3:off   4:off   5:off   6:off
                                    krb5kadmind     0:off   1:off   2:off   3:off   4:off   5:off   6:off
                                    krb5kdc         0:off   1:off   2:off   3:off   4:off   5:off   6:off
                                    krb524          0:off   1:off   2:off   3:off   4:off   5:off   6:off
                                    kudzu           0:off   1:off   2:on    3:on    4:on    5:on    6:off
                                 */
                                #endregion

                                runlevel_item rli = getRunLevel(t, tline, runlevel.text);
                                // A line that lacks the requested runlevel is dropped, although
                                // its item id was already used.
                                if (rli.Status == OvalEnum.SCStatus.EXISTS_STATUS)
                                {
                                    collectedItems.Add(rli.Id.ToString(), rli);
                                }
                                #endregion
                            }
                        }
                        
                    }
                }

                // No status lines at all means one DOES_NOT_EXIST item plus a warning that carries
                // the raw response.
                if (cnt == 0)
                {
                    int itemId = ut.GetNextItemId();
                    runlevel_item rli = new runlevel_item(itemId, string.Empty, OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS);
                    collectedItems.Add(itemId.ToString(),rli);
                    Log.Logger.TraceEvent(TraceEventType.Warning, 0001, string.Format("runlevel_object({0}): chkconfig may not be supported. Response was: '{1}'", t.IP, output.Trim()));
                }
				Flag = OvalEnum.Flag.COMPLETE_FLAG;
				dr.result = OvalEnum.ResultEnumeration.TRUE_RESULT;
			}
			catch (Exception e)
			{
				dr.result = OvalEnum.ResultEnumeration.ERROR_RESULT;
				Flag = OvalEnum.Flag.ERROR_FLAG;
				Log.Logger.TraceEvent(TraceEventType.Error, 0001, "runlevel_object{0}: {1}", t.IP, e.ToString());
			}
			return Flag;
		}

        /// <summary>
        /// Parses one chkconfig line, where the service name is the text before the first "0:". For
        /// example, "crond\t0:off\t2:on" with runLevel "2" gives start true and kill false.
        /// </summary>
        private runlevel_item getRunLevel(Target target, string value, string runLevel)
        {
            // If "0:" is absent, IndexOf returns -1 and Substring throws. DoCollect then reports
            // ERROR.
            string servicename = value.Substring(0, value.IndexOf("0:"));
            string leveldetails = value.Substring(value.IndexOf("0:"));
            if (string.IsNullOrEmpty(servicename) || string.IsNullOrEmpty(leveldetails))
            {
                return null;
            }
            servicename = servicename.Trim();
            runlevel_item rli = new runlevel_item(target.GetNextItemId(), string.Empty, OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS);
            rli.service_name = new EntityItemStringType(servicename.Trim());

            // Fields are split on tabs only.
            string[] details = leveldetails.Split(new char[] { '\t' }, StringSplitOptions.RemoveEmptyEntries); 
            Dictionary<string, string> runLevelDictionary = new Dictionary<string, string>();

            for (int i=0; i<details.Length; i++)
            {
                string detail = details[i].Trim();
                if (!string.IsNullOrEmpty(detail) && detail.Contains(":"))
                {
                    string[] keyValue = detail.Split(':');
                    // A part with more than one colon is ignored, and a repeated level key makes
                    // Add throw.
                    if (keyValue.Length == 2)
                    {
                        runLevelDictionary.Add(keyValue[0], keyValue[1]);
                    }
                }
            }
            if (runLevelDictionary.ContainsKey(runLevel))
            {
                rli.Status = OvalEnum.SCStatus.EXISTS_STATUS;
                rli.service_name = new EntityItemStringType(servicename);
                rli.runlevel = new EntityItemStringType(runLevel);
                // start is true only for "on" and kill only for "off", ignoring case. Any other
                // value makes both false.
                if (runLevelDictionary[runLevel].ToUpper() == "ON")
                {
                    rli.start = new EntityItemBoolType(true);
                }
                else
                {
                    rli.start = new EntityItemBoolType(false);
                }
                if (runLevelDictionary[runLevel].ToUpper() == "OFF")
                {
                    rli.kill = new EntityItemBoolType(true);
                }
                else
                {
                    rli.kill = new EntityItemBoolType(false);
                }
            }
            return rli;
        }
	}
}
