/*
 * Matches a collected partition_item against the expected values set on this state. Each non-null
 * property is a condition; Compare evaluates them in declaration order and returns the first
 * result other than TRUE_RESULT, or TRUE_RESULT when all pass or none is set. mount_options is a
 * single expected value tested against the item's option list, governed by the entity's check.
 * Exceptions are logged and reported as ERROR_RESULT.
 */
using System;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Diagnostics;
using Oval5.Items;
using pelsaTro.Common;
using global::Common.Target;

namespace Oval5
{
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#linux")]
    [XmlRoot(Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#linux", IsNullable = false)]
    public class partition_state : oval_stateType {
        private EntityStateStringType mount_pointField;

        private EntityStateStringType deviceField;

        private EntityStateStringType uuidField;

        private EntityStateFileSystemTypeType fs_typeField;

        /// <summary>
        /// One expected value, unlike the item's list; Compare tests it against the collected
        /// options one by one.
        /// </summary>
        private EntityStateStringType mount_optionsField;

        private EntityStateIntType total_spaceField;

        private EntityStateIntType space_usedField;

        private EntityStateIntType space_leftField;

        public EntityStateStringType mount_point {
            get { return this.mount_pointField; }
            set { this.mount_pointField = value; }
        }

        public EntityStateStringType device {
            get { return this.deviceField; }
            set { this.deviceField = value; }
        }

        public EntityStateStringType uuid {
            get { return this.uuidField; }
            set { this.uuidField = value; }
        }

        public EntityStateFileSystemTypeType fs_type {
            get { return this.fs_typeField; }
            set { this.fs_typeField = value; }
        }

        public EntityStateStringType mount_options {
            get { return this.mount_optionsField; }
            set { this.mount_optionsField = value; }
        }

        public EntityStateIntType total_space {
            get { return this.total_spaceField; }
            set { this.total_spaceField = value; }
        }

        public EntityStateIntType space_used {
            get { return this.space_usedField; }
            set { this.space_usedField = value; }
        }

        public EntityStateIntType space_left {
            get { return this.space_leftField; }
            set { this.space_leftField = value; }
        }

        /// <summary>
        /// A null property adds no condition. The item's properties are read without null checks,
        /// so if the item lacks an entity the state names, the read throws and the catch yields
        /// ERROR_RESULT.
        /// </summary>
        public override OvalEnum.ResultEnumeration Compare(Target t, ItemEntity item) {
            OvalEnum.ResultEnumeration result = OvalEnum.ResultEnumeration.TRUE_RESULT;

            // Requires the exact runtime type; anything else, including a subclass, returns
            // ERROR_RESULT before the try, so it is not logged.
            if (item.GetType() != typeof(partition_item))
                return OvalEnum.ResultEnumeration.ERROR_RESULT;

            try {
                partition_item temp = (partition_item)item;

                if (this.mount_point != null) {
                    result = oval_testType.StringValueCompare(temp.mount_point.Value, this.mount_point.text, this.mount_point._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }

                if (this.device != null) {
                    result = oval_testType.StringValueCompare(temp.device.Value, this.device.text, this.device._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }

                if (this.uuid != null) {
                    result = oval_testType.StringValueCompare(temp.uuid.Value, this.uuid.text, this.uuid._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }

                // fs_type goes through string comparison of its Value and text, like the plain
                // string entities above.
                if (this.fs_type != null) {
                    result = oval_testType.StringValueCompare(temp.fs_type.Value, this.fs_type.text, this.fs_type._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }

                if (this.mount_options != null) {
                    // With AT_LEAST_ONE_CHECK the loop stops at the first TRUE_RESULT; with any
                    // other check it stops at the first result that is not TRUE_RESULT.
                    bool atLeastOne = this.mount_options._entity_check == OvalEnum.Check.AT_LEAST_ONE_CHECK;
                    foreach (EntityItemStringType _temp in temp.mount_options) {
                        result = oval_testType.StringValueCompare(_temp.Value, this.mount_options.text, this.mount_options._operation);
                        // Example: options rw and nosuid under an at-least-one check. If rw
                        // compares FALSE, false differs from true, so the loop goes on; if nosuid
                        // then compares TRUE, it stops with TRUE. Under another check, that first
                        // FALSE stops the loop at once and is returned.
                        if ((result == OvalEnum.ResultEnumeration.TRUE_RESULT) == atLeastOne)
                            break;
                    }
                    // An empty option list never enters the loop, so result keeps its earlier
                    // TRUE_RESULT and this condition passes.
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }

                if (this.total_space != null) {
                    // The expected number here comes from the state's IntValue, not from its text
                    // parsed with Convert.ToInt32.
                    result = oval_testType.IntValueCompare(temp.total_space.IntValue, total_space.IntValue, this.total_space._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }

                if (this.space_used != null) {
                    result = oval_testType.IntValueCompare(temp.space_used.IntValue, space_used.IntValue, this.space_used._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }

                if (this.space_left != null) {
                    result = oval_testType.IntValueCompare(temp.space_left.IntValue, space_left.IntValue, this.space_left._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }
            }
            catch (Exception e) {
                // Replaces any partial result, so one failing entity makes the whole comparison
                // ERROR_RESULT.
                result = OvalEnum.ResultEnumeration.ERROR_RESULT;
                Log.Logger.TraceEvent(TraceEventType.Error, 0, "partition_state{0}: Error Compare: StateID:{1} , Exception:{2}", t.IP, this.id, e.ToString());
            }

            return result;
        }
    } //partition_state class.
} //Oval5 namespace.
