/*
 * Declares a collector contract that takes a target and returns lists of untyped environment
 * variable items through two separate methods.
 */
using System.Collections.Generic;
using System.Xml.XPath;
using pelsaTro.Common;
using Common.Target;

namespace Common.Oval.Inteface
{
    public interface IEnvironmentVariableCollector
    {
        List<object> GetEnvironmentVariableItems(Common.Target.Target t);
        List<object> GetEnvironmentVariableItems58(Common.Target.Target t);
    }
}
