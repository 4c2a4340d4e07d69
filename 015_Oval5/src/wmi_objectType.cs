/*
 * Collects WMI items for an OVAL object by running its WQL query against the namespace, either
 * locally or remotely with the target's credentials. Each returned management object becomes one
 * item that holds the value of its first property as text. Items are stored in collectedItems
 * under a key built from the object id and the result's position. A query that returns nothing
 * stores one item marked as not existing. The returned flag tells whether the run finished or an
 * exception stopped it.
 */
using System;
using System.Diagnostics;
using System.Xml.Serialization;
using comm = global::Common;
using pelsaTro.Common;

using System.Management;

using Oval5.Items;

namespace Oval5 {
    #region wmi_object
    [Serializable()]
    [XmlType()]
    public class wmi_objectType : oval_objectType {
        
        private EntityObjectStringType _mynamespace;
        
        private EntityObjectStringType _wql;
        
        [XmlElement("namespace", typeof(Oval5.EntityObjectStringType))]
        public EntityObjectStringType mynamespace {
            get {
                return this._mynamespace;
            }
            set {
                this._mynamespace = value;
            }
        }

        public EntityObjectStringType wql {
            get {
                return this._wql;
            }
            set {
                this._wql = value;
            }
        }

        /// <summary>
        /// Only wql is expanded from a variable; the namespace text is used as written. Any
        /// exception sets ERROR_FLAG, whether from a null wql or namespace entity or from the query
        /// itself. Items added before the failure stay in collectedItems.
        /// </summary>
        protected override OvalEnum.Flag DoCollect(global::Common.Target.Target t, DefinitionReturn dr) {
            var retVal = OvalEnum.Flag.NOT_COLLECTED_FLAG;
            try {
                if (!string.IsNullOrEmpty(this._wql.var_ref)) {
                    _wql.ExpandVar(t);
                }
                string wqlTemp = this._wql.text;
                
                string ns = this._mynamespace.text;
                
                ManagementScope manageScope;
                if (t.local) {
                    manageScope = new ManagementScope(ns);
                } else {
                    ConnectionOptions cn = new ConnectionOptions();
                    cn.Username = t.Username;
                    cn.Password = t.Password;
                    // The remote path is two backslashes, the target IP, then the namespace, so
                    // namespace root\cimv2 gives \\<IP>\root\cimv2.
                    manageScope = new ManagementScope(String.Format("\\\\{0}\\{1}", t.IP, ns ),cn);
                }

                ObjectQuery query = new ObjectQuery(wqlTemp);

                int resultCount = 0;

                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(manageScope, query)) {
                    using (ManagementObjectCollection rawResults = searcher.Get()) {

                        foreach (ManagementObject queryObj in rawResults) {
                            resultCount++;
                            var item = new wmi_itemType(t.GetNextItemId(),"", OvalEnum.Datatype.STRING_TYPE,true,OvalEnum.SCStatus.EXISTS_STATUS);
                            item.wmi_namespace = new EntityItemStringType(this._mynamespace.text);
                            item.wql = new EntityItemStringType(wqlTemp);
                            var value = new EntityItemAnyType();
                            try {
                                object fieldValue = null;
                                // Only the first property in the object's property collection is
                                // read. If there are none, fieldValue stays null and the stored
                                // value is an empty string.
                                foreach (PropertyData prop in queryObj.Properties) {
                                    fieldValue = prop.Value;
                                    break;
                                }
                                value.Value = getStringValue(fieldValue);
                            } catch (ManagementException mex) { //field not found
                                Log.writeline(Log.LogArea.ALL, TraceLevel.Info, string.Format("Error collecting value:{0}:{1}:{2}", "wmi_objectType",this.id, mex));
                                // Rethrowing sends this to the outer catch, so one unreadable
                                // object ends collection with ERROR_FLAG.
                                throw;
                            }                            
                            Log.writeline(Log.LogArea.ALL, TraceLevel.Verbose, string.Format("CollectedValue value:{0}:{1}:{2}", "wmi_objectType", this.id, value.Value));
                            item.result = new EntityItemAnyType[] { 
                                value
                            };
                            // The key is the item id plus the 1-based result count, so the third
                            // object is stored under wmi_item:<id>:3. An existing key is left as
                            // it is, not overwritten.
                            if (!this.collectedItems.ContainsKey(this.getItemId() + ":" + resultCount)) {
                                this.collectedItems.Add(this.getItemId() + ":" + resultCount, item);
                            }
                        }
                    }
                }

                if (resultCount == 0) {
                    //need to add a does not exist item
                    Log.writeline(Log.LogArea.ALL, TraceLevel.Verbose, string.Format("No Value Collected value:{0}:{1}", "wmi_objectType", this.id));
                    var item = new wmi_itemType(t.GetNextItemId(), "", OvalEnum.Datatype.STRING_TYPE, true, OvalEnum.SCStatus.DOES_NOT_EXIST_STATUS);
                    item.wmi_namespace = new EntityItemStringType(this._mynamespace.text);
                    item.wql = new EntityItemStringType(wqlTemp);
                    // The not-existing item's key has no count suffix, so it never collides with
                    // the keys of returned objects.
                    if (!this.collectedItems.ContainsKey(this.getItemId())) {
                        this.collectedItems.Add(this.getItemId(), item);
                    }
                }
                retVal = OvalEnum.Flag.COMPLETE_FLAG;
            } catch (Exception ex) {
                Log.writeline(Log.LogArea.ALL, TraceLevel.Error, string.Format("Error collecting value:{0}:{1}:{2}", "wmi_objectType", this.id, ex));
                retVal = OvalEnum.Flag.ERROR_FLAG;
            }
            return retVal;
        }

        private string getItemId() {
            return string.Format("wmi_item:{0}",id);
        }

        /// <summary>
        /// Converts a value to text by its exact runtime type. Null gives an empty string, a string
        /// is returned as is, and a Boolean gives True or False. Anything else uses its own
        /// ToString, so an integer 42 becomes 42.
        /// </summary>
        private string getStringValue(object result) {
            if (result == null) {
                return string.Empty;
            }
            switch (result.GetType().ToString()) {
                case "System.String":
                    return (string)result;
                case "System.Boolean":
                    if ((Boolean)result) {
                        return "True";
                    } else {
                        return "False";
                    }
            }

            return result.ToString();
        }
        
    }
    #endregion
}
