/*
 * Reads variable values from the items collected for a referenced OVAL object. Both methods look
 * the object up by object_ref through Oval5DefDoc.GetOvalObject and run its collection first.
 * GetVariableValue returns one string, and only for registry and SID objects. ComputeValue gathers
 * the values of item_field from every collected item, filtered through record_field for record
 * entities. It derives an overall flag from the collection result and each item's status, and adds
 * a message for each error it detects.
 */
using System;
using System.Xml.Serialization;
using Oval5;
using Oval5.variables.LocalVariable.ComponentGroupTypes;
using static Oval5.OvalEnum;

namespace Oval5.variables.ComponentGroupTypes
{
    public class objectComponentType : ComponentGroup
    {
        #region XML Properties
        /// <summary>
        /// Identifier of the object whose collected items supply the values.
        /// </summary>
        [XmlAttribute]
        public string object_ref { get; set; }
        /// <summary>
        /// Name of the item entity whose values are read.
        /// </summary>
        [XmlAttribute]
        public string item_field { get; set; }
        /// <summary>
        /// Only allowed with record entities; setting it for any other entity produces an error.
        /// </summary>
        [XmlAttribute]
        public string record_field { get; set; }
        #endregion

        public override string GetVariableValue(global::Common.Target.Target t)
        {
            oval_objectType objOval = Oval5DefDoc.GetOvalObject(t, object_ref);
            if (objOval == null)
            {
                return "";
            }
            // Types are compared exactly, so a subclass of either object type falls through and
            // yields an empty string.
            if (objOval.GetType() == typeof(registry_objectType))
            {
                registry_objectType objReg = (registry_objectType)objOval;
                if (objReg != null)
                {
                    DefinitionReturn definitionReturn = new DefinitionReturn();
                    // Collection must report TRUE_RESULT before the registry value stored on the
                    // object is used.
                    objReg.Collect(t, definitionReturn);
                    if (definitionReturn.result == OvalEnum.ResultEnumeration.TRUE_RESULT)
                    {
                        if (objReg._value_string != null)
                        {
                            return objReg._value_string;
                        }//if
                    }//if
                }//if
            }
            else if (objOval.GetType() == typeof(sid_objectType))
            {
                sid_objectType objSid = (sid_objectType)objOval;
                if (objSid != null)
                {
                    DefinitionReturn definitionReturn = new DefinitionReturn();
                    // Objects defined by a set are collected through CollectSet, and all others
                    // through Collect.
                    if (objSid.myset != null)
                    {
                        objSid.CollectSet(t, definitionReturn);
                    }
                    else
                    {
                        objSid.Collect(t, definitionReturn);
                    }
                    if (definitionReturn.result == OvalEnum.ResultEnumeration.TRUE_RESULT)
                    {
                        // After a successful collection, the object's trustee name text is the
                        // value.
                        return objSid.trustee_name.text;

                    }//if
                }//if
            }//if
            return "";
        }

