/*
 * Reads one Windows registry value, or only checks that a key exists, on a local or remote target
 * and records the outcome as a single registry_itemType. DoCollect maps the hive name to a
 * RegistryHive, takes the base key from the target's cached hivekey table or opens it itself,
 * opens the subkey read-only and then reads the named value. The value is converted into the
 * public _value_* fields, and its string form becomes the item's single value entry. Every
 * outcome, including errors and missing keys, stores the item in collectedItems under the same
 * key, and impersonation is reverted on every exit.
 */
using System;
using System.Diagnostics;
using System.Xml.Serialization;
using global::Common;

using Microsoft.Win32;
using global::Common.Target;
using pelsaTro.Common;
using pelsaTro.Common.Helper;

using Oval5.Items;
using Oval5.Utility;

namespace Oval5
{
    /// <summary>
    /// Collects registry values for a registry object.
    /// </summary>
    public class registry_objectType : oval_objectType
    {
        private string _hive;
        private string _key;
        private string _name;

        /// <summary>
        /// Registry type name picked from the value kind, such as reg_sz or reg_dword; DoCollect
        /// writes it and keeps it on the object, and does not copy it onto the item.
        /// </summary>
        [XmlIgnore]
        public string type;
        /// <summary>
        /// The _value_* fields are overwritten on each collection, and a value whose runtime type
        /// matches no case below leaves them as they were after an earlier call.
        /// </summary>
        [XmlIgnore]
        public string _value_string;
        [XmlIgnore]
        public string[] _value_strings;
        [XmlIgnore]
        public int _value_int;
        [XmlIgnore]
        public byte[] _value_binary;
        [XmlIgnore]
        public bool _value_boolean;


