/*
 * Models a Unix or Linux scan target that holds an optional SSH session and per-target caches for
 * file and path lookups, plus a single package cache string. Callers store results through
 * CacheFile and CachePath and read them back through the read-only FileCache and PathCache
 * dictionaries, so repeated probes can reuse earlier values. Dispose releases the session and
 * empties the caches. System information is filled with fixed strings rather than queried.
 */
using System.Collections.Generic;
using pelsaTro.Common;
using pelsaTro.Common.Helper;
using System.Net.NetworkInformation;

namespace Common.Target
{
    public class UnixTarget : Target
    {
        private UnixFlavor _flavor;
        private object _rootDirectory;
        private Dictionary<string, object> _fileCache;
        private Dictionary<string, object> _pathCache;
        private string _packageCache;
        private Dictionary<string, object> _properties;

        public UnixTarget()
            : base()
        {
            // Flavor stays UNKNOWN until a caller assigns it, and the base path separator is set
            // to a forward slash.
            _flavor = UnixFlavor.UNKNOWN;
            _pathSeparator = "/";
            _rootDirectory = null;
            _fileCache = new Dictionary<string,object>();
            _pathCache = new Dictionary<string,object>();
            _packageCache = null;
            _properties = new Dictionary<string,object>();
        }

        #region " Properties "
        public UnixFlavor Flavor
        {
            get { return _flavor; }
            set { _flavor = value; }
        }

        public pelsaTro.Common.Helper.SSH SSH_Session { get; set; }

        public object RootDirectory
        {
            get { return _rootDirectory; }
            set { _rootDirectory = value; }
        }

        public Dictionary<string, object> FileCache
        {
            get { return _fileCache; }
        }

        public Dictionary<string, object> PathCache
        {
            get { return _pathCache; }
        }
        #endregion
        #region " Cache Calls "
        /// <summary>
        /// Keeps the first non-null value seen for a filename. An existing null entry is replaced
        /// by a later non-null value, and any other existing entry is left as it is. For example,
        /// CacheFile("a", null) then CacheFile("a", x) stores x, but a following CacheFile("a", y)
        /// still keeps x.
        /// </summary>
        public void CacheFile(string filename, object value)
        {
            if (FileCache.ContainsKey(filename))
            {
                if (_fileCache[filename] == null && value != null)
                {
                    _fileCache.Remove(filename);
                }
                else
                {
                    return;
                }
            }
            // Dictionary.Add throws on a duplicate key, which is why an existing null entry is
            // removed above before this point.
            _fileCache.Add(filename, value);
        }

        /// <summary>
        /// Applies the same rule as CacheFile to the path cache: a null entry can be upgraded once
        /// to a non-null value, and a non-null entry is never overwritten.
        /// </summary>
        public void CachePath(string pathname, object value)
        {
            if (PathCache.ContainsKey(pathname))
            {
                if (_pathCache[pathname] == null && value != null)
                {
                    _pathCache.Remove(pathname);
                }
                else
                {
                    return;
                }
            }
            _pathCache.Add(pathname, value);
        }

        public string PackageCache
        {
            get { return _packageCache; }
            set { _packageCache = value; }
        }
        public Dictionary<string, object> Properties
        {
            get { return _properties; }
        }
        #endregion
        #region " Methods "
        #endregion
        #region " Parent Interface "
        public override void Dispose()
        {
            if (SSH_Session != null)
            {
                SSH_Session.Dispose();
                SSH_Session = null;
            }
            _rootDirectory = null;
            _fileCache.Clear();
            // After Dispose, FileCache and PathCache return null.
            _fileCache = null;
            _pathCache.Clear();
            _pathCache = null;
            _packageCache = null;
        }

        public override void GetTargetNetworkInterfaces()
        {
        }
        public override void GetTargetSystemInformation()
        {
            // Fixed strings are used here, and no remote query is made.
            _targetSystemInformation.os_name = "Unix/Linux";
            _targetSystemInformation.os_version = "Unknown";
        }
        public override void GatherTargetInformation()
        {
        }
        public override void Init()
        {
        }
        public enum UnixFlavor
        {
            UNKNOWN,
            LINUX,
            SOLARIS,
            RHAT_FEDORA
        }
        #endregion
    }
}
