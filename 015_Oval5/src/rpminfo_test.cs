/*
 * Declares the rpminfo test type, adding nothing to oval_testType beyond its XML type binding.
 */
#region Using directives

using System;
using System.Xml;
using System.Xml.Serialization;
using pelsaTro.Common;
using global::Common.Target;

#endregion

namespace Oval5
{
    [System.Xml.Serialization.XmlTypeAttribute()]
    [Serializable]
    public class rpminfo_test : oval_testType
    {


    }
}
