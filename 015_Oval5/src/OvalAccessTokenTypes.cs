/*
 * Evaluates a collected access-token item against an OVAL state for a Windows security principal,
 * and defines that item's shape. accesstoken_stateType holds optional expected values: a string
 * entity for the principal and a boolean entity for each privilege or logon right. Its Compare
 * takes an accesstoken_itemType, whose constructor fills the principal from its value argument and
 * starts every flag at false. Compare then walks the state's non-null entities in declaration
 * order, passing each check to oval_testType's static string or boolean comparers. The first
 * result other than TRUE ends the walk, and an exception during the walk is logged and turns the
 * outcome into ERROR.
 */
using System;
using System.Xml.Serialization;
using System.Diagnostics;
using pelsaTro.Common;
using System.Management;
using global::Common.Target;
using Microsoft.Win32;
using Oval5.Items;

namespace Oval5
{
    /// <summary>
    /// Expected values for an access-token check. Every property is optional, and Compare skips a
    /// null property entirely, so a state with only security_principle set tests just the principal
    /// name.
    /// </summary>
    [Serializable]
    [XmlType]
    public class accesstoken_stateType : oval_stateType
    {
        // OVAL DATA FIELDS
        public EntityStateStringType security_principle { get; set; }
        /// <summary>
        /// Compare passes each boolean entity's expected Value and _operation to
        /// oval_testType.BooleanValueCompare, together with the BoolValue of the item property with
        /// the same name. The two classes must therefore keep matching property names.
        /// </summary>
        public EntityStateBoolType seassignprimarytokenprivilege { get; set; }
        public EntityStateBoolType seauditprivilege { get; set; }
        public EntityStateBoolType sebackupprivilege { get; set; }
        public EntityStateBoolType sechangenotifyprivilege { get; set; }
        public EntityStateBoolType secreateglobalprivilege { get; set; }
        public EntityStateBoolType secreatepagefileprivilege { get; set; }
        public EntityStateBoolType secreatepermanentprivilege { get; set; }
        public EntityStateBoolType secreatesymboliclinkprivilege { get; set; }
        public EntityStateBoolType secreatetokenprivilege { get; set; }
        public EntityStateBoolType sedebugprivilege { get; set; }
        public EntityStateBoolType seenabledelegationprivilege { get; set; }
        public EntityStateBoolType seimpersonateprivilege { get; set; }
        public EntityStateBoolType seincreasebasepriorityprivilege { get; set; }
        public EntityStateBoolType seincreasequotaprivilege { get; set; }
        public EntityStateBoolType seincreaseworkingsetprivilege { get; set; }
        public EntityStateBoolType seloaddriverprivilege { get; set; }
        public EntityStateBoolType selockmemoryprivilege { get; set; }
        public EntityStateBoolType semachineaccountprivilege { get; set; }
        public EntityStateBoolType semanagevolumeprivilege { get; set; }
        public EntityStateBoolType seprofilesingleprocessprivilege { get; set; }
        public EntityStateBoolType serelabelprivilege { get; set; }
        public EntityStateBoolType seremoteshutdownprivilege { get; set; }
        public EntityStateBoolType serestoreprivilege { get; set; }
        public EntityStateBoolType sesecurityprivilege { get; set; }
        public EntityStateBoolType seshutdownprivilege { get; set; }
        public EntityStateBoolType sesyncagentprivilege { get; set; }
        public EntityStateBoolType sesystemenvironmentprivilege { get; set; }
        public EntityStateBoolType sesystemprofileprivilege { get; set; }
        public EntityStateBoolType sesystemtimeprivilege { get; set; }
        public EntityStateBoolType setakeownershipprivilege { get; set; }
        public EntityStateBoolType setcbprivilege { get; set; }
        public EntityStateBoolType setimezoneprivilege { get; set; }
        public EntityStateBoolType seundockprivilege { get; set; }
        public EntityStateBoolType seunsolicitedinputprivilege { get; set; }
        /// <summary>
        /// Logon rights follow the privileges and are compared after them, so a mismatch on a
        /// privilege is returned before any logon right is examined.
        /// </summary>
        public EntityStateBoolType sebatchlogonright { get; set; }
        public EntityStateBoolType seinteractivelogonright { get; set; }
        public EntityStateBoolType senetworklogonright { get; set; }
        public EntityStateBoolType seremoteinteractivelogonright { get; set; }
        public EntityStateBoolType seservicelogonright { get; set; }
        /// <summary>
        /// The upper-case L in this name also appears in the item property and in Compare. With no
        /// XmlElement attribute, XmlSerializer uses the property name exactly as written for the
        /// element name.
        /// </summary>
        public EntityStateBoolType sedenybatchLogonright { get; set; }
        public EntityStateBoolType sedenyinteractivelogonright { get; set; }
        public EntityStateBoolType sedenynetworklogonright { get; set; }
        /// <summary>
        /// This name follows the same mixed-case rule as sedenybatchLogonright, here with an
        /// upper-case I.
        /// </summary>
        public EntityStateBoolType sedenyremoteInteractivelogonright { get; set; }
        public EntityStateBoolType sedenyservicelogonright { get; set; }
        // END OF DATA FIELDS
        
