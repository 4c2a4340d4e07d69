/*
 * Defines the XML-serializable Windows OVAL definition types for groups, network interfaces,
 * account lockout policy, metabase keys, password policy, ports and processes, each as object,
 * state and item classes with test classes alongside. Object types read the target in DoCollect,
 * build one item and store it in the inherited collectedItems under a key made of a kind prefix
 * and the object id. State types then check a collected item in Compare, one entity at a time, and
 * return the first result that is not TRUE. Password policy is read from the account modals
 * through Net32Helper and from Group Policy results through WMI. Remote reads run inside an
 * impersonation that a finally block reverts.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Microsoft.Win32;
using global::Common.Target;
using pelsaTro.Common;
using pelsaTro.Common.Helper;
using Oval5.Items;
using System.Management;

namespace Oval5
{
/// <remarks/>
[System.Serializable()]
[System.Xml.Serialization.XmlType]
public class group_objectType : oval_objectType {
		
		/// <summary>
		/// Backing field for group; its text is the group name passed to the target lookup in
		/// DoCollect.
		/// </summary>
		private EntityObjectStringType _group;
        /// <summary>
        /// Set by DoCollect to whatever the target's lookup returns, null meaning no such group. If
        /// the cast or the lookup throws, the field keeps its earlier value.
        /// </summary>
        public pelsaTro.Common.UserGroup mygroup;
		
		/// <remarks/>
		public EntityObjectStringType group {
			get {
				return this._group;
			}
			set {
				this._group = value;
			}
        }

        /// <summary>
        /// Looks the group up by name and records one item whose status says whether it exists. The
        /// returned flag mirrors that status, or is ERROR_FLAG when anything in the try throws.
        /// </summary>
        protected override OvalEnum.Flag DoCollect(global::Common.Target.Target t, DefinitionReturn dr)
        {
            
            // The item starts as NOT_COLLECTED_STATUS with an empty value and a fresh id from the
            // target's counter. That status stays only if the try block throws before either
            // branch runs.
            group_itemType item = new group_itemType(t.GetNextItemId(), "", OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.NOT_COLLECTED_STATUS);
            OvalEnum.Flag flag = OvalEnum.Flag.NOT_COLLECTED_FLAG;
            try
            {
                // An explicit cast, so a target that is not a WindowsTarget throws here and the
                // catch returns ERROR_FLAG.
                WindowsTarget wt = (WindowsTarget)t;
                // A null group entity makes the .text dereference throw, which also ends in the
                // catch with ERROR_FLAG.
                mygroup = wt.GetTargetGroup(group.text);

                // A null result is read as a missing group, so the item gets DOES_NOT_EXIST_STATUS
                // and the flag DOES_NOT_EXIST_FLAG rather than an error.
                if (mygroup != null)
                {
                    item.Status = OvalEnum.SCStatus.EXISTS_STATUS;
                    flag = OvalEnum.Flag.COMPLETE_FLAG;
                }
                else
                {
                    item.Status = OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS;
                    flag = OvalEnum.Flag.DOES_NOT_EXIST_FLAG;
                }               
            }
            catch (Exception ex)
            {
                // The log line carries the type name, the object id and the whole exception text,
                // stack trace included.
                Log.writeline(Log.LogArea.OVAL, System.Diagnostics.TraceLevel.Error, string.Format("Error collecting value:{0}:{1}:{2}", "group_objectType", (object)this.id, (object)ex));
                flag = OvalEnum.Flag.ERROR_FLAG;
            }

            // The item is stored whatever its status. When an item already sits under this key,
            // the first one stays and the new one is dropped.
            if (!this.collectedItems.ContainsKey(this.getItemId()))
            {
                this.collectedItems.Add(this.getItemId(), item);
            }

            return flag;
        }

        /// <summary>
        /// Geenrate the collected item ID based on the object ID
        /// </summary>
        /// <returns></returns>
        private string getItemId()
        {
            // For an object whose id is 7 the key is "group_item:7". It is used only to store into
            // collectedItems.
            return "group_item:" + this.id;
        }
}

/// <remarks/>
[System.Serializable()]
[System.Xml.Serialization.XmlType]
public class group_stateType : oval_stateType {
		
		/// <remarks/>
		public EntityStateStringType group {
			// Auto-property for the group name entity used when the state is matched.
			get;
			set;
		}
		
		/// <remarks/>
		public EntityStateStringType user {
			// Auto-property for the user entity of the state.
			get;
			set;
        }

        /// <summary>
        /// Compare a collected item to this definition's criteria
        /// </summary>
        /// <param name="t">The target to run on.</param>
        /// <param name="collectedItem">The collected item to compare to this state</param>
        public override OvalEnum.ResultEnumeration Compare(global::Common.Target.Target t, ItemEntity collectedItem)
        {
            // An item of any other type makes this cast throw InvalidCastException, and nothing
            // here catches it.
            group_itemType myItem = (group_itemType)collectedItem;
            OvalEnum.ResultEnumeration eval = OvalEnum.ResultEnumeration.NOT_EVALUATED_RESULT;
            return eval;
        }
}

/// <remarks/>
[System.Serializable()]
[System.Xml.Serialization.XmlType()]
public class group_itemType : ItemEntity
{
    public group_itemType()
        : base()
    {
        throw new NotImplementedException("This is only here to satisfy XML serialization requirement.");
    }

    /// <summary>
    /// The constructor DoCollect uses. It passes id, value, datatype, the object-entity flag and
    /// the starting status to ItemEntity unchanged.
    /// </summary>
    public group_itemType(int id, string value, OvalEnum.Datatype datatype, bool isObjectEntity, OvalEnum.SCStatus status)
        : base(id, value, datatype, isObjectEntity, status)
    {
    }
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
    public EntityItemStringType group { get; set; }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("user", Namespace="http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
    public System.Collections.Generic.List<EntityItemStringType> user { get; set; }
}

/// <remarks/>
[System.Serializable()]
[System.Xml.Serialization.XmlType]
public class interface_testType : oval_testType {
    public interface_testType():base() {

    }
}

/// <remarks/>
[System.Serializable()]
[System.Xml.Serialization.XmlType]
public class interface_objectType : oval_objectType {
		
		/// <summary>
		/// Backing field for the interface name entity. It is only stored and returned here.
		/// </summary>
		private EntityObjectStringType _name;
		
		/// <remarks/>
		public EntityObjectStringType name {
			get {
				return this._name;
			}
			set {
				this._name = value;
			}
		}
		
		/// <summary>
		/// Reports through dr rather than by throwing. It sets ERROR_RESULT, adds the type name
		/// message and SCRIPT_INVALID, stores no item in collectedItems, and returns
		/// NOT_COLLECTED_FLAG.
		/// </summary>
		protected override OvalEnum.Flag DoCollect(global::Common.Target.Target t, DefinitionReturn dr)
        {
            dr.result = OvalEnum.ResultEnumeration.ERROR_RESULT;
            dr.MessageString.Add(String.Format("{0}:Not Yet Implemented",this.GetType().ToString()));
            dr.MessageCode.Add(MSG.SCRIPT_INVALID);
            return OvalEnum.Flag.NOT_COLLECTED_FLAG;
        }
}

/// <remarks/>
[System.Serializable()]
[System.Xml.Serialization.XmlType]
public class interface_stateType : oval_stateType {
		
		/// <summary>
		/// Backing fields for the interface state entities. Each stays null unless set through its
		/// property, for example during XML deserialization.
		/// </summary>
		private EntityStateStringType _name;
		
		private EntityStateIntType _index;
		
		private EntityStateStringType _type;
		
		private EntityStateStringType _hardware_addr;
		
		private EntityStateStringType _inet_addr;
		
		private EntityStateStringType _broadcast_addr;
		
		private EntityStateStringType _netmask;
		
		private EntityStateStringType _addr_type;
		
		/// <summary>
		/// This overload writes its outcome into dr and also appends ERROR_RESULT to the inherited
		/// _resultEnumerations list, so callers reading that list see one error entry per call.
		/// </summary>
		public override void Compare(global::Common.Target.Target t, oval_objectType obj, DefinitionReturn dr)
        {
            dr.result = OvalEnum.ResultEnumeration.ERROR_RESULT;
            dr.MessageString.Add(String.Format("{0}:Not Yet Implemented", this.GetType()));
            dr.MessageCode.Add(MSG.SCRIPT_INVALID);
            _resultEnumerations.Add(OvalEnum.ResultEnumeration.ERROR_RESULT);
        }
		
		/// <remarks/>
		public EntityStateStringType name {
			get {
				return this._name;
			}
			set {
				this._name = value;
			}
		}
		
		/// <remarks/>
		public EntityStateIntType index {
			get {
				return this._index;
			}
			set {
				this._index = value;
			}
		}
		
		/// <remarks/>
		public EntityStateStringType type {
			get {
				return this._type;
			}
			set {
				this._type = value;
			}
		}
		
		/// <remarks/>
		public EntityStateStringType hardware_addr {
			get {
				return this._hardware_addr;
			}
			set {
				this._hardware_addr = value;
			}
		}
		
		/// <remarks/>
		public EntityStateStringType inet_addr {
			get {
				return this._inet_addr;
			}
			set {
				this._inet_addr = value;
			}
		}
		
		/// <remarks/>
		public EntityStateStringType broadcast_addr {
			get {
				return this._broadcast_addr;
			}
			set {
				this._broadcast_addr = value;
			}
		}
		
		/// <remarks/>
		public EntityStateStringType netmask {
			get {
				return this._netmask;
			}
			set {
				this._netmask = value;
			}
		}
		
		/// <remarks/>
		public EntityStateStringType addr_type {
			get {
				return this._addr_type;
			}
			set {
				this._addr_type = value;
			}
        }

        /// <summary>
        /// The item-level overload gives UNKNOWN_RESULT for any item, without reading the entities
        /// above.
        /// </summary>
        public override OvalEnum.ResultEnumeration Compare(global::Common.Target.Target t, ItemEntity collectedItem)
        {            
            return OvalEnum.ResultEnumeration.UNKNOWN_RESULT;
        }
}

/// <remarks/>
[System.Serializable()]
[System.Xml.Serialization.XmlType]
public class lockoutpolicy_testType : oval_testType {
    public lockoutpolicy_testType()
        : base()
    {

    }

}

/// <remarks/>
[System.Serializable()]
[System.Xml.Serialization.XmlType()]
public class lockoutpolicy_objectType : oval_objectType
{
    /// <summary>
    /// Reads the account lockout settings into one item. Success gives COMPLETE_FLAG with
    /// EXISTS_STATUS, and any exception inside the try gives ERROR_FLAG with ERROR_STATUS.
    /// </summary>
    protected override OvalEnum.Flag DoCollect(global::Common.Target.Target t, DefinitionReturn dr)
    {
        
        OvalEnum.Flag retVal = OvalEnum.Flag.NOT_COLLECTED_FLAG;
        // Status begins as NOT_COLLECTED_STATUS and is replaced on both the success and the
        // failure path.
        lockoutpolicy_itemType item = new lockoutpolicy_itemType(t.GetNextItemId(), "", OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.NOT_COLLECTED_STATUS);
        // This cast is outside the try, so a non-Windows target throws out of DoCollect before any
        // item is stored.
        WindowsTarget wt = (WindowsTarget)t;

        
        try
        {
            // Impersonation is started only for remote targets, and only then are the Net32Helper
            // reads made under it.
            if (!t.local)
                RetinaDetails.iu.Impersonate();//impersonate in order to do access checks
            // Level 0 supplies force_logoff and level 3 the three lockout values. If either call
            // throws, no entity on the item has been set yet.
            Net32Helper.USER_MODALS_INFO_0 info0 = Net32Helper.GetUserModalsInfo0(wt);
            Net32Helper.USER_MODALS_INFO_3 info3 = Net32Helper.GetUserModalsInfo3(wt);
            

            // Each raw integer is wrapped in its own EntityItemIntType so the state's Compare can
            // read IntValue.
            item.force_logoff = new EntityItemIntType(info0.usrmod0_force_logoff);
            item.lockout_duration = new EntityItemIntType(info3.usrmod3_lockout_duration);
            item.lockout_observation_window = new EntityItemIntType(info3.usrmod3_lockout_observation_window);
            item.lockout_threshold = new EntityItemIntType(info3.usrmod3_lockout_threshold);
            

            retVal = OvalEnum.Flag.COMPLETE_FLAG; //set the return to true because we only have one item to collect and we got it
            item.Status = OvalEnum.SCStatus.EXISTS_STATUS; //we successfully will get something so the object exists.

        }
        catch (Exception ex)
        {
            // Logs the type name, object id and exception. It leaves whatever entities were set
            // before the failure.
            Log.writeline(Log.LogArea.OVAL, System.Diagnostics.TraceLevel.Error, string.Format("Error collecting value:{0}:{1}:{2}", "lockoutpolicy_objectType", (object)this.id, (object)ex));
            retVal = OvalEnum.Flag.ERROR_FLAG;
            item.Status = OvalEnum.SCStatus.ERROR_STATUS;
        }
        finally
        {
            // Revert runs on every path, local targets included, where Impersonate was never
            // called.
            RetinaDetails.iu.Revert();
        }

        if (!this.collectedItems.ContainsKey(this.getItemId())) //there can only be one lockout policy item so this should be taken care of but keep it here
            this.collectedItems.Add(this.getItemId(), item);

        return retVal;
    }

    /// <summary>
    /// Geenrate the collected item ID based on the object ID
    /// </summary>
    /// <returns></returns>
    private string getItemId()
    {
        // For object id 7 this gives "lockoutpolicy_item:7", the single key this object stores
        // under.
        return "lockoutpolicy_item:" + this.id;
    }
}

/// <remarks/>
[System.Serializable()]
[System.Xml.Serialization.XmlType]
public class lockoutpolicy_stateType : oval_stateType {
		
		/// <summary>
		/// Backing fields for the four lockout state entities. A null field means that setting is
		/// not checked in Compare.
		/// </summary>
		private EntityStateIntType _force_logoff;
		
		private EntityStateIntType _lockout_duration;
		
		private EntityStateIntType _lockout_observation_window;
		
		private EntityStateIntType _lockout_threshold;
		
		/// <remarks/>
		public EntityStateIntType force_logoff {
			get {
				return this._force_logoff;
			}
			set {
				this._force_logoff = value;
			}
		}
		
		/// <remarks/>
		public EntityStateIntType lockout_duration {
			get {
				return this._lockout_duration;
			}
			set {
				this._lockout_duration = value;
			}
		}
		
		/// <remarks/>
		public EntityStateIntType lockout_observation_window {
			get {
				return this._lockout_observation_window;
			}
			set {
				this._lockout_observation_window = value;
			}
		}
		
		/// <remarks/>
		public EntityStateIntType lockout_threshold {
			get {
				return this._lockout_threshold;
			}
			set {
				this._lockout_threshold = value;
			}
        }

        /// <summary>
        /// Compare a collected item to this definition's criteria
        /// </summary>
        /// <param name="t">The target to run on.</param>
        /// <param name="collectedItem">The collected item to compare to this state</param>
        public override OvalEnum.ResultEnumeration Compare(global::Common.Target.Target t, ItemEntity collectedItem)
        {
            // Throws InvalidCastException, outside the try, when the item is not a
            // lockoutpolicy_itemType.
            lockoutpolicy_itemType myItem = (lockoutpolicy_itemType)collectedItem;
            // This is the answer when no entity is set, since every comparison below is skipped.
            OvalEnum.ResultEnumeration eval = OvalEnum.ResultEnumeration.NOT_EVALUATED_RESULT;
            try
            {
                // Entities are checked in order: force_logoff, lockout_duration,
                // lockout_observation_window, lockout_threshold. Example: force_logoff TRUE, then
                // lockout_duration FALSE returns FALSE, and the last two are never compared.
                if (_force_logoff != null)
                {
                        // A null collected force_logoff makes IntValue throw, and the catch turns
                        // that into ERROR_RESULT.
                        eval = _force_logoff.Compare(t, myItem.force_logoff.IntValue, this.CurrentTestId);
                        if (eval != OvalEnum.ResultEnumeration.TRUE_RESULT)
                            return eval;
                }

                if (_lockout_duration != null)
                {
                        eval = _lockout_duration.Compare(t, myItem.lockout_duration.IntValue, this.CurrentTestId);
                        if (eval != OvalEnum.ResultEnumeration.TRUE_RESULT)
                            return eval;
                }

                // The property is read here, not the field, but it returns the same backing field.
                if (lockout_observation_window != null)
                {
                        eval = lockout_observation_window.Compare(t, myItem.lockout_observation_window.IntValue, this.CurrentTestId);
                        if (eval != OvalEnum.ResultEnumeration.TRUE_RESULT)
                            return eval;
                }

                if (lockout_threshold != null)
                {
                        // The last check has no early return, so its result, TRUE or not, is what
                        // the method returns.
                        eval = lockout_threshold.Compare(t, myItem.lockout_threshold.IntValue, this.CurrentTestId);
                }

            }
            catch (Exception ex)
            {
                // Any exception during comparison, including a missing collected entity, becomes
                // ERROR_RESULT.
                Log.writeline(Log.LogArea.OVAL, System.Diagnostics.TraceLevel.Error, string.Format("Error comparing value:{0}:{1}:{2}", "lockoutpolicy_stateType", (object)this.id, (object)ex));
                eval = OvalEnum.ResultEnumeration.ERROR_RESULT;
            }


            return eval;
        }
}

/// <remarks/>
[System.Serializable()]
[System.Xml.Serialization.XmlType()]
public class lockoutpolicy_itemType : ItemEntity
{
    public lockoutpolicy_itemType()
        : base()
    {
        throw new NotImplementedException("This is only here to satisfy XML serialization requirement.");
    }

    /// <summary>
    /// Used by DoCollect. The four lockout entities are set afterwards through their properties.
    /// </summary>
    public lockoutpolicy_itemType(int id, string value, OvalEnum.Datatype datatype, bool isObjectEntity, OvalEnum.SCStatus status)
        : base(id, value, datatype, isObjectEntity, status)
    {
    }
    /// <remarks/>
    public EntityItemIntType force_logoff { get; set; }

    /// <remarks/>
    public EntityItemIntType lockout_duration { get; set; }

    /// <remarks/>
    public EntityItemIntType lockout_observation_window { get; set; }

    /// <remarks/>
    public EntityItemIntType lockout_threshold { get; set; }
}

/// <remarks/>
[System.Serializable()]
[System.Xml.Serialization.XmlType]
public class metabase_testType : oval_testType {
    public metabase_testType():base() {

    }

}
/// <remarks/>
[System.Serializable()]
[System.Xml.Serialization.XmlType]
public class metabase_objectType : oval_objectType {
		
		/// <summary>
		/// Backing field for the metabase key entity.
		/// </summary>
		private EntityObjectStringType _key;
		
		/// <summary>
		/// Backing field for the metabase id entity. It is exposed through myid below.
		/// </summary>
		private EntityObjectIntType _myid;
		
		/// <remarks/>
		public EntityObjectStringType key {
			get {
				return this._key;
			}
			set {
				this._key = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("id", typeof(EntityObjectIntType), Namespace="http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
		public EntityObjectIntType myid {
			get {
				return this._myid;
			}
			set {
				this._myid = value;
			}
		}
		
		/// <summary>
		/// Marks dr as ERROR_RESULT with the type name and SCRIPT_INVALID, stores no item, and
		/// returns NOT_COLLECTED_FLAG.
		/// </summary>
		protected override OvalEnum.Flag DoCollect(global::Common.Target.Target t, DefinitionReturn dr)
        {
            dr.result = OvalEnum.ResultEnumeration.ERROR_RESULT;
            dr.MessageString.Add(String.Format("{0}:Not Yet Implemented", GetType().ToString()));
            dr.MessageCode.Add(MSG.SCRIPT_INVALID);
            return OvalEnum.Flag.NOT_COLLECTED_FLAG;
        }
}

/// <remarks/>
[System.Serializable()]
[System.Xml.Serialization.XmlType]
public class metabase_stateType : oval_stateType {
		
		/// <summary>
		/// Backing fields for the metabase state entities. _data_type is exposed through the
		/// property named data.
		/// </summary>
		private EntityStateStringType _key;
		
		private EntityStateIntType _myid;
		
		private EntityStateStringType _name;
		
		private EntityStateStringType _user_type;
		
		private EntityStateStringType _data_type;
		
		/// <summary>
		/// Fills dr with ERROR_RESULT, a message and SCRIPT_INVALID, and appends one ERROR_RESULT
		/// to the shared _resultEnumerations list.
		/// </summary>
		public override void Compare(global::Common.Target.Target t, oval_objectType obj, DefinitionReturn dr)
        {
            dr.result = OvalEnum.ResultEnumeration.ERROR_RESULT;
            dr.MessageString.Add(String.Format("{0}:Not Yet Implemented", this.GetType()));
            dr.MessageCode.Add(MSG.SCRIPT_INVALID);
            _resultEnumerations.Add(OvalEnum.ResultEnumeration.ERROR_RESULT);
        }

		/// <remarks/>
		public EntityStateStringType key {
			get {
				return this._key;
			}
			set {
				this._key = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("id", typeof(EntityStateIntType), Namespace="http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
		public EntityStateIntType myid {
			get {
				return this._myid;
			}
			set {
				this._myid = value;
			}
		}
		
		/// <remarks/>
		public EntityStateStringType name {
			get {
				return this._name;
			}
			set {
				this._name = value;
			}
		}
		
		/// <remarks/>
		public EntityStateStringType user_type {
			get {
				return this._user_type;
			}
			set {
				this._user_type = value;
			}
		}
		
		/// <remarks/>
		public EntityStateStringType data {
			get {
				return this._data_type;
			}
			set {
				this._data_type = value;
			}
        }

        /// <summary>
        /// Returns UNKNOWN_RESULT for every item. None of the entities above is read.
        /// </summary>
        public override OvalEnum.ResultEnumeration Compare(global::Common.Target.Target t, ItemEntity collectedItem)
        {            
            return OvalEnum.ResultEnumeration.UNKNOWN_RESULT;
        }
}

/// <remarks/>
[System.Serializable()]
[System.Xml.Serialization.XmlType]
public class passwordpolicy_testType : oval_testType {
    public passwordpolicy_testType()
        : base()
    {

    }

}

/// <remarks/>
[System.Serializable()]
[System.Xml.Serialization.XmlType]
public class passwordpolicy_objectType : oval_objectType {
    /// <summary>
    /// Collects the password policy in two stages, first the account modal values and then the
    /// Group Policy booleans through WMI. The item exists whenever the first stage succeeds, and a
    /// failed second stage changes only the flag.
    /// </summary>
    protected override OvalEnum.Flag DoCollect(global::Common.Target.Target t, DefinitionReturn dr)
    {
       
        // Stays NOT_COLLECTED_FLAG only if an exception leaves the try before any assignment; both
        // branches inside the try replace it.
        OvalEnum.Flag retVal = OvalEnum.Flag.NOT_COLLECTED_FLAG;
        passwordpolicy_itemType item = new passwordpolicy_itemType(t.GetNextItemId(), "", OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.NOT_COLLECTED_STATUS);
        // Cast outside the try, so a non-Windows target throws out of DoCollect before
        // impersonation or storage.
        WindowsTarget wt = (WindowsTarget)t;

        try
        {
            // Impersonation covers only the Net32Helper read. The WMI query below passes the
            // target's credentials itself.
            if (!t.local)
                RetinaDetails.iu.Impersonate();//impersonate in order to do access checks

            
            // Level 0 supplies all four numeric values. Complexity and reversible encryption are
            // not in it and are read separately.
            Net32Helper.USER_MODALS_INFO_0 info0 = Net32Helper.GetUserModalsInfo0(wt);

            
                // The four integers are copied before the WMI stage, so they remain on the item
                // even if that stage fails.
                item.max_passwd_age = new EntityItemIntType(info0.usrmod0_max_passwd_age);
                item.min_passwd_age = new EntityItemIntType(info0.usrmod0_min_passwd_age);
                item.min_passwd_len = new EntityItemIntType(info0.usrmod0_min_passwd_len);
                item.password_hist_len = new EntityItemIntType(info0.usrmod0_password_hist_len);
                
                // A false return means the WMI query threw. The item is still marked as existing,
                // with the four integers set and possibly without the booleans.
                if (!CheckPasswordComplexityEncryption(t, item))
                   retVal = OvalEnum.Flag.ERROR_FLAG;
                else 
                   retVal = OvalEnum.Flag.COMPLETE_FLAG; //set the return to true because we only have one item to collect and we got it
                
           

                item.Status = OvalEnum.SCStatus.EXISTS_STATUS; //we successfully will get something so the object exists.
            

        }
        catch (Exception ex)
        {
            // Logs the type name, object id and exception. The item is still stored below with the
            // status set here.
            Log.writeline(Log.LogArea.OVAL, System.Diagnostics.TraceLevel.Error, string.Format("Error collecting value:{0}:{1}:{2}", "passwordpolicy_objectType", (object)this.id, (object)ex));
            item.Status = OvalEnum.SCStatus.EXISTS_STATUS;
            retVal = OvalEnum.Flag.ERROR_FLAG;

        }
        finally
        {
            // Revert runs on all paths, whether or not Impersonate was called.
            RetinaDetails.iu.Revert();
        }

        if (!this.collectedItems.ContainsKey(this.getItemId())) //there can only be one password policy item so this should be taken care of but keep it here
            this.collectedItems.Add(this.getItemId(), item);

        // COMPLETE_FLAG only when both the modal read and the WMI stage succeeded.
        return retVal;
    }

    /// <summary>
    /// Fills reversible_encryption and password_complexity from the Resultant Set of Policy WMI
    /// class RSOP_SecuritySettingBoolean. It returns false only when an exception occurs. If no
    /// policy instance matches, the entity stays null and the method still returns true, which
    /// later makes a state that tests it return FALSE.
    /// </summary>
    private static bool CheckPasswordComplexityEncryption(Target t, passwordpolicy_itemType item)
    {

        bool bRetVal = true;
        //use acccount_policy query @ this point for [ClearTextPassword]
        try
        {
            ManagementScope oManagementScope;
            // Local targets connect to the root\rsop\computer namespace with the current identity.
            if (t.local)
                oManagementScope = new ManagementScope(@"root\rsop\computer");
            else
            {
                // Remote targets get the same namespace on the machine at t.IP, authenticated with
                // the target's Username and Password instead of the impersonation.
                ConnectionOptions oConnectionOptions = new ConnectionOptions();
                oConnectionOptions.Username = t.Username;
                oConnectionOptions.Password = t.Password;
                oManagementScope = new ManagementScope(String.Format(@"\\{0}\root\rsop\computer", t.IP), oConnectionOptions);
            }

            // The KeyName filter picks the single policy setting for storing passwords with
            // reversible encryption. The same scope and query object are reused for the second
            // setting.
            ObjectQuery oObjectQuery = new ObjectQuery(@"select * from RSOP_SecuritySettingBoolean where KeyName=""ClearTextPassword""");

            // Both the searcher and the result collection are disposed when the loop ends or
            // throws.
            using (var oObjectSearcher = new ManagementObjectSearcher(oManagementScope, oObjectQuery))
            using (var GPResult = oObjectSearcher.Get())
                foreach (ManagementObject oObjectItem in GPResult)
                {
                    // If several instances match, each overwrites the entity, so the last one
                    // enumerated wins.
                    item.reversible_encryption = new EntityItemBoolType( System.Convert.ToBoolean(oObjectItem["Setting"]));
                    // Verbose log of the collected boolean, tagged with the type and entity name.
                    pelsaTro.Common.Log.writeline(Log.LogArea.OVAL, System.Diagnostics.TraceLevel.Verbose, string.Format("Collected Value Collected value:{0}:{1}:{2}", "passwordpolicy_objectType", "reversible_encryption", item.reversible_encryption.BoolValue));

                }
            //use acccount_policy query @ this point for [PasswordComplexity]
            oObjectQuery.QueryString = @"select * from RSOP_SecuritySettingBoolean where KeyName=""PasswordComplexity""";
            // A fresh searcher runs with the changed QueryString. It is reached only if the first
            // query did not throw.
            using (var oObjectSearcher = new ManagementObjectSearcher(oManagementScope, oObjectQuery))
            using (var GPResult = oObjectSearcher.Get())
                foreach (ManagementObject oObjectItem in GPResult)
                    {
                        // Same conversion as above. The Setting property is read through
                        // Convert.ToBoolean, so a null Setting gives false.
                        item.password_complexity = new EntityItemBoolType( System.Convert.ToBoolean(oObjectItem["Setting"]));
                        pelsaTro.Common.Log.writeline(Log.LogArea.OVAL, System.Diagnostics.TraceLevel.Verbose, string.Format("Collected Value Collected value:{0}:{1}:{2}", "passwordpolicy_objectType", "password_complexity", item.password_complexity.BoolValue));
                    }
        }
        catch (Exception ex)
        {
            // Any failure, for example a connection or access error, ends both queries. Entities
            // set before the failure are kept.
            bRetVal = false;
            Log.writeline(Log.LogArea.OVAL, Log.ReportingLevel.Warning, string.Format("Exception checking for password complexity policy. {0}", ex.Message));
        }
        // True even when neither query matched anything.
        return bRetVal;
    }

    /// <summary>
    /// Geenrate the collected item ID based on the object ID
    /// </summary>
    /// <returns></returns>
    private string getItemId()
    {
        // For object id 7 this gives "passwordpolicy_item:7".
        return "passwordpolicy_item:" + this.id;
    }
}

/// <remarks/>
[System.Serializable()]
[System.Xml.Serialization.XmlType]
public class passwordpolicy_stateType : oval_stateType {
    /// <summary>
    /// Compare a collected item to this definition's criteria
    /// </summary>
    /// <param name="t">The target to run on.</param>
    /// <param name="collectedItem">The collected item to compare to this state</param>
    public override OvalEnum.ResultEnumeration Compare(global::Common.Target.Target t, ItemEntity collectedItem)
    {
        // An exact type test, so a subclass of passwordpolicy_itemType also gets ERROR_RESULT, and
        // no cast exception can occur below.
        if (collectedItem.GetType() != typeof(passwordpolicy_itemType))
        {
            return OvalEnum.ResultEnumeration.ERROR_RESULT;
        }
        passwordpolicy_itemType myItem = (passwordpolicy_itemType)collectedItem;
        // Starts at TRUE, so a state with no entities set returns TRUE.
        OvalEnum.ResultEnumeration eval = OvalEnum.ResultEnumeration.TRUE_RESULT;
        try
        {
            // Each set entity is checked in order: max_passwd_age, min_passwd_age, min_passwd_len,
            // password_hist_len, password_complexity, reversible_encryption. The first result that
            // is not TRUE is returned at once.
            if (max_passwd_age != null)
            {
                // A state entity with no collected counterpart is FALSE, not an error. This
                // happens for the booleans when the WMI query found no instance.
                if (myItem.max_passwd_age == null)
                {
                    return OvalEnum.ResultEnumeration.FALSE_RESULT;
                }
                // Integer comparison is handed to the entity's own Compare, with the current test
                // id.
                eval = max_passwd_age.Compare(t, myItem.max_passwd_age.IntValue, this.CurrentTestId);
                if (eval != OvalEnum.ResultEnumeration.TRUE_RESULT)
                {
                    return eval;
                }

            }            
            if (min_passwd_age != null)
            {
                if (myItem.min_passwd_age == null)
                {
                    return OvalEnum.ResultEnumeration.FALSE_RESULT;
                }
                eval = min_passwd_age.Compare(t, myItem.min_passwd_age.IntValue, this.CurrentTestId);
                if (eval != OvalEnum.ResultEnumeration.TRUE_RESULT)
                {
                    return eval;
                }

            }
            if (min_passwd_len != null)
            {
                if (myItem.min_passwd_len == null)
                {
                    return OvalEnum.ResultEnumeration.FALSE_RESULT;
                }
                eval = min_passwd_len.Compare(t, myItem.min_passwd_len.IntValue, this.CurrentTestId);
                if (eval != OvalEnum.ResultEnumeration.TRUE_RESULT)
                {
                    return eval;
                }

            }
            if (password_hist_len != null)
            {
                if (myItem.password_hist_len == null)
                {
                    return OvalEnum.ResultEnumeration.FALSE_RESULT;
                }
                eval = password_hist_len.Compare(t, myItem.password_hist_len.IntValue, this.CurrentTestId);
                if (eval != OvalEnum.ResultEnumeration.TRUE_RESULT)
                {
                    return eval;
                }

            }
            if (password_complexity != null)
            {
                if (myItem.password_complexity == null)
                {
                    return OvalEnum.ResultEnumeration.FALSE_RESULT;
                }
                
                // A variable reference is expanded into the entity before its text is read. The
                // same happens for reversible_encryption below.
                if (this.password_complexity.var_ref != null)
                    this.password_complexity.ExpandVar(t, this._currentTestId);

                // Both sides are compared as upper-case strings. A collected true becomes "TRUE"
                // and state text "true" becomes "TRUE", so case does not matter. Null state text
                // throws here and ends as ERROR_RESULT.
                eval = oval_testType.StringValueCompare(myItem.password_complexity.BoolValue.ToString().ToUpper(), password_complexity.text.ToUpper(), password_complexity._operation);
                // Verbose log pairing the collected boolean with the state text, joined by a dash.
                pelsaTro.Common.Log.writeline(Log.LogArea.OVAL, System.Diagnostics.TraceLevel.Verbose, string.Format("Compare Value Collected value:{0}:{1}:{2}", "passwordpolicy_stateType", (object)this.id, (object)(myItem.password_complexity.BoolValue.ToString() + "-" + password_complexity.text)));
                if (eval != OvalEnum.ResultEnumeration.TRUE_RESULT)
                {
                    return eval;
                }

            }
            if (reversible_encryption != null)
            {
                if (myItem.reversible_encryption == null)
                {
                    return OvalEnum.ResultEnumeration.FALSE_RESULT;
                }
                if (this.reversible_encryption.var_ref != null)
                    this.reversible_encryption.ExpandVar(t, this._currentTestId);

                // Same string comparison as for password_complexity, applied to the reversible
                // encryption setting.
                eval = oval_testType.StringValueCompare(myItem.reversible_encryption.BoolValue.ToString().ToUpper(), reversible_encryption.text.ToUpper(), reversible_encryption._operation);
                pelsaTro.Common.Log.writeline(Log.LogArea.OVAL, System.Diagnostics.TraceLevel.Verbose, string.Format("Compare Value Collected value:{0}:{1}:{2}", "passwordpolicy_stateType", (object)this.id, (object)(myItem.reversible_encryption.BoolValue.ToString() + "-" + reversible_encryption.text)));
                if (eval != OvalEnum.ResultEnumeration.TRUE_RESULT)
                {
                    return eval;
                }

            }
        }
        catch (Exception ex)
        {
            // Any exception, including null text on a boolean entity, turns the whole comparison
            // into ERROR_RESULT.
            Log.writeline(Log.LogArea.OVAL, System.Diagnostics.TraceLevel.Error, string.Format("Error comparing value:{0}:{1}:{2}", "passwordpolicy_stateType", (object)this.id, (object)ex));
            eval = OvalEnum.ResultEnumeration.ERROR_RESULT;
        }


        // Reached when every set entity compared TRUE, or through the catch with ERROR_RESULT.
        return eval;
    }

    /// <remarks/>
    public EntityStateIntType max_passwd_age { get; set; }
    
    /// <remarks/>
    public EntityStateIntType min_passwd_age { get; set; }
    
    /// <remarks/>
    public EntityStateIntType min_passwd_len { get; set; }
    
    /// <remarks/>
    public EntityStateIntType password_hist_len { get; set; }

       /// <remarks/>
    public EntityStateBoolType password_complexity { get; set; }

    /// <remarks/>
    public EntityStateBoolType reversible_encryption { get; set; }
}

/// <remarks/>
[System.Serializable()]
[System.Xml.Serialization.XmlType()]
public class passwordpolicy_itemType : ItemEntity
{
    /// <summary>
    /// Unlike the group and lockout item types, this parameterless constructor completes normally.
    /// </summary>
    public passwordpolicy_itemType()
        : base()
    {
    }

    /// <summary>
    /// Used by DoCollect. Entities are filled in afterwards, and the booleans only when the WMI
    /// query matches.
    /// </summary>
    public passwordpolicy_itemType(int id, string value, OvalEnum.Datatype datatype, bool isObjectEntity, OvalEnum.SCStatus status)
        : base(id, value, datatype, isObjectEntity, status)
    {
    }
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
    public EntityItemIntType max_passwd_age { get; set; }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
    public EntityItemIntType min_passwd_age { get; set; }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
    public EntityItemIntType min_passwd_len { get; set; }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
    public EntityItemIntType password_hist_len { get; set; }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
    public EntityItemBoolType password_complexity { get; set; }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
    public EntityItemBoolType reversible_encryption { get; set; }
}

/// <remarks/>
[System.Serializable()]
[System.Xml.Serialization.XmlType]
public class port_testType : oval_testType {
    
    public port_testType():base() {

    }
}

/// <remarks/>
[System.Serializable()]
[System.Xml.Serialization.XmlType]
public class port_objectType : oval_objectType {
		
		/// <summary>
		/// Backing fields for the port object's address, port number and protocol entities.
		/// </summary>
		private EntityObjectStringType _local_address;
		
		private EntityObjectIntType _local_port;
		
		private EntityObjectProtocolType _protocol;
		
		/// <remarks/>
		public EntityObjectStringType local_address {
			get {
				return this._local_address;
			}
			set {
				this._local_address = value;
			}
		}
		
		/// <remarks/>
		public EntityObjectIntType local_port {
			get {
				return this._local_port;
			}
			set {
				this._local_port = value;
			}
		}
		
		/// <remarks/>
		public EntityObjectProtocolType protocol {
			get {
				return this._protocol;
			}
			set {
				this._protocol = value;
			}
		}
		
		/// <summary>
		/// Fills dr with ERROR_RESULT, the type name message and SCRIPT_INVALID, stores no item,
		/// and returns NOT_COLLECTED_FLAG.
		/// </summary>
		protected override OvalEnum.Flag DoCollect(global::Common.Target.Target t, DefinitionReturn dr)
        {
            dr.result = OvalEnum.ResultEnumeration.ERROR_RESULT;
            dr.MessageString.Add(String.Format("{0}:Not Yet Implemented", this.GetType().ToString()));
            dr.MessageCode.Add(MSG.SCRIPT_INVALID);
            return OvalEnum.Flag.NOT_COLLECTED_FLAG;
        }
}

/// <remarks/>
[System.Serializable()]
[System.Xml.Serialization.XmlType]
public class port_stateType : oval_stateType {
		
		/// <summary>
		/// Backing fields for the port state entities. Each stays null unless set through its
		/// property.
		/// </summary>
		private EntityStateStringType _local_address;
		
		private EntityStateIntType _local_port;
		
		private EntityStateProtocolType _protocol;
		
		private EntityStateIntType _pid;
		
		/// <remarks/>
		public EntityStateStringType local_address {
			get {
				return this._local_address;
			}
			set {
				this._local_address = value;
			}
		}
		
		/// <remarks/>
		public EntityStateIntType local_port {
			get {
				return this._local_port;
			}
			set {
				this._local_port = value;
			}
		}
		
		/// <remarks/>
		public EntityStateProtocolType protocol {
			get {
				return this._protocol;
			}
			set {
				this._protocol = value;
			}
		}
		
		/// <remarks/>
		public EntityStateIntType pid {
			get {
				return this._pid;
			}
			set {
				this._pid = value;
			}
		}

        /// <summary>
        /// Writes the error into dr and appends one ERROR_RESULT to the shared _resultEnumerations
        /// list.
        /// </summary>
        public override void Compare(global::Common.Target.Target t, oval_objectType obj, DefinitionReturn dr)
        {
            dr.result = OvalEnum.ResultEnumeration.ERROR_RESULT;
            dr.MessageString.Add(String.Format("{0}:Not Yet Implemented", this.GetType()));
            dr.MessageCode.Add(MSG.SCRIPT_INVALID);
            _resultEnumerations.Add(OvalEnum.ResultEnumeration.ERROR_RESULT);
        }

        /// <summary>
        /// Returns UNKNOWN_RESULT for any item, without reading the port entities.
        /// </summary>
        public override OvalEnum.ResultEnumeration Compare(global::Common.Target.Target t, ItemEntity collectedItem)
        {            
            return OvalEnum.ResultEnumeration.UNKNOWN_RESULT;
        }
}

/// <remarks/>
[System.Serializable()]
[System.Xml.Serialization.XmlType]
public class process_testType : oval_testType {
    
    public process_testType():base () {

    }
}

/// <remarks/>
[System.Serializable()]
[System.Xml.Serialization.XmlType]
public class process_objectType : oval_objectType {
		
		/// <summary>
		/// Backing field for the process command line entity.
		/// </summary>
		private EntityObjectStringType _command_line;
		
		/// <remarks/>
		public EntityObjectStringType command_line {
			get {
				return this._command_line;
			}
			set {
				this._command_line = value;
			}
		}
		
		/// <summary>
		/// Same reporting as the other object types here: ERROR_RESULT and SCRIPT_INVALID in dr, no
		/// stored item, NOT_COLLECTED_FLAG returned.
		/// </summary>
		protected override OvalEnum.Flag DoCollect(global::Common.Target.Target t, DefinitionReturn dr)
        {
            dr.result = OvalEnum.ResultEnumeration.ERROR_RESULT;
            dr.MessageString.Add(String.Format("{0}:Not Yet Implemented", this.GetType().ToString()));
            dr.MessageCode.Add(MSG.SCRIPT_INVALID);
            return OvalEnum.Flag.NOT_COLLECTED_FLAG;
        }
}

/// <remarks/>
[System.Serializable()]
[System.Xml.Serialization.XmlType]
public class process_stateType : oval_stateType {
		
		/// <summary>
		/// Backing fields for the process state entities. Each stays null unless set through its
		/// property.
		/// </summary>
		private EntityStateStringType _command_line;
		
		private EntityStateIntType _pid;
		
		private EntityStateIntType _ppid;
		
		private EntityStateStringType _priority;
		
		private EntityStateStringType _image_path;
		
		private EntityStateStringType _current_dir;

        /// <summary>
        /// Puts ERROR_RESULT, a message and SCRIPT_INVALID into dr and appends ERROR_RESULT to
        /// _resultEnumerations.
        /// </summary>
        public override void Compare(global::Common.Target.Target t, oval_objectType obj, DefinitionReturn dr)
        {
            dr.result = OvalEnum.ResultEnumeration.ERROR_RESULT;
            dr.MessageString.Add(String.Format("{0}:Not Yet Implemented", this.GetType()));
            dr.MessageCode.Add(MSG.SCRIPT_INVALID);
            _resultEnumerations.Add(OvalEnum.ResultEnumeration.ERROR_RESULT);
        }

		/// <remarks/>
		public EntityStateStringType command_line {
			get {
				return this._command_line;
			}
			set {
				this._command_line = value;
			}
		}
		
		/// <remarks/>
		public EntityStateIntType pid {
			get {
				return this._pid;
			}
			set {
				this._pid = value;
			}
		}
		
		/// <remarks/>
		public EntityStateIntType ppid {
			get {
				return this._ppid;
			}
			set {
				this._ppid = value;
			}
		}
		
		/// <remarks/>
		public EntityStateStringType priority {
			get {
				return this._priority;
			}
			set {
				this._priority = value;
			}
		}
		
		/// <remarks/>
		public EntityStateStringType image_path {
			get {
				return this._image_path;
			}
			set {
				this._image_path = value;
			}
		}
		
		/// <remarks/>
		public EntityStateStringType current_dir {
			get {
				return this._current_dir;
			}
			set {
				this._current_dir = value;
			}
		}

        /// <summary>
        /// Returns UNKNOWN_RESULT for any item, whatever the process entities hold.
        /// </summary>
        public override OvalEnum.ResultEnumeration Compare(global::Common.Target.Target t, ItemEntity collectedItem)
        {            
            return OvalEnum.ResultEnumeration.UNKNOWN_RESULT;
        }
}
}
