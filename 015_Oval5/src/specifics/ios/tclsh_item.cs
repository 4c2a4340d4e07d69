/*
 * Holds the single fact collected about the IOS Tcl shell, namely whether it is available, as a
 * boolean item entity under the ios system-characteristics namespace.
 */
using System;

using Oval5.Items;
using global::Common;
using OvalEnum = Oval5.OvalEnum;


namespace Oval5.specifics.ios
{
    [Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#ios")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#ios", IsNullable = false)]
    public class tclsh_item : ItemEntity
    {
        /// <summary>
        /// Null until set; tclsh_state.Compare reads its BoolValue, so a null here surfaces there
        /// as ERROR_RESULT.
        /// </summary>
        private EntityItemBoolType m_available;

        public tclsh_item()
        {
        }

        public tclsh_item(int id, string value, OvalEnum.Datatype datatype, bool isObjectEntity, OvalEnum.SCStatus status)
            : base(id, value, datatype, isObjectEntity, status)
        {
        }

        public EntityItemBoolType available
        {
            get
            {
                return this.m_available;
            }
            set
            {
                this.m_available = value;
            }
        }
    }
}
