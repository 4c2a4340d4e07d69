/*
 * Computes the MD5 and SHA-1 hashes of one file and records them in a single filehash_item. The
 * file is named by the object's filepath, or by path plus filename. DoCollect impersonates for a
 * remote target, builds the path, rewrites a leading drive letter into an administrative share on
 * the target server, and hashes the file if it exists. The impersonation is reverted in finally.
 * After the try, the item is added to collectedItems under its id with EXISTS, DOES_NOT_EXIST or
 * ERROR status.
 */
using System;



using pelsaTro.Common;

using Oval5.Behaviors.FileBehaviors;
using Oval5.Items;
using Oval5.specifics.independent.filehash;
using Oval5.Utility;

using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using System.Text;



using pelsaTro.Common.Helper;
using global::Common.Target;

using System.Security.Cryptography;





namespace Oval5
{
    /// <summary>
    /// OVAL object representing the filehash_object element in the oval-definition schema.
    /// </summary>
    public class filehash_object : oval_objectType
    {
        #region Properties
        // http://oval.mitre.org/XMLSchema/oval-definitions-5#windows
        private Oval5.Behaviors.FileBehaviors.FileBehaviors _behaviors;
        /// <summary>
        /// Object entities naming the file; DoCollect reads filepath, then path, then filename, and
        /// each one present replaces the path built so far.
        /// </summary>
        private EntityObjectStringType _filename;
        private EntityObjectStringType _path;
        private EntityObjectStringType _filepath;

