/*
 * Declares the rpmverify test type in its own namespace, adding nothing beyond oval_testType and
 * its XML type binding.
 */
#region Using directives

using System;
using System.Xml;
using System.Xml.Serialization;
using pelsaTro.Common;
using global::Common.Target;

#endregion

namespace Oval5.specifics.linux.rpmverify
{    
    [System.Xml.Serialization.XmlTypeAttribute]
    [Serializable]
    public class rpmverify_test : oval_testType
    {

    }

}
