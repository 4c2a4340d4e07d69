/*
 * Carries the single version record collected from a VM target. release holds the version string
 * as a version-typed entity, and build holds the build number as an integer entity.
 * version_object.DoCollect creates the item through the full constructor and then sets both
 * properties. That constructor passes the id, value, datatype, object flag and status on to
 * ItemEntity.
 */
using System;
using Oval5.Items;

namespace Oval5.specifics.esx
{
    /// <summary>
    /// ESX 6.0 OVAL 5.11.2 added release type string. Contains the ESX image nomenclature. 
    /// Example "5.0.1".
    /// </summary>
    [Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#esx")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#esx", IsNullable=false)]
    public class version_item
        : ItemEntity
    {
        private EntityItemVersionType m_release;
        private EntityItemIntType m_build;

        /// <summary>
        /// Parameterless constructor for XmlSerializer; release and build stay null until assigned.
        /// </summary>
        public version_item()
            : base()
        {
        }

        public version_item(
            int id, string value, OvalEnum.Datatype datatype, bool isObjectEntity,
            OvalEnum.SCStatus status)
            :
            base(id, value, datatype, isObjectEntity, status)
        {
        }

        #region properties
        public EntityItemVersionType release
        {
            get
            {
                return m_release;
            }
            set
            {
                m_release = value;
            }
        }

        public EntityItemIntType build
        {
            get
            {
                return m_build;
            }
            set
            {
                m_build = value;
            }
        }
        #endregion
    }
}
