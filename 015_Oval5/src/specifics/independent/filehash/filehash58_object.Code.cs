/*
 * Hashes one file with a single algorithm chosen by the object's hash_type and records the result
 * in a filehash58_item. DoCollect builds the file path from filepath, path and filename. For a
 * remote target it impersonates and rewrites the drive letter into a share on the target server.
 * It then hashes the file if it exists, asking getHashProvider for the algorithm that getHash runs
 * over the file stream. Sha224 wraps a BouncyCastle digest as a HashAlgorithm, so SHA-224 follows
 * the same path as the framework algorithms. The one item is added to collectedItems with EXISTS,
 * DOES_NOT_EXIST or ERROR status.
 */
using System;

using pelsaTro.Common;

using Oval5.Behaviors.FileBehaviors;
using Oval5.Items;
using Oval5.Utility;

using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using System.Text;



using pelsaTro.Common.Helper;
using global::Common.Target;

using System.Security.Cryptography;



namespace Oval5.specifics.independent.filehash
{
    /// <summary>
    /// OVAL item representing the filehash58_item element in the oval-system-characteristics schema.
    /// </summary>
    [Serializable]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#independent", IsNullable = false)]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#independent")]
    public class filehash58_item : ItemEntity
    {
        
        private EntityItemStringType filenameField;

        private EntityItemStringType filepathField;

        /// <summary>
        /// Holds the object's hash_type text exactly as given, so "sha-256" is stored in lowercase
        /// even though getHashProvider matches it upper-cased; it is set only when the file exists.
        /// </summary>
        private EntityItemHashTypeType hash_typeField;

        /// <summary>
        /// Lowercase hex digest of the whole file; null unless the file exists and hashing
        /// succeeds.
        /// </summary>
        private EntityItemStringType hashField;

        private EntityItemStringType pathField;

        public filehash58_item() : base()
        {
        }
        public filehash58_item(int id, string value, OvalEnum.Datatype datatype, bool isObjectEntity, OvalEnum.SCStatus status)
            : base(id, value, datatype, isObjectEntity, status)
        {

        }

        public EntityItemStringType filepath
        {
            get
            {
                return filepathField;
            }

            set
            {
                filepathField = value;
            }
        }

        public EntityItemStringType path
        {
            get
            {
                return pathField;
            }

            set
            {
                pathField = value;
            }
        }

        public EntityItemStringType filename
        {
            get
            {
                return filenameField;
            }

            set
            {
                filenameField = value;
            }
        }

        /// <remarks/>
        public EntityItemHashTypeType hash_type
        {
            get
            {
                return this.hash_typeField;
            }
            set
            {
                this.hash_typeField = value;
            }
        }

        /// <remarks/>
        public EntityItemStringType hash
        {
            get
            {
                return this.hashField;
            }
            set
            {
                this.hashField = value;
            }
        }
    }


    /// <summary>
    /// OVAL object representing the filehash58_object element in the oval-definition schema.
    /// </summary>
    public class filehash58_object : oval_objectType
    {
         #region Properties
        // http://oval.mitre.org/XMLSchema/oval-definitions-5#windows
         private Oval5.Behaviors.FileBehaviors.FileBehaviors _behaviors;
        private EntityObjectStringType _filename;
        private EntityObjectStringType _path;
        private EntityObjectStringType _filepath;
        /// <summary>
        /// The algorithm name read by DoCollect when the file exists; it is serialized as the
        /// hash_type element through the hashtype property.
        /// </summary>
        private EntityObjectHashTypeType _hashType;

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

        /// <summary>
        /// The XML element name is hash_type, although the property is named hashtype.
        /// </summary>
        [System.Xml.Serialization.XmlElement("hash_type", typeof(EntityObjectHashTypeType))]
        public EntityObjectHashTypeType hashtype
        {
            get
            {
                return this._hashType;
            }
            set
            {
                this._hashType = value;
            }
        }

        #endregion



