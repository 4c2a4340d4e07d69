/*
 * Holds a user name and password pair as mutable properties, set by the constructor and changeable
 * later through the setters; the class itself never reads the constant.
 */
namespace Common
{
    public class Credential
    {
        public const char CRED_USERPASS_BLOB = '\x0007';
        private string _userName;
        private string _password;

        public Credential(string userName, string password)
        {
            _userName = userName;
            _password = password;
        }

        public string UserName
        {
            get { return _userName; }
            set { _userName = value; }
        }

        public string Password
        {
            get { return _password; }
            set { _password = value; }
        }
    }
}