        public override OvalEnum.ResultEnumeration Compare(Target t, ItemEntity collectedItem)
        {
            // The check is on the exact runtime type, so a subclass of accesstoken_itemType is
            // also answered with ERROR. A null collectedItem throws here, outside the try, and the
            // exception reaches the caller instead of becoming ERROR.
            if (collectedItem.GetType() != typeof(accesstoken_itemType))
                return OvalEnum.ResultEnumeration.ERROR_RESULT;
            
            // The cast cannot fail after the exact-type test above.
            accesstoken_itemType collection = (accesstoken_itemType)collectedItem;
            // Starting at TRUE makes a state with every entity null compare as TRUE against any
            // accesstoken item. Each branch below overwrites this value with its latest
            // comparison.
            OvalEnum.ResultEnumeration overallResult = OvalEnum.ResultEnumeration.TRUE_RESULT;
            	// Every read of an item property is inside this try. If the state sets an entity
            	// whose counterpart on the item is null, the member access throws and the catch
            	// converts that to ERROR.
            	try
			{
				// A null value here means the state does not constrain the principal name.
				if (security_principle != null)
            	{
				    // The arguments are the collected value, the expected text, then the state's
				    // operation. The item's security_principle was built from the value argument
				    // of its constructor.
				    overallResult = oval_testType.StringValueCompare(collection.security_principle.Value, security_principle.text, security_principle._operation);
            	    // Any result other than TRUE returns at once, so later entities are never
            	    // compared. For example, a state expecting principal X and sedebugprivilege
            	    // true, checked against an item for principal Y, returns the string result
            	    // without reading sedebugprivilege.
            	    if (overallResult != OvalEnum.ResultEnumeration.TRUE_RESULT)
        	            return overallResult;
            	}
				if (seassignprimarytokenprivilege != null)
            	{
				    // Every boolean branch has this shape: the item's BoolValue is checked against
				    // the state's Value under the state's _operation. An item built by the
				    // constructor and never updated has BoolValue false, so a state with Value
				    // true makes BooleanValueCompare compare false against true here.
				    overallResult = oval_testType.BooleanValueCompare(collection.seassignprimarytokenprivilege.BoolValue, seassignprimarytokenprivilege.Value, seassignprimarytokenprivilege._operation);
            	    if (overallResult != OvalEnum.ResultEnumeration.TRUE_RESULT)
        	            return overallResult;
            	}
				// The branches do not depend on each other. Their order only decides which
				// non-TRUE result is returned when several entities differ.
				if (seauditprivilege != null)
            	{
				    overallResult = oval_testType.BooleanValueCompare(collection.seauditprivilege.BoolValue, seauditprivilege.Value, seauditprivilege._operation);
            	    if (overallResult != OvalEnum.ResultEnumeration.TRUE_RESULT)
        	            return overallResult;
            	}
				if (sebackupprivilege != null)
            	{
				    overallResult = oval_testType.BooleanValueCompare(collection.sebackupprivilege.BoolValue, sebackupprivilege.Value, sebackupprivilege._operation);
            	    if (overallResult != OvalEnum.ResultEnumeration.TRUE_RESULT)
        	            return overallResult;
            	}
				if (sechangenotifyprivilege != null)
            	{
				    overallResult = oval_testType.BooleanValueCompare(collection.sechangenotifyprivilege.BoolValue, sechangenotifyprivilege.Value, sechangenotifyprivilege._operation);
            	    if (overallResult != OvalEnum.ResultEnumeration.TRUE_RESULT)
        	            return overallResult;
            	}
				if (secreateglobalprivilege != null)
            	{
				    overallResult = oval_testType.BooleanValueCompare(collection.secreateglobalprivilege.BoolValue, secreateglobalprivilege.Value, secreateglobalprivilege._operation);
            	    if (overallResult != OvalEnum.ResultEnumeration.TRUE_RESULT)
        	            return overallResult;
            	}
				if (secreatepagefileprivilege != null)
            	{
				    overallResult = oval_testType.BooleanValueCompare(collection.secreatepagefileprivilege.BoolValue, secreatepagefileprivilege.Value, secreatepagefileprivilege._operation);
            	    if (overallResult != OvalEnum.ResultEnumeration.TRUE_RESULT)
        	            return overallResult;
            	}
				if (secreatepermanentprivilege != null)
            	{
				    overallResult = oval_testType.BooleanValueCompare(collection.secreatepermanentprivilege.BoolValue, secreatepermanentprivilege.Value, secreatepermanentprivilege._operation);
            	    if (overallResult != OvalEnum.ResultEnumeration.TRUE_RESULT)
        	            return overallResult;
            	}
				if (secreatesymboliclinkprivilege != null)
            	{
				    overallResult = oval_testType.BooleanValueCompare(collection.secreatesymboliclinkprivilege.BoolValue, secreatesymboliclinkprivilege.Value, secreatesymboliclinkprivilege._operation);
            	    if (overallResult != OvalEnum.ResultEnumeration.TRUE_RESULT)
        	            return overallResult;
            	}
				if (secreatetokenprivilege != null)
            	{
				    overallResult = oval_testType.BooleanValueCompare(collection.secreatetokenprivilege.BoolValue, secreatetokenprivilege.Value, secreatetokenprivilege._operation);
            	    if (overallResult != OvalEnum.ResultEnumeration.TRUE_RESULT)
        	            return overallResult;
            	}
				if (sedebugprivilege != null)
            	{
				    overallResult = oval_testType.BooleanValueCompare(collection.sedebugprivilege.BoolValue, sedebugprivilege.Value, sedebugprivilege._operation);
            	    if (overallResult != OvalEnum.ResultEnumeration.TRUE_RESULT)
        	            return overallResult;
            	}
				if (seenabledelegationprivilege != null)
            	{
				    overallResult = oval_testType.BooleanValueCompare(collection.seenabledelegationprivilege.BoolValue, seenabledelegationprivilege.Value, seenabledelegationprivilege._operation);
            	    if (overallResult != OvalEnum.ResultEnumeration.TRUE_RESULT)
        	            return overallResult;
            	}
				if (seimpersonateprivilege != null)
            	{
				    overallResult = oval_testType.BooleanValueCompare(collection.seimpersonateprivilege.BoolValue, seimpersonateprivilege.Value, seimpersonateprivilege._operation);
            	    if (overallResult != OvalEnum.ResultEnumeration.TRUE_RESULT)
        	            return overallResult;
            	}
				if (seincreasebasepriorityprivilege != null)
            	{
				    overallResult = oval_testType.BooleanValueCompare(collection.seincreasebasepriorityprivilege.BoolValue, seincreasebasepriorityprivilege.Value, seincreasebasepriorityprivilege._operation);
            	    if (overallResult != OvalEnum.ResultEnumeration.TRUE_RESULT)
        	            return overallResult;
            	}
				if (seincreasequotaprivilege != null)
            	{
				    overallResult = oval_testType.BooleanValueCompare(collection.seincreasequotaprivilege.BoolValue, seincreasequotaprivilege.Value, seincreasequotaprivilege._operation);
            	    if (overallResult != OvalEnum.ResultEnumeration.TRUE_RESULT)
        	            return overallResult;
            	}
				if (seincreaseworkingsetprivilege != null)
            	{
				    overallResult = oval_testType.BooleanValueCompare(collection.seincreaseworkingsetprivilege.BoolValue, seincreaseworkingsetprivilege.Value, seincreaseworkingsetprivilege._operation);
            	    if (overallResult != OvalEnum.ResultEnumeration.TRUE_RESULT)
        	            return overallResult;
            	}
				if (seloaddriverprivilege != null)
            	{
				    overallResult = oval_testType.BooleanValueCompare(collection.seloaddriverprivilege.BoolValue, seloaddriverprivilege.Value, seloaddriverprivilege._operation);
            	    if (overallResult != OvalEnum.ResultEnumeration.TRUE_RESULT)
        	            return overallResult;
            	}
				if (selockmemoryprivilege != null)
            	{
				    overallResult = oval_testType.BooleanValueCompare(collection.selockmemoryprivilege.BoolValue, selockmemoryprivilege.Value, selockmemoryprivilege._operation);
            	    if (overallResult != OvalEnum.ResultEnumeration.TRUE_RESULT)
        	            return overallResult;
            	}
				if (semachineaccountprivilege != null)
            	{
				    overallResult = oval_testType.BooleanValueCompare(collection.semachineaccountprivilege.BoolValue, semachineaccountprivilege.Value, semachineaccountprivilege._operation);
            	    if (overallResult != OvalEnum.ResultEnumeration.TRUE_RESULT)
        	            return overallResult;
            	}
				if (semanagevolumeprivilege != null)
            	{
				    overallResult = oval_testType.BooleanValueCompare(collection.semanagevolumeprivilege.BoolValue, semanagevolumeprivilege.Value, semanagevolumeprivilege._operation);
            	    if (overallResult != OvalEnum.ResultEnumeration.TRUE_RESULT)
        	            return overallResult;
            	}
				if (seprofilesingleprocessprivilege != null)
            	{
				    overallResult = oval_testType.BooleanValueCompare(collection.seprofilesingleprocessprivilege.BoolValue, seprofilesingleprocessprivilege.Value, seprofilesingleprocessprivilege._operation);
            	    if (overallResult != OvalEnum.ResultEnumeration.TRUE_RESULT)
        	            return overallResult;
            	}
				if (serelabelprivilege != null)
            	{
				    overallResult = oval_testType.BooleanValueCompare(collection.serelabelprivilege.BoolValue, serelabelprivilege.Value, serelabelprivilege._operation);
            	    if (overallResult != OvalEnum.ResultEnumeration.TRUE_RESULT)
        	            return overallResult;
            	}
				if (seremoteshutdownprivilege != null)
            	{
				    overallResult = oval_testType.BooleanValueCompare(collection.seremoteshutdownprivilege.BoolValue, seremoteshutdownprivilege.Value, seremoteshutdownprivilege._operation);
            	    if (overallResult != OvalEnum.ResultEnumeration.TRUE_RESULT)
        	            return overallResult;
            	}
				if (serestoreprivilege != null)
            	{
				    overallResult = oval_testType.BooleanValueCompare(collection.serestoreprivilege.BoolValue, serestoreprivilege.Value, serestoreprivilege._operation);
            	    if (overallResult != OvalEnum.ResultEnumeration.TRUE_RESULT)
        	            return overallResult;
            	}
				if (sesecurityprivilege != null)
            	{
				    overallResult = oval_testType.BooleanValueCompare(collection.sesecurityprivilege.BoolValue, sesecurityprivilege.Value, sesecurityprivilege._operation);
            	    if (overallResult != OvalEnum.ResultEnumeration.TRUE_RESULT)
        	            return overallResult;
            	}
				if (seshutdownprivilege != null)
            	{
				    overallResult = oval_testType.BooleanValueCompare(collection.seshutdownprivilege.BoolValue, seshutdownprivilege.Value, seshutdownprivilege._operation);
            	    if (overallResult != OvalEnum.ResultEnumeration.TRUE_RESULT)
        	            return overallResult;
            	}
				if (sesyncagentprivilege != null)
            	{
				    overallResult = oval_testType.BooleanValueCompare(collection.sesyncagentprivilege.BoolValue, sesyncagentprivilege.Value, sesyncagentprivilege._operation);
            	    if (overallResult != OvalEnum.ResultEnumeration.TRUE_RESULT)
        	            return overallResult;
            	}
				if (sesystemenvironmentprivilege != null)
            	{
				    overallResult = oval_testType.BooleanValueCompare(collection.sesystemenvironmentprivilege.BoolValue, sesystemenvironmentprivilege.Value, sesystemenvironmentprivilege._operation);
            	    if (overallResult != OvalEnum.ResultEnumeration.TRUE_RESULT)
        	            return overallResult;
            	}
				if (sesystemprofileprivilege != null)
            	{
				    overallResult = oval_testType.BooleanValueCompare(collection.sesystemprofileprivilege.BoolValue, sesystemprofileprivilege.Value, sesystemprofileprivilege._operation);
            	    if (overallResult != OvalEnum.ResultEnumeration.TRUE_RESULT)
        	            return overallResult;
            	}
				if (sesystemtimeprivilege != null)
            	{
				    overallResult = oval_testType.BooleanValueCompare(collection.sesystemtimeprivilege.BoolValue, sesystemtimeprivilege.Value, sesystemtimeprivilege._operation);
            	    if (overallResult != OvalEnum.ResultEnumeration.TRUE_RESULT)
        	            return overallResult;
            	}
				if (setakeownershipprivilege != null)
            	{
				    overallResult = oval_testType.BooleanValueCompare(collection.setakeownershipprivilege.BoolValue, setakeownershipprivilege.Value, setakeownershipprivilege._operation);
            	    if (overallResult != OvalEnum.ResultEnumeration.TRUE_RESULT)
        	            return overallResult;
            	}
				if (setcbprivilege != null)
            	{
				    overallResult = oval_testType.BooleanValueCompare(collection.setcbprivilege.BoolValue, setcbprivilege.Value, setcbprivilege._operation);
            	    if (overallResult != OvalEnum.ResultEnumeration.TRUE_RESULT)
        	            return overallResult;
            	}
				if (setimezoneprivilege != null)
            	{
				    overallResult = oval_testType.BooleanValueCompare(collection.setimezoneprivilege.BoolValue, setimezoneprivilege.Value, setimezoneprivilege._operation);
            	    if (overallResult != OvalEnum.ResultEnumeration.TRUE_RESULT)
        	            return overallResult;
            	}
				if (seundockprivilege != null)
            	{
				    overallResult = oval_testType.BooleanValueCompare(collection.seundockprivilege.BoolValue, seundockprivilege.Value, seundockprivilege._operation);
            	    if (overallResult != OvalEnum.ResultEnumeration.TRUE_RESULT)
        	            return overallResult;
            	}
				if (seunsolicitedinputprivilege != null)
            	{
				    overallResult = oval_testType.BooleanValueCompare(collection.seunsolicitedinputprivilege.BoolValue, seunsolicitedinputprivilege.Value, seunsolicitedinputprivilege._operation);
            	    if (overallResult != OvalEnum.ResultEnumeration.TRUE_RESULT)
        	            return overallResult;
            	}
				// This is the first logon-right check. It runs only after every privilege entity
				// set on the state has compared TRUE.
				if (sebatchlogonright != null)
            	{
				    overallResult = oval_testType.BooleanValueCompare(collection.sebatchlogonright.BoolValue, sebatchlogonright.Value, sebatchlogonright._operation);
            	    if (overallResult != OvalEnum.ResultEnumeration.TRUE_RESULT)
        	            return overallResult;
            	}
				if (seinteractivelogonright != null)
            	{
				    overallResult = oval_testType.BooleanValueCompare(collection.seinteractivelogonright.BoolValue, seinteractivelogonright.Value, seinteractivelogonright._operation);
            	    if (overallResult != OvalEnum.ResultEnumeration.TRUE_RESULT)
        	            return overallResult;
            	}
				if (senetworklogonright != null)
            	{
				    overallResult = oval_testType.BooleanValueCompare(collection.senetworklogonright.BoolValue, senetworklogonright.Value, senetworklogonright._operation);
            	    if (overallResult != OvalEnum.ResultEnumeration.TRUE_RESULT)
        	            return overallResult;
            	}
				if (seremoteinteractivelogonright != null)
            	{
				    overallResult = oval_testType.BooleanValueCompare(collection.seremoteinteractivelogonright.BoolValue, seremoteinteractivelogonright.Value, seremoteinteractivelogonright._operation);
            	    if (overallResult != OvalEnum.ResultEnumeration.TRUE_RESULT)
        	            return overallResult;
            	}
				if (seservicelogonright != null)
            	{
				    overallResult = oval_testType.BooleanValueCompare(collection.seservicelogonright.BoolValue, seservicelogonright.Value, seservicelogonright._operation);
            	    if (overallResult != OvalEnum.ResultEnumeration.TRUE_RESULT)
        	            return overallResult;
            	}
				// This branch reads the item's sedenybatchLogonright with the same upper-case L,
				// and the spellings on both sides must stay identical for this to compile.
				if (sedenybatchLogonright != null)
            	{
				    overallResult = oval_testType.BooleanValueCompare(collection.sedenybatchLogonright.BoolValue, sedenybatchLogonright.Value, sedenybatchLogonright._operation);
            	    if (overallResult != OvalEnum.ResultEnumeration.TRUE_RESULT)
        	            return overallResult;
            	}
				if (sedenyinteractivelogonright != null)
            	{
				    overallResult = oval_testType.BooleanValueCompare(collection.sedenyinteractivelogonright.BoolValue, sedenyinteractivelogonright.Value, sedenyinteractivelogonright._operation);
            	    if (overallResult != OvalEnum.ResultEnumeration.TRUE_RESULT)
        	            return overallResult;
            	}
				if (sedenynetworklogonright != null)
            	{
				    overallResult = oval_testType.BooleanValueCompare(collection.sedenynetworklogonright.BoolValue, sedenynetworklogonright.Value, sedenynetworklogonright._operation);
            	    if (overallResult != OvalEnum.ResultEnumeration.TRUE_RESULT)
        	            return overallResult;
            	}
				if (sedenyremoteInteractivelogonright != null)
            	{
				    overallResult = oval_testType.BooleanValueCompare(collection.sedenyremoteInteractivelogonright.BoolValue, sedenyremoteInteractivelogonright.Value, sedenyremoteInteractivelogonright._operation);
            	    if (overallResult != OvalEnum.ResultEnumeration.TRUE_RESULT)
        	            return overallResult;
            	}
				// This is the last check. Whether it compares TRUE or is skipped, control leaves
				// the try with overallResult holding TRUE, because any other value has already
				// returned.
				if (sedenyservicelogonright != null)
            	{
				    overallResult = oval_testType.BooleanValueCompare(collection.sedenyservicelogonright.BoolValue, sedenyservicelogonright.Value, sedenyservicelogonright._operation);
            	    if (overallResult != OvalEnum.ResultEnumeration.TRUE_RESULT)
        	            return overallResult;
            	}
			}
            catch (Exception ex)
            {
                // The message names the state class, this state's id and the exception text. It
                // does not include the collected item's id.
                Log.writeline(Log.LogArea.EVALUATION, TraceLevel.Error, string.Format("Error comparing value:{0}:{1}:{2}","accesstoken_stateType",id,ex));
                // Any result computed before the exception is discarded, so the caller sees ERROR.
                overallResult = OvalEnum.ResultEnumeration.ERROR_RESULT;
			}
            // Execution reaches this line only when every entity set on the state compared TRUE,
            // when no entity was set, or after the catch set ERROR.
            return overallResult;
        }
    }

