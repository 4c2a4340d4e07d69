/*
 * Models the per-process environment variable item and the object that gathers such items.
 * DoCollect asks the target's environment variable collector for its items. When neither name nor
 * pid is given it keeps all of them; otherwise it keeps those that pass both the name check and
 * the pid check. Each kept item receives a fresh id from the target and is stored in
 * collectedItems under that id as a string. Once collectedItems holds anything, later calls return
 * at once without asking the collector again.
 */
using System;
using System.Collections.Generic;

using pelsaTro.Common;

using Oval5.Items;



using Oval5.specifics.independent.environmentvariable;
using global::Common.Target;

namespace Oval5
{
    /// <summary>
    /// OVAL item representing the environmentvariable58_item element in the oval-system-characteristics schema.
    /// </summary>
    [Serializable, System.Xml.Serialization.XmlRootAttribute(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#independent", IsNullable = false), System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#independent")]
    public class environmentvariable58_item : ItemEntity
    {
        /// <summary>
        /// XmlSerializer requires a public parameterless constructor for this attributed type.
        /// </summary>
        public environmentvariable58_item()
            : base()
        {

        }
        /// <summary>
        /// Passes id, value, datatype, the object-entity flag and status straight to ItemEntity;
        /// pid, name and value stay null until set through their properties.
        /// </summary>
        public environmentvariable58_item(int id, string value, OvalEnum.Datatype datatype, bool isObjectEntity, OvalEnum.SCStatus status)
            : base(id, value, datatype, isObjectEntity, status)
        {

        }
        /// <summary>
        /// Backing field for pid; DoCollect matches an item whose pid is null only against an
        /// object that has no pid either.
        /// </summary>
        private Oval5.Items.EntityItemIntType pidField;

        private Oval5.Items.EntityItemStringType nameField;

        private Oval5.Items.EntityItemAnySimpleType valueField;

        public Oval5.Items.EntityItemIntType pid
        {
            get
            {
                return this.pidField;
            }
            set
            {
                this.pidField = value;
            }
        }

       
        public Oval5.Items.EntityItemStringType name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        /// <remarks/>
        
        public Oval5.Items.EntityItemAnySimpleType value
        {
            get
            {
                return this.valueField;
            }
            set
            {
                this.valueField = value;
            }
        }
    }

    /// <summary>
    /// OVAL object representing the environmentvariable58_object element in the oval-definition schema.
    /// </summary>
    public class environmentvariable58_object : oval_objectType
    {
        #region Properties

        /// <summary>
        /// The name of the environment variable being collected.
        /// </summary>
        [System.Xml.Serialization.XmlElement("name", typeof(EntityObjectStringType))]
        public EntityObjectStringType name { get; set; }

        /// <summary>
        /// The id of the process whose environment is being collected.
        /// </summary>
        [System.Xml.Serialization.XmlElement("pid", typeof(EntityObjectIntType))]
        public EntityObjectIntType pid { get; set; }
        #endregion

        /// <summary>
        /// Collects items the object is referencing.
        /// </summary>
        ///
        protected override OvalEnum.Flag DoCollect(Target t, DefinitionReturn dr)
        {
            // If any items have been collected already then just return COMPLETE
            if (this.collectedItems.Count > 0)
            { 
                // Returning here keeps a second call from adding the same items again under new
                // ids.
                return OvalEnum.Flag.COMPLETE_FLAG;
            }
            OvalEnum.Flag oFlag = OvalEnum.Flag.NOT_COLLECTED_FLAG;
            // The collector hands back plain objects, and both loops below cast each one to
            // environmentvariable58_item, so any other element type throws InvalidCastException.
            List<object> items = t.EnvironmentVariableCollector.GetEnvironmentVariableItems58(t);
            if (items.Count > 0)
            {
                // With no name and no pid, every returned item is kept and the result is COMPLETE.
                if (this.name == null && this.pid == null)
                {
                    oFlag = OvalEnum.Flag.COMPLETE_FLAG;
                    foreach (environmentvariable58_item item in items)
                    {
                        item.Id = t.GetNextItemId();
                        this.collectedItems.Add(item.Id.ToString(), item);
                    }
                }
                else
                {
                    // Set once any item matches; after the loop it chooses COMPLETE over
                    // DOES_NOT_EXIST.
                    bool exists = false;

                    // Variable references are expanded once, before the loop, so every item is
                    // compared against the same name and pid.
                    if (this.name != null && !String.IsNullOrEmpty(this.name.var_ref))
                    {
                        this.name.ExpandVar(t);
                    }

                    if (this.pid != null && !String.IsNullOrEmpty(this.pid.var_ref))
                    {
                        this.pid.ExpandVar(t);
                    }

                     foreach (environmentvariable58_item item in items)
                     {
                         // Each item starts unmatched and is kept only if both the name check and
                         // the pid check pass.
                         bool nameMatches = false;
                         bool pidMatches = false;

                        // Equals names match ignoring case under the invariant culture, so "Path" equals
                        // "PATH"; any other operation is the name's own.
                        if (this.name != null && (this.name._operation == OvalEnum.Operation.EQUALS_OPERATION ? String.Compare(item.name.Value, this.name.text, true, System.Globalization.CultureInfo.InvariantCulture) == 0
                            : oval_testType.StringValueCompare(item.name.Value, this.name.text, this.name._operation) == OvalEnum.ResultEnumeration.TRUE_RESULT))
                        {
                            nameMatches = true;
                        }

                        // pid matches when both sides lack a pid, or when both have one with equal
                        // IntValue; an object pid of 4 accepts an item with pid 4 but rejects one
                        // with pid 5 or with no pid.
                        if (this.pid == null && item.pid == null)
                        {
                            pidMatches = true;
                        }
                        else if (this.pid != null && item.pid != null && item.pid.IntValue == this.pid.IntValue)
                        {
                            pidMatches = true;
                        }

                        // Example: object name equals "path" with no pid, and items (PATH, pid 4),
                        // (Path, no pid) and (TEMP, no pid). Only the second item is kept, because
                        // the first fails the pid check and the third fails the name check, so the
                        // result is COMPLETE.
                        if (nameMatches && pidMatches)
                        {
                            item.Id = t.GetNextItemId();
                            this.collectedItems.Add(item.Id.ToString(), item);
                            exists = true;
                        }
                     }
                    if (exists)
                        oFlag = OvalEnum.Flag.COMPLETE_FLAG;
                    else
                        oFlag = OvalEnum.Flag.DOES_NOT_EXIST_FLAG;
                }
            }
            else
            {
                // An empty collector result gives DOES_NOT_EXIST, whatever criteria the object
                // carries.
                oFlag = OvalEnum.Flag.DOES_NOT_EXIST_FLAG;
            }

            return oFlag;
        }
    }
}
