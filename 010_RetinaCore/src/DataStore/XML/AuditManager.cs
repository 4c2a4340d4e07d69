using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using Microsoft.Win32;
using System.Xml;
using Retina.Core.Base;
using Retina.Core.Utilities;
using Retina.Core.Logging;

namespace Retina.Core.DataStore.XML
{
    /// <summary>
    /// Reads one audit entry from audits.xml and overlays its risk text from CustomAudits.xml.
    /// </summary>
    public class AuditManager : IDataStore
    {
        #region fields
        /// <summary>
        /// These fields are static, so every instance shares them and each constructor overwrites
        /// them.
        /// </summary>
        private static string auditXmlPath = "";
        private static string customAuditXmlPath = "";
        private static string dataPath = "";

        #endregion

        #region constructors

        public AuditManager()
        {
            // When the registry key can't be opened this is "", and Path.Combine then yields the
            // bare file names. Those resolve against the current directory.
            dataPath = getDataFolderPath();
            auditXmlPath = Path.Combine(dataPath, "audits.xml");
            customAuditXmlPath = Path.Combine(dataPath, "CustomAudits.xml");
        }
        #endregion

        public XmlElement GetXmlByPrimaryKey(Dictionary<string, object> key)
        {
            // Key must hold "RthID" as a boxed Int32. A missing key or another boxed type throws
            // here, outside the try, so the exception reaches the caller.
            Int32 plugId = (Int32)key["RthID"];

            Retina.Core.Logging.Log.Logger.TraceEvent(TraceEventType.Verbose, 0,
                string.Format("AuditManager.Search({0})", plugId));

            //Need to be really careful about where this file is obtained from when retina is running as a service
            //If the service.options file specifies different paths for things, the plugin information may be missing
            //or corrupted.
            XmlElement retElement = null;

            try
            {

                XmlDocument xdoc = new XmlDocument();
                // No resolver, so DTD or external entity references in the files are never
                // fetched.
                xdoc.XmlResolver = null;
                xdoc.Load(auditXmlPath);

                // Both files must load. If CustomAudits.xml is absent or malformed, the catch
                // returns null even when audits.xml has the entry.
                XmlDocument xdoccustom = new XmlDocument();
                xdoccustom.XmlResolver = null;
                xdoccustom.Load(customAuditXmlPath);

                // plugId is an Int32, so the query holds digits only. For example, 1234 gives
                // audits/rth[@id='1234'].
                String queryString = String.Format("audits/rth[@id='{0}']", plugId);

                XmlNode xnode = xdoc.SelectSingleNode(queryString);
                XmlNode xnodecustom = xdoccustom.SelectSingleNode(queryString);

                //If there's a node with the data in the file that we shipped originally.
                //between the two of these, there is one and only one node for every plugin available.
                if (xnode != null)
                {
                    //See if there is an item in the custom xml that matches our custom nodes.
                    //If there is, update the original node and return it rather than the custom node.
                    if (xnodecustom != null)
                    {
                        XmlNode riskassessnodecustom = xnodecustom.SelectSingleNode("risk");
                        XmlNode riskassessnode = xnode.SelectSingleNode("risk");
                        if (riskassessnode != null && riskassessnodecustom != null)
                        {
                            // Only the risk text is copied over. The change exists only in this
                            // call's in-memory document and is never saved.
                            riskassessnode.InnerText = riskassessnodecustom.InnerText;
                        }

                    }

                    retElement = (XmlElement)xnode;

                }

                    /**For plugins that exist in the CustomAudits.xml, that are RPC Checks
                     * but arent in the audits.xml, they must exist as such that they only correspond
                     * to audits that exist in the file-system - i.e.
                     * they cannot be themselves custom audits.
                    **/
                else if (xnodecustom != null)
                {
                    retElement = (XmlElement)xnodecustom;
                }


            }
            catch (Exception ex)
            {
                // Any load, parse or cast failure is logged, and null is returned.
                Retina.Core.Logging.Log.Logger.TraceEvent(TraceEventType.Error, 0, ex.ToString());
            }
            return retElement;
        }

        private string getDataFolderPath()
        {
            string ret = "";
            // Returns "" when the key can't be opened.
            RegistryKey64 rk = RegistryKey64.LocalMachine.OpenSubKey(@"SOFTWARE\pelsaTro\Retina\5.0\Paths",true);
            if (rk != null)
            {
                ret = (string)rk.GetValue("Data");
            }
            return ret;
        }
    }
}
