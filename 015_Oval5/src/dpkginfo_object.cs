/*
 * Collects installed-package items from a Unix target by running dpkg-query over the target's SSH
 * session for the package name set on the object. Each output line is reduced to its last three
 * space-separated fields and matched exactly against that name. The version field of a match is
 * then split into epoch, version and release and stored as a dpkginfo_item. Items go into
 * CollectedItems under getItemId plus the architecture, so one name can yield one item per
 * architecture.
 */
using System;
using System.Xml.Serialization;
using Oval5.Items;
using pelsaTro.Common;

namespace Oval5
{
    public class dpkginfo_object : oval_objectType
    {
        /// <summary>
        /// This name is both the dpkg-query argument and the exact-match key; when it is null no
        /// argument is sent and no output line can match.
        /// </summary>
        private string m_name;

        public string name
        {
            set { m_name = value; }
            get { return m_name; }
        }

        /// <summary>
        /// Used as the prefix of every item key; DoCollect appends ":" and the architecture.
        /// </summary>
        public string getItemId()
        {
            return "dpkginfo_item:" + id;
        }

        protected override OvalEnum.Flag DoCollect(global::Common.Target.Target t, DefinitionReturn dr)
        {
            string procCmd;
            OvalEnum.Flag flag = OvalEnum.Flag.NOT_COLLECTED_FLAG;   

            string text = null;
            UInt32 retVal = 0;
            char[] splitArray = new char[] { ' ' };
            // The target must be a UnixTarget, and this cast sits outside the try.
            global::Common.Target.UnixTarget unixTarget = (global::Common.Target.UnixTarget)t;

            try
            {
                procCmd = "dpkg-query --show -f='${Package} ${Version} ";
                procCmd += "${Architecture}\n' ";
                // Wraps the name in single quotes and rewrites each embedded quote as '\'' so the
                // shell reads it literally; o'x becomes 'o'\''x'.
                procCmd += m_name == null ? "" : "'" + m_name.Replace("'", "'\\''") + "'";
                procCmd += "\r";
                retVal = unixTarget.SSH_Session.DoCommand(procCmd, pelsaTro.Common.Helper.SSH.MODE_EXEC, out text);

              // A nonzero return leaves flag at NOT_COLLECTED_FLAG and dr.result unchanged.
              if (retVal != 0)
                {
                    return flag;
                }

                System.IO.StringReader reader = new System.IO.StringReader(text);
                string strLine;
                string[] linePieces;
                
                while ((strLine = reader.ReadLine()) != null)
                {
                   strLine = strLine.Trim();
                   if (strLine.Length == 0) 
                        continue;

                   linePieces = strLine.Split(splitArray, StringSplitOptions.RemoveEmptyEntries);
                    if (linePieces.Length < 3)
                        continue;
 
                    // Fields are counted from the end, so "libfoo 1:2.4-3 amd64" gives name
                    // libfoo, version field 1:2.4-3 and architecture amd64.
                    String name = linePieces[linePieces.Length - 3];
                    if (name != m_name) 
                        continue;
                
                    // Otherwise we found what we want, process it
                    String evrElement = linePieces[linePieces.Length - 2];
                    String arch = linePieces[linePieces.Length - 1];
 
                    String epoch = null;
                    String version = null;
                    String release = null;
                
                    // Only a colon after the first character splits off an epoch: "1:2.4-3" gives
                    // epoch 1 and "2.4-3".
                    int pos = evrElement.IndexOf(':');
                    if (pos > 0) {
                        epoch = evrElement.Substring(0, pos);
                        version = evrElement.Substring(pos + 1);
                    }
                    else {
                        version = evrElement;
                    }
                
                    // The last hyphen separates the release, so "2.4-3" becomes version 2.4 and
                    // release 3, while "2.4" gets no release.
                    pos = version.LastIndexOf('-');
                    if (pos > 0) {
                        release = version.Substring(pos + 1);
                        version = version.Substring(0, pos);
                    }
                
                    if (version != null) {
                        dpkginfo_item dpkginfoItem = new dpkginfo_item(t.GetNextItemId(), "", OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.NOT_COLLECTED_STATUS);
                        dpkginfoItem.arch = new Oval5.Items.EntityItemStringType(arch);
                        dpkginfoItem.name = new Oval5.Items.EntityItemStringType(name);
                        dpkginfoItem.epoch = new Oval5.Items.EntityItemAnySimpleType( epoch != null ? epoch : "(none)");
                        dpkginfoItem.version = new Oval5.Items.EntityItemAnySimpleType(version);
                        dpkginfoItem.release = new Oval5.Items.EntityItemAnySimpleType(release != null ? release : "(none)");
                        // A version without an epoch gains "0:", so "2.4-3" is stored as
                        // "0:2.4-3".
                        dpkginfoItem.evr = new Oval5.Items.EntityItemEVRStringType(epoch != null ? evrElement : "0:" + evrElement);
                        String itemId = this.getItemId() + ":" + arch;
                        dpkginfoItem.Status = OvalEnum.SCStatus.EXISTS_STATUS;
                        CollectedItems.Add(itemId, dpkginfoItem);
                    }
                }
                // Reached after the whole output is read even when nothing matched, so an empty
                // result still reports TRUE_RESULT and COMPLETE_FLAG.
                dr.result = OvalEnum.ResultEnumeration.TRUE_RESULT;
                flag = OvalEnum.Flag.COMPLETE_FLAG;
            }

            catch (Exception e)
            {
                // flag becomes COMPLETE only after the loop, so any exception returns
                // NOT_COLLECTED_FLAG with dr.result left as it was.
                pelsaTro.Common.Log.writeline(1, 1, e.ToString());
            }
            return flag;
        }
    }
}
