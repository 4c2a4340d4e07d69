/*
 * Represents security principals read from a target. Trustee holds the name, domain, SID and a
 * list of groups, while User adds an enabled flag and UserGroup adds a member list. Identity
 * fields are set only through constructors, whereas the group and member lists are exposed as
 * mutable lists for callers to fill.
 */
using System.Collections.Generic;
using System.Security.Principal;
using pelsaTro.Common.Helper;

namespace pelsaTro.Common
{
    public class Trustee
    {
        private string _name = null;
        private string _domain = null;
        private SecurityIdentifier _sid = null;
        /// <summary>
        /// Starts empty on every instance, and callers add memberships through the Groups property.
        /// </summary>
        private List<UserGroup> _groups = new List<UserGroup>();

        public Trustee(string name, string domain, SecurityIdentifier sid)
        {
            this._name = name;
            this._sid = sid;
            this._domain = domain;
        }
        #region "Properties"
        public string Name
        {
            get { return _name; }
        }

        public string Domain
        {
            get { return _domain; }
        }

        public SecurityIdentifier Sid
        {
            get { return _sid; }
        }

        public List<UserGroup> Groups
        {
            get { return _groups; }
        }
        #endregion

    }
    public class User : Trustee
    {
        private bool _enabled = false;
        public bool HavePrivs = false;

        /// <summary>
        /// The parameterless constructor leaves name, domain and SID null and enabled false.
        /// </summary>
        public User() : base(null, null, null) { }
        public User(string name, bool enabled, string domain, SecurityIdentifier sid)
            : base(name, domain, sid)
        {
            // Each created user is logged at verbose level with its domain, name and SID.
            Log.writeline(Log.LogArea.LogEngine, System.Diagnostics.TraceLevel.Verbose, string.Format("\tNew User - Domain: '{0}' User: '{1}' Sid: '{2}'", domain, name, sid));
            this._enabled = enabled;
        }
        public bool Enabled
        {
            get { return _enabled; }
        }
    }
    public class UserGroup : Trustee
    {
        private List<User> _users = new List<User>();

        public UserGroup() : base(null, null, null) { }
        public UserGroup(string name, string domain, SecurityIdentifier sid)
            : base(name, domain, sid)
        {
            // Each created group is logged at verbose level in the same format as users.
            Log.writeline(Log.LogArea.LogEngine, System.Diagnostics.TraceLevel.Verbose, string.Format("\tNew group - Domain: '{0}' User: '{1}' Sid: '{2}'", domain, name, sid));

        }
        public List<User> users
        {
            get { return _users; }
        }
    }
}
