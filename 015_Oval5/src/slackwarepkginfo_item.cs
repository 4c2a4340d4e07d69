/*
 * Carries one installed Slackware package as collected from a target: its name, version,
 * architecture and revision, each held as an EntityItemStringType that XML serialization writes in
 * the linux system-characteristics namespace. slackwarepkginfo_object fills all four from one
 * package file name, and slackwarepkginfo_state reads them when comparing.
 */
using System;
using Oval5.Items;
using static Oval5.OvalEnum;
using System.Xml.Serialization;

namespace Oval5 {
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#linux")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#linux", IsNullable=false)]
    [System.SerializableAttribute()]
    public class slackwarepkginfo_item : ItemEntity {
        /// <summary>
        /// The fields stay null until set; slackwarepkginfo_state reads them without null checks,
        /// so an unset one that the state constrains ends its comparison in ERROR_RESULT.
        /// </summary>
        private EntityItemStringType architectureField;
        
        private EntityItemStringType nameField;
        
        private EntityItemStringType revisionField;
        
        private EntityItemStringType versionField;

        /// <remarks/>
        public slackwarepkginfo_item():base(){
        }

        /// <summary>
        /// Passes id, value, datatype, object-entity flag and status straight to ItemEntity; the
        /// collector calls it with an empty value and NOT_COLLECTED_STATUS, sets the four entities
        /// and only then raises the status.
        /// </summary>
        public slackwarepkginfo_item(int id, string value, Datatype datatype, bool isObjectEntity, SCStatus status):base(id, value, datatype, isObjectEntity, status){
        }

        /// <remarks/>
        public EntityItemStringType name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        public EntityItemStringType version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }
        
        /// <remarks/>
        public EntityItemStringType architecture {
            get {
                return this.architectureField;
            }
            set {
                this.architectureField = value;
            }
        }
        
        /// <remarks/>
        public EntityItemStringType revision {
            get {
                return this.revisionField;
            }
            set {
                this.revisionField = value;
            }
        }
    }
}
