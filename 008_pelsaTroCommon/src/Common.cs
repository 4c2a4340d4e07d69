/*
 * Models a scan target and the request that lists targets, together with XML persistence and
 * enum-to-text helpers. RetinaScanRequest expands its addresses and address files into procAddr
 * and subtracts omitted entries in BuildAddrList. ProcessCreds loads the shared credentials in
 * RetinaDetails, and TargetInit needs RetinaDetails.haveCreds to be set before it can reach a
 * remote host. A Target decides whether its IP is local; for a remote host it impersonates, opens
 * an IPC connection, enumerates users and groups, then reverts. XCCDF-path failures are recorded
 * per IP in the shared StatusLog, whose reason text comes from StringValueAttribute through
 * StringEnum, and save writes the log with XMLFreeze.Freeze.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Net;
using System.Net.NetworkInformation;
using System.IO;
using System.Xml;
using System.Reflection;
using System.Collections;
using Microsoft.Win32;
using pelsaTro.Common.Helper;

namespace pelsaTro.Common
{
    /// <summary>
    /// One host being assessed: its address, the credentials used to reach it, whether it is this
    /// machine, and the users, groups and documents gathered for it during processing.
    /// </summary>
    public class Target
    {
        #region variables
	    private string _IP;
	    private string _Username;
	    private string _Password;
        private bool _local;
        private string _docPath;
        public bool HaveUsers = false;
        /// <summary>
        /// Chosen by which TargetInit overload runs. The StringValue text lets StringEnum turn a
        /// member into a readable label.
        /// </summary>
        public enum TargetProcess
        {
            [StringValue("Process XCCDF")]XCCDF_PROCESS = 1,
            [StringValue("Process OVAL")]OVAL_PROCESS = 2,
        }
        /// <summary>
        /// Set to XCCDF_PROCESS by the three-argument TargetInit and to OVAL_PROCESS by the
        /// two-argument one.
        /// </summary>
        public TargetProcess tproc;
        public String profileName;

        public string IP
        {
            get { return _IP; }
            set { _IP = value; }
        }
	    public string Username
	    {
		    get { return _Username; }
		    set { _Username = value; }
	    }
	    public string Password
	    {
		    get { return _Password; }
		    set { _Password = value; }
	    }
        public bool local
        {
            get { return _local; }
            set { _local = value; }
        }

        private Dictionary<Microsoft.Win32.RegistryHive, RegistryHolder> _hivekey = new Dictionary<Microsoft.Win32.RegistryHive, RegistryHolder>();
        public Dictionary<Microsoft.Win32.RegistryHive, RegistryHolder> hivekey
        {
            get { return _hivekey; }
            set { _hivekey = value; }
        }
        private Dictionary<string, string> _vardict = new Dictionary<string, string>();
        public Dictionary<string, string> vardict
        {
            get { return _vardict; }
            set { _vardict = value; }
        }
        public string docPath
        {
            get { return _docPath; }
            set { _docPath = value; }
        }
        /// <summary>
        /// Document slots typed by the IeEyeDoc interface, so any loader that implements load,
        /// Process and Save against a Target can be stored here.
        /// </summary>
        public IeEyeDoc xccdf_doc;
        public IeEyeDoc oval_doc;
        public IeEyeDoc oval_res_doc;
        private List<User> _users = new List<User>();
        public List<User> users
        {
            get { return _users; }
            set { _users = value; }
        }
        private List<UserGroup> _groups = new List<UserGroup>();
        public List<UserGroup> groups
        {
            get { return _groups; }
            set { _groups = value; }
        }
        public bool HaveIPC = false;
        public bool HaveGroups = false;
        /// <summary>
        /// Keyed by string, so storing a second document under the same key through the indexer
        /// replaces the first, while Add would throw.
        /// </summary>
        private Dictionary<string, IeEyeDoc> _ovalDefDocs = new Dictionary<string, IeEyeDoc>();
        public Dictionary<string, IeEyeDoc> ovalDefDocs
        {
            get { return _ovalDefDocs; }
            set { _ovalDefDocs = value; }
        }

        #endregion variables

        /// <summary>
        /// Linear scan with case-sensitive ordinal Equals. It returns the first user whose name
        /// matches exactly and null when none match, including when users is empty.
        /// </summary>
        public User GetTargetUser(String user)
        {
            foreach (User u in users)
            {
                if (u.name.Equals(user))
                    return u;
            }
            return null;
        }

        /// <summary>
        /// Same lookup as GetTargetUser over groups: first exact, case-sensitive match, or null.
        /// </summary>
        public UserGroup GetTargetGroup(String group)
        {
            foreach (UserGroup g in groups)
            {
                if (g.name.Equals(group))
                    return g;
            }
            return null;
        }
        /// <summary>
        /// The IPC connection opened in TargetInit is closed here when the garbage collector
        /// finalizes the Target, so the connection lives as long as the object rather than a scope.
        /// </summary>
        ~Target()
        {
            MPR.CloseIPC(this);
        }
        /// <summary>
        /// XCCDF entry point. It returns false after logging a status entry for missing credentials
        /// or a nonzero OpenIPC result. Any exception is logged and also yields false.
        /// </summary>
        public bool TargetInit(string IP, string inputPath, string Profile)
	    {
		    try
		    {
			    this.IP = IP;
                this.docPath = inputPath;
                profileName = Profile;
                // Callers can tell which path built the target by reading tproc.
                tproc = TargetProcess.XCCDF_PROCESS;
                Log.writeline(2, 1, "Creating Target " + IP );
                // Must run before the local test below; it sets local, which decides whether
                // credentials and an IPC connection are needed.
                IsTargetLocal();
                if (!local)
                {
                    if (!FillCreds())
                    {
                        // Status goes into the shared RetinaDetails.sl log keyed by IP, so a later
                        // status for the same IP replaces this one.
                        StatusLog.sAddTargetStatus(IP,
                            StatusLog.TSEnum.TS_ERR_CREDENTIALS,
                            "Error Getting credentials");
                        RetinaDetails.iu.Revert();
                        return false;
                    }
                    // Impersonation comes before OpenIPC and the user and group enumeration so
                    // that they run under the loaded credentials. A local target skips it and
                    // enumerates under the current identity.
                    RetinaDetails.iu.Impersonate();
                    // Zero means success. Any other value is reported verbatim in the status
                    // message, e.g. "Error Making IPC connection: 53" for a return of 53.
                    int ret = MPR.OpenIPC(this);
                    if (ret != 0)
                    {
                        StatusLog.sAddTargetStatus(IP,
                            StatusLog.TSEnum.TS_ERR_IPC,
                            "Error Making IPC connection: " + ret.ToString());
                        RetinaDetails.iu.Revert();
                        return false;
                    }
                }
			    // The lists are replaced with whatever Net32Helper returns, not merged with
			    // earlier contents.
			    users = Net32Helper.GetAllUsers(this);
			    groups = Net32Helper.GetAllLocalGroups(this);
                // Reverting here ends impersonation on the success path. The error paths above and
                // the catch block revert on their own.
                RetinaDetails.iu.Revert();
		    }
		    catch(Exception e)
		    {
			    Log.writeline(1, 1, "TargetInit: err - "+ e.ToString());
			    RetinaDetails.iu.Revert();
			    return false;
		    }
		    return true;
	    }
        /// <summary>
        /// OVAL entry point. It follows the same local, credential, impersonate and IPC sequence as
        /// the XCCDF overload, but its failures return false without adding a StatusLog entry.
        /// </summary>
        public bool TargetInit(string IP, string inputPath)
        {
            try
            {
                this.IP = IP;
                this.docPath = inputPath;
                tproc = TargetProcess.OVAL_PROCESS;
                Log.writeline(2, 1, "Creating Target " + IP);
                IsTargetLocal();
                if (!local)
                {
                    if (!FillCreds())
                        return false;
                    RetinaDetails.iu.Impersonate();
                    if (MPR.OpenIPC(this) != 0)
                    {
                        RetinaDetails.iu.Revert();
                        return false;
                    }
                }
                users = Net32Helper.GetAllUsers(this);
                groups = Net32Helper.GetAllLocalGroups(this);
                RetinaDetails.iu.Revert();
                return true;
            }
            catch (Exception e)
            {
                Log.writeline(1, 1, "TargetInit: err2 - " + e.ToString());
                return false;
            }
        }

        /// <summary>
        /// Copies the shared credentials onto this target. It returns false, leaving Username and
        /// Password unchanged, when RetinaDetails.haveCreds is false.
        /// </summary>
        private bool FillCreds()
	    {
		    if(!RetinaDetails.haveCreds)
			    return false;
		    Username = RetinaDetails.CredsUsername;
		    Password = RetinaDetails.CredsPassword;
		    return true;
	    }

        private void IsTargetLocal()
        {
            foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (adapter.Supports(NetworkInterfaceComponent.IPv4))
                {
                    UnicastIPAddressInformationCollection uniCast = adapter.GetIPProperties().UnicastAddresses;
                    if (uniCast != null)
                    {
                        foreach (UnicastIPAddressInformation utma in uniCast)
                        {
                            // Comparison is on ToString output, so every unicast address on the
                            // adapter is compared, including IPv6 ones, and only an exact text
                            // match counts.
                            if (utma.Address.ToString().Equals(IP))
                            {
                                Log.writeline(2, 1, "Target is local");
                                local = true;
                            }
                        }
                    }
                }
            }
            // local is only ever set to true here, so a target that matched nothing keeps its
            // default of false.
            if (!local)
                Log.writeline(2, 1, "Target is remote");
        }
    }

    /// <summary>
    /// Wrapper for StringValueAttribute
    /// </summary>		
    public class StringEnum
    {
        #region Instance
        /// <summary>
        /// Fixed at construction and always an enum type, because the constructor rejects anything
        /// else.
        /// </summary>
        private Type _enumType;
        /// <summary>
        /// Static cache shared by every StringEnum and every enum type, mapping a boxed enum value
        /// to its StringValueAttribute. Boxed enums compare by type and value, so Color.Red and
        /// Size.Small never collide even with equal numbers.
        /// </summary>
        private static Hashtable _stringValues = new Hashtable();

        /// <summary>
        /// Creates a new <see cref="StringEnum"/> instance.
        /// </summary>
        /// <param name="enumType">Enum type.</param>
        public StringEnum(Type enumType)
        {
            if (!enumType.IsEnum)
                throw new ArgumentException(String.Format("Supplied type must be an Enum.  Type was {0}", enumType.ToString()));

            _enumType = enumType;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Gets the string value associated with the given enum value.
        /// </summary>
        /// <param name="valueName">Name of the enum value.</param>
        /// <returns>String Value</returns>
        public string GetStringValue(string valueName)
        {
            Enum enumType;
            string stringValue = null;
            try
            {
                // Enum.Parse accepts a member name or a numeric string. Any parse failure is
                // swallowed and the method returns null.
                enumType = (Enum)Enum.Parse(_enumType, valueName);
                stringValue = GetStringValue(enumType);
            }
            catch (Exception)
            {

            }
            return stringValue;
        }

        /// <summary>
        /// Gets all string values for this type of enum
        /// </summary>
        /// <returns>Returns string array of values.</returns>
        public Array GetStringValues()
        {
            //Create an ArrayList to hold the string values.
            ArrayList values = new ArrayList();

            //Loop through the fields for this type.
            foreach (FieldInfo fi in _enumType.GetFields())
            {
                //This check is required because we are using reflection to interogate the enum.
                StringValueAttribute[] attrs = fi.GetCustomAttributes(typeof(StringValueAttribute), false) as StringValueAttribute[];
                //It will throw an index out of bounds if we didn't check this.
                if (attrs.Length > 0)
                    values.Add(attrs[0].Value);
            }
            //Return the array of string values
            return values.ToArray();
        }

        /// <summary>
        /// Gets whether the value exists in the enum.
        /// </summary>
        /// <param name="stringValue">The string value.</param>
        /// <returns>True if defined.</returns>
        public bool IsStringDefined(string stringValue)
        {
            // True when some member's StringValue equals stringValue with case-sensitive
            // comparison. For example, "Process OVAL" is defined for TargetProcess but "process
            // oval" is not.
            return (Parse(_enumType, stringValue) != null);
        }

        /// <summary>
        /// Gets whether the value exists in the enum.
        /// </summary>
        /// <param name="stringValue">The string value.</param>
        /// <param name="ignoreCase">Compare case insensitive</param>
        /// <returns>True if defined.</returns>
        public bool IsStringDefined(string stringValue, bool ignoreCase)
        {
            return (Parse(_enumType, stringValue, ignoreCase) != null);
        }
        #endregion

        #region Public Static Methods
        /// <summary>
        /// Gets the string value associated with the given enum value.
        /// </summary>
        /// <param name="value">Name of the enum value.</param>
        /// <returns>String Value</returns>
        public static string GetStringValue(Enum value)
        {
            string output = null;
            Type type = value.GetType();

            // Checks the cache first, so the reflection lookup below runs only once per enum value
            // that has an attribute.
            if (_stringValues.ContainsKey(value))
                output = (_stringValues[value] as StringValueAttribute).Value;
            else
            {
                //Look for our 'StringValueAttribute' 
                //in the field's custom attributes
                FieldInfo fi = type.GetField(value.ToString());
                StringValueAttribute[] attrs = fi.GetCustomAttributes(typeof(StringValueAttribute), false) as StringValueAttribute[];
                if (attrs.Length > 0)
                {
                    // Only values that carry the attribute are cached. A value without one returns
                    // null and repeats the reflection on every call.
                    _stringValues.Add(value, attrs[0]);
                    output = attrs[0].Value;
                }
            }

            return output;
        }

        /// <summary>
        /// Parses the supplied enum and string value to find an associated enum value (case sensitive).
        /// </summary>
        /// <param name="type">Type.</param>
        /// <param name="stringValue">String value.</param>
        /// <returns>Enum value associated with the string value, or null if not found.</returns>
        public static object Parse(Type type, string stringValue)
        {
            return Parse(type, stringValue, false);
        }

        /// <summary>
        /// Parses the supplied enum and string value to find an associated enum value.
        /// </summary>
        /// <param name="type">Type.</param>
        /// <param name="stringValue">String value.</param>
        /// <param name="ignoreCase">Denotes whether to conduct a case-insensitive match on the supplied string value info.</param>
        /// <returns>Enum value associated with the string value, or null if not found.</returns>
        public static object Parse(Type type, string stringValue, bool ignoreCase)
        {
            // Walks the fields of the type in order and returns the enum value of the first field
            // whose StringValue matches, boxed as object, or null when none match.
            object output = null;
            string enumStringValue = null;

            if (!type.IsEnum)
                throw new ArgumentException(String.Format("Supplied type must be an Enum.  Type was {0}", type.ToString()));

            //Look for our string value associated with fields in this enum
            foreach (FieldInfo fi in type.GetFields())
            {
                //Check for our custom attribute
                StringValueAttribute[] attrs = fi.GetCustomAttributes(typeof(StringValueAttribute), false) as StringValueAttribute[];
                if (attrs.Length > 0)
                    enumStringValue = attrs[0].Value;

                //Check for equality then select actual enum value.
                if (string.Compare(enumStringValue, stringValue, ignoreCase) == 0)
                {
                    // The field name, not the string value, is what Enum.Parse needs to rebuild
                    // the member.
                    output = Enum.Parse(type, fi.Name);
                    break;
                }
            }

            return output;
        }

        /// <summary>
        /// Return whether the string value is defined for the given enum type.
        /// </summary>
        /// <param name="enumType">Enum type.</param>
        /// <param name="stringValue">The value to check for.</param>
        /// <returns>True if defined.</returns>
        public static bool IsStringDefined(Type enumType, string stringValue)
        {
            return (Parse(enumType, stringValue) != null);
        }

        /// <summary>
        /// Return whether the string value is defined for the given enum type.
        /// </summary>
        /// <param name="enumType">Enum type.</param>
        /// <param name="stringValue">The value to check for.</param>
        /// <param name="ignoreCase">Denotes whether to conduct a case-insensitive match on the supplied string value info.</param>
        /// <returns>True if defined.</returns>
        public static bool IsStringDefined(Type enumType, string stringValue, bool ignoreCase)
        {
            return (Parse(enumType, stringValue, ignoreCase) != null);
        }
        #endregion
        #region Properties
        /// <summary>
        /// Gets the underlying enum type for this instance.
        /// </summary>
        public Type EnumType
        {
            get { return _enumType; }
        }
        #endregion
    }

    /// <summary>
    /// Attaches display text to an enum member. StringEnum reads only the first such attribute on
    /// each field.
    /// </summary>
    public class StringValueAttribute : System.Attribute
    {
        #region Properties

        /// <summary>
        /// Holds the stringvalue for a value in an enum.
        /// </summary>
        private string _value;

        #endregion

        #region Constructor
        /// <summary>
        /// Constructor used to init a StringValue Attribute
        /// </summary>
        /// <param name="value">Value.</param>
        public StringValueAttribute(string value)
        {
            _value = value;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the stringvalue
        /// </summary>
        public string Value
        {
            get { return _value; }
        }
        #endregion
    }

    /// <summary>
    /// A local account on a target, holding its name, SID, enabled state and the groups it is known
    /// to belong to.
    /// </summary>
    public class User
    {
        #region variables
        private string _name;
        private string _SID;
        private bool _enabled;
        private List<UserGroup> _groups = new List<UserGroup>();
        public bool HavePrivs = false;
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }
        public string SID
        {
            get { return _SID; }
            set { _SID = value; }
        }
        public bool enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }
        public List<UserGroup> groups
        {
            get { return _groups; }
            set { _groups = value; }
        }
        #endregion variables

        #region functions
        public static bool FillUsers(Target t)
        {
            return false;
        }
        #endregion functions
    }

    /// <summary>
    /// A group on a target, holding its member users and any member groups, so membership can nest.
    /// </summary>
    public class UserGroup
    {
        private string _name;
        private List<User> _users = new List<User>();
        private List<UserGroup> _groups = new List<UserGroup>();

        #region variables
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }
        
        public List<User> users
        {
            get { return _users; }
            set { _users = value; }
        }

        public List<UserGroup> groups
        {
            get { return _groups; }
            set { _groups = value; }
        }

        #endregion variables

        #region functions
        public static bool FillGroups(Target t)
        {
            return false;
        }  
        #endregion functions
    }

    /// <summary>
    /// File-based XML persistence using XmlSerializer. Every method logs its errors and reports
    /// failure by returning false or null instead of throwing.
    /// </summary>
    public class XMLFreeze
    {
        /// <summary>
        /// Serializes using the object's runtime type, so the file's root matches that type.
        /// StreamWriter creates the file or overwrites an existing one.
        /// </summary>
        public static bool Freeze(string Filename, object objtofreeze)
        {
            try
            {
                XmlSerializer serializer = new XmlSerializer(objtofreeze.GetType());
                TextWriter writer = new StreamWriter(Filename);
                serializer.Serialize(writer, objtofreeze);
                writer.Close();
                return true;
            }
            catch (FileNotFoundException)
            {
                Log.writeline(2, 5, "XMLFreeze:Freeze: " + Filename + "Not Found");
            }
            catch (Exception e)
            {
                Log.writeline(1, 1, e.Message);
            }
            return false;
        }
        /// <summary>
        /// Same as the two-argument Freeze, but with an explicit serializer type. StatusLog.save
        /// uses this overload so its XmlRoot and element mapping apply.
        /// </summary>
        public static bool Freeze(string Filename, object objtofreeze, Type t)
        {
            try
            {
                XmlSerializer serializer = new XmlSerializer(t);
                TextWriter writer = new StreamWriter(Filename);
                serializer.Serialize(writer, objtofreeze);
                writer.Close();
                return true;
            }
            catch (FileNotFoundException)
            {
                Log.writeline(2, 4, "XMLFreeze:Freeze: " + Filename + "Not Found");
            }
            catch (Exception e)
            {
                Log.writeline(1, 1, e.Message);
                Log.writeline(1, 1, e.StackTrace);
            }
            return false;
        }

        /// <summary>
        /// Attached in Thaw, so elements the target type does not map are logged and skipped
        /// instead of aborting the read.
        /// </summary>
        private static void serializer_UnknownNode(object sender, XmlNodeEventArgs e)
        {
            Log.writeline(2, 5, "Unknown Node:" + e.Name + "\t" + e.Text);
        }

        private static void serializer_UnknownAttribute(object sender, XmlAttributeEventArgs e)
        {
            System.Xml.XmlAttribute attr = e.Attr;
            Log.writeline(2, 5, "Unknown attribute " +
                               attr.Name + "='" + attr.Value + "'");
        }

        /// <summary>
        /// Returns the deserialized object, or null on any failure such as a missing file or
        /// malformed XML. Callers cast the result and must check for null.
        /// </summary>
        public static object Thaw(string Filename, Type objtype)
        {
            try
            {
                XmlSerializer serializer = new XmlSerializer(objtype);
                serializer.UnknownNode += new XmlNodeEventHandler(serializer_UnknownNode);
                serializer.UnknownAttribute += new XmlAttributeEventHandler(serializer_UnknownAttribute);
                FileStream fs = new FileStream(Filename, FileMode.Open);
                XmlReaderSettings settings = new XmlReaderSettings();
                // Ignoring DTDs and clearing the resolver means DOCTYPE declarations and external
                // entities are not processed while reading the file.
                settings.DtdProcessing = DtdProcessing.Ignore;
                settings.XmlResolver = null;
                XmlReader reader = XmlReader.Create(fs, settings);
                object deserobj = serializer.Deserialize(reader);
                reader.Close();
                fs.Close();
                return deserobj;
            }
            catch (FileNotFoundException)
            {
                Log.writeline(2, 5, "XMLFreeze:Thaw: " + Filename + "Not Found");
            }
            catch (Exception e)
            {
                Log.writeline(1, 1, e.Message);
            }
            return null;
        }
    }

    /// <summary>
    /// Per-target outcome list serialized as xccdfStatus with one Status element per entry. Most
    /// writers use the shared instance in RetinaDetails.sl.
    /// </summary>
    [XmlRoot("xccdfStatus", IsNullable = false)]
    public class StatusLog
    {
        [XmlElement("Status", typeof(TargetStatus))]
        public List<TargetStatus> targetStatus = new List<TargetStatus>();
        /// <summary>
        /// Names the folder save writes into, so SetGuid must be called before save. Otherwise the
        /// null guid concatenates as empty text and the path becomes scans\xccdf\\xccdf-status.xml.
        /// </summary>
        private string guid;
        public enum TSEnum
        {
            [StringValue("Success")]TS_SUCESS = 1,
            [StringValue("Credential Error")]TS_ERR_CREDENTIALS = 2,
            [StringValue("File Error")]TS_ERR_FILE = 3,
            [StringValue("Platform Match Error")]TS_ERR_PLATFORM = 4,
            [StringValue("IPC Error")]TS_ERR_IPC = 5,
        }
        public void SetGuid(string theguid)
        {
            guid = theguid;
        }
        /// <summary>
        /// Removes every entry for the IP before adding, so each IP keeps exactly one status and
        /// the latest call wins.
        /// </summary>
        public void AddTargetStatus(string ip, TSEnum reason, string sm)
        {
            targetStatus.RemoveAll(s => s.IP.Equals(ip));
            targetStatus.Add(new TargetStatus(ip, reason, sm));
        }
        /// <summary>
        /// Static form used by Target. It creates RetinaDetails.sl on first use, so a status can be
        /// recorded before anyone builds the log.
        /// </summary>
        public static void sAddTargetStatus(string ip, TSEnum reason, string sm)
        {
            if (RetinaDetails.sl == null)
                RetinaDetails.sl = new StatusLog();
            RetinaDetails.sl.targetStatus.RemoveAll(s => s.IP.Equals(ip));
            RetinaDetails.sl.targetStatus.Add(new TargetStatus(ip, reason, sm));
        }
        public bool save()
        {
            try
            {
                // The file lands at RetinaPath + scans\xccdf\<guid>\xccdf-status.xml. Freeze
                // catches its own exceptions and returns false, for example when that folder does
                // not exist.
                return XMLFreeze.Freeze(RetinaDetails.RetinaPath + "scans\\xccdf\\" + guid + "\\xccdf-status.xml", this, typeof(StatusLog));
            }
            catch (Exception e)
            {
                Log.writeline(1, 1, e.Message);
            }
            return false;
        }
    }
    /// <summary>
    /// One serialized status row. The enum is kept in memory, while its display text is what gets
    /// written.
    /// </summary>
    public class TargetStatus
    {
        [XmlElement]
        public string IP;
        [XmlElement]
        public string StatusMessage;
        /// <summary>
        /// Not serialized, so after Thaw it holds the default 0 and only Reason carries the
        /// outcome.
        /// </summary>
        [XmlIgnore]
        public StatusLog.TSEnum _reason;
        [XmlElement]
        public string Reason;
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to rebuild entries when a log is
        /// read back.
        /// </summary>
        public TargetStatus()
        {
        }
        public TargetStatus(string ip, StatusLog.TSEnum r, string sm)
        {
            IP = ip;
            StatusMessage = sm;
            _reason = r;
            // Reason is fixed from the enum at construction; for TS_ERR_IPC it becomes "IPC
            // Error".
            Reason = StringEnum.GetStringValue(_reason);
        }
    }
    /// <summary>
    /// A scan job as read from a retinascanrequest XML document. BuildAddrList turns its address
    /// entries into the final procAddr list, and ProcessCreds loads the first named credential into
    /// RetinaDetails.
    /// </summary>
    [XmlRoot("retinascanrequest", IsNullable = false)]
    public class RetinaScanRequest
    {
        [XmlAttribute]
        public string id = "";

        [XmlElement]
        public string job;

        [XmlElement]
        public string xccdfjobname;

        [XmlArray]
        [XmlArrayItem("address", typeof(AddressType))]
        public List<AddressType> addresses = new List<AddressType>();

        [XmlArray]
        [XmlArrayItem("addressfile", typeof(string))]
        public List<string> addressfiles = new List<string>();

        [XmlArray]
        [XmlArrayItem("credential", typeof(string))]
        public List<string> credentials = new List<string>();

        [XmlArray]
        [XmlArrayItem("xccdffile", typeof(string))]
        public List<string> xccdffiles = new List<string>();

        [XmlArray]
        [XmlArrayItem("ovalfile", typeof(string))]
        public List<string> ovalfiles = new List<string>();

        [XmlElement]
        public string scheduler;

        [XmlElement]
        public string xccdfprofile = "";

        /// <summary>
        /// Output of BuildAddrList. It is excluded from XML, and it is never cleared, so calling
        /// BuildAddrList twice accumulates into the same list.
        /// </summary>
        [XmlIgnore]
        public List<string> procAddr = new List<string>();
        /// <summary>
        /// Private, so XmlSerializer neither writes nor reads it. It only collects omit entries
        /// during BuildAddrList.
        /// </summary>
        private List<string> omitAddr = new List<string>();

        /// <summary>
        /// Every newly built request starts with the address file named Always, so BuildAddrList
        /// looks for Groups\Address\Always.xml.
        /// </summary>
        public RetinaScanRequest()
        {
            addressfiles.Add("Always");
        }
        /// <summary>
        /// Appends addr only if no exact, case-sensitive text match is already present, which keeps
        /// both lists free of duplicates.
        /// </summary>
        private void AddAddrToList(string addr, List<string> l)
        {
            foreach (string s in l)
            {
                if (s.Equals(addr))
                    return;
            }
            l.Add(addr);
        }

        /// <summary>
        /// Expands the inline addresses first, then each named address file, collecting both
        /// targets and omits. Omits are subtracted only after everything has been gathered, so an
        /// omit cancels a matching target wherever it appeared.
        /// </summary>
        public void BuildAddrList()
        {
            Log.writeline(2, 3, "Building Address List - " + job);
            foreach (AddressType a in addresses)
            {
                ProcessAddressType(a);
            }
            foreach (string s in addressfiles)
            {
                // Address file names are bare names resolved under the Groups\Address folder with
                // an .xml extension added.
                String addrFile = RetinaDetails.RetinaPath + "Groups\\Address\\" + s + ".xml";
                AddressFileType af = (AddressFileType)XMLFreeze.Thaw(addrFile, typeof(AddressFileType));
                // A missing or unreadable file makes Thaw return null, and that file is skipped
                // without stopping the others.
                if (af != null)
                {
                    foreach (AddressType a in af.addresses)
                    {
                        ProcessAddressType(a);
                    }
                }
            }
            Log.writeline(2, 3, "Processing Omits - Pre " + procAddr.Count);
            // Because AddAddrToList prevents duplicates, removing the first match is enough to
            // drop an omitted address completely.
            foreach (string s in omitAddr)
            {
                foreach (string t in procAddr)
                {
                    if (t.Equals(s))
                    {
                        procAddr.Remove(s);
                        break;
                    }
                }
            }
            Log.writeline(2, 3, "Processing Omits - Post " + procAddr.Count);
        }

        /// <summary>
        /// Dispatches on the entry's type and sends each resulting address to omitAddr or procAddr
        /// according to the omit flag.
        /// </summary>
        private void ProcessAddressType(AddressType a)
        {
            switch (a._type)
            {
                case AddressEnum.range:
                    if (a.Text.Contains("-"))
                    {
                        string[] addrs = a.Text.Split('-');
                        IPAddress low = IPAddress.Parse(addrs[0]);
                        IPAddress high = IPAddress.Parse(addrs[1]);
                        uint hInt = RetinaDetails.SwapUnsignedInt(BitConverter.ToUInt32(high.GetAddressBytes(), 0));
                        uint lInt = RetinaDetails.SwapUnsignedInt(BitConverter.ToUInt32(low.GetAddressBytes(), 0));
                        uint range = hInt - lInt + 1;
                        Log.writeline(2, 3, "Adding Range " + a.Text + " to " + (a.omit ? "omit list" : "address list"));
                        for (uint i = 0; i < range; ++i)
                        {
                            // Each step is added to lInt in host order and the sum is swapped back
                            // to network order, so with i = 1 the example range yields 10.0.0.2.
                            IPAddress newip = new IPAddress(RetinaDetails.SwapUnsignedInt(lInt + i));
                            if (a.omit)
                            {
                                AddAddrToList(newip.ToString(), omitAddr);
                            }
                            else
                            {
                                AddAddrToList(newip.ToString(), procAddr);
                            }
                        }
                    }
                    break;
                case AddressEnum.cidr:
                    if (a.Text.Contains("/"))
                    {
                        string[] addrs = a.Text.Split('/');
                        IPAddress ip = IPAddress.Parse(addrs[0]);
                        // The prefix length sets the mask 0u - (1u << (32 - prefix)). For /24 that
                        // is 0 - 256 = 0xFFFFFF00, which clears the host bits in host order before
                        // the value is swapped back.
                        uint start = RetinaDetails.SwapUnsignedInt(RetinaDetails.SwapUnsignedInt(BitConverter.ToUInt32(ip.GetAddressBytes(), 0)) & (0u - (1u << (32 - (int)uint.Parse(addrs[1])))));
                        // The count includes the network and broadcast addresses: /24 gives 2^8 =
                        // 256 addresses and /32 gives 1.
                        uint range = (uint)Math.Pow(2, 32u - uint.Parse(addrs[1]));
                        Log.writeline(2, 3, "Adding CIDR " + a.Text + " to " + (a.omit ? "omit list" : "address list"));
                        for (uint i = 0; i < range; ++i)
                        {
                            uint addr = start + RetinaDetails.SwapUnsignedInt(i);
                            IPAddress newip = new IPAddress(addr);
                            if (a.omit)
                            {
                                AddAddrToList(newip.ToString(), omitAddr);
                            }
                            else
                            {
                                AddAddrToList(newip.ToString(), procAddr);
                            }
                        }
                    }
                    break;
                // DNS resolution failures are logged and the entry adds nothing. On success only
                // the first resolved address is used.
                case AddressEnum.name:
                    try
                    {
                        IPHostEntry hostEntry = Dns.GetHostEntry(a.Text);
                        Log.writeline(2, 3, "Adding Named Host " + a.Text + " to " + (a.omit ? "omit list" : "address list"));
                        if (hostEntry.AddressList.Length > 0)
                        {
                            if (a.omit)
                            {
                                AddAddrToList(hostEntry.AddressList[0].ToString(), omitAddr);
                            }
                            else
                            {
                                AddAddrToList(hostEntry.AddressList[0].ToString(), procAddr);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Log.writeline(1, 1, e.Message);
                    }
                    break;
                // Unknown types fall through to here, and the text is added verbatim without
                // parsing, so a host name or malformed address is stored as written.
                case AddressEnum.single:
                default:
                    Log.writeline(2, 3, "Adding Single " + a.Text + " to " + (a.omit ? "omit list" : "address list"));
                    if (a.omit)
                    {
                        AddAddrToList(a.Text, omitAddr);
                    }
                    else
                    {
                        AddAddrToList(a.Text, procAddr);
                    }
                    break;
            }
        }
        /// <summary>
        /// Uses only the first entry in credentials. Its name, prefixed with an underscore, is
        /// looked up as LSA private data.
        /// </summary>
        public void ProcessCreds()
        {
            try
            {
                string c = "";
                // With no credentials listed, RetinaDetails is left untouched, so haveCreds stays
                // at whatever value it had.
                if (credentials.Count > 0)
                {
                    c = credentials[0];
                    pelsaTro.Common.Helper.LSA.LSAPolicy pol = new pelsaTro.Common.Helper.LSA.LSAPolicy();
                    string s = pol.RetrievePrivateData("_" + c);
                    if (s != null)
                    {
                        // The stored secret is read as user and password separated by a colon,
                        // e.g. "scanuser:pw" gives username scanuser and password pw.
                        string[] us = s.Split(':');
                        RetinaDetails.CredsUsername = us[0];
                        RetinaDetails.CredsPassword = us[1];
                        RetinaDetails.haveCreds = true;
                        Log.writeline(2, 1, "Target Creds Loaded");
                    }
                    else
                    {
                        Log.writeline(2, 1, "Target Creds Failure");
                    }
                }
            }
            catch (Exception e)
            {
                Log.writeline(1, 1, e.Message);
            }
        }
    }
    /// <summary>
    /// Address entry kinds used by ProcessAddressType. The StringValue text equals each member's
    /// name.
    /// </summary>
    public enum AddressEnum
    {
        [StringValue("single")]single = 1,
        [StringValue("range")]range = 2,
        [StringValue("name")]name = 3,
        [StringValue("cidr")]cidr = 4,
    }
    /// <summary>
    /// Common contract for the XCCDF and OVAL documents held by Target. load and Process each
    /// receive the target they act on, and success is signalled by the boolean return values.
    /// </summary>
    public interface IeEyeDoc
    {
        bool load(Target t);
        bool Process(Target t);
        bool Save();
        bool Create();
        void SetFilename(string s);
    }
}
