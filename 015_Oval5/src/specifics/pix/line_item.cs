/*
 * Represents one line of output from a show subcommand run on a PixOSTarget, pairing the
 * subcommand text with the trimmed line. line_object creates one per kept output line, and
 * line_state compares both fields.
 */
using System;
using Oval5.Items;
using static Oval5.OvalEnum;

namespace Oval5.specifics.pix
{
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true,
        Namespace="http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#pix")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#pix",
        IsNullable=false)]
    [System.SerializableAttribute()]
    public class line_item : ItemEntity
    {
        /// <summary>
        /// Both fields stay null until set; line_object always sets both, and line_state reads them
        /// without null checks.
        /// </summary>
        private EntityItemStringType m_show_subcommand;
        private EntityItemStringType m_config_line;
        
        public line_item(): base() { }

        /// <summary>
        /// Forwards every argument to ItemEntity; line_object passes EXISTS_STATUS here, so its
        /// items are created already marked as existing.
        /// </summary>
        public line_item(int id, string value, Datatype datatype, bool isObjectEntity, SCStatus status): 
            base(id, value, datatype, isObjectEntity, status) { }


        public EntityItemStringType show_subcommand {
            get { return m_show_subcommand; }
            set { m_show_subcommand = value; }
        }

        public EntityItemStringType config_line {
            get { return m_config_line; }
            set { m_config_line = value; }
        }
    }
}
