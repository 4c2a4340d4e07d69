/*
 * Holds the expected values for a Slackware package and compares a collected slackwarepkginfo_item
 * against them. The four optional entities are filled by XML deserialization from the linux
 * definitions namespace, and the version entity is read from a "version" element but exposed as
 * version_local. Compare checks name, architecture, revision and then version, and returns the
 * first result that is not TRUE_RESULT. It returns TRUE_RESULT when none of them is set or when
 * all of them match.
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
    public class slackwarepkginfo_state : oval_stateType {
        
        /// <summary>
        /// Each field stays null unless the definition supplies that element, and Compare skips
        /// null entities entirely.
        /// </summary>
        private EntityStateStringType architectureField;
        
        private EntityStateStringType nameField;
        
        private EntityStateStringType revisionField;
        
        /// <summary>
        /// Backs version_local. The XmlElement attribute on that property maps it to the schema's
        /// "version" element, so renaming the property does not change the XML it reads.
        /// </summary>
        private EntityStateStringType version1Field;

        /// <remarks/>
        public EntityStateStringType name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("version")]
        public EntityStateStringType version_local {
            get {
                return this.version1Field;
            }
            set {
                this.version1Field = value;
            }
        }
        
        /// <remarks/>
        public EntityStateStringType architecture {
            get {
                return this.architectureField;
            }
            set {
                this.architectureField = value;
            }
        }
        
        /// <remarks/>
        public EntityStateStringType revision {
            get {
                return this.revisionField;
            }
            set {
                this.revisionField = value;
            }
        }

        /// <summary>
        /// An item whose exact type is not slackwarepkginfo_item yields ERROR_RESULT before any
        /// entity is read.
        /// </summary>
        public override ResultEnumeration Compare(Target t, ItemEntity item) {
            // Starts at TRUE_RESULT so that a state with no entities set matches any item of the
            // right type.
            ResultEnumeration result = ResultEnumeration.TRUE_RESULT;

            if (item.GetType() != typeof(slackwarepkginfo_item)) {
                return ResultEnumeration.ERROR_RESULT;
            }

            // If the item lacks an entity that this state sets, reading its Value throws and the
            // catch returns ERROR_RESULT.
            try {
                slackwarepkginfo_item i = (slackwarepkginfo_item) item;
                
                if (this.name != null) {
                    result = oval_testType.StringValueCompare(i.name.Value, this.name.text, this.name._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                }

                if (this.architecture != null) {
                    result = oval_testType.StringValueCompare(i.architecture.Value, this.architecture.text, this.architecture._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                }

                if (this.revision != null) {
                    result = oval_testType.StringValueCompare(i.revision.Value, this.revision.text, this.revision._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                }

                // Version is checked last. The state's version_local is matched against the item's
                // version property, and like the other entities it goes through StringValueCompare
                // with this entity's own operation.
                if (this.version_local != null) {
                    result = oval_testType.StringValueCompare(i.version.Value, this.version_local.text, this.version_local._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                }
            }
            catch (Exception e) {
                // The exception is logged with the target address, this state's id and the
                // exception text, and ERROR_RESULT is returned instead of being thrown.
                result = ResultEnumeration.ERROR_RESULT;

                Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "slackwarepkginfo_state({0}): Error Compare: StateID:{1} , Exception:{2}", t.IP, id, e.ToString());
            }

            return result;
        }
    }
}
