using System.Collections.Generic;
using static Oval5.OvalEnum;

namespace Oval5.Utility
{
    public sealed class Utility
    {
        private Utility()
        {
        }

        /// <summary>
        /// The flag of a value made from several components (OVAL flag combination):
        /// error, then not collected, not applicable, does not exist, incomplete, complete.
        /// </summary>
        public static Flag CombineFlags(List<Flag> flags)
        {
            Flag[] order = { Flag.ERROR_FLAG, Flag.NOT_COLLECTED_FLAG, Flag.NOT_APPLICABLE_FLAG, Flag.DOES_NOT_EXIST_FLAG, Flag.INCOMPLETE_FLAG };
            foreach (Flag f in order)
            {
                if (flags.Contains(f))
                {
                    return f;
                }
            }
            return Flag.COMPLETE_FLAG;
        }
    }
}