        /// <summary>
        /// gets a hash of the given file
        /// </summary>
        /// <param name="fileName">The file for which to retrive a hashvalue for</param>
        /// <returns>A string representation of the hashvalue</returns>
        private string getHash(string fileName, string hashType)
        {
            StringBuilder sb = new StringBuilder();
            using (FileStream fs = new System.IO.FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {            
               // The provider comes from hashType, so the same stream-hashing code serves every
               // supported algorithm.
               HashAlgorithm algorithm = getHashProvider(hashType);

                byte[] hash = algorithm.ComputeHash(fs);

                // Each byte becomes two lowercase hex digits, so a SHA-256 digest of 32 bytes
                // gives 64 characters, and bytes 0x0A, 0xFF give "0aff".
                foreach (byte b in hash)
                { sb.Append(b.ToString("x2")); }

                
            }

            return sb.ToString();
        }

        private HashAlgorithm getHashProvider(string hashType)
        {
            HashAlgorithm algorithm = null;
            // The name is upper-cased with the current culture before matching, so "sha-256" and
            // "SHA-256" both select SHA256Managed.
            switch (hashType.ToUpper())
            {
                case "MD5":
                    algorithm = new MD5CryptoServiceProvider();
                    break;
                case "SHA-1":
                    algorithm = new SHA1CryptoServiceProvider();
                    break;
                case "SHA-224":
                    algorithm = new Sha224();
                    break;
                case "SHA-256":
                    algorithm = new SHA256Managed();
                    break;
                case "SHA-384":
                    algorithm = new SHA384Managed();
                    break;
                case "SHA-512":
                    algorithm = new SHA512Managed();
                    break;
                // Any other name, such as "SHA256" without the hyphen, returns null; getHash then
                // throws when it uses the null provider, and DoCollect marks the item ERROR.
                default:
                    break;
            }

            return algorithm;
        }

        /// <summary>
        /// SHA-224, which the framework lacks, computed by BouncyCastle's digest.
        /// </summary>
        private class Sha224 : HashAlgorithm
        {
            /// <summary>
            /// One BouncyCastle digest per instance holds the running hash state between HashCore
            /// calls.
            /// </summary>
            private readonly Org.BouncyCastle.Crypto.Digests.Sha224Digest digest = new Org.BouncyCastle.Crypto.Digests.Sha224Digest();

            /// <summary>
            /// Resetting the digest lets the same instance start a new hash from a clean state.
            /// </summary>
            public override void Initialize() { digest.Reset(); }

            /// <summary>
            /// ComputeHash feeds the stream through here in chunks, and each chunk goes to the
            /// digest as an offset and a count within array.
            /// </summary>
            protected override void HashCore(byte[] array, int ibStart, int cbSize) { digest.BlockUpdate(array, ibStart, cbSize); }

            protected override byte[] HashFinal()
            {
                // The buffer is sized by GetDigestSize, which is 28 bytes for SHA-224, so getHash
                // yields 56 hex characters.
                byte[] hash = new byte[digest.GetDigestSize()];
                digest.DoFinal(hash, 0);
                return hash;
            }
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
            // Created before the try with a fresh id and NOT_COLLECTED status, so the catch can
            // still mark it ERROR and it is always available for collectedItems.
            filehash58_item item = new filehash58_item(t.GetNextItemId(), "", OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.NOT_COLLECTED_STATUS);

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
                    // Example: filepath "C:\a\x.bin", path "C:\b" and filename "y.bin" produce
                    // "C:\b\y.bin", because path replaces filepath and filename is then combined
                    // with path.text.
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

                // Entities the object lacks are recorded as empty strings, so all three location
                // fields are present on the item.
                item.filename = (filename == null) ? new Oval5.Items.EntityItemStringType("") : new Oval5.Items.EntityItemStringType(filename.text);
                item.filepath = (filepath == null) ? new Oval5.Items.EntityItemStringType("") : new Oval5.Items.EntityItemStringType(filepath.text);
                item.path = (path == null) ? new Oval5.Items.EntityItemStringType("") : new Oval5.Items.EntityItemStringType(path.text);

                // If fileCheck is not local, need to modify the source file path, remote the C$, and include the "using path"
                if(!t.local)
                {
                    string usingPath = Net32Helper.GetServer(t) + "\\$1$";
                    // A leading drive letter becomes a share on the target server; with a server
                    // string "\\srv", "D:\data\y.bin" becomes "\\srv\D$\data\y.bin".
                    checkPath = Regex.Replace(checkPath, "^(.):", usingPath);
                }
                

                FileInfo fInfo = null;

                try
                {
                   // An empty or malformed path throws ArgumentException here; it is logged at
                   // Info level, fInfo stays null, and the item ends DOES_NOT_EXIST with a
                   // COMPLETE flag.
                   fInfo = new FileInfo(checkPath);
                }
                catch ( ArgumentException ae)
                {
                    Log.writeline(Log.LogArea.OVALInternal, TraceLevel.Info, ae.Message);
                }
                

                if (fInfo != null && fInfo.Exists)
                {
                    // The digest is computed before any hash field is set, so if hashing throws,
                    // both hash and hash_type stay null on the ERROR item.
                    string md5Hash = this.getHash(checkPath, _hashType.text);
                    item.hash_type = new EntityItemHashTypeType();
                    item.hash_type.Value = _hashType.text;
                    item.hash = new EntityItemStringType(md5Hash);

                    item.Status = OvalEnum.SCStatus.EXISTS_STATUS;

                }
                else
                {
                    item.Status = OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS;

                }
                
                // COMPLETE covers both an existing and a missing file; only an exception that
                // reaches the outer catch gives ERROR.
                oFlag = OvalEnum.Flag.COMPLETE_FLAG;

            }

            catch (Exception e)
            {
                // Failures such as an unsupported hash_type name or an IOException while opening
                // the file are logged at Info level, and the item is marked ERROR.
                Log.writeline(Log.LogArea.OVALInternal, TraceLevel.Info, e.Message);
                item.Status = OvalEnum.SCStatus.ERROR_STATUS;
                oFlag = OvalEnum.Flag.ERROR_FLAG;
            }
            finally
            {
                if (!t.local)
                {
                    // Reverting in finally matches the Impersonate call, even when the try block
                    // threw.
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
