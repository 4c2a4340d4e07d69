using System;
using System.Xml.Serialization;
using pelsaTro.Common;
using System.Diagnostics;

namespace Oval5 {
	///<remarks/>
	[System.SerializableAttribute()]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
	[System.Xml.Serialization.XmlRootAttribute(Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows", IsNullable = false)]
	public class regkeyeffectiverights_state : oval_stateType {
        override public OvalEnum.ResultEnumeration Compare(global::Common.Target.Target t, ItemEntity item) {
            // Check for error....
            if(item.GetType() != typeof(regkeyeffectiverights_item))
                return OvalEnum.ResultEnumeration.ERROR_RESULT;

            OvalEnum.ResultEnumeration result = OvalEnum.ResultEnumeration.TRUE_RESULT;
            try
            {
                regkeyeffectiverights_item state = (regkeyeffectiverights_item)item;

                if (trustee_sid != null)
                {
                    result = oval_testType.StringValueCompare(state.trustee_sid.Value, trustee_sid.text, trustee_sid._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                }

                if (standard_read_control != null)
                {
                    result = oval_testType.BooleanValueCompare(state.standard_read_control.BoolValue, standard_read_control.Value, standard_read_control._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                }

                if (standard_synchronize != null)
                {
                    result = oval_testType.BooleanValueCompare(state.standard_synchronize.BoolValue, standard_synchronize.Value, standard_synchronize._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                }

                if (standard_write_dac != null)
                {
                    result = oval_testType.BooleanValueCompare(state.standard_write_dac.BoolValue, standard_write_dac.Value, standard_write_dac._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                }

                if (standard_write_owner != null)
                {
                    result = oval_testType.BooleanValueCompare(state.standard_write_owner.BoolValue, standard_write_owner.Value, standard_write_owner._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                }

                if (access_system_security != null)
                {
                    result = oval_testType.BooleanValueCompare(state.access_system_security.BoolValue, access_system_security.Value, access_system_security._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                }

                if (generic_read != null)
                {
                    result = oval_testType.BooleanValueCompare(state.generic_read.BoolValue, generic_read.Value, generic_read._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                }

                if (generic_write != null)
                {
                    result = oval_testType.BooleanValueCompare(state.generic_write.BoolValue, generic_write.Value, generic_write._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                }

                if (generic_execute != null)
                {
                    result = oval_testType.BooleanValueCompare(state.generic_execute.BoolValue, generic_execute.Value, generic_execute._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                }

                if (key_query_value != null)
                {
                    result = oval_testType.BooleanValueCompare(state.key_query_value.BoolValue, key_query_value.Value, key_query_value._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                }

                if (key_set_value != null)
                {
                    result = oval_testType.BooleanValueCompare(state.key_set_value.BoolValue, key_set_value.Value, key_set_value._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                }

                if (key_create_sub_key != null)
                {
                    result = oval_testType.BooleanValueCompare(state.key_create_sub_key.BoolValue, key_create_sub_key.Value, key_create_sub_key._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                }

                if (key_enumerate_sub_keys != null)
                {
                    result = oval_testType.BooleanValueCompare(state.key_enumerate_sub_keys.BoolValue, key_enumerate_sub_keys.Value, key_enumerate_sub_keys._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                }

                if (key_notify != null)
                {
                    result = oval_testType.BooleanValueCompare(state.key_notify.BoolValue, key_notify.Value, key_notify._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                }

                if (key_create_link != null)
                {
                    result = oval_testType.BooleanValueCompare(state.key_create_link.BoolValue, key_create_link.Value, key_create_link._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                }

                if (key_wow64_64key != null)
                {
                    result = oval_testType.BooleanValueCompare(state.key_wow64_64key.BoolValue, key_wow64_64key.Value, key_wow64_64key._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                }

                if (key_wow64_32key != null)
                {
                    result = oval_testType.BooleanValueCompare(state.key_wow64_32key.BoolValue, key_wow64_32key.Value, key_wow64_32key._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                }

                if (key_wow64_res != null)
                {
                    result = oval_testType.BooleanValueCompare(state.key_wow64_res.BoolValue, key_wow64_res.Value, key_wow64_res._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                }

                if (standard_delete != null)
                {
                    result = oval_testType.BooleanValueCompare(state.standard_delete.BoolValue, standard_delete.Value, standard_delete._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                }
                

                if (generic_all != null)
                {
                    result = oval_testType.BooleanValueCompare(state.generic_all.BoolValue, generic_all.Value, generic_all._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                }
                
            }
            catch (System.Exception ex)
            {
                result = OvalEnum.ResultEnumeration.ERROR_RESULT;
                Log.writeline(Log.Core, TraceLevel.Error, String.Format(
                    "Error Compare value:{0} :StateID:{1}:Exception:{2}",
                    this.GetType().Name, id, ex.ToString()));
            }
            return result;
                
        }

        private EntityStateRegistryHiveType hiveField;

        private EntityStateStringType keyField;

        private EntityStateStringType trustee_sidField;

        private EntityStateBoolType standard_deleteField;

        private EntityStateBoolType standard_read_controlField;

        private EntityStateBoolType standard_write_dacField;

        private EntityStateBoolType standard_write_ownerField;

        private EntityStateBoolType standard_synchronizeField;

        private EntityStateBoolType access_system_securityField;

        private EntityStateBoolType generic_readField;

        private EntityStateBoolType generic_writeField;

        private EntityStateBoolType generic_executeField;

        private EntityStateBoolType generic_allField;

        private EntityStateBoolType key_query_valueField;

        private EntityStateBoolType key_set_valueField;

        private EntityStateBoolType key_create_sub_keyField;

        private EntityStateBoolType key_enumerate_sub_keysField;

        private EntityStateBoolType key_notifyField;

        private EntityStateBoolType key_create_linkField;

        private EntityStateBoolType key_wow64_64keyField;

        private EntityStateBoolType key_wow64_32keyField;

        private EntityStateBoolType key_wow64_resField;

        /// <remarks/>
        public EntityStateRegistryHiveType hive {
            get {
                return this.hiveField;
            }
            set {
                this.hiveField = value;
            }
        }

        /// <remarks/>
        public EntityStateStringType key {
            get {
                return this.keyField;
            }
            set {
                this.keyField = value;
            }
        }

        /// <remarks/>
        public EntityStateStringType trustee_sid {
            get {
                return this.trustee_sidField;
            }
            set {
                this.trustee_sidField = value;
            }
        }

        /// <remarks/>
        public EntityStateBoolType standard_delete {
            get {
                return this.standard_deleteField;
            }
            set {
                this.standard_deleteField = value;
            }
        }

        /// <remarks/>
        public EntityStateBoolType standard_read_control {
            get {
                return this.standard_read_controlField;
            }
            set {
                this.standard_read_controlField = value;
            }
        }

        /// <remarks/>
        public EntityStateBoolType standard_write_dac {
            get {
                return this.standard_write_dacField;
            }
            set {
                this.standard_write_dacField = value;
            }
        }

        /// <remarks/>
        public EntityStateBoolType standard_write_owner {
            get {
                return this.standard_write_ownerField;
            }
            set {
                this.standard_write_ownerField = value;
            }
        }

        /// <remarks/>
        public EntityStateBoolType standard_synchronize {
            get {
                return this.standard_synchronizeField;
            }
            set {
                this.standard_synchronizeField = value;
            }
        }

        /// <remarks/>
        public EntityStateBoolType access_system_security {
            get {
                return this.access_system_securityField;
            }
            set {
                this.access_system_securityField = value;
            }
        }

        /// <remarks/>
        public EntityStateBoolType generic_read {
            get {
                return this.generic_readField;
            }
            set {
                this.generic_readField = value;
            }
        }

        /// <remarks/>
        public EntityStateBoolType generic_write {
            get {
                return this.generic_writeField;
            }
            set {
                this.generic_writeField = value;
            }
        }

        /// <remarks/>
        public EntityStateBoolType generic_execute {
            get {
                return this.generic_executeField;
            }
            set {
                this.generic_executeField = value;
            }
        }

        /// <remarks/>
        public EntityStateBoolType generic_all {
            get {
                return this.generic_allField;
            }
            set {
                this.generic_allField = value;
            }
        }

        /// <remarks/>
        public EntityStateBoolType key_query_value {
            get {
                return this.key_query_valueField;
            }
            set {
                this.key_query_valueField = value;
            }
        }

        /// <remarks/>
        public EntityStateBoolType key_set_value {
            get {
                return this.key_set_valueField;
            }
            set {
                this.key_set_valueField = value;
            }
        }

        /// <remarks/>
        public EntityStateBoolType key_create_sub_key {
            get {
                return this.key_create_sub_keyField;
            }
            set {
                this.key_create_sub_keyField = value;
            }
        }

        /// <remarks/>
        public EntityStateBoolType key_enumerate_sub_keys {
            get {
                return this.key_enumerate_sub_keysField;
            }
            set {
                this.key_enumerate_sub_keysField = value;
            }
        }

        /// <remarks/>
        public EntityStateBoolType key_notify {
            get {
                return this.key_notifyField;
            }
            set {
                this.key_notifyField = value;
            }
        }

        /// <remarks/>
        public EntityStateBoolType key_create_link {
            get {
                return this.key_create_linkField;
            }
            set {
                this.key_create_linkField = value;
            }
        }

        /// <remarks/>
        public EntityStateBoolType key_wow64_64key {
            get {
                return this.key_wow64_64keyField;
            }
            set {
                this.key_wow64_64keyField = value;
            }
        }

        /// <remarks/>
        public EntityStateBoolType key_wow64_32key {
            get {
                return this.key_wow64_32keyField;
            }
            set {
                this.key_wow64_32keyField = value;
            }
        }

        /// <remarks/>
        public EntityStateBoolType key_wow64_res {
            get {
                return this.key_wow64_resField;
            }
            set {
                this.key_wow64_resField = value;
            }
        }
	}

	///<remarks/>
	[System.SerializableAttribute()]
	[System.Xml.Serialization.XmlRootAttribute(Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows", IsNullable = false)]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#windows")]
	public class regkeyeffectiverights53_state : oval_stateType {
        override public OvalEnum.ResultEnumeration Compare(global::Common.Target.Target t, ItemEntity item) {
            // Check for error....
            if (item.GetType() != typeof(regkeyeffectiverights_item))
                return OvalEnum.ResultEnumeration.ERROR_RESULT;

            OvalEnum.ResultEnumeration result = OvalEnum.ResultEnumeration.TRUE_RESULT;
            try
            {
                regkeyeffectiverights_item state = (regkeyeffectiverights_item)item;

                if (trustee_sid != null)
                {
                    result = oval_testType.StringValueCompare(state.trustee_sid.Value, trustee_sid.text, trustee_sid._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                }

                if (standard_delete != null)
                {
                    result = oval_testType.BooleanValueCompare(state.standard_delete.BoolValue, standard_delete.Value, standard_delete._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                }

                if (standard_read_control != null)
                {
                    result = oval_testType.BooleanValueCompare(state.standard_read_control.BoolValue, standard_read_control.Value, standard_read_control._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                }

                if (standard_synchronize != null)
                {
                    result = oval_testType.BooleanValueCompare(state.standard_synchronize.BoolValue, standard_synchronize.Value, standard_synchronize._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                }

                if (standard_write_dac != null)
                {
                    result = oval_testType.BooleanValueCompare(state.standard_write_dac.BoolValue, standard_write_dac.Value, standard_write_dac._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                }

                if (standard_write_owner != null)
                {
                    result = oval_testType.BooleanValueCompare(state.standard_write_owner.BoolValue, standard_write_owner.Value, standard_write_owner._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                }

                if (access_system_security != null)
                {
                    result = oval_testType.BooleanValueCompare(state.access_system_security.BoolValue, access_system_security.Value, access_system_security._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                }

                if (generic_read != null)
                {
                    result = oval_testType.BooleanValueCompare(state.generic_read.BoolValue, generic_read.Value, generic_read._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                }

                if (generic_write != null)
                {
                    result = oval_testType.BooleanValueCompare(state.generic_write.BoolValue, generic_write.Value, generic_write._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                }

                if (generic_execute != null)
                {
                    result = oval_testType.BooleanValueCompare(state.generic_execute.BoolValue, generic_execute.Value, generic_execute._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                }

                if (generic_all != null)
                {
                    result = oval_testType.BooleanValueCompare(state.generic_all.BoolValue, generic_all.Value, generic_all._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                }

                if (key_query_value != null)
                {
                    result = oval_testType.BooleanValueCompare(state.key_query_value.BoolValue, key_query_value.Value, key_query_value._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                }

                if (key_set_value != null)
                {
                    result = oval_testType.BooleanValueCompare(state.key_set_value.BoolValue, key_set_value.Value, key_set_value._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                }

                if (key_create_link != null)
                {
                    result = oval_testType.BooleanValueCompare(state.key_create_link.BoolValue, key_create_link.Value, key_create_link._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                }

                if (key_create_sub_key != null)
                {
                    result = oval_testType.BooleanValueCompare(state.key_create_sub_key.BoolValue, key_create_sub_key.Value, key_create_sub_key._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                }

                if (key_enumerate_sub_keys != null)
                {
                    result = oval_testType.BooleanValueCompare(state.key_enumerate_sub_keys.BoolValue, key_enumerate_sub_keys.Value, key_enumerate_sub_keys._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                }

                if (key_notify != null)
                {
                    result = oval_testType.BooleanValueCompare(state.key_notify.BoolValue, key_notify.Value, key_notify._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                }

                if (key_wow64_64key != null)
                {
                    result = oval_testType.BooleanValueCompare(state.key_wow64_64key.BoolValue, key_wow64_64key.Value, key_wow64_64key._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                }

                if (key_wow64_32key != null)
                {
                    result = oval_testType.BooleanValueCompare(state.key_wow64_32key.BoolValue, key_wow64_32key.Value, key_wow64_32key._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                }

                if (key_wow64_res != null)
                {
                    result = oval_testType.BooleanValueCompare(state.key_wow64_res.BoolValue, key_wow64_res.Value, key_wow64_res._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                }
            }
            catch (System.Exception ex)
            {
                result = OvalEnum.ResultEnumeration.ERROR_RESULT;
                Log.writeline(Log.Core, TraceLevel.Error, String.Format(
                    "Error Compare value:{0} :StateID:{1}:Exception:{2}",
                    this.GetType().Name, id, ex.ToString()));
            }
            return result;
        }

        private EntityStateRegistryHiveType hiveField;

        private EntityStateStringType keyField;

        private EntityStateStringType trustee_sidField;

        private EntityStateBoolType standard_deleteField;

        private EntityStateBoolType standard_read_controlField;

        private EntityStateBoolType standard_write_dacField;

        private EntityStateBoolType standard_write_ownerField;

        private EntityStateBoolType standard_synchronizeField;

        private EntityStateBoolType access_system_securityField;

        private EntityStateBoolType generic_readField;

        private EntityStateBoolType generic_writeField;

        private EntityStateBoolType generic_executeField;

        private EntityStateBoolType generic_allField;

        private EntityStateBoolType key_query_valueField;

        private EntityStateBoolType key_set_valueField;

        private EntityStateBoolType key_create_sub_keyField;

        private EntityStateBoolType key_enumerate_sub_keysField;

        private EntityStateBoolType key_notifyField;

        private EntityStateBoolType key_create_linkField;

        private EntityStateBoolType key_wow64_64keyField;

        private EntityStateBoolType key_wow64_32keyField;

        private EntityStateBoolType key_wow64_resField;

        /// <remarks/>
        public EntityStateRegistryHiveType hive {
            get {
                return this.hiveField;
            }
            set {
                this.hiveField = value;
            }
        }

        /// <remarks/>
        public EntityStateStringType key {
            get {
                return this.keyField;
            }
            set {
                this.keyField = value;
            }
        }

        /// <remarks/>
        public EntityStateStringType trustee_sid {
            get {
                return this.trustee_sidField;
            }
            set {
                this.trustee_sidField = value;
            }
        }

        /// <remarks/>
        public EntityStateBoolType standard_delete {
            get {
                return this.standard_deleteField;
            }
            set {
                this.standard_deleteField = value;
            }
        }

        /// <remarks/>
        public EntityStateBoolType standard_read_control {
            get {
                return this.standard_read_controlField;
            }
            set {
                this.standard_read_controlField = value;
            }
        }

        /// <remarks/>
        public EntityStateBoolType standard_write_dac {
            get {
                return this.standard_write_dacField;
            }
            set {
                this.standard_write_dacField = value;
            }
        }

        /// <remarks/>
        public EntityStateBoolType standard_write_owner {
            get {
                return this.standard_write_ownerField;
            }
            set {
                this.standard_write_ownerField = value;
            }
        }

        /// <remarks/>
        public EntityStateBoolType standard_synchronize {
            get {
                return this.standard_synchronizeField;
            }
            set {
                this.standard_synchronizeField = value;
            }
        }

        /// <remarks/>
        public EntityStateBoolType access_system_security {
            get {
                return this.access_system_securityField;
            }
            set {
                this.access_system_securityField = value;
            }
        }

        /// <remarks/>
        public EntityStateBoolType generic_read {
            get {
                return this.generic_readField;
            }
            set {
                this.generic_readField = value;
            }
        }

        /// <remarks/>
        public EntityStateBoolType generic_write {
            get {
                return this.generic_writeField;
            }
            set {
                this.generic_writeField = value;
            }
        }

        /// <remarks/>
        public EntityStateBoolType generic_execute {
            get {
                return this.generic_executeField;
            }
            set {
                this.generic_executeField = value;
            }
        }

        /// <remarks/>
        public EntityStateBoolType generic_all {
            get {
                return this.generic_allField;
            }
            set {
                this.generic_allField = value;
            }
        }

        /// <remarks/>
        public EntityStateBoolType key_query_value {
            get {
                return this.key_query_valueField;
            }
            set {
                this.key_query_valueField = value;
            }
        }

        /// <remarks/>
        public EntityStateBoolType key_set_value {
            get {
                return this.key_set_valueField;
            }
            set {
                this.key_set_valueField = value;
            }
        }

        /// <remarks/>
        public EntityStateBoolType key_create_sub_key {
            get {
                return this.key_create_sub_keyField;
            }
            set {
                this.key_create_sub_keyField = value;
            }
        }

        /// <remarks/>
        public EntityStateBoolType key_enumerate_sub_keys {
            get {
                return this.key_enumerate_sub_keysField;
            }
            set {
                this.key_enumerate_sub_keysField = value;
            }
        }

        /// <remarks/>
        public EntityStateBoolType key_notify {
            get {
                return this.key_notifyField;
            }
            set {
                this.key_notifyField = value;
            }
        }

        /// <remarks/>
        public EntityStateBoolType key_create_link {
            get {
                return this.key_create_linkField;
            }
            set {
                this.key_create_linkField = value;
            }
        }

        /// <remarks/>
        public EntityStateBoolType key_wow64_64key {
            get {
                return this.key_wow64_64keyField;
            }
            set {
                this.key_wow64_64keyField = value;
            }
        }

        /// <remarks/>
        public EntityStateBoolType key_wow64_32key {
            get {
                return this.key_wow64_32keyField;
            }
            set {
                this.key_wow64_32keyField = value;
            }
        }

        /// <remarks/>
        public EntityStateBoolType key_wow64_res {
            get {
                return this.key_wow64_resField;
            }
            set {
                this.key_wow64_resField = value;
            }
        }
	}
}
