/*
 * Defines how a target address is given (single, range, name or CIDR, each with a string value,
 * with unSet as default) and a per-target document contract.
 */
using System.Xml.XPath;
using System.Xml.Schema;
using pelsaTro.Common.Helper;
using Common.Target;

namespace pelsaTro.Common
{
    public enum AddressEnum
    {
        unSet = 0,

        [StringValue("single")]
        single=1,
        [StringValue("range")]
        range,
        [StringValue("name")]
        name,
        [StringValue("cidr")]
        cidr
    }

    public interface IeEyeDoc
    {
        bool load(Target t);
        bool Process(Target t);
        bool Save();
        bool Create();
        void SetFilename(string s);
    }
}