        //hive, key, name
        public string hive
        {
            get
            {
                return _hive;
            }
            set
            {
                _hive = value;
            }
        }
        public string key
        {
            get
            {
                return _key;
            }
            set
            {
                _key = value;
            }
        }
        public string name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        /// <summary>
        /// Each object yields one item, so its collectedItems key is built from the object id
        /// alone, as registry_item: followed by the id.
        /// </summary>
        private string getItemId()
        {
            return "registry_item:" + id;
        }
        /// <summary>
        /// Returns COMPLETE_FLAG on success, DOES_NOT_EXIST_FLAG when the hive, key or value is
        /// missing, and ERROR_FLAG when opening the hive or any later step throws.
        /// </summary>
        protected override OvalEnum.Flag DoCollect(Target t, DefinitionReturn dr)
        {
            Log.writeline(Log.LogArea.Collect, TraceLevel.Info, String.Format("Registry Test:{0}", this.id));

            // The item starts as NOT_COLLECTED with an empty value and a fresh item id, and every
            // branch below sets its final status before storing it.
            var item = new registry_itemType(t.GetNextItemId(), "", OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.NOT_COLLECTED_STATUS);


            var t2 = (WindowsTarget)t;

            var itemidkey = this.getItemId();

            try
            {
                // Remote targets are read under the impersonated identity; the finally block
                // reverts on every path, local ones included.
                if (!t2.local)
                    RetinaDetails.iu.Impersonate();

                // A hive string matching none of the five cases, compared case-insensitively,
                // falls back to HKEY_LOCAL_MACHINE while the item still reports the given text; a
                // null hive throws here and ends in the error branch.
                RegistryHive hive = RegistryHive.LocalMachine;
                switch (_hive.ToUpper())
                {
                    case "HKEY_LOCAL_MACHINE":
                        hive = Microsoft.Win32.RegistryHive.LocalMachine;
                        break;
                    case "HKEY_CURRENT_USER":
                        hive = Microsoft.Win32.RegistryHive.CurrentUser;
                        break;
                    case "HKEY_CLASSES_ROOT":
                        hive = Microsoft.Win32.RegistryHive.ClassesRoot;
                        break;
                    case "HKEY_USERS":
                        hive = Microsoft.Win32.RegistryHive.Users;
                        break;
                    case "HKEY_CURRENT_CONFIG":
                        hive = Microsoft.Win32.RegistryHive.CurrentConfig;
                        break;
                }
                item.hive = new EntityItemRegistryHiveType(_hive);

                RegistryKey64 remoteKey2 = null;
                // Local targets pass an empty server name; remote ones get it from the target.
                string server = t2.local ? String.Empty : Net32Helper.GetServer((Target)t2);
                // A cached hive entry is used as is: on success its open key is reused, and a
                // failed entry reports the hive as missing without retrying.
                if (t2.hivekey.ContainsKey(hive))
                {
                    Log.writeline(Log.LogArea.Collect, TraceLevel.Verbose, "Registry Test:Debug:0: target has hive:" + hive);
                    RegistryHolder hk;
                    t2.hivekey.TryGetValue(hive, out hk);
                    if (hk.success)
                    {
                        remoteKey2 = hk.regkey;
                        Log.writeline(Log.LogArea.Collect, TraceLevel.Verbose, "Registry Test:Debug:0.5: target has hive:");
                    }
                    else
                    {
                        Log.writeline(Log.LogArea.Collect, TraceLevel.Info, "Registry Test:Debug:1: target does not have hive");
                        item.Status = OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS;
                        if (!this.collectedItems.ContainsKey(itemidkey))
                            this.collectedItems.Add(itemidkey, item);
                        return OvalEnum.Flag.DOES_NOT_EXIST_FLAG;
                    }

                }
                else
                {
                    try
                    {
                        Log.writeline(Log.LogArea.Collect, TraceLevel.Verbose, "Registry Test:Debug:2.0: get hive");
                        // On a local target, HKEY_CURRENT_USER is read as the logged-in user's
                        // branch under HKEY_USERS, found by translating the account name to its
                        // SID string and opening that subkey.
                        if (t2.local && hive == RegistryHive.CurrentUser)
                        {
                            var user = WindowsCommon.LocalLoggedInUser();
                            if (!String.IsNullOrEmpty(user))
                            {
                                var usert = new System.Security.Principal.NTAccount(user);
                                if (usert != null)
                                {
                                    try
                                    {
                                        // An account that cannot be mapped to a SID is ignored
                                        // here, leaving remoteKey2 null so the generic open below
                                        // is used.
                                        var sid = (System.Security.Principal.SecurityIdentifier)usert.Translate(typeof(System.Security.Principal.SecurityIdentifier));
                                        remoteKey2 = RegistryKey64.Users.OpenSubKey(sid.ToString());
                                    }
                                    catch (System.Security.Principal.IdentityNotMappedException)
                                    {
                                    }
                                }
                            }
                        }
                        Log.writeline(Log.LogArea.Collect, TraceLevel.Verbose, "Registry Test:Debug:3: get hive: not current user");
                        // Runs for every hive not already opened above, including current user
                        // when the SID lookup gave nothing.
                        if (remoteKey2 == null)
                            remoteKey2 = RegistryKey64.OpenRemoteBaseKey(hive, server);
                    }
                    catch (Exception e)
                    {
                        // Failing to open the hive is an error for both the item and the
                        // definition result, unlike a missing key or value.
                        Log.writeline(Log.LogArea.Collect, TraceLevel.Verbose, "Registry Test:Debug:4:" + e);
                        item.Status = OvalEnum.SCStatus.ERROR_STATUS;
                        if (!this.collectedItems.ContainsKey(itemidkey))
                            this.collectedItems.Add(itemidkey, item);
                        dr.result = OvalEnum.ResultEnumeration.ERROR_RESULT;
                        return OvalEnum.Flag.ERROR_FLAG;
                    }
                }

                Log.writeline(Log.LogArea.Collect, TraceLevel.Verbose, "Registry Test:Debug:5: opening key:" + _key);
                // Opens the subkey read-only; a null result means the key does not exist.
                var openSubKey = remoteKey2.OpenSubKey(_key,false);

                if (openSubKey == null)
                {
                    Log.writeline(Log.LogArea.Collect, TraceLevel.Verbose, "Registry Test:Debug:6: key not found:" + _key);
                    item.Status = OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS;
                    if (!this.collectedItems.ContainsKey(itemidkey))
                        this.collectedItems.Add(itemidkey, item);
                    // A missing key sets the definition result to TRUE while the flag and the item
                    // both say it does not exist.
                    dr.result = OvalEnum.ResultEnumeration.TRUE_RESULT;
                    return OvalEnum.Flag.DOES_NOT_EXIST_FLAG;
                }

                // Key and name are recorded only once the key is known to exist; earlier exits
                // leave them null, which the item serializes as nil elements.
                item.key = new EntityItemStringType(_key);
                item.name = new EntityItemStringType(_name);
                //Check if name not specified, if so the key alone is collected
                if (String.IsNullOrEmpty(_name))
                {
                    // With no value name only the key's existence is collected, and the item gets
                    // no value entry.
                    Log.writeline(Log.LogArea.Collect, TraceLevel.Verbose, "Registry Test:Debug:7: name not specified");
                    dr.result = OvalEnum.ResultEnumeration.TRUE_RESULT;
                    item.Status = OvalEnum.SCStatus.EXISTS_STATUS;
                }
                else
                {
                    Log.writeline(Log.LogArea.Collect, TraceLevel.Verbose, "Registry Test:Debug:8:" + _name);
                    // GetValue returning null means the named value is absent, which is treated
                    // the same as a missing key.
                    object value = openSubKey.GetValue(_name);
                    if (value == null)
                    {
                        Log.writeline(Log.LogArea.Collect, TraceLevel.Verbose, "Registry Test:Debug:9:registry item not found" + _name);
                        item.Status = OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS;
                        if (!this.collectedItems.ContainsKey(itemidkey))
                            this.collectedItems.Add(itemidkey, item);
                        dr.result = OvalEnum.ResultEnumeration.TRUE_RESULT;
                        return OvalEnum.Flag.DOES_NOT_EXIST_FLAG;
                    }

                    // The value kind maps to the OVAL type name; Unknown, None and any other kind
                    // not listed become reg_none.
                    RegistryValueKind regKind = openSubKey.GetValueKind(_name);
                    switch (regKind)
                    {
                        case Microsoft.Win32.RegistryValueKind.MultiString:      // REG_MULTI_SZ
                            this.type = "reg_multi_sz";
                            break;
                        case Microsoft.Win32.RegistryValueKind.Binary:           // REG_BINARY
                            this.type = "reg_binary";
                            break;
                        case Microsoft.Win32.RegistryValueKind.DWord:            // REG_DWORD_LITTLE_ENDIAN
                            this.type = "reg_dword";
                            break;
                        case Microsoft.Win32.RegistryValueKind.String:           // REG_SZ
                            this.type = "reg_sz";
                            break;
                        case Microsoft.Win32.RegistryValueKind.ExpandString:     // REG_EXPAND_SZ
                            this.type = "reg_expand_sz";
                            break;
                        case Microsoft.Win32.RegistryValueKind.QWord:
                            this.type = "reg_qword";
                            break;
                        case Microsoft.Win32.RegistryValueKind.Unknown:          // A supported type that isn't recognized by the Registry class
                        default:
                            //Fix for reg_none should be if the registry type is "unknown"
                            this.type = "reg_none";
                            break;
                    }

                    Log.writeline(Log.LogArea.Collect, TraceLevel.Verbose, "Registry Test:Debug:10:registry type" + this.type);

                    // Conversion goes by the runtime type of the returned object, not by the kind
                    // above, so any runtime type other than the four listed keeps the previous
                    // field values.
                    switch (value.GetType().ToString())
                    {
                        case "System.Int32":
                            Log.writeline(Log.LogArea.Collect, TraceLevel.Verbose, "int Type - " + value.GetType() + " : " + value.ToString());
                            // A DWORD is printed as unsigned, so -1 becomes 4294967295, and
                            // _value_boolean is true only when the value is exactly 1.
                            _value_int = (int)value;
                            _value_string = ((uint)_value_int).ToString();
                            this._value_boolean = (_value_int == 1);
                            break;

                        case "System.String":
                            Log.writeline(Log.LogArea.Collect, TraceLevel.Verbose, "String Type - " + value.GetType() + " : " + value.ToString());
                            this._value_string = (string)value;
                            // The numeric form is parsed when possible; a string such as abc
                            // leaves _value_int at 0.
                            Int32.TryParse(this._value_string, out this._value_int);
                            break;

                        case "System.String[]":
                            Log.writeline(Log.LogArea.Collect, TraceLevel.Verbose, "String[] Type - " + value.GetType() + " : " + value.ToString());
                            this._value_strings = (string[])value;
                            // Multi-string parts are joined with single spaces, so a and b become
                            // "a b", which parses as an integer only if the joined text does.
                            this._value_string = String.Join(" ", this._value_strings);
                            Int32.TryParse(this._value_string, out this._value_int);
                            break;

                        case "System.Byte[]":
                            Log.writeline(Log.LogArea.Collect, TraceLevel.Verbose, "String[] Type - " + value.GetType() + " : " + value.ToString());
                            this._value_binary = (byte[])value;
                            // A binary value keeps its first byte as the integer form, or 0 when
                            // empty, and its string form is uppercase hex with no separators, so
                            // bytes 0A FF give 0AFF.
                            _value_int = this._value_binary.Length > 0 ? this._value_binary[0] : 0;
                            _value_string = BitConverter.ToString(_value_binary).Replace("-", "");
                            break;

                        default:
                            Log.writeline(Log.LogArea.Collect, TraceLevel.Verbose, "Unknown Type - " + value.GetType() + " : " + value.ToString());
                            break;
                    }

                    Log.writeline(Log.LogArea.Collect, TraceLevel.Verbose, "Registry Test:Debug:11:registry value" + this._value_string);

                    // Only the string form becomes the item's value, appended as one entry.
                    var item2 = new EntityItemAnyType();
                    item2.Value = this._value_string;
                    item.value.Add(item2);
                }
                // The success path overwrites any item stored under this key earlier, whereas the
                // missing and error paths keep an existing entry.
                item.Status = OvalEnum.SCStatus.EXISTS_STATUS;
                if (!this.collectedItems.ContainsKey(itemidkey))
                {
                    Log.writeline(Log.LogArea.Collect, TraceLevel.Verbose, "Registry Test:Debug:11.1: CollectedItems has it" + _value_string);
                    this.collectedItems.Add(itemidkey, item);
                }
                else
                {
                    Log.writeline(Log.LogArea.Collect, TraceLevel.Verbose, "Registry Test:Debug:11.2:CollectedItems DOES NOT have it" + _value_string);
                    this.collectedItems[itemidkey] = item;
                }
                dr.result = OvalEnum.ResultEnumeration.TRUE_RESULT;
                Log.writeline(Log.LogArea.Collect, TraceLevel.Verbose, "Registry Test:Debug:12:registry done");

                return OvalEnum.Flag.COMPLETE_FLAG;
            }
            catch (Exception e)
            {
                // Any failure after the hive is open, such as an unreadable key, marks the item
                // and the definition as errors.
                Log.writeline(Log.LogArea.Collect, TraceLevel.Verbose, "Registry Test:Debug:13:registry exception" + e);
                item.Status = OvalEnum.SCStatus.ERROR_STATUS;
                if (!this.collectedItems.ContainsKey(itemidkey))
                    this.collectedItems.Add(itemidkey, item);
                dr.result = OvalEnum.ResultEnumeration.ERROR_RESULT;
                return OvalEnum.Flag.ERROR_FLAG;
            }
            finally
            {
                // Revert also runs for local targets, which never impersonated.
                RetinaDetails.iu.Revert();
            }
        }


    }
}
