/*
 * Describes one host to scan: its address and credentials, the maps of per-target documents,
 * variable and CPE result dictionaries, and a string-keyed cache that SetCache and the
 * test-variable helpers share under different keys. Concrete subclasses fill in the abstract Init,
 * GatherTargetInformation, GetTargetSystemInformation and GetTargetNetworkInterfaces steps. They
 * write into the TargetSystemInformation object that the base constructor creates. The path
 * helpers join and split paths with _pathSeparator, which the base class never assigns, so a
 * subclass must set it before either helper runs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;

using Common.Oval.Inteface;
using pelsaTro.Common;

namespace Common.Target
{
    public abstract class Target : IDisposable
    {
        /// <summary>
        /// Each subclass decides what to release; the SSH-backed subclasses dispose their session
        /// and clear it.
        /// </summary>
        public abstract void Dispose();

        /// <summary>
        /// Separator used by BuildFilePath and SplitFilePath; it stays null unless a subclass sets
        /// it. Both helpers treat it as one character, since they skip or cut exactly one character
        /// past it.
        /// </summary>
        protected string _pathSeparator;

        #region Target Properties

        public string IP
        {
            get;
            set;
        }

        public IPAddress Address
        {
            get;
            set;
        }

        public string Username
        {
            get;
            set;
        }       
    
        public string Password
        {
            get;
            set;
        }

        public bool local
        {
            get;
            set;
        }

        public string docPath
        {
            get;
            set;
        }

		public string ScanRequestDataFilePath
        {
            get;
            set;
        }

        public bool IPv6
        {
            get;
            set;
        }

        /// <summary>
        /// Wraps the protected field, so subclasses write to the field directly and callers see the
        /// same object.
        /// </summary>
        public TargetSystemInformation TargetSystemInformation
        {
            get { return _targetSystemInformation; }
            set { _targetSystemInformation = value; }
        }
        
        #endregion

        private IFileFinder _fileFinder;

        public pelsaTro.Common.IeEyeDoc cpe_dictionary;

        private IEnvironmentVariableCollector _environmentVariableCollector;
        protected TargetSystemInformation _targetSystemInformation;        
        /// <summary>
        /// Counter behind GetNextItemId; it starts at 0 for each Target instance, so ids are unique
        /// only within one target.
        /// </summary>
        private int nextItemId = 0;
		private readonly Dictionary<string, pelsaTro.Common.IeEyeDoc> _ovalDefDocs = new Dictionary<string, pelsaTro.Common.IeEyeDoc>();
		private readonly Dictionary<string, pelsaTro.Common.IeEyeDoc> _ovalResultDocs = new Dictionary<string, pelsaTro.Common.IeEyeDoc>();
		/// <summary>
		/// Shared by SetCache and the test-variable helpers. Test variables live under keys that
		/// start with "TestVariables:", so a SetCache call with such a key would replace a variable
		/// list.
		/// </summary>
		private readonly Dictionary<string, object> targetCache = new Dictionary<string, object>();
        private Dictionary<string, bool> _cpeResults = new Dictionary<string, bool>();
        private Dictionary<string, string> _vardict = new Dictionary<string, string>();
        private Dictionary<string, string> _vardictOperators = new Dictionary<string, string>();

        /// <summary>
        /// Creates the system-information object up front, so subclasses can assign os_name and
        /// os_version in GatherTargetInformation without a null check.
        /// </summary>
        public Target()
        {
            _targetSystemInformation = new TargetSystemInformation();
        }

        #region Public Methods

        /// <summary>
        /// The setter replaces the whole dictionary; code that kept the old reference keeps seeing
        /// the old contents.
        /// </summary>
        public Dictionary<string, string> vardict
        {
            get { return _vardict; }
            set { _vardict = value;}
        }

        public Dictionary<string, string> vardictOperators
        {
            get { return _vardictOperators; }
            set { _vardictOperators = value; }
        }

        public Dictionary<string, bool> CPEResults
        {
            get { return _cpeResults; }
            set { _cpeResults = value; }
        }

        /// <summary>
        /// Getter only, over a readonly field: the dictionary instance is fixed for the target's
        /// lifetime, but callers add and remove entries directly.
        /// </summary>
        public Dictionary<string, pelsaTro.Common.IeEyeDoc> ovalDefDocs
        {
            get { return _ovalDefDocs; }
        }

        public Dictionary<string, pelsaTro.Common.IeEyeDoc> ovalResultDocs
        {
            get { return _ovalResultDocs; }
        }

        public Dictionary<string,object> TargetCache
        {
            get{ return targetCache; }
        }

        public pelsaTro.Common.IeEyeDoc oval_CurrentDoc;
        public pelsaTro.Common.IeEyeDoc oval_CurrentResultsDoc;
        public pelsaTro.Common.IeEyeDoc xccdf_doc;
        public string profileName;

        public string resultsPath;

        public TargetProcess tproc;
        public object systemInfo;

        public string PathSeparator
        {
            get { return _pathSeparator; }
        }

        public IFileFinder FileFinder
        {
            get { return _fileFinder; }
            set { _fileFinder = value; }
        }

        public IEnvironmentVariableCollector EnvironmentVariableCollector
        {
            get { return _environmentVariableCollector; }
            set { _environmentVariableCollector = value; }
        }

        /// <summary>
        /// Post-increment, so the first call returns 0, the next 1, and so on, with no reset.
        /// </summary>
        public int GetNextItemId()
        {
            return nextItemId++;
        }

        public string PathCombine(string path1, string path2)
        {
            return BuildFilePath(path1, path2);
        }

        public Pair<string, string> PathSplit(string path)
        {
            return SplitFilePath(path);
        }

        /// <summary>
        /// Inserts the item, or replaces the one already stored under the same name; a duplicate
        /// name raises no error.
        /// </summary>
        public void SetCache(string cacheItemName, object cacheItem)
        {
            if(!this.targetCache.ContainsKey(cacheItemName))
            {
                this.targetCache.Add(cacheItemName, cacheItem);
                return;
            }
			this.targetCache[cacheItemName] = cacheItem;
		}

        /// <summary>
        /// Keeps one List&lt;string&gt; per test under the key "TestVariables:" + testId and
        /// appends variableId only if it is absent, so Add(t1,v1), Add(t1,v1), Add(t1,v2) leaves
        /// [v1, v2]. If that key holds something other than a List&lt;string&gt;, the cast throws,
        /// the error is logged and nothing is added.
        /// </summary>
        public void AddTestVariableCache(string testId, string variableId)
        {
            List<string> ids = null;

            try
            {
                if (!this.targetCache.ContainsKey("TestVariables:" + testId))
                {
                    ids = new List<string>();
                    ids.Add(variableId);
                    this.targetCache.Add("TestVariables:" + testId, ids);
                }
                else
                {
                    ids = (List<string>)this.targetCache["TestVariables:" + testId];
                    if (!ids.Contains(variableId))
                    {
                        ids.Add(variableId);
                    }
                }

            }
            catch (Exception ex)
            {
                Log.writeline(Log.LogArea.LogOval, TraceLevel.Error, ex.Message);
                Log.writeline(Log.LogArea.LogOval, TraceLevel.Error, ex.StackTrace);
            }
        }

        /// <summary>
        /// Returns the cached list itself, not a copy, so changes made by the caller alter the
        /// cache. Returns null when the test has no entry, or when the stored value is not a
        /// List&lt;string&gt;; that case is also logged.
        /// </summary>
        public List<string> GetTestVariableIDs(string testId)
        {
            List<string> varIds = null;

            try
            {
                if (this.targetCache.ContainsKey("TestVariables:" + testId))
                {
                    varIds = (List<string>)this.targetCache["TestVariables:" + testId];
                }
            }
            catch (Exception ex)
            {
                Log.writeline(Log.LogArea.LogOval, TraceLevel.Error, ex.Message);
                Log.writeline(Log.LogArea.LogOval, TraceLevel.Error, ex.StackTrace);
            }

            return varIds;
        }

        public void Load()
        {
        }


        #endregion

        #region Abstract Methods

        public abstract void GatherTargetInformation();
        public abstract void Init();
        public abstract void GetTargetSystemInformation();
        public abstract void GetTargetNetworkInterfaces();

        #endregion
        
        #region Protected Methods

        /// <summary>
        /// Resolves IP through DNS and returns the host name, falling back to the IP string when
        /// resolution raises SocketException. Other exceptions, such as the one for a null IP,
        /// reach the caller.
        /// </summary>
        protected string getHostName()
        {
            try
            {
                IPHostEntry hostInfo = System.Net.Dns.GetHostEntry(this.IP);
                if (hostInfo != null)
                    return hostInfo.HostName;
            }
            catch (System.Net.Sockets.SocketException ex)
            {
                Log.writeline(Log.LogArea.LogOval, TraceLevel.Info, 
                              string.Format("Socket error resolving hostname for {0}. {1}",
                                            this.IP, ex.Message));
            }

            return this.IP;
        }

        /// <summary>
        /// Joins path and filename with exactly one separator. With "/", the inputs ("a/b", "c")
        /// and ("a/b/", "/c") both give "a/b/c". An empty filename returns path unchanged, and an
        /// empty path throws InvalidOperationException. Only one leading separator is stripped from
        /// filename, so "a" and "//c" give "a//c".
        /// </summary>
        public string BuildFilePath(string path, string filename)
        {
            if(path.CompareTo("")==0)
            {
                throw new InvalidOperationException("An empty path was specified when building a file path");
            }
            string fpath = path;
            if (filename.CompareTo("") != 0)
            {
                if (!path.EndsWith(_pathSeparator))
                    fpath += _pathSeparator;
                if (!filename.StartsWith(_pathSeparator))
                    fpath += filename;
                else
                    fpath += filename.Substring(1);
            }

            return fpath;
        }

        /// <summary>
        /// Splits at the last separator and keeps it on the first part: with "/", "a/b/c.txt" gives
        /// "a/b/" and "c.txt", and "a/" gives "a/" and "". Returns null when the separator is
        /// absent, so callers must check before using the pair.
        /// </summary>
        public Pair<string,string> SplitFilePath(string fpath)
        {
            Pair<string, string> p = null;
            int ind = fpath.LastIndexOf(_pathSeparator);
            if (ind < 0) return p;
            p = new Pair<string, string>();
            p.First = fpath.Substring(0, ind) + _pathSeparator;
            p.Second = fpath.Substring(ind + 1);
            return p;
        }
        #endregion

    }

    /// <summary>
    /// Target that owns an SSH session; only GatherTargetInformation does work, writing a fixed OS
    /// name and an os_version of "Unknown".
    /// </summary>
    public class CatOSTarget : Target, IDisposable
    {
        
        #region Private Variables

        public pelsaTro.Common.Helper.SSH SSH_Session { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Disposes the session and clears the property, so a second Dispose finds null and does
        /// nothing.
        /// </summary>
        public override void Dispose()
        {
            if (SSH_Session != null)
            {
                SSH_Session.Dispose();
                SSH_Session = null;
            }
        }

        public override void GatherTargetInformation()
        {
            _targetSystemInformation.os_name = "Cisco CatOS";
            _targetSystemInformation.os_version = "Unknown";
        }

        public override void Init()
        {
        }

        public override void GetTargetNetworkInterfaces()
        {
        }

        public override void GetTargetSystemInformation()
        {
        }

        #endregion
    }

    /// <summary>
    /// Follows the same pattern as CatOSTarget, with a different fixed os_name string.
    /// </summary>
    public class IOSTarget : Target, IDisposable
    {
        #region Variables

        public pelsaTro.Common.Helper.SSH SSH_Session { get; set; }

        #endregion

        #region Methods

        public override void Dispose()
        {
            if (SSH_Session != null)
            {
                SSH_Session.Dispose();
                SSH_Session = null;
            }
        }

        public override void GatherTargetInformation()
        {
            _targetSystemInformation.os_name = "Cisco IOS";
            _targetSystemInformation.os_version = "Unknown";
        }

        public override void Init()
        {
        }

        public override void GetTargetNetworkInterfaces()
        {
        }

        public override void GetTargetSystemInformation()
        {
        }

        #endregion
    }

    /// <summary>
    /// Every override here has an empty body, so after GatherTargetInformation os_name and
    /// os_version are still null.
    /// </summary>
    public class LinuxTarget : Target, IDisposable
    {

        #region Methods

        public override void Dispose()
        {

        }

        public override void GatherTargetInformation()
        {

        }

        public override void Init()
        {

        }

        public override void GetTargetNetworkInterfaces()
        {

        }

        public override void GetTargetSystemInformation()
        {

        }

        #endregion
    }

    /// <summary>
    /// Every override here has an empty body, so GatherTargetInformation leaves the system
    /// information unset.
    /// </summary>
    public class MacTarget : Target, IDisposable
    {

        #region Methods

        public override void Dispose()
        {

        }

        public override void GatherTargetInformation()
        {

        }

        public override void Init()
        {

        }

        public override void GetTargetNetworkInterfaces()
        {

        }

        public override void GetTargetSystemInformation()
        {

        }

        #endregion
    }

    /// <summary>
    /// Follows the same SSH-session and fixed os_name pattern as CatOSTarget.
    /// </summary>
    public class PixOSTarget : Target, IDisposable
    {

        #region Variables

        public pelsaTro.Common.Helper.SSH SSH_Session { get; set; }

        #endregion

        #region Methods

        public override void Dispose()
        {
            if (SSH_Session != null)
            {
                SSH_Session.Dispose();
                SSH_Session = null;
            }
        }

        public override void GatherTargetInformation()
        {
            _targetSystemInformation.os_name = "Cisco PIX";
            _targetSystemInformation.os_version = "Unknown";
        }

        public override void Init()
        {
        }

        public override void GetTargetNetworkInterfaces()
        {
        }

        public override void GetTargetSystemInformation()
        {
        }

        #endregion
    }

    #region Information Classes
    /// <summary>
    /// Record of one network interface; its name, IP and MAC are plain strings with no format
    /// checks.
    /// </summary>
    public class SystemInterface
    {

        #region Variables

        public string interface_name { get; set; }
        public string ip_address { get; set; }
        public string mac_address { get; set; }

        #endregion

    }

    public class TargetSystemInformation
    {

        #region Variables

        private List<SystemInterface> _systemInterfaces { get; set; }
        public Version InternetExplorerVersion { get; set; }
        public string os_name { get; set; }
        public string os_version { get; set; }
        public string architecture { get; set; }
        public string primary_host_name { get; set; }
        public string ServicePack { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Starts with an empty interface list, so SystemInterfaces is non-null until a caller
        /// assigns null through the setter.
        /// </summary>
        public TargetSystemInformation()
        {
            _systemInterfaces = new List<SystemInterface>();
        }

        #endregion
        public List<SystemInterface> SystemInterfaces
        {
            get { return _systemInterfaces; }
            set { _systemInterfaces = value; }
        }
    }
    #endregion
}
