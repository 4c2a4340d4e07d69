/*
 * An empty base class whose only member is a parameterless constructor; it carries no data or
 * behaviour.
 */
using System.Xml.Serialization;
using pelsaTro.Common;

namespace xccdf.types
{
    public class XCCDFGenericBaseType
    {
        public XCCDFGenericBaseType()
        {
        }
    }
}
