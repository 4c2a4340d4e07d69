/*
 * Collects environment variable items without process ids, for an object that may filter by name.
 * DoCollect gets the items from the target's collector and keeps all of them when no name is set.
 * When a name is set, it keeps only the items whose name matches. Kept items get new ids from the
 * target and go into collectedItems, keyed by the id string. An empty collector result, or no
 * match, gives DOES_NOT_EXIST; any kept item gives COMPLETE.
 */
using System;
using System.Collections.Generic;

using pelsaTro.Common;

using Oval5.Behaviors.FileBehaviors;
using Oval5.Items;


using System.Globalization;



using Oval5.specifics.independent.environmentvariable;
using pelsaTro.Common.Helper;
using global::Common.Target;
using Oval5.Utility;
namespace Oval5
{
    /// <summary>
    /// OVAL object representing the environmentvariable_object element in the oval-definition schema.
    /// </summary>
    public class environmentvariable_object : oval_objectType
    {
        #region Properties

        /// <summary>
        /// The name of the environment variable being collected.
        /// </summary>
        [System.Xml.Serialization.XmlElement("name", typeof(EntityObjectStringType))]
        public EntityObjectStringType name { get; set; }

        #endregion

        /// <summary>
        /// Collects items the object is referencing.
        /// </summary>
        ///
        protected override OvalEnum.Flag DoCollect(Target t, DefinitionReturn dr)
        {
            OvalEnum.Flag oFlag = OvalEnum.Flag.NOT_COLLECTED_FLAG;
            // Items arrive as plain objects and are cast to environmentvariable_item in both
            // loops, so another element type throws InvalidCastException.
            List<object> items = t.EnvironmentVariableCollector.GetEnvironmentVariableItems(t);
            if (items.Count > 0)
            {
                if(this.name == null)
                {
                    oFlag = OvalEnum.Flag.COMPLETE_FLAG;
                    foreach (environmentvariable_item item in items)
                    {
                        item.Id = t.GetNextItemId();
                        this.collectedItems.Add(item.Id.ToString(), item);
                    }
                }
                else
                {
                    bool exists = false;

                    // Expansion runs once, before the loop, so every item is compared against the
                    // same name text.
                    if (!String.IsNullOrEmpty(this.name.var_ref))
                    {
                        this.name.ExpandVar(t);
                    }

                     foreach(environmentvariable_item item in items)
                     {
                         // An equals name is a case-insensitive invariant-culture match, so names differing
                         // only in case all count as matches; any other operation is the name's own.
                         if (this.name._operation == OvalEnum.Operation.EQUALS_OPERATION ? String.Compare(item.name.Value, this.name.text, true, System.Globalization.CultureInfo.InvariantCulture) == 0
                             : oval_testType.StringValueCompare(item.name.Value, this.name.text, this.name._operation) == OvalEnum.ResultEnumeration.TRUE_RESULT)
                         {
                             item.Id = t.GetNextItemId();
                             this.collectedItems.Add(item.Id.ToString(), item);
                             exists = true;
                         }
                     }
                     // Example: a name that equals "temp", with items TEMP and Tmp, keeps only
                     // TEMP and gives COMPLETE; a name that equals "home" keeps nothing and gives
                     // DOES_NOT_EXIST.
                     if (exists)
                         oFlag = OvalEnum.Flag.COMPLETE_FLAG;
                     else
                         oFlag = OvalEnum.Flag.DOES_NOT_EXIST_FLAG;
                }
            }
            else
            {
                // An empty list from the collector gives DOES_NOT_EXIST even when no name was
                // given.
                oFlag = OvalEnum.Flag.DOES_NOT_EXIST_FLAG;
            }

            return oFlag;
        }
    }
}