        public override ComponentValue ComputeValue(global::Common.Target.Target t)
        {
            bool foundItemField = false;
            bool foundRecordField = false;
            bool itemFieldNameNull = false;
            bool recordFieldNameNull = false;
            bool recordEntityPresent = false;
            // An unresolvable object_ref skips all collection, and the result keeps the
            // ComponentValue default flag NOT_COLLECTED with no values.
            Flag eFlag = Flag.ERROR_FLAG;
            ComponentValue result = new ComponentValue();
            oval_objectType objOval = Oval5DefDoc.GetOvalObject(t, object_ref);
            if (objOval != null)
            {
                DefinitionReturn dfReturn = new DefinitionReturn();
                if (objOval.myset == null)
                {
                    eFlag = objOval.Collect(t, dfReturn);
                }
                else
                {
                    eFlag = objOval.CollectSet(t, dfReturn);
                }
                result.eFlag = eFlag;
                // Only a complete or incomplete collection goes on to read items; any other flag
                // becomes an error.
                if ((eFlag == Flag.COMPLETE_FLAG) || (eFlag == Flag.INCOMPLETE_FLAG))
                {
                    //determine if any items were collected
                    if (objOval.CollectedItems.Count == 0)
                    {
                        // An empty item set is an error. Because the loop below then finds
                        // nothing, a second message about the missing field is also added.
                        result.eFlag = Flag.ERROR_FLAG;
                        result.Messages.Add("Error no items are associated with the specified collected object: " + object_ref);
                    }
                    foreach (System.Collections.Generic.KeyValuePair<string, ItemEntity> kvp in objOval.CollectedItems)
                    {
                        ItemEntity itemRecord = kvp.Value;//may be an entity not a record
                        // A null list means this item has no entity with that field name, so the
                        // item is skipped entirely.
                        System.Collections.Generic.List<Oval5.Items.EntityItemBaseType> entityItem = itemRecord.GetEntityItemByFieldName(item_field);

                        if (entityItem != null)
                        {
                            foundItemField = true;
                            SCStatus statusCode = itemRecord.Status;
                            // Statuses override the flag by precedence. ERROR beats everything,
                            // NOT_COLLECTED beats all but ERROR, and DOES_NOT_EXIST yields only to
                            // those two. EXISTS sets COMPLETE only when no other status or
                            // incomplete collection has been seen. Values are read only from items
                            // whose status is EXISTS.
                            switch (statusCode)
                            {
                                case (SCStatus.DOES_NOT_EXIST_STATUS):
                                    if (result.eFlag != Flag.ERROR_FLAG && result.eFlag != Flag.NOT_COLLECTED_FLAG)
                                        result.eFlag = Flag.DOES_NOT_EXIST_FLAG;
                                    break;
                                case (SCStatus.NOT_COLLECTED_STATUS):
                                    if (result.eFlag != Flag.ERROR_FLAG)
                                        result.eFlag = Flag.NOT_COLLECTED_FLAG;
                                    break;
                                case (SCStatus.ERROR_STATUS):
                                    result.eFlag = Flag.ERROR_FLAG;
                                    break;
                                case (SCStatus.EXISTS_STATUS):
                                    if (result.eFlag != Flag.ERROR_FLAG && result.eFlag != Flag.NOT_COLLECTED_FLAG && result.eFlag != Flag.INCOMPLETE_FLAG && result.eFlag != Flag.DOES_NOT_EXIST_FLAG)
                                        result.eFlag = Flag.COMPLETE_FLAG;
                                    // Record entities need record_field, and values are kept only
                                    // where an entity's value equals record_field, ignoring case.
                                    if (itemRecord.DataType == Datatype.RECORD_TYPE)
                                    {
                                        recordEntityPresent = true;
                                        if (String.IsNullOrEmpty(record_field))
                                        {
                                            recordFieldNameNull = true;
                                        }
                                        else
                                        {
                                            foreach (Oval5.Items.EntityItemBaseType entity in entityItem)
                                            {
                                                if (String.Compare(entity.Value, record_field, true) == 0)
                                                {
                                                    foundRecordField = true;
                                                    result.Values.Add(entity.Value);
                                                }
                                            }
                                        }
                                    }
                                    else if (!String.IsNullOrEmpty(record_field))
                                    {
                                        // A non-record entity with record_field set is marked as
                                        // an error and contributes no values.
                                        itemFieldNameNull = true;
                                    }
                                    else
                                    {
                                        // In the plain case, every value of the matching entities
                                        // is added, so two existing items whose field holds "a"
                                        // and "b" give ["a","b"].
                                        foreach (Oval5.Items.EntityItemBaseType entity in entityItem)
                                        {
                                            result.Values.Add(entity.Value);
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                    // These checks are exclusive and ordered, so only the first one that applies
                    // adds its message. Values already gathered stay in the result even when the
                    // flag becomes ERROR.
                    if (!foundItemField)
                    {
                        result.eFlag = Flag.ERROR_FLAG;
                        result.Messages.Add("ObjectComponent::ComputeValue() - Unable to compute variable value. No elements found for the specified object_component id: " + object_ref + " that match the specified field name: " + item_field);
                    }
                    else if (itemFieldNameNull)
                    {
                        result.eFlag = Flag.ERROR_FLAG;
                        result.Messages.Add("ObjectComponent::ComputeValue() - Unable to compute variable value. The record_field attribute can only be used with entities that are of type record.");
                    }
                    else if (recordFieldNameNull)
                    {
                        result.eFlag = Flag.ERROR_FLAG;
                        result.Messages.Add("ObjectComponent::ComputeValue() - Unable to compute variable value. A value for the record_field attribute must be specified to retrieve values from entities of type record.");
                    }
                    else if (!foundRecordField)
                    {
                        // A missing record match is an error only when some record entity was
                        // seen; for plain entities, foundRecordField stays false without
                        // consequence.
                        if (recordEntityPresent)
                        {
                            result.eFlag = Flag.ERROR_FLAG;
                            result.Messages.Add("ObjectComponent::ComputeValue() - Unable to compute variable value. No elements found for the specified object_component id: " + object_ref + " that match the specified field name: " + item_field + " and that match the specified record field name: " + record_field);
                        }
                    }
                }
                else
                {
                    // Collection flags other than complete or incomplete, such as ERROR,
                    // NOT_COLLECTED or DOES_NOT_EXIST, all end up here.
                    result.eFlag = Flag.ERROR_FLAG;
                    result.Messages.Add("Error no items are associated with the specified collected object: " + object_ref);
                }
            }
            return result;
        }
    }
}
