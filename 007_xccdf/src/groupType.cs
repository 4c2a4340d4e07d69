/*
 * Represents an XCCDF group: a selectable item holding Values, nested groups and rules. Its
 * Process scores the child groups and rules recursively and returns their weighted average. A
 * result of -1 drops the group from its parent's score. Failing a requires or conflicts check
 * returns 0, which still counts in the parent's average with the group's weight.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace xccdf
{
    public class groupType : selectableItemType
    {
        private List<valueType> _Value = new List<valueType>();
        [System.Xml.Serialization.XmlElementAttribute("Value", typeof(valueType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public List<valueType> Value
        {
            get
            {
                return this._Value;
            }
            set
            {
                this._Value = value;
            }
        }

        private List<groupType> _Group = new List<groupType>();
        [System.Xml.Serialization.XmlElementAttribute("Group", typeof(groupType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public List<groupType> Group
        {
            get
            {
                return this._Group;
            }
            set
            {
                this._Group = value;
            }
        }

        private List<ruleType> _Rule = new List<ruleType>();
        [System.Xml.Serialization.XmlElementAttribute("Rule", typeof(ruleType), Namespace = "http://checklists.nist.gov/xccdf/1.1")]
        public List<ruleType> Rule
        {
            get
            {
                return this._Rule;
            }
            set
            {
                this._Rule = value;
            }
        }

        override public decimal Process(Common.Target.Target t, testResultType tr)
        {

            int amt = 0;
            decimal sum = 0.0M;
            decimal wsum = 0.0M;
            decimal myVal;

            if (!selected)
                return -1;

            // Decide whether to check platform
            bool check = ParentPlatformCheck;
            // The platform result flows down through ParentPlatformCheck. The dictionary is
            // consulted again only when this group's parent passed true, so a false at any level
            // stays false for everything below it.
            if (ParentPlatformCheck && t.cpe_dictionary != null)
            {
                CPEDictionaryDoc dictionary = t.cpe_dictionary as CPEDictionaryDoc;
                check = dictionary.CheckPlatform(t, platform);
            }

            if (!checkRequires())
            {
                return 0;
            }

            if (!checkConflicts())
            {
                return 0;
            }

            foreach (groupType grp in Group)
            {
                grp.ParentPlatformCheck = check;
                myVal = grp.Process(t, tr);
                // Negative results, from unselected children or children with nothing to score,
                // are left out of both the weighted sum and the weight total.
                if (myVal >= 0)
                {
                    wsum += grp.weight;
                    amt++;
                    sum += myVal * grp.weight;
                }
            }

            foreach (ruleType rul in Rule)
            {
                rul.ParentPlatformCheck = check;
                myVal = rul.Process(t, tr);
                if (myVal >= 0)
                {
                    wsum += rul.weight;
                    amt++;
                    sum += myVal * rul.weight;
                }
            }

            if (amt > 0)
            {
                // Computes a weighted mean. For example, children scoring 100 with weight 1 and 40
                // with weight 3 give (100 + 120) / 4 = 55. If every counted child has weight 0,
                // the result is 0.
                sum = wsum == 0 ? 0 : sum / wsum;
            }
            else
            {
                // No child produced a score, so the group reports -1 and its parent skips it.
                return -1;
            }

            return sum;
        }
    }
}
