/*
 * Carries one collected patch record for a VM target: the full patch string, plus
 * knowledge_base_id, bundle_id, a classification letter, a support-level letter and a found flag.
 * patch56_object.DoCollect fills whichever fields its parsing reaches and leaves the rest null.
 * patch56_state.Compare then reads them back.
 */
using System;
using Oval5.Items;

namespace Oval5.specifics.esx
{
    [Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#esx")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#esx", IsNullable=false)]
    public class patch56_item
        : ItemEntity
    {
        #region properties
        
        public EntityItemStringType patch_name
        {
            get;
            set;
        }
        public EntityItemIntType knowledge_base_id
        {
            get;
            set;
        }
        public EntityItemIntType bundle_id
        {
            get;
            set;
        }
        public EntityItemClassificationType classification
        {
            get;
            set;
        }
        public EntityItemSupportLevelType support_level
        {
            get;
            set;
        }
        public EntityItemBoolType status
        {
            get;
            set;
        }
        #endregion

        /// <summary>
        /// Parameterless constructor needed by XmlSerializer; it leaves every property null.
        /// </summary>
        public patch56_item()
            : base()
        {
        }

        public patch56_item(
            int id, string value, OvalEnum.Datatype datatype, bool isObjectEntity,
            OvalEnum.SCStatus status)
            :
            base(id, value, datatype, isObjectEntity, status)
        {
        }
    }
}
