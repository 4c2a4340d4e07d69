using System;

using Oval5.Items;



using global::Common.Target;
using pelsaTro.Common;


namespace Oval5
{
    /// <summary>
    /// OVAL test representing the environmentvariable58_test element in the oval-definition schema.
    /// </summary>
    [Serializable, System.Xml.Serialization.XmlTypeAttribute()]
    public class environmentvariable58_test : oval_testType
    {
    }
}
