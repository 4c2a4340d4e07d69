/*
 * Holds the optional pid, name and value criteria of an environment variable state and checks one
 * collected item against them. Compare accepts only an environmentvariable58_item. It then tests
 * name, value and pid in that order and stops at the first result that is not TRUE. Criteria left
 * null are skipped. Any exception during the comparison yields ERROR and is logged with the state
 * id.
 */
using System;

using Oval5.Items;

using System.Diagnostics;


using Oval5.specifics.independent.environmentvariable;
using pelsaTro.Common;

namespace Oval5
{
    /// <summary>
    /// OVAL state representing the environmentvariable58_state element in the oval-definition schema.
    /// </summary>
    /// 
    [Serializable, System.Xml.Serialization.XmlRootAttribute(Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#independent", IsNullable = false), System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#independent")]
    public class environmentvariable58_state : oval_stateType
    {
        #region Properties

        /// <summary>
        /// Each criterion field stays null unless set, and Compare skips any null criterion.
        /// </summary>
        private EntityStateIntType pidField;

        private EntityStateStringType nameField;

        private EntityStateAnySimpleType valueField;

        public EntityStateIntType pid
        {
            get
            {
                return this.pidField;
            }
            set
            {
                this.pidField = value;
            }
        }

       
        public EntityStateStringType name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        /// <remarks/>
        public EntityStateAnySimpleType value
        {
            get
            {
                return this.valueField;
            }
            set
            {
                this.valueField = value;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Compares this state with the referenced item.
        /// </summary>
        public override OvalEnum.ResultEnumeration Compare(global::Common.Target.Target t, ItemEntity item)
        {
            // Starts as TRUE, so a state with no criteria, or one whose criteria all pass, returns
            // TRUE.
            OvalEnum.ResultEnumeration oRes = OvalEnum.ResultEnumeration.TRUE_RESULT;

            // Check to see if the input item is the correct type...
            if (item.GetType() != typeof(environmentvariable58_item))
            {
                // The check is on the exact type, so even a subclass of environmentvariable58_item
                // is rejected with ERROR.
                return OvalEnum.ResultEnumeration.ERROR_RESULT;
            }
            environmentvariable58_item envItem= (environmentvariable58_item)item;

            try
            {
                if (this.name != null)
                {
                    // Name is compared with the state's own operation; a FALSE or other non-TRUE
                    // result is returned at once, and value and pid are not examined.
                    oRes = oval_testType.StringValueCompare(envItem.name.Value, this.name.text, this.name._operation);
                    if (oRes != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return oRes;
                }
                if (this.value != null)
                {
                    // The value is compared as text through StringValueCompare, whatever datatype
                    // the state entity declares.
                    oRes = oval_testType.StringValueCompare(envItem.value.Value, this.value.text, this.value._operation);
                    if (oRes != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return oRes;
                }
                if (this.pid != null)
                {
                    // Here pid goes through IntValueCompare with the state's operation, rather
                    // than the plain equality that DoCollect uses.
                    oRes = oval_testType.IntValueCompare(envItem.pid.IntValue, this.pid.IntValue, this.pid._operation);
                    if (oRes != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return oRes;
                }
            }
            catch (Exception e)
            {
                // A criterion set on the state but missing on the item, such as a state pid
                // checked against an item whose pid is null, dereferences null and ends here as
                // ERROR.
                oRes = OvalEnum.ResultEnumeration.ERROR_RESULT;
                Log.writeline(Log.LogArea.OVALInternal, TraceLevel.Error, String.Format("Error Compare value:{0} :StateID:{1}:Exception:{2}", "environmentvariable_state", this.id, e));
            }
            return oRes;
        }
        #endregion
    }
}
