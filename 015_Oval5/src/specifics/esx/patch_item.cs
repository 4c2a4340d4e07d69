/*
 * Carries one collected patch record: the number taken from a patch string, and a found flag.
 * patch_object.DoCollect fills both for a match and sets only status false for the absence record.
 * patch_state.Compare reads the fields back.
 */
using System;
using Oval5.Items;

namespace Oval5.specifics.esx
{
    [Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#esx")]
    [System.Xml.Serialization.XmlRoot(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#esx", IsNullable = false)]
    public class patch_item
        : ItemEntity
    {
        
        #region properties
        public EntityItemStringType patch_number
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
        /// Parameterless constructor for XmlSerializer; both properties stay null.
        /// </summary>
        public patch_item()
            : base()
        {
        }

        public patch_item(
            int id, string value, OvalEnum.Datatype datatype, bool isObjectEntity,
            OvalEnum.SCStatus status)
            :
            base(id, value, datatype, isObjectEntity, status)
        {
        }
    }
}
