using System.Xml.Serialization;

// ReSharper disable once CheckNamespace
namespace Oval5
{
    /// <summary>
    /// Inherits every entity and Compare from file_stateType without any change.
    /// </summary>
    public class fileauditedpermissions_stateType : file_stateType { }
}
