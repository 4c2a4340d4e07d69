/*
 * Compares a collected SID item against the trustee name, SID and domain given in a state. Each
 * entity that is present with text is compared in the order SID, name, domain using its operation.
 * The first FALSE ends the check; otherwise the last comparison made gives the result.
 */
using System;
using System.Xml.Serialization;

using pelsaTro.Common;
using Oval5.Items;

namespace Oval5
{
    /// <summary>
    /// Summary description for sid_stateType.
    /// </summary>

    [Serializable]
    [XmlType]
    public class sid_stateType : oval_stateType
    {
        private EntityStateStringType _trustee_name;
        private EntityStateStringType _trustee_sid;
        private EntityStateStringType _trustee_domain;

        public override OvalEnum.ResultEnumeration Compare(global::Common.Target.Target t, ItemEntity collectedItem)
        {
            // Only an exact sid_itemType is accepted; anything else, subclasses included, is an
            // error.
            if (collectedItem.GetType()!= typeof(sid_itemType))
                return OvalEnum.ResultEnumeration.ERROR_RESULT;

            var item = (sid_itemType) collectedItem;
            // A state with no usable entities returns UNKNOWN.
            var result = OvalEnum.ResultEnumeration.UNKNOWN_RESULT;

            try
            {
                if (trustee_sid != null && trustee_sid.text != null)
                {
                    result = oval_testType.StringValueCompare(item.trustee_sid.Value, trustee_sid.text, trustee_sid._operation);
                    if (result == OvalEnum.ResultEnumeration.FALSE_RESULT)
                        return result;
                }

                if (trustee_name != null && trustee_name.text != null)
                {
                    result = oval_testType.StringValueCompare(item.trustee_name.Value, trustee_name.text, trustee_name._operation);
                    if (result == OvalEnum.ResultEnumeration.FALSE_RESULT)
                        return result;
                }

                if (trustee_domain != null && trustee_domain.text != null)
                {
                    result = oval_testType.StringValueCompare(item.trustee_domain.Value, trustee_domain.text, trustee_domain._operation);
                    if (result == OvalEnum.ResultEnumeration.FALSE_RESULT)
                        return result;
                }

                // Non-FALSE results are not combined, so a SID ERROR followed by a name TRUE
                // yields TRUE, and a SID TRUE followed by a domain ERROR yields ERROR.
                return result;
            }
            catch (Exception e)
            {
                // A null trustee field on the item, as on a DOES_NOT_EXIST item, throws in the
                // comparison and ends here as ERROR.
                Log.writeline(Log.LogArea.Collect, System.Diagnostics.TraceLevel.Error, String.Format("Error comparing value:{0}:{1}:{2}", "sid_stateType", id, e));
                return OvalEnum.ResultEnumeration.ERROR_RESULT;
            }
        }

        public EntityStateStringType trustee_name
        {
            get { return _trustee_name; }
            set { _trustee_name = value; }
        }

        public EntityStateStringType trustee_sid
        {
            get { return _trustee_sid; }
            set { _trustee_sid = value; }
        }

        public EntityStateStringType trustee_domain
        {
            get { return _trustee_domain; }
            set { _trustee_domain = value; }
        }
    }
}
