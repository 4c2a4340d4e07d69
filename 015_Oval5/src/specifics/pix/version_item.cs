/*
 * Holds the version reported by a PixOSTarget: the whole release text, plus the major and minor
 * parts as version entities and the build as an integer entity whenever version_object can parse
 * them. Parts that cannot be parsed stay null.
 */
using System;
using Oval5.Items;
using static Oval5.OvalEnum;

namespace Oval5.specifics.pix
{
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, 
        Namespace="http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#pix")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#pix", 
        IsNullable=false)]
    [System.SerializableAttribute()]
    public class version_item : ItemEntity
    {
        private EntityItemStringType m_pix_release;
        private EntityItemVersionType m_pix_major_release;
        private EntityItemVersionType m_pix_minor_release;
        /// <summary>
        /// The build is an int entity, so it is set only when the third parenthesis-separated part
        /// parses as an integer.
        /// </summary>
        private EntityItemIntType m_pix_build;

        public version_item(): base() { }

        /// <summary>
        /// Forwards to ItemEntity. version_object creates the item with DOES_NOT_EXIST_STATUS and
        /// raises it to EXISTS_STATUS only when a version line is found.
        /// </summary>
        public version_item(int id, string value, Datatype datatype, bool isObjectEntity, SCStatus status): 
            base(id, value, datatype, isObjectEntity, status) { }


        /// <remarks/>
        public EntityItemStringType pix_release {
            get { return m_pix_release; }
            set { m_pix_release = value; }
        }
        
        /// <remarks/>
        public EntityItemVersionType pix_major_release {
            get { return m_pix_major_release; }
            set { m_pix_major_release = value; }
        }
        
        /// <remarks/>
        public EntityItemVersionType pix_minor_release {
            get { return m_pix_minor_release; }
            set { m_pix_minor_release = value; }
        }
        
        /// <remarks/>
        public EntityItemIntType pix_build {
            get { return m_pix_build; }
            set { m_pix_build = value; }
        }
    }
}
