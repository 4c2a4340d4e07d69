/*
 * Holds the optional name and value criteria of an environment variable state and tests one
 * environmentvariable_item against them. Compare rejects any other item type with ERROR. It then
 * checks name and value in that order and returns the first result that is not TRUE. Exceptions
 * raised during the comparison become ERROR and are logged with the state id.
 */
using System;

using Oval5.Items;

using System.Diagnostics;


using Oval5.specifics.independent.environmentvariable;
using pelsaTro.Common;

namespace Oval5
{
    /// <summary>
    /// OVAL state representing the environmentvariable_state element in the oval-definition schema.
    /// </summary>
    /// 
    [Serializable, System.Xml.Serialization.XmlRootAttribute(Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#independent", IsNullable = false), System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#independent")]
    public class environmentvariable_state : oval_stateType
    {
            /// <summary>
            /// Both criterion fields stay null unless set, and Compare skips a null criterion.
            /// </summary>
            private EntityStateStringType nameField;

            private EntityStateAnySimpleType valueField;

            /// <remarks/>
            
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
        
        #region Methods

        /// <summary>
        /// Compares this state with the referenced item.
        /// </summary>
        public override OvalEnum.ResultEnumeration Compare(global::Common.Target.Target t, ItemEntity item)
        {
            // TRUE by default, so a state with neither name nor value set matches every item of
            // the right type.
            OvalEnum.ResultEnumeration oRes = OvalEnum.ResultEnumeration.TRUE_RESULT;

            // Check to see if the input item is the correct type...
            if (item.GetType() != typeof(environmentvariable_item))
            {
                // The check is on the exact type, so a subclass of environmentvariable_item is
                // rejected with ERROR as well.
                return OvalEnum.ResultEnumeration.ERROR_RESULT;
            }

            environmentvariable_item envItem = (environmentvariable_item)item;

            try
            {
                if (this.name != null)
                {
                    // Both sides are upper-cased with the current culture before comparing (a pattern
                    // is matched case-insensitively instead), so case is ignored here. The value
                    // comparison below keeps case.
                    bool isPattern = this.name._operation.ToString().IndexOf("pattern", StringComparison.OrdinalIgnoreCase) >= 0;
                    // isPattern is true when the operation's enum name contains "pattern" in any
                    // case. Example: item name "Path" against a state that equals "PATH"
                    // upper-cases to "PATH" on both sides and compares TRUE. For a pattern, "(?i)"
                    // is the regex inline flag for case-insensitive matching, so "^path$" can
                    // match the upper-cased "PATH".
                    oRes = oval_testType.StringValueCompare(envItem.name.Value.ToUpper(), isPattern ? "(?i)" + this.name.text : this.name.text.ToUpper(), this.name._operation);
                    if (oRes != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return oRes;
                }
                if (this.value != null)
                {
                    oRes = oval_testType.StringValueCompare(envItem.value.Value, this.value.text, this.value._operation);
                    if (oRes != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return oRes;
                }
               
            }
            catch (Exception e)
            {
                // A null name or value entity on the item, or null name text on the state, throws
                // inside the try and becomes ERROR here.
                oRes = OvalEnum.ResultEnumeration.ERROR_RESULT;
                Log.writeline(Log.LogArea.OVALInternal, TraceLevel.Error, String.Format("Error Compare value:{0} :StateID:{1}:Exception:{2}", "environmentvariable_state", this.id, e));
            }
            return oRes;
        }
        #endregion
    }
}
