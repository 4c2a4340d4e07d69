/*
 * Carries the outcome of evaluating a component: a list of string values, a list of error messages
 * and a flag. Each instance starts with empty lists and the NOT_COLLECTED flag, and callers add to
 * the lists in place.
 */
using static Oval5.OvalEnum;
using System.Collections.Generic;

namespace Oval5.variables
{
    public class ComponentValue
    {
        private List<string> _values = new List<string>();
        private List<string> _messages = new List<string>();
        private Flag _flag = Flag.NOT_COLLECTED_FLAG;

        public List<string> Values
        {
            get
            {
                return _values;
            }
            // Assigning replaces the list reference, so a list obtained earlier no longer affects
            // this object.
            set
            {
                _values = value;
            }
        }
        public List<string> Messages
        {
            get
            {
                return _messages;
            }
            set
            {
                _messages = value;
            }
        }
        public Flag eFlag
        {
            get
            {
                return _flag;
            }
            set
            {
                _flag = value;
            }
        }
        
    }
}
