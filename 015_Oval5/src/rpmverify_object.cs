/*
 * Binds the linux rpmverify object's name, filepath and behaviors elements from XML. Its DoCollect
 * returns NOT_COLLECTED_FLAG without running a command or adding any item.
 */
#region Using directives
using System.Xml;
using System.Xml.Serialization;
using pelsaTro.Common;
using global::Common.Target;
using Oval5.Items;
#endregion

namespace Oval5
{
    #region object
    public class rpmverify_object : oval_objectType
    {
        [XmlElement("name", typeof(EntityObjectStringType))]
        public EntityObjectStringType name { get; set; }

        [XmlElement("filepath", typeof(EntityObjectStringType))]
        public EntityObjectStringType filepath { get; set; }

        [XmlElement("behaviors", typeof(RpmVerifyBehaviors))]
        public EntityObjectStringType RpmVerifyBehaviors { get; set; }
        #region Private Properties
        /// <summary>
        /// No item is added and dr.result is not set, so callers see the object as not collected
        /// rather than as matching nothing.
        /// </summary>
        protected override OvalEnum.Flag DoCollect(Target t, DefinitionReturn dr)
        {
            OvalEnum.Flag flag = OvalEnum.Flag.NOT_COLLECTED_FLAG;
            UnixTarget target = (UnixTarget)t;

            return flag;
        }//End DoCollect
        #endregion
    }
    #endregion
}
