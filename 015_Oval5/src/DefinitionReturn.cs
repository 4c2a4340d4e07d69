using System.Collections.Generic;
using System.Xml.Serialization;
using pelsaTro.Common;
using global::Common.Target;

namespace Oval5
{
    /// <summary>
    /// Outcome of processing one definition. MessageCode and MessageString are separate lists that
    /// start empty and are filled only by callers.
    /// </summary>
    public class DefinitionReturn
    {
        /// <summary>
        /// The result.
        /// </summary>
        public OvalEnum.ResultEnumeration result;

        /// <summary>
        /// List of MessageCodes
        /// -1 = No Message
        /// 1 = Message to be taken elsewhere : MessageString[0]
        /// 2 = Apparently we're missing something that isn't an error.
        /// 101 = Content of element sn as returned from the stated collector is invalid.
        /// 102 = User does not have content (file, permission)
        /// 103 = User does not have file.
        /// 201 = Operation ox is not valid for type ot.
        /// </summary>
        public List<int> MessageCode = new List<int>();

        /// <summary>
        /// msg[xx]: Used to display error message data.
        /// </summary>
        public List<string> MessageString = new List<string>();

        public DefinitionReturn(OvalEnum.ResultEnumeration r)
        {
            result = r;
        }

        /// <summary>
        /// Used when no outcome is known yet; the result starts as UNKNOWN_RESULT.
        /// </summary>
        public DefinitionReturn()
        {
            result = OvalEnum.ResultEnumeration.UNKNOWN_RESULT;
        }
    }
}
