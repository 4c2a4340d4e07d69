using System;
using System.Collections.Generic;
using System.Net;
using Vim25Api;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using System.Threading;
using pelsaTro.Common;

namespace Common.Target
{
    /// <summary>
    /// Target backed by a VMware VI web service endpoint. Connect must succeed before Patches,
    /// Build or Version are read, because they use the service content it fetches.
    /// </summary>
    public class VMTarget : Target
    {
        #region Private data members

        private VimService m_service;
        private ServiceContent m_serviceContent;
        private ManagedObjectReference m_svcRef;
        private bool m_triedPatches;
        private List<string> m_patches;

        #endregion

        #region Class constructor and setup code

        /// <summary>
        /// Constructor.
        /// </summary>
        public VMTarget()
            : base()
        {
            m_service = null;
            m_serviceContent = null;
            m_triedPatches = false;
            m_patches = null;

            // Fixed reference to the ServiceInstance object, which RetrieveServiceContent starts
            // from before any login.
            m_svcRef = new ManagedObjectReference();
            m_svcRef.type = "ServiceInstance";
            m_svcRef.Value = "ServiceInstance";

            // The handler is registered on ServicePointManager, so it applies to every HTTPS
            // request made through it in the process, not only this target.
            System.Net.ServicePointManager.ServerCertificateValidationCallback += new System.Net.Security.RemoteCertificateValidationCallback(VMTarget.CheckSecurity);
        }

        /// <summary>
        /// Certificate validation callback used by the Vim Web Service proxy.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="cert">Certificate.</param>
        /// <param name="chain">Certificate chain.</param>
        /// <param name="errors">SSL policy errors.</param>
        /// <returns>Status of the validation.</returns>
        public static bool CheckSecurity(object sender,
             System.Security.Cryptography.X509Certificates.X509Certificate cert,
             System.Security.Cryptography.X509Certificates.X509Chain chain,
             System.Net.Security.SslPolicyErrors errors)
        {
            // A certificate is accepted only when there are no SSL policy errors at all.
            return errors == System.Net.Security.SslPolicyErrors.None;
        }

        #endregion

        #region Login and logout of the SOAP service

        /// <summary>
        /// Connect to the specified VMware end point.
        /// </summary>
        /// <param name="url">URL of the VMware VI web service end point.</param>
        /// <param name="username">Username.</param>
        /// <param name="password">Password.</param>
        public void Connect(string url, string username, string password)
        {
            // Reconnecting logs out of any existing session first, so only one session is held at
            // a time.
            if (null != m_service)
            {
                Disconnect();
            }

            m_service = new VimService();
            m_service.Url = url;
            // The session cookie set by Login is kept in this container and sent on every later
            // call.
            m_service.CookieContainer = new CookieContainer();

            try
            {
                // Service content supplies the session manager, property collector and view
                // manager used by all later calls.
                m_serviceContent = m_service.RetrieveServiceContent(m_svcRef);
                m_service.Login(
                    m_serviceContent.sessionManager,
                    username, password, null);
            }
            catch (Exception e)
            {
                // On failure the fields are cleared so the target reads as disconnected, and the
                // exception goes on to the caller.
                m_service.Dispose();
                m_service = null;
                m_serviceContent = null;

                throw e;
            }
        }

