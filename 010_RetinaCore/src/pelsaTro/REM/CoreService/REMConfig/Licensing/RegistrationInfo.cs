/*
 * Holds a registrant's contact details as a data contract, with each field exposed as a
 * serializable string property. FullName is derived: when read, it builds a name from FirstName
 * and LastName and stores that in _name. An explicitly assigned FullName is returned only while
 * both name parts are empty.
 */
using System;
using System.Runtime.Serialization;
namespace pelsaTro.REM.CoreService.REMConfig.Licensing
{
    [DataContract]
    public class RegistrationInfo
    {
        /// <summary>
        /// Every field starts as an empty string, not null, so getters return "" until they are
        /// assigned.
        /// </summary>
        private string _address = string.Empty;
        private string _city = string.Empty;
        private string _company = string.Empty;
        private string _country = string.Empty;
        private string _email = string.Empty;
        private string _fax = string.Empty;
        private string _firstname = string.Empty;
        private string _lastname = string.Empty;
        /// <summary>
        /// Backing store for FullName. It holds either the value assigned through the setter or the
        /// name most recently built by the getter.
        /// </summary>
        private string _name = string.Empty;
        private string _phone = string.Empty;
        private string _state = string.Empty;
        private string _title = string.Empty;
        private string _zipcode = string.Empty;

        [DataMember]
        public string Address
        {
            get { return _address; }
            set { _address = value; }
        }

        [DataMember]
        public string City
        {
            get { return _city; }
            set { _city = value; }
        }

        [DataMember]
        public string Company
        {
            get { return _company; }
            set { _company = value; }
        }

        [DataMember]
        public string Country
        {
            get { return _country; }
            set { _country = value; }
        }

        [DataMember]
        public string Email
        {
            get { return _email; }
            set { _email = value; }
        }

        [DataMember]
        public string Fax
        {
            get { return _fax; }
            set { _fax = value; }
        }

        [DataMember]
        public string FirstName
        {
            get { return _firstname; }
            set { _firstname = value; }
        }

        [DataMember]
        public string LastName
        {
            get { return _lastname; }
            set { _lastname = value; }
        }

        [DataMember]
        public string Phone
        {
            get { return _phone; }
            set { _phone = value; }
        }

        [DataMember]
        public string State
        {
            get { return _state; }
            set { _state = value; }
        }

        [DataMember]
        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }

        [DataMember]
        public string ZipCode
        {
            get { return _zipcode; }
            set { _zipcode = value; }
        }

	    /// <summary>
	    /// If first name is "A" and last name is "B", the result is "A B". With only "A" the result
	    /// is "A", and with only "B" it is "B". Each read overwrites _name, so an earlier assigned
	    /// value is lost.
	    /// </summary>
	    [DataMember]
	    public string FullName
        {
            get
            {                
                if (!String.IsNullOrEmpty(FirstName))
                {
                    if (!String.IsNullOrEmpty(LastName))
                    {
                        _name = String.Format("{0} {1}", FirstName, LastName);
                    }
                    else
                    {
                        _name = FirstName;
                    }
                }
                else if (!String.IsNullOrEmpty(LastName))
                {
                    _name = LastName;
                }

                return _name;
            }
            // Values assigned here are replaced on the next read whenever FirstName or LastName is
            // set.
            set
            {
                _name = value;
            }
        }
    }
}
