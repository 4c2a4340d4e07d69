/*
 * Compares a collected line_item against optional expected show_subcommand and config_line
 * entities. It checks the subcommand first and returns the first result that is not TRUE_RESULT;
 * with neither entity set, any line_item matches.
 */
using System;
using static Oval5.OvalEnum;
using Oval5.Items;
using global::Common.Target;

namespace Oval5.specifics.pix
{
    public class line_state : oval_stateType
    {
        private EntityStateStringType m_show_subcommand;
        private EntityStateStringType m_config_line;
        
        public EntityStateStringType show_subcommand {
            get { return m_show_subcommand; }
            set { m_show_subcommand = value; }
        }

        public EntityStateStringType config_line {
            get { return m_config_line; }
            set { m_config_line = value; }
        }

        /// <summary>
        /// Any item whose exact type is not line_item gets ERROR_RESULT. An item missing an entity
        /// that this state sets throws inside the try and also ends as ERROR_RESULT.
        /// </summary>
        public override ResultEnumeration Compare(Target t, ItemEntity item)
        {
            ResultEnumeration result = ResultEnumeration.TRUE_RESULT;

            if (item.GetType() != typeof(line_item)) {
                return ResultEnumeration.ERROR_RESULT;
            }

            try {
                line_item i = (line_item)item;

                if (this.show_subcommand != null) {
                    result = oval_testType.StringValueCompare(i.show_subcommand.Value, this.show_subcommand.text,
                                        this.show_subcommand._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                }

                if (this.config_line != null) {
                    result = oval_testType.StringValueCompare(i.config_line.Value, this.config_line.text,
                                        this.config_line._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT) return result;
                }
            }
            catch (Exception e) {
                // Logs the target address, state id and exception text, then returns ERROR_RESULT
                // rather than throwing.
                result = ResultEnumeration.ERROR_RESULT;
                pelsaTro.Common.Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0,
                        "pix_line_state({0}): Error Compare: StateID:{1}, Exception:{2}",
                        t.IP, this.id, e.ToString());
            }

            return result;
        }
    }
}
