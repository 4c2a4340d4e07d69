/*
 * Holds the entities of one collected Solaris service-management entry. It has seven properties,
 * each backed by a private field and serialized as an XML element named after the property in the
 * Solaris system-characteristics namespace. The parameterless constructor leaves every entity
 * null. The other constructor passes id, value, datatype, the object-entity flag and status on to
 * ItemEntity.
 */
using System;
using System.Xml.Serialization;

using pelsaTro.Common;
using Oval5.Items;

namespace Oval5
{
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#solaris")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#solaris", IsNullable=false)]
    [System.SerializableAttribute()]
    public class smf_item:ItemEntity{    
        
        /// <summary>
        /// Backing fields stay null until the matching property is assigned.
        /// </summary>
        private EntityItemStringType m_fmri;
        
        private EntityItemStringType  m_service_name;
        
        /// <summary>
        /// The service state and protocol use their own entity item types rather than the string
        /// type used by the other five fields.
        /// </summary>
        private EntityItemSmfServiceStateType m_service_state;
        
        private EntityItemSmfProtocolType m_protocol;
        
        private EntityItemStringType m_server_executable;
        
        private EntityItemStringType m_server_arguments;
        
        private EntityItemStringType m_exec_as_user;
        
        /// <remarks/>        
        public smf_item() {}
        
        /// <remarks/> 
        public smf_item(int id, string value,  OvalEnum.Datatype datatype, bool isObjectEntity, OvalEnum.SCStatus status )
        : base(id, value, datatype, isObjectEntity, status) {}

        /// <remarks/> 
        public EntityItemStringType fmri
        {
            get {
                return this.m_fmri;
            }
            set {
                this.m_fmri = value;
            }
        }
        
        /// <remarks/> 
	 public EntityItemStringType service_name
        {
            get {
                return this.m_service_name;
            }
            set {
                this.m_service_name = value;
            }
        }
        
        /// <remarks/> 
        public EntityItemSmfServiceStateType service_state
        {
            get {
                return this.m_service_state;
            }
            set {
                this.m_service_state = value;
            }
        }
        
        /// <remarks/> 
        public EntityItemSmfProtocolType protocol
        {
            get {
                return this.m_protocol;
            }
            set {
                this.m_protocol = value;
            }
        }

        /// <remarks/> 
        public EntityItemStringType server_executable
        {
            get {
                return this.m_server_executable;
            }
            set {
                this.m_server_executable = value;
            }
        }
        
        /// <remarks/> 
        public EntityItemStringType server_arguments
        {
            get {
                return this.m_server_arguments;
            }
            set {
                this.m_server_arguments = value;
            }
        }
        
        /// <remarks/> 
        public EntityItemStringType exec_as_user
        {
            get {
                return this.m_exec_as_user;
            }
            set {
                this.m_exec_as_user = value;
            }
        }
    }
}
