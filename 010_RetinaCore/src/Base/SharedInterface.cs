using System;
using System.Collections.Generic;

namespace Retina.Core.Base
{
    /// <summary>
    /// IDataStore interface defines the access behavior for all data storage objects.
    /// </summary>
    public interface IDataStore
    {
        /// <summary>
        /// Fetch an element by its primary key.
        /// 
        /// This developers consideration, the return type from this method
        /// should be an XMElement(as opposed to an XMLNode) so that it can be passed
        /// directly to xml transforms.
        /// </summary>
        System.Xml.XmlElement GetXmlByPrimaryKey(Dictionary<string, object> pobjKeys);
    }

    /// <summary>
    /// IEntityBase interface is to just define the signature and the key accessor.
    /// </summary>
    public interface IEntityBase
    {
        /// <summary>
        /// Key field of the entity.
        /// </summary>
        Dictionary<String, object> Key { get; set; }
    }
}
