/*
 * Holds one collected audit event policy result as a system-characteristics item. The base
 * ItemEntity carries the id, value, datatype and status, and nine EntityItemAuditType properties
 * each carry one audit category, which auditeventpolicy_objectType fills and
 * auditeventpolicy_stateType reads.
 */
using System;
using System.Xml.Serialization;
using pelsaTro.Common;
using Oval5.Items;
using Log = pelsaTro.Common.Log;

// ReSharper disable once CheckNamespace
namespace Oval5
{
    [XmlTypeAttribute(Namespace="http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#windows")]
    [Serializable]
    public class auditeventpolicy_itemType : ItemEntity
    {
        public auditeventpolicy_itemType()
        {
            // XmlSerializer needs a public parameterless constructor to build a serializer for the
            // type. Because this one throws, deserializing into it fails, so instances come only
            // from the other constructor.
            throw new NotImplementedException("This is only here to satisfy XML serialization requirement.");
        }

        public auditeventpolicy_itemType(int id, string value, OvalEnum.Datatype datatype, bool isObjectEntity, OvalEnum.SCStatus status)
            : base(id, value, datatype, isObjectEntity, status)
        {
        }
        public EntityItemAuditType account_logon { get; set; }
        public EntityItemAuditType account_management { get; set; }
        public EntityItemAuditType detailed_tracking { get; set; }
        public EntityItemAuditType directory_service_access { get; set; }
        public EntityItemAuditType logon { get; set; }
        public EntityItemAuditType object_access { get; set; }
        public EntityItemAuditType policy_change { get; set; }
        public EntityItemAuditType privilege_use { get; set; }
        public EntityItemAuditType system { get; set; }
    }
}
