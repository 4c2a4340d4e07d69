/*
 * Compares a collected user item against the user, enabled and group entities of a user state, and
 * returns the first result that is not TRUE.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Diagnostics;
using pelsaTro.Common;
using Oval5.Items;

namespace Oval5 {
    #region user_state
    [Serializable()]
    [XmlType]
    public class user_stateType : oval_stateType {
        EntityStateBoolType _enabled;
        EntityStateStringType _group;
        EntityStateStringType _user;

        public EntityStateStringType user {
            get { return _user; }
            set { _user = value; }
        }

        public EntityStateBoolType enabled {
            get { return _enabled; }
            set { _enabled = value; }
        }

        public EntityStateStringType group {
            get { return _group; }
            set { _group = value; }
        }
    
        /// <summary>
        /// Entities are checked in the order user, enabled, group, and any entity left null in the
        /// state is skipped, so a state with none of them gives TRUE. An item whose exact runtime
        /// type is not user_itemType gives ERROR without being examined. Any exception gives ERROR,
        /// including a null item entity for an entity that the state sets.
        /// </summary>
        public override OvalEnum.ResultEnumeration Compare(global::Common.Target.Target t, ItemEntity item) {
            if (item.GetType() != typeof(user_itemType)) {
                return OvalEnum.ResultEnumeration.ERROR_RESULT;
            }
            user_itemType userItem = (user_itemType)item;

	       OvalEnum.ResultEnumeration result = OvalEnum.ResultEnumeration.TRUE_RESULT;

           try {
                if (this.user != null) {
                    result = oval_testType.StringValueCompare(userItem.user.Value, this.user.text, this.user._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) {
                        return result;
                    }
                }
                if (this.enabled != null) {
                    if (!string.IsNullOrEmpty(this.enabled.var_ref)) {
                        this.enabled.ExpandVar(t, _currentTestId);
                    }
                    result = oval_testType.BooleanValueCompare(userItem.enabled.BoolValue, this.enabled.Value, this.enabled._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) {
                        return result;
                    }
                }
                if (this.group != null) {
					if (!string.IsNullOrEmpty(this.group.var_ref))
					{
						this.group.ExpandVar(t, _currentTestId);
					}
                    // The item may carry several group values. They are flattened to plain strings
                    // so the state's group value is matched against the whole set. That result is
                    // returned directly because group is the last check.
                    var gvars = new List<string>();
                    foreach (EntityItemStringType gvar in userItem.group) {
                        gvars.Add(gvar.Value);
                    }
                    result = oval_testType.StringArrayValueCompare(gvars.ToArray(), this.group.text, this.group._operation);
                    return result;
                }
            } catch (Exception ex) {
                Log.writeline(Log.LogArea.ALL, TraceLevel.Error, string.Format("Error comparing value:{0}:{1}:{2}", "user_stateType",this.id,ex) );
                return OvalEnum.ResultEnumeration.ERROR_RESULT;
            }

	    return result;
	    }         
    }
    #endregion
}
