/*
 * Holds one collected line of IOS show-command output, namely the show subcommand that produced it
 * and the line's text, each stored as a string item entity serialized under the ios
 * system-characteristics namespace.
 */
using System;
using Oval5.Items;
using OvalEnum = Oval5.OvalEnum;


namespace Oval5.specifics.ios {
    [Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#ios")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#ios", IsNullable = false)]
    public class line_item : ItemEntity {
        private EntityItemStringType m_show_subcommand;
        private EntityItemStringType m_config_line;

        /// <summary>
        /// Parameterless constructor needed by XmlSerializer to rebuild items.
        /// </summary>
        public line_item() {
        }

        /// <summary>
        /// Passes id, value, datatype, the object-entity flag and status to ItemEntity unchanged.
        /// </summary>
        public line_item(int id, string value, OvalEnum.Datatype datatype, bool isObjectEntity, OvalEnum.SCStatus status)
            : base(id, value, datatype, isObjectEntity, status) {
        }

        public EntityItemStringType show_subcommand {
            get { return this.m_show_subcommand; }
            set { this.m_show_subcommand = value; }
        }

        public EntityItemStringType config_line {
            get { return this.m_config_line; }
            set { this.m_config_line = value; }
        }
    }
}
