using System;

using Oval5.Items;



using global::Common.Target;
using pelsaTro.Common;


namespace Oval5.specifics.independent.filehash
{
    /// <summary>
    /// OVAL test representing the filehash58_test element in the oval-definition schema.
    /// </summary>
    [Serializable, System.Xml.Serialization.XmlTypeAttribute()]
    public class filehash58_test : oval_testType
    {

    }
}