        /// <summary>
        /// Disconnect from the is VMware end point.
        /// </summary>
        public void Disconnect()
        {
            if (null != m_service)
            {
                // Logout needs the session manager from the service content, so it runs before
                // both fields are cleared.
                m_service.Logout(m_serviceContent.sessionManager);
                m_service.Dispose();

                m_service = null;
                m_serviceContent = null;
            }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Dispose of this object.
        /// </summary>
        public override void Dispose()
        {
            Disconnect();
        }

        #endregion

        #region Methods to check on VMware host system

        public override void GatherTargetInformation()
        {
        }
        public override void Init()
        {
        }
        public override void GetTargetNetworkInterfaces()
        {
        }
        public override void GetTargetSystemInformation()
        {
        }
        /// <summary>
        /// Wrapper round RetrieveProperties. Gets all properties of an
        /// object referred to by a managed object reference.
        /// </summary>
        /// <param name="mor">Managed object reference.</param>
        /// <param name="properties">List of properties to query.</param>
        /// <returns>Array containing the results of the query.</returns>
        private ObjectContent[] GetObjectProperties(
            ManagedObjectReference mor,
            string[] properties)
        {
            // A null reference yields null without calling the server.
            if (null == mor)
            {
                return null;
            }

            // setup for getting ObjectContent for the managed object
            PropertyFilterSpec pfs = new PropertyFilterSpec();
            pfs.propSet = new PropertySpec[1];
            pfs.propSet[0] = new PropertySpec();
            // With no property names, all properties are requested; otherwise only those in
            // pathSet. allSpecified must match, or the flag is not sent in the SOAP request.
            pfs.propSet[0].all = (null == properties || properties.Length == 0);
            pfs.propSet[0].allSpecified = pfs.propSet[0].all;
            pfs.propSet[0].type = mor.type;
            pfs.propSet[0].pathSet = properties;            // query only the requested properties

            pfs.objectSet = new ObjectSpec[1];
            pfs.objectSet[0] = new ObjectSpec();
            pfs.objectSet[0].obj = mor;
            // skip = false keeps the object itself in the results.
            pfs.objectSet[0].skip = false;

            // retrieve the actual content of the managed object. Its values - in an ObjectContent object - are
            // typically requested and cached in a local, "shadow" memory when a managed entity
            // is first created. RetrieveProperties is the vSphere web service API that refreshes those local,
            // shadow memory and returns an array of properties.
            //
            // We do not need to do explicit session validation since this is handled transparently by the SDK.
            // In the cases of session not authenticated (i.e., session has not logged in correctly or session has
            // timed out), the SDK libraries throw the NotAuthenticatedFaultMsg webservice exception, which is caught
            // in the sample apps. (If you are not using SDK, the NotAuthenticatedFaultMsg exception can be thrown
            // during the call to RetrieveProperties, which is why it is shown in the method signature of the call.)
            return m_service.RetrieveProperties(
                                    m_serviceContent.propertyCollector,
                                    new PropertyFilterSpec[] { pfs });
        }

        /// <summary>
        /// Helper method to get the specified property from the object represented by the
        /// managed object reference passed in.
        /// </summary>
        /// <param name="mor">Managed object reference.</param>
        /// <param name="propertyName">Name of the managed object.</param>
        /// <returns>Object representing the result of the query.</returns>
        private System.Object GetDynamicProperty(
            ManagedObjectReference mor,
            string propertyName)
        {
            // Only the first returned object and its first property are read, which matches the
            // single name passed in.
            ObjectContent[] objContent = GetObjectProperties(mor, new String[] { propertyName });
            System.Object propertyValue = null;

            if (null != objContent)
            {
                DynamicProperty[] dynaProps = objContent[0].propSet;
                if (null != dynaProps)
                {
                    System.Object dynaPropsVal = dynaProps[0].val;

                    string type = dynaPropsVal.GetType().FullName;
                    propertyValue = dynaPropsVal;
                }
            }

            // Null when the reference is null or the server returns no content or no properties.
            return propertyValue;
        }

        /// <summary>
        /// Query the managed object reference passed in for patch IDs, and wait until the job completes.
        /// </summary>
        /// <param name="moPatchManager">Managed object reference to the patch manager object.</param>
        /// <returns>List of patch IDs, or null if no patches where found.</returns>
        private List<string> QueryPatchManager(ManagedObjectReference moPatchManager)
        {
            // Tell the VI API that we want to get the list of patches. The returned object
            // will have its XmlResult property set to NULL until the job finishes.
            ManagedObjectReference moJobInfo =
                m_service.QueryHostPatch_Task(moPatchManager, null);

            // Poll the TaskInfo object until the refId property is set it's not a string when we run
            // out of waiting.
            TaskInfo taskinfo = null;
            // waitCount lives outside the loop so the timeout check can see whether all 10 polls
            // ran. With a one-second sleep, the task gets about 10 seconds to finish.
            int waitCount = 0;
            for (waitCount = 0; waitCount < 10; ++waitCount)
            {
                taskinfo = (TaskInfo)GetDynamicProperty(moJobInfo, "info");

                // Any state other than error or success keeps polling.
                if (taskinfo.state == TaskInfoState.error || taskinfo.state == TaskInfoState.success)
                {
                    break;
                }

                Thread.Sleep(1000);
            }

            // Did we time out?
            if (waitCount == 10)
            {
                // Reached only when no poll saw error or success.
                pelsaTro.Common.Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, String.Format("VMTarget({0}): Patch query timeout.", IP));

                // Cancel the QueryHostPatch_Task if it's possible to do for this task.
                if (taskinfo.cancelable)
                {
                    // Cancellation is attempted only when the server reports the task as
                    // cancelable.
                    m_service.CancelTask(moJobInfo);
                }
                return null;
            }

            // Ran out of chances before the result was ready?
            if (taskinfo.state == TaskInfoState.error)
            {
                // An error state is logged and reported as null.
                pelsaTro.Common.Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, String.Format("VMTarget({0}): Patch query error.", IP));
                return null;
            }

