/*
 * Describes an options file for XmlSerializer. The root has application and version attributes and
 * a list of sections. Each section holds named items, and an item's text content is its value.
 * GetItemValue finds an item by its section name and then by its item name.
 */
using System;
using System.Linq;

namespace Retina.Core.Data.Xml
{
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public partial class optionsData {

        private string applicationField;

        /// <summary>
        /// sectionsField has no initializer, unlike itemsField, so it stays null until it is
        /// assigned or filled by deserialization.
        /// </summary>
        private System.Collections.Generic.List<optionsDataSectionsSection> sectionsField;

        private string versionField;

        /// <summary>
        /// The sections are written as unqualified "section" elements inside a "sections" wrapper
        /// element, and IsNullable=false means null entries get no xsi:nil element.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("section", typeof(optionsDataSectionsSection), Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.Collections.Generic.List<optionsDataSectionsSection> sections {
            get {
                return this.sectionsField;
            }
            set {
                this.sectionsField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string application {
            get {
                return this.applicationField;
            }
            set {
                this.applicationField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }

        /// <summary>
        /// Both lookups use the case-sensitive string ==, and FirstOrDefault means the first match
        /// wins when names repeat. A null result means the section is missing, the item is missing,
        /// or the item has no text. For example, a section "scan" with an item "threads" whose text
        /// is "4" gives "4" for ("scan", "threads") and null for ("Scan", "threads").
        /// </summary>
        public string GetItemValue(string sectionName, string itemName)
        {
            string ret = null;

            var section = (from s in sections where s.name == sectionName select s).FirstOrDefault();
            if (section != null)
            {
                var item = (from i in section.items
                                        where i.name == itemName
                                        select i).FirstOrDefault();
                if (item !=null)
                {
                    ret = item.Value;
                }
            }

            return ret;
        }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class optionsDataSectionsSection {

        private string nameField;

        /// <summary>
        /// The items list starts empty, so a section built in code can be searched or filled
        /// without a null check.
        /// </summary>
        private System.Collections.Generic.List<optionsDataSectionsSectionItemsItem> itemsField = new System.Collections.Generic.List<optionsDataSectionsSectionItemsItem>();

        [System.Xml.Serialization.XmlArrayItemAttribute("item", typeof(optionsDataSectionsSectionItemsItem), Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.Collections.Generic.List<optionsDataSectionsSectionItemsItem> items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class optionsDataSectionsSectionItemsItem {

        private string nameField;

        private string valueField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }

        /// <summary>
        /// XmlText maps Value to the element's inner text, not to an attribute, so the item is
        /// written as &lt;item name="x"&gt;value&lt;/item&gt;.
        /// </summary>
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }
}
