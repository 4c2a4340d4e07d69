/*
 * Holds the expected values for an SELinux security context item and judges one collected item
 * against them. Each entity is optional and is held as an EntityStateStringType, except pid, which
 * uses EntityStateIntType; plain properties expose them, and XML deserialization fills them from
 * the linux definitions namespace. Compare first checks that the item's exact type is
 * selinuxsecuritycontext_item. It then walks the entities set on this state in a fixed order,
 * passing the collected value, the expected text and that entity's operation to the shared
 * comparers on oval_testType. The first result other than TRUE_RESULT is returned at once, so
 * later entities are never looked at, and a state with no entities set yields TRUE_RESULT.
 */
using System;
using global::Common.Target;

using Oval5.Items;
using pelsaTro.Common;
using System.Diagnostics;
using System.Xml;
using System.Xml.Serialization;
using static Oval5.OvalEnum;


namespace Oval5 {
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#linux")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://oval.mitre.org/XMLSchema/oval-definitions-5#linux", IsNullable=false)]
    [System.SerializableAttribute()]
    public class selinuxsecuritycontext_state : oval_stateType {
        /// <summary>
        /// Each backing field stays null unless the definition supplies that element, and Compare
        /// treats null as "no constraint on this entity" and skips it.
        /// </summary>
        private EntityStateStringType filenameField;
        
        private EntityStateStringType filepathField;
        
        private EntityStateStringType high_categoryField;
        
        private EntityStateStringType high_sensitivityField;
        
        private EntityStateStringType low_categoryField;
        
        private EntityStateStringType low_sensitivityField;
        
        private EntityStateStringType pathField;
        
        /// <summary>
        /// pid is the only numeric entity here, so it has the int state type and is compared with
        /// IntValueCompare rather than as text.
        /// </summary>
        private EntityStateIntType pidField;
        
        /// <summary>
        /// Compare checks the four raw level entities last, after filepath, path, filename, pid,
        /// user, role, type and the four non-raw level entities.
        /// </summary>
        private EntityStateStringType rawhigh_categoryField;
        
        private EntityStateStringType rawhigh_sensitivityField;
        
        private EntityStateStringType rawlow_categoryField;
        
        private EntityStateStringType rawlow_sensitivityField;
        
        private EntityStateStringType roleField;
        
        private EntityStateStringType typeField;
        
        private EntityStateStringType userField;
        /// <remarks/>
        public EntityStateStringType filepath {
            get {
                return this.filepathField;
            }
            set {
                this.filepathField = value;
            }
        }
        
        /// <remarks/>
        public EntityStateStringType path {
            get {
                return this.pathField;
            }
            set {
                this.pathField = value;
            }
        }
        
        /// <remarks/>
        public EntityStateStringType filename {
            get {
                return this.filenameField;
            }
            set {
                this.filenameField = value;
            }
        }
        
        /// <remarks/>
        public EntityStateIntType pid {
            get {
                return this.pidField;
            }
            set {
                this.pidField = value;
            }
        }
        
        /// <remarks/>
        public EntityStateStringType user {
            get {
                return this.userField;
            }
            set {
                this.userField = value;
            }
        }
        
        /// <remarks/>
        public EntityStateStringType role {
            get {
                return this.roleField;
            }
            set {
                this.roleField = value;
            }
        }
        
        /// <remarks/>
        public EntityStateStringType type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
        
        /// <remarks/>
        public EntityStateStringType low_sensitivity {
            get {
                return this.low_sensitivityField;
            }
            set {
                this.low_sensitivityField = value;
            }
        }
        
        /// <remarks/>
        public EntityStateStringType low_category {
            get {
                return this.low_categoryField;
            }
            set {
                this.low_categoryField = value;
            }
        }
        
        /// <remarks/>
        public EntityStateStringType high_sensitivity {
            get {
                return this.high_sensitivityField;
            }
            set {
                this.high_sensitivityField = value;
            }
        }
        
        /// <remarks/>
        public EntityStateStringType high_category {
            get {
                return this.high_categoryField;
            }
            set {
                this.high_categoryField = value;
            }
        }
        
        /// <remarks/>
        public EntityStateStringType rawlow_sensitivity {
            get {
                return this.rawlow_sensitivityField;
            }
            set {
                this.rawlow_sensitivityField = value;
            }
        }
        
        /// <remarks/>
        public EntityStateStringType rawlow_category {
            get {
                return this.rawlow_categoryField;
            }
            set {
                this.rawlow_categoryField = value;
            }
        }
        
        /// <remarks/>
        public EntityStateStringType rawhigh_sensitivity {
            get {
                return this.rawhigh_sensitivityField;
            }
            set {
                this.rawhigh_sensitivityField = value;
            }
        }
        