            // Parse out all of the patch IDs from the returned XML doc.
            HostPatchManagerResult hostPatchResult = (HostPatchManagerResult)taskinfo.result;
            // A missing or empty XML result counts as no patches.
            if (null == hostPatchResult || null == hostPatchResult.xmlResult || 0 == hostPatchResult.xmlResult.Length)
            {
                return null;
            }

            List<string> installedPatches = new List<string>();
            StringReader sr = new StringReader(hostPatchResult.xmlResult);
            XmlReaderSettings settings = new XmlReaderSettings();
            // DTDs are ignored and no resolver is set, so the returned XML cannot pull in external
            // entities.
            settings.DtdProcessing = DtdProcessing.Ignore;
            settings.XmlResolver = null;
            XPathDocument doc = new XPathDocument(XmlReader.Create(sr, settings));
            XPathNavigator navigator = doc.CreateNavigator();

            // Each bulletin id under the esxupdate-response root becomes one patch ID. Any other
            // layout yields no matches and so a null result.
            XPathExpression expr = navigator.Compile("/esxupdate-response/bulletin/id");
            XPathNodeIterator iter = navigator.Select(expr);

            while (iter.MoveNext())
            {
                installedPatches.Add(iter.Current.Value);
            }

            // Make sure that at least one patch was returned so that we can distinguish that case
            // from any failure within the query.
            if (installedPatches.Count <= 0)
            {
                return null;
            }

            return installedPatches;
        }

