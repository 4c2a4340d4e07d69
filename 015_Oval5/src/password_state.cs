/*
 * Holds the expected values of a passwd check and compares a collected password_item against them.
 * Compare checks each entity that is set, in field order. The numeric ids go through
 * IntValueCompare and the rest through StringValueCompare. The first result that is not TRUE is
 * returned. An unset entity is not checked, so an empty state yields TRUE.
 */
using System;
using System.Xml.Serialization;
using System.Diagnostics;
using pelsaTro.Common;
using Oval5.Common;

using OvalEnum = Oval5.OvalEnum;
using Oval5.Items;
using global::Common.Target;

namespace Oval5
{
    /// <summary>
    /// Deserialized from the unix definitions namespace. The properties below are plain wrappers
    /// over the private fields.
    /// </summary>
    [XmlRoot(Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix", IsNullable = false)]
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#unix")]
    public class password_state : oval_stateType
    {
        #region Private data members
        private EntityStateStringType m_username;
        private EntityStateStringType m_password;
        private EntityStateIntType m_user_id;
        private EntityStateIntType m_group_id;
        private EntityStateStringType m_gcos;
        private EntityStateStringType m_home_dir;
        private EntityStateStringType m_login_shell;
        #endregion

        #region Public properties
        public EntityStateStringType username
        {
            get { return m_username; }
            set { m_username = value; }
        }
        public EntityStateStringType password
        {
            get { return m_password; }
            set { m_password = value; }
        }
        public EntityStateIntType user_id
        {
            get { return m_user_id; }
            set { m_user_id = value; }
        }
        public EntityStateIntType group_id
        {
            get { return m_group_id; }
            set { m_group_id = value; }
        }
        public EntityStateStringType gcos
        {
            get { return m_gcos; }
            set { m_gcos = value; }
        }
        public EntityStateStringType home_dir
        {
            get { return m_home_dir; }
            set { m_home_dir = value; }
        }
        public EntityStateStringType login_shell
        {
            get { return m_login_shell; }
            set { m_login_shell = value; }
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Each block can end the comparison early, so the order username, password, user_id,
        /// group_id, gcos, home_dir, login_shell decides which entities are reached.
        /// </summary>
        override public OvalEnum.ResultEnumeration Compare(Target t, ItemEntity item)
        {
            OvalEnum.ResultEnumeration result = OvalEnum.ResultEnumeration.TRUE_RESULT;

            // Only an exact password_item is accepted. Any other item type gives ERROR.
            if (item.GetType() != typeof(password_item))
                return OvalEnum.ResultEnumeration.ERROR_RESULT;

            try
            {
                password_item Item = (password_item)item;

                // username
                if (this.username != null)
                {
                    // An item entity that the state expects but the item lacks makes the Value
                    // read throw, and the catch turns that into ERROR_RESULT.
                    result = oval_testType.StringValueCompare(Item.username.Value, this.username.text, this.username._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }

                // password
                if (this.password != null)
                {
                    result = oval_testType.StringValueCompare(Item.password.Value, this.password.text, this.password._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }

                // user_id
                if (this.user_id != null)
                {
                    // The ids are compared as integers, so "010" in the file and 10 in the state
                    // are equal. An item whose uid failed to parse has a null user_id and ends in
                    // ERROR here.
                    result = oval_testType.IntValueCompare(Item.user_id.IntValue, this.user_id.IntValue, this.user_id._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }

                // group_id
                if (this.group_id != null)
                {
                    // The group id uses the same integer comparison, and the same null case leads
                    // to ERROR.
                    result = oval_testType.IntValueCompare(Item.group_id.IntValue, this.group_id.IntValue, this.group_id._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }

                // gcos
                if (this.gcos != null)
                {
                    result = oval_testType.StringValueCompare(Item.gcos.Value, this.gcos.text, this.gcos._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }
                
                // home_dir
                if (this.home_dir != null)
                {
                    result = oval_testType.StringValueCompare(Item.home_dir.Value, this.home_dir.text, this.home_dir._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }

                // login_shell
                if (this.login_shell != null)
                {
                    result = oval_testType.StringValueCompare(Item.login_shell.Value, this.login_shell.text, this.login_shell._operation);
                    if (result != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return result;
                }
            }
            catch (Exception eCom)
            {
                // Logs the target and this state's id with the exception before returning
                // ERROR_RESULT.
                result = OvalEnum.ResultEnumeration.ERROR_RESULT;

                Log.Logger.TraceEvent(
                    TraceEventType.Error,
                    0,
                    "password_state({0}): Error Compare: StateID:{1} , Exception:{2}",
                    t.IP,
                    this.id,
                    eCom.ToString());
            }
            // Still TRUE here when every set entity matched or no entity was set.
            return result;
        }
        #endregion

    }
}
