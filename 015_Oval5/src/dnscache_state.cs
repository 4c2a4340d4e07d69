/*
 * Evaluates a dnscache state against one collected dnscache_item. Compare checks each entity the
 * state defines, in the order domain name, TTL, IP address. Each check uses the shared string or
 * integer comparer with that entity's operation, and the first result that is not TRUE is returned
 * at once. A state that defines no entities gives TRUE for any dnscache_item.
 */
using System;
using System.Xml.Serialization;

using global::Common.Target;

namespace Oval5
{
        [Serializable()]
    [XmlType(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
    [XmlRoot(Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix", IsNullable = false)]
    public class dnscache_state : oval_stateType
    {
        private EntityStateStringType m_domain_name;
        private EntityStateIntType m_ttl;
        private EntityStateIPAddressStringType m_ip_address;

        public EntityStateStringType domain_name
        {
            get { return m_domain_name; }
            set { m_domain_name = value; }
        }

        public EntityStateIntType ttl
        {
            get { return m_ttl; }
            set { m_ttl = value; }
        }

        public EntityStateIPAddressStringType ip_address
        {
            get { return m_ip_address; }
            set { m_ip_address = value; }
        }

        public override OvalEnum.ResultEnumeration Compare(Target t, ItemEntity item)
        {
            OvalEnum.ResultEnumeration result = OvalEnum.ResultEnumeration.TRUE_RESULT;

            // The type check is exact, so even a subclass of dnscache_item gets ERROR_RESULT.
            if (item.GetType() != typeof(dnscache_item))
            {
                return OvalEnum.ResultEnumeration.ERROR_RESULT;
            }

            try
            {
                dnscache_item i = (dnscache_item)item;
                // Each state entity is optional and is skipped when null.
                if (this.domain_name != null)
                {
                    // For an item whose entity is null, such as the DOES_NOT_EXIST item that
                    // dnscache_object builds, this access throws, and the catch turns that into
                    // ERROR_RESULT.
                    result = oval_testType.StringValueCompare(i.domain_name.Value, this.domain_name.text, this.domain_name._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                    {
                        return result;
                    }
                }
                if (this.ttl != null)
                {
                    // The TTL is compared as integers, using IntValue from both sides.
                    result = oval_testType.IntValueCompare(i.ttl.IntValue, this.ttl.IntValue, this.ttl._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                    {
                        return result;
                    }
                }
                if (this.ip_address != null)
                {
                    // The address is passed as text to the same string comparer the domain name
                    // uses.
                    result = oval_testType.StringValueCompare(i.ip_address.Value, this.ip_address.text, this.ip_address._operation);

                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                    {
                        return result;
                    }
                }
            }
            catch (Exception e)
            {
                // A logged exception overrides any TRUE result reached before it.
                result = OvalEnum.ResultEnumeration.ERROR_RESULT;
                pelsaTro.Common.Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "dnscache_state({0}): Error Compare: StateID:{1} , Exception:{2}", t.IP, this.id, e.ToString());
            }
            return result;
        }

    }
}