        /// <summary>
        /// Runs the API to get all of the hosts in this VMware vCenter, then all the patches on each hosts.
        /// We combine all of the patches from all of the hosts into a single result set.
        /// </summary>
        /// <returns>List of combined patches from all hosts, or null if something went wrong.</returns>
        private List<string> GetPatches()
        {
            List<string> allPatches = new List<string>();

            // Create a view of the vim.HostSystem type for all hosts on this vCenter.
            ManagedObjectReference hostViewType = m_serviceContent.viewManager;
            string[] modelType = { "HostSystem" };

            // The last argument (true) makes the view recursive from the root folder, so hosts in
            // nested folders and clusters are included.
            ManagedObjectReference viewRef =
                m_service.CreateContainerView(hostViewType, m_serviceContent.rootFolder, modelType, true);

            // Select object for view reference
            ObjectSpec os = new ObjectSpec();
            os.obj = viewRef;
            // skip = true leaves the view object itself out of the results. Only the hosts reached
            // through its view property come back.
            os.skip = true;

            TraversalSpec ts = new TraversalSpec();
            ts.name = "traverseEntities";
            ts.path = "view";
            ts.skip = false;
            ts.type = "ContainerView";
            os.selectSet = new TraversalSpec[] { ts };

            // Set the properties of the host systems that we want which are the hosts name
            // and the hosts patch manager object.
            PropertySpec propSpec = new PropertySpec();
            propSpec.type = "HostSystem";
            // Only configManager is requested, so each host's propSet holds at most that one
            // property.
            propSpec.pathSet = new string[] { "configManager" };

            PropertyFilterSpec propFilterSpec = new PropertyFilterSpec();
            propFilterSpec.objectSet = new ObjectSpec[] { os };
            propFilterSpec.propSet = new PropertySpec[] { propSpec };

            PropertyFilterSpec[] propFilterSpecs = { propFilterSpec };

            // Now get all of the host systems on this vCenter along with their
            // patch manager objects.
            ManagedObjectReference propertyCollector = m_serviceContent.propertyCollector;
            ObjectContent[] hostList = m_service.RetrieveProperties(propertyCollector, propFilterSpecs);

            if (null == hostList)
            {
                return null;
            }

            // For each host, we should have a configManager property which is the managed
            // object reference to the patch manager (if it exists).  If it came back as null,
            // then there is no patch manager object.
            foreach (ObjectContent oc in hostList)
            {
                // Hosts that returned no properties are skipped.
                if (null == oc.propSet || 0 == oc.propSet.Length)
                {
                    continue;
                }

                // propSet[0] is configManager, since it is the only property requested.
                DynamicProperty dp = oc.propSet[0];
                HostConfigManager configMgr = (HostConfigManager)dp.val;
                if (null == configMgr || null == configMgr.patchManager)
                {
                    continue;
                }

                // Query the patch manager to get a list of patches.
                List<string> newPatches = QueryPatchManager(configMgr.patchManager);

                // If the patches where returned, combine them together.
                if (null != newPatches)
                {
                    // Lists are concatenated with no de-duplication. A patch on three hosts
                    // appears three times.
                    foreach (string patch in newPatches)
                    {
                        allPatches.Add(patch);
                    }
                }
            }

            // Make sure that at least one patch was returned so that we can distinguish
            // that case from a general failure.
            if (allPatches.Count <= 0)
            {
                return null;
            }

            return allPatches;
        }

        /// <summary>
        /// Public method for the Patches property.
        /// </summary>
        public List<string> Patches
        {
            get
            {
                // The lookup runs at most once per target. Later reads return the stored result,
                // including null from a failed or empty query.
                if (m_triedPatches)
                {
                    return m_patches;
                }

                // Set before the call so that an exception also counts as tried and is not
                // retried.
                m_triedPatches = true;

                // Protect this call, since it is not called from XCCDFProfile we may
                // not know about the failure if we don't catch it.
                try
                {
                    m_patches = GetPatches();
                }
                catch (Exception e)
                {
                    pelsaTro.Common.Log.Logger.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, String.Format("VMTarget({0}): VMware API Exception: {1}", IP, e.ToString()));
                    // After an exception m_patches stays null, and later reads return that null.
                    return null;
                }

                return m_patches;
            }
        }

        /// <summary>
        /// Public method for the build number of the vCenter.
        /// </summary>
        public string Build
        {
            get
            {
                // Reads the service content fetched by Connect, so it throws if Connect has not
                // succeeded.
                return m_serviceContent.about.build;
            }
        }

        /// <summary>
        /// Public method for the build version of the vCenter.
        /// </summary>
        public string Version
        {
            get
            {
                return m_serviceContent.about.version;
            }
        }
        #endregion
    }
}