        [System.Xml.Serialization.XmlElement("behaviors", typeof(Oval5.Behaviors.FileBehaviors.FileBehaviors), Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
        public Oval5.Behaviors.FileBehaviors.FileBehaviors behaviors
        {
            get
            {
                return this._behaviors;
            }
            set
            {
                this._behaviors = value;
            }
        }

         public EntityObjectStringType path
        {
            get
            {
                return this._path;
            }
            set
            {
                this._path = value;
            }
        }

        public EntityObjectStringType filename
        {
            get
            {
                return this._filename;
            }
            set
            {
                this._filename = value;
            }
        }

        public EntityObjectStringType filepath
        {
            get
            {
                return this._filepath;
            }
            set
            {
                this._filepath = value;
            }
        }

        #endregion



        /// <summary>
        /// gets a hash of the given file
        /// </summary>
        /// <param name="fileName">The file for which to retrive a hashvalue for</param>
        /// <returns>A string representation of the hashvalue</returns>
        private string getMD5Hash(string fileName)
        {
            StringBuilder sb = new StringBuilder();
            // Opened read-only with FileShare.Read, so other readers may keep the file open, but a
            // handle already open for writing makes this open fail with IOException.
            using (FileStream fs = new System.IO.FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {            
               MD5 md5 = new MD5CryptoServiceProvider();

                byte[] hash = md5.ComputeHash(fs);

                // Each byte becomes two lowercase hex digits, so 16 MD5 bytes give 32 characters;
                // for example, bytes 0x0A and 0xFF give "0aff".
                foreach (byte b in hash)
                { sb.Append(b.ToString("x2")); }

                
            }

            return sb.ToString();
        }
        /// <summary>
        /// gets a hash of the given file
        /// </summary>
        /// <param name="fileName">The file for which to retrive a hashvalue for</param>
        /// <returns>A string representation of the hashvalue</returns>
        private string getSHAHash(string fileName)
        {
            StringBuilder sb = new StringBuilder();
            // Same read-only, read-shared open as getMD5Hash; SHA-1's 20 bytes give a 40-character
            // lowercase hex string.
            using (FileStream fs = new System.IO.FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                using (SHA1Managed sha1 = new SHA1Managed())
                {
                    byte[] hash = sha1.ComputeHash(fs);

                    foreach (byte b in hash)
                    { sb.Append(b.ToString("x2")); }
                }
            }

            return sb.ToString();
        }

        #region Implementation of abstract methods

        /// <summary>
        /// Collects items the object is referencing.
        /// </summary>
        ///
        protected override OvalEnum.Flag DoCollect(Target t, DefinitionReturn dr)
        {
            OvalEnum.Flag oFlag = OvalEnum.Flag.NOT_COLLECTED_FLAG;

            string checkPath = string.Empty;
            // One item per call, created before the try with a new id and NOT_COLLECTED status, so
            // the catch can still mark it ERROR.
            specifics.independent.filehash.filehash_item item = new Oval5.specifics.independent.filehash.filehash_item(t.GetNextItemId(), "", OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.NOT_COLLECTED_STATUS);

            try
            {
                if (!t.local)
                {
                    // Impersonation for a remote target starts before any file access, and finally
                    // reverts it however the try block ends.
                    RetinaDetails.iu.Impersonate();
                }

                // Set the filepath var if it has an existing value
                if (filepath != null)
                {
                    if (String.IsNullOrEmpty(filepath.var_ref))
                        filepath.ExpandVar(t);
                    checkPath = filepath.text;
                }
                // Set the path var if it has an existing value
                if (path != null)
                {
                    if (String.IsNullOrEmpty(path.var_ref))
                    {
                        path.ExpandVar(t);
                    }
                    // Example: filepath "C:\a\x.txt", path "C:\b" and filename "y.txt" end as
                    // "C:\b\y.txt", because path overwrites filepath and filename is then combined
                    // with path.
                    checkPath = path.text;
                }
                // Set the filename var if it has an existing value
                if (filename != null)
                {
                    if (String.IsNullOrEmpty(filename.var_ref))
                    {
                        filename.ExpandVar(t);
                    }
                    // Append the filename var to the path var
                    checkPath = Path.Combine(path.text, filename.text);
                }

                // Absent entities are recorded as empty strings, so the item carries all three
                // location fields even when only some were given.
                item.filename = (filename == null) ? new Oval5.Items.EntityItemStringType("") : new Oval5.Items.EntityItemStringType(filename.text);
                item.filepath = (filepath == null) ? new Oval5.Items.EntityItemStringType("") : new Oval5.Items.EntityItemStringType(filepath.text);
                item.path = (path == null) ? new Oval5.Items.EntityItemStringType("") : new Oval5.Items.EntityItemStringType(path.text);

                // If fileCheck is not local, need to modify the source file path, remote the C$, and include the "using path"
                if(!t.local)
                {
                    string usingPath = Net32Helper.GetServer(t) + "\\$1$";
                    // The single-letter drive becomes a share named after it on the server; if
                    // Net32Helper.GetServer returned "\\srv", then "C:\Windows\x.dll" becomes
                    // "\\srv\C$\Windows\x.dll".
                    checkPath = Regex.Replace(checkPath, "^(.):", usingPath);
                }
                

                FileInfo fInfo = null;

                try
                {
                   // An empty or invalid path, for example when no location entity was given,
                   // throws ArgumentException here; it is logged, fInfo stays null, and the item
                   // ends DOES_NOT_EXIST.
                   fInfo = new FileInfo(checkPath);
                }
                catch ( ArgumentException ae)
                {
                    Log.writeline(Log.LogArea.OVALInternal, TraceLevel.Info, ae.Message);
                }
                

                // Both hashes are computed before either field is assigned, so a failure in the
                // second leaves md5 unset as well.
                if (fInfo != null && fInfo.Exists)
                {
                    string md5Hash = this.getMD5Hash(checkPath);
                    string sha1Hash = this.getSHAHash(checkPath);
                    item.md5 = new EntityItemStringType(md5Hash);
                    item.sha1 = new EntityItemStringType(sha1Hash);

                    item.Status = OvalEnum.SCStatus.EXISTS_STATUS;

                }
                else
                {
                    item.Status = OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS;

                }
                
                // COMPLETE covers both found and not found; only an exception that reaches the
                // outer catch gives ERROR.
                oFlag = OvalEnum.Flag.COMPLETE_FLAG;

            }

            catch (Exception e)
            {
                // Exceptions such as IOException while opening the file for hashing land here; the
                // message is logged at Info level and the item is marked ERROR.
                Log.writeline(Log.LogArea.OVALInternal, TraceLevel.Info, e.Message);
                item.Status = OvalEnum.SCStatus.ERROR_STATUS;
                oFlag = OvalEnum.Flag.ERROR_FLAG;
            }
            finally
            {
                if (!t.local)
                {
                    RetinaDetails.iu.Revert();
                }
                
            }
            // The item is added after success or failure alike; the key check keeps Add from
            // throwing if that id is already present.
            if (!this.collectedItems.ContainsKey(item.Id.ToString()))
            {
                this.collectedItems.Add(item.Id.ToString(), item);
            }
            
            return oFlag;
        }
        #endregion

    }

}