    /// <summary>
    /// Collected values for one security principal's access token. accesstoken_stateType.Compare
    /// reads these properties by the same names.
    /// </summary>
    [Serializable]
    [XmlType]
    public class accesstoken_itemType : ItemEntity
    {
        /// <summary>
        /// This constructor exists for XmlSerializer, which needs a public parameterless
        /// constructor on the type. Any call throws, so items are created only through the
        /// constructor below.
        /// </summary>
        public accesstoken_itemType()
            : base()
        {
            throw new System.NotImplementedException("This is only here to satisfy XML serialization requirement.");
        }

        /// <summary>
        /// Passes id, value, datatype, isObjectEntity and status to ItemEntity, then gives every
        /// entity a non-null starting value. Compare therefore does not meet a null item property
        /// unless a caller later sets one to null.
        /// </summary>
        public accesstoken_itemType(int id, string value, OvalEnum.Datatype datatype, bool isObjectEntity, OvalEnum.SCStatus status)
            : base(id, value, datatype, isObjectEntity, status) 
        {
            // The principal name comes from the same value string that is handed to the base
            // constructor, so an item created for "X" compares its security_principle as "X".
            security_principle = new EntityItemStringType(value);
            // Every privilege and logon right starts as false. A collector has to replace or
            // update these entities to report a right as held; otherwise any state expecting true
            // is compared against false.
            seassignprimarytokenprivilege = new EntityItemBoolType(false);
            seauditprivilege = new EntityItemBoolType(false);
            sebackupprivilege = new EntityItemBoolType(false);
            sechangenotifyprivilege = new EntityItemBoolType(false);
            secreateglobalprivilege = new EntityItemBoolType(false);
            secreatepagefileprivilege = new EntityItemBoolType(false);
            secreatepermanentprivilege = new EntityItemBoolType(false);
            secreatesymboliclinkprivilege = new EntityItemBoolType(false);
            secreatetokenprivilege = new EntityItemBoolType(false);
            sedebugprivilege = new EntityItemBoolType(false);
            seenabledelegationprivilege = new EntityItemBoolType(false);
            seimpersonateprivilege = new EntityItemBoolType(false);
            seincreasebasepriorityprivilege = new EntityItemBoolType(false);
            seincreasequotaprivilege = new EntityItemBoolType(false);
            seincreaseworkingsetprivilege = new EntityItemBoolType(false);
            seloaddriverprivilege = new EntityItemBoolType(false);
            selockmemoryprivilege = new EntityItemBoolType(false);
            semachineaccountprivilege = new EntityItemBoolType(false);
            semanagevolumeprivilege = new EntityItemBoolType(false);
            seprofilesingleprocessprivilege = new EntityItemBoolType(false);
            serelabelprivilege = new EntityItemBoolType(false);
            seremoteshutdownprivilege = new EntityItemBoolType(false);
            serestoreprivilege = new EntityItemBoolType(false);
            sesecurityprivilege = new EntityItemBoolType(false);
            seshutdownprivilege = new EntityItemBoolType(false);
            sesyncagentprivilege = new EntityItemBoolType(false);
            sesystemenvironmentprivilege = new EntityItemBoolType(false);
            sesystemprofileprivilege = new EntityItemBoolType(false);
            sesystemtimeprivilege = new EntityItemBoolType(false);
            setakeownershipprivilege = new EntityItemBoolType(false);
            setcbprivilege = new EntityItemBoolType(false);
            setimezoneprivilege = new EntityItemBoolType(false);
            seundockprivilege = new EntityItemBoolType(false);
            seunsolicitedinputprivilege = new EntityItemBoolType(false);
            // The logon rights, including the deny rights, also default to false.
            sebatchlogonright = new EntityItemBoolType(false);
            seinteractivelogonright = new EntityItemBoolType(false);
            senetworklogonright = new EntityItemBoolType(false);
            seremoteinteractivelogonright = new EntityItemBoolType(false);
            seservicelogonright = new EntityItemBoolType(false);
            sedenybatchLogonright = new EntityItemBoolType(false);
            sedenyinteractivelogonright = new EntityItemBoolType(false);
            sedenynetworklogonright = new EntityItemBoolType(false);
            sedenyremoteInteractivelogonright = new EntityItemBoolType(false);
            sedenyservicelogonright = new EntityItemBoolType(false);
        }
        // OVAL DATA FIELDS
        public EntityItemStringType security_principle { get; set; }
        /// <summary>
        /// These are the item-side counterparts of the state entities. The BoolValue of each one is
        /// what Compare passes to BooleanValueCompare.
        /// </summary>
        public EntityItemBoolType seassignprimarytokenprivilege { get; set; }
        public EntityItemBoolType seauditprivilege { get; set; }
        public EntityItemBoolType sebackupprivilege { get; set; }
        public EntityItemBoolType sechangenotifyprivilege { get; set; }
        public EntityItemBoolType secreateglobalprivilege { get; set; }
        public EntityItemBoolType secreatepagefileprivilege { get; set; }
        public EntityItemBoolType secreatepermanentprivilege { get; set; }
        public EntityItemBoolType secreatesymboliclinkprivilege { get; set; }
        public EntityItemBoolType secreatetokenprivilege { get; set; }
        public EntityItemBoolType sedebugprivilege { get; set; }
        public EntityItemBoolType seenabledelegationprivilege { get; set; }
        public EntityItemBoolType seimpersonateprivilege { get; set; }
        public EntityItemBoolType seincreasebasepriorityprivilege { get; set; }
        public EntityItemBoolType seincreasequotaprivilege { get; set; }
        public EntityItemBoolType seincreaseworkingsetprivilege { get; set; }
        public EntityItemBoolType seloaddriverprivilege { get; set; }
        public EntityItemBoolType selockmemoryprivilege { get; set; }
        public EntityItemBoolType semachineaccountprivilege { get; set; }
        public EntityItemBoolType semanagevolumeprivilege { get; set; }
        public EntityItemBoolType seprofilesingleprocessprivilege { get; set; }
        public EntityItemBoolType serelabelprivilege { get; set; }
        public EntityItemBoolType seremoteshutdownprivilege { get; set; }
        public EntityItemBoolType serestoreprivilege { get; set; }
        public EntityItemBoolType sesecurityprivilege { get; set; }
        public EntityItemBoolType seshutdownprivilege { get; set; }
        public EntityItemBoolType sesyncagentprivilege { get; set; }
        public EntityItemBoolType sesystemenvironmentprivilege { get; set; }
        public EntityItemBoolType sesystemprofileprivilege { get; set; }
        public EntityItemBoolType sesystemtimeprivilege { get; set; }
        public EntityItemBoolType setakeownershipprivilege { get; set; }
        public EntityItemBoolType setcbprivilege { get; set; }
        public EntityItemBoolType setimezoneprivilege { get; set; }
        public EntityItemBoolType seundockprivilege { get; set; }
        public EntityItemBoolType seunsolicitedinputprivilege { get; set; }
        public EntityItemBoolType sebatchlogonright { get; set; }
        public EntityItemBoolType seinteractivelogonright { get; set; }
        public EntityItemBoolType senetworklogonright { get; set; }
        public EntityItemBoolType seremoteinteractivelogonright { get; set; }
        public EntityItemBoolType seservicelogonright { get; set; }
        /// <summary>
        /// The upper-case L matches the state property and the Compare branch that reads it.
        /// </summary>
        public EntityItemBoolType sedenybatchLogonright { get; set; }
        public EntityItemBoolType sedenyinteractivelogonright { get; set; }
        public EntityItemBoolType sedenynetworklogonright { get; set; }
        public EntityItemBoolType sedenyremoteInteractivelogonright { get; set; }
        public EntityItemBoolType sedenyservicelogonright { get; set; }
        // END OF DATA FIELDS
    }
}