        /// <remarks/>
        public EntityStateStringType rawhigh_category {
            get {
                return this.rawhigh_categoryField;
            }
            set {
                this.rawhigh_categoryField = value;
            }
        }
        
        /// <summary>
        /// Returns ERROR_RESULT for any item whose type is not exactly selinuxsecuritycontext_item;
        /// the test uses GetType equality, so a subclass of that item type is rejected as well.
        /// </summary>
        public override ResultEnumeration Compare(Target t, ItemEntity item) {
            // Starts at TRUE_RESULT so that a state setting no entities matches every item of the
            // right type, since no block below changes it.
            ResultEnumeration result = ResultEnumeration.TRUE_RESULT;
            if (item.GetType()!=typeof(selinuxsecuritycontext_item)) {
                return ResultEnumeration.ERROR_RESULT;
            }
            // All comparisons share one try. If the item lacks an entity that this state sets,
            // reading its Value throws, and the catch turns that into ERROR_RESULT instead of a
            // mismatch.
            try {
                selinuxsecuritycontext_item i = (selinuxsecuritycontext_item) item;
                // Example: a state with only user and type set, given an item whose user matches
                // but whose type does not, skips filepath through pid, gets TRUE_RESULT for user,
                // then returns the type comparison's non-TRUE result without reaching any level
                // entity.
                if (this.filepath != null) {
                    result = oval_testType.StringValueCompare(i.filepath.Value, this.filepath.text, this.filepath._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                }
                if (this.path != null) {
                    result = oval_testType.StringValueCompare(i.path.Value, this.path.text, this.path._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                }
                if (this.filename != null) {
                    result = oval_testType.StringValueCompare(i.filename.Value, this.filename.text, this.filename._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                }
                if (this.pid != null) {
                    // Both sides are read through IntValue, so the expected value comes from the
                    // state entity's integer form rather than its text, unlike every other entity
                    // in this method.
                    result = oval_testType.IntValueCompare(i.pid.IntValue, this.pid.IntValue, this.pid._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                }
                if (this.user != null) {
                    result = oval_testType.StringValueCompare(i.user.Value, this.user.text, this.user._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                }
                if (this.role != null) {
                    result = oval_testType.StringValueCompare(i.role.Value, this.role.text, this.role._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                }
                if (this.type != null) {
                    result = oval_testType.StringValueCompare(i.type.Value, this.type.text, this.type._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                }
                // The level entities run low before high and sensitivity before category; moving
                // these blocks changes which result is reported when several entities fail.
                if (this.low_sensitivity != null) {
                    result = oval_testType.StringValueCompare(i.low_sensitivity.Value, this.low_sensitivity.text, this.low_sensitivity._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                }
                if (this.low_category != null) {
                    result = oval_testType.StringValueCompare(i.low_category.Value, this.low_category.text, this.low_category._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                }
                if (this.high_sensitivity != null) {
                    result = oval_testType.StringValueCompare(i.high_sensitivity.Value, this.high_sensitivity.text, this.high_sensitivity._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                }
                if (this.high_category != null) {
                    result = oval_testType.StringValueCompare(i.high_category.Value, this.high_category.text, this.high_category._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                }
                // The raw level entities follow the same pattern as the ones above and in the same
                // sensitivity-then-category order, just after them.
                if (this.rawlow_sensitivity != null) {
                    result = oval_testType.StringValueCompare(i.rawlow_sensitivity.Value, this.rawlow_sensitivity.text, this.rawlow_sensitivity._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                }
                if (this.rawlow_category != null) {
                    result = oval_testType.StringValueCompare(i.rawlow_category.Value, this.rawlow_category.text, this.rawlow_category._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                }
                if (this.rawhigh_sensitivity != null) {
                    result = oval_testType.StringValueCompare(i.rawhigh_sensitivity.Value, this.rawhigh_sensitivity.text, this.rawhigh_sensitivity._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                }
                if (this.rawhigh_category != null) {
                    result = oval_testType.StringValueCompare(i.rawhigh_category.Value, this.rawhigh_category.text, this.rawhigh_category._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                }
            }
            catch (Exception e) {
                // Any exception during the comparisons is logged with the target address, this
                // state's id and the exception text, and the method returns ERROR_RESULT instead
                // of throwing.
                result = ResultEnumeration.ERROR_RESULT;
                pelsaTro.Common.Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0,
                        "iflisteners_state({0}): Error Compare: StateID:{1} , Exception:{2}", t.IP, this.id, e.ToString());
            }
            // Reached with TRUE_RESULT when every set entity matched, or with ERROR_RESULT after a
            // caught exception.
            return result;
        }
    }



}
