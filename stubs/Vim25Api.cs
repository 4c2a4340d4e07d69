// Stand-in for the VMware vSphere SDK web-service proxy (Vim25Api, not served) and the ESX host
// behind it, with only the members that 003's VMTarget calls. The host is described by the XML
// file named by VIM_HOST_FILE:
//   <esx version="5.5.0" build="1331820" user="root" password="...">
//     <host name="esx1"><bulletin>ESXi550-201312401-BG</bulletin>...</host>...
//   </esx>
// Without that file the host can't be reached (a WebException, as for a host that is down). Login
// checks the account; the patch query of a host answers its bulletins in esxupdate's XML form.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Xml.Linq;

namespace Vim25Api
{
    public class ManagedObjectReference
    {
        public string type;
        public string Value;
    }

    public class AboutInfo
    {
        public string version;
        public string build;
    }

    public class ServiceContent
    {
        public AboutInfo about;
        public ManagedObjectReference sessionManager;
        public ManagedObjectReference propertyCollector;
        public ManagedObjectReference viewManager;
        public ManagedObjectReference rootFolder;
    }

    public class SelectionSpec
    {
        public string name;
    }

    public class TraversalSpec : SelectionSpec
    {
        public string type;
        public string path;
        public bool skip;
    }

    public class ObjectSpec
    {
        public ManagedObjectReference obj;
        public bool skip;
        public SelectionSpec[] selectSet;
    }

    public class PropertySpec
    {
        public string type;
        public bool all;
        public bool allSpecified;
        public string[] pathSet;
    }

    public class PropertyFilterSpec
    {
        public PropertySpec[] propSet;
        public ObjectSpec[] objectSet;
    }

    public class DynamicProperty
    {
        public object val;
    }

    public class ObjectContent
    {
        public DynamicProperty[] propSet;
    }

    public enum TaskInfoState
    {
        queued,
        running,
        success,
        error
    }

    public class TaskInfo
    {
        public TaskInfoState state;
        public bool cancelable;
        public object result;
    }

    public class HostPatchManagerResult
    {
        public string xmlResult;
    }

    public class HostConfigManager
    {
        public ManagedObjectReference patchManager;
    }

    public class VimService : IDisposable
    {
        private XElement _host;
        private bool _loggedIn;

        public string Url { get; set; }

        public CookieContainer CookieContainer { get; set; }

        private static ManagedObjectReference Mor(string type, string value)
        {
            return new ManagedObjectReference { type = type, Value = value };
        }

        public ServiceContent RetrieveServiceContent(ManagedObjectReference serviceInstance)
        {
            string file = Environment.GetEnvironmentVariable("VIM_HOST_FILE");
            if (string.IsNullOrEmpty(file) || !System.IO.File.Exists(file))
            {
                throw new WebException("Unable to connect to the remote server " + Url, WebExceptionStatus.ConnectFailure);
            }
            _host = XElement.Load(file);
            return new ServiceContent
            {
                about = new AboutInfo { version = (string)_host.Attribute("version"), build = (string)_host.Attribute("build") },
                sessionManager = Mor("SessionManager", "SessionManager"),
                propertyCollector = Mor("PropertyCollector", "propertyCollector"),
                viewManager = Mor("ViewManager", "ViewManager"),
                rootFolder = Mor("Folder", "group-d1")
            };
        }

        public object Login(ManagedObjectReference sessionManager, string userName, string password, string locale)
        {
            if (_host == null || userName != (string)_host.Attribute("user") || password != (string)_host.Attribute("password"))
            {
                throw new InvalidOperationException("Cannot complete login due to an incorrect user name or password.");
            }
            _loggedIn = true;
            return userName;
        }

        public void Logout(ManagedObjectReference sessionManager)
        {
            _loggedIn = false;
        }

        private void CheckSession()
        {
            if (!_loggedIn)
            {
                throw new InvalidOperationException("The session is not authenticated.");
            }
        }

        public ManagedObjectReference CreateContainerView(ManagedObjectReference viewManager, ManagedObjectReference container, string[] type, bool recursive)
        {
            CheckSession();
            return Mor("ContainerView", "session[view]" + string.Join(",", type));
        }

        public ManagedObjectReference QueryHostPatch_Task(ManagedObjectReference patchManager, object spec)
        {
            CheckSession();
            return Mor("Task", "task-" + patchManager.Value);
        }

        public void CancelTask(ManagedObjectReference task)
        {
            CheckSession();
        }

        /// <summary>
        /// The hosts of a container view (their configManager), or a patch task's info.
        /// </summary>
        public ObjectContent[] RetrieveProperties(ManagedObjectReference propertyCollector, PropertyFilterSpec[] specSet)
        {
            CheckSession();
            List<ObjectContent> result = new List<ObjectContent>();
            foreach (PropertyFilterSpec spec in specSet)
            {
                foreach (ObjectSpec os in spec.objectSet)
                {
                    if (os.obj.type == "ContainerView")
                    {
                        foreach (XElement host in _host.Elements("host"))
                        {
                            string name = (string)host.Attribute("name");
                            result.Add(new ObjectContent
                            {
                                propSet = new[] { new DynamicProperty {
                                    val = new HostConfigManager { patchManager = Mor("HostPatchManager", name) } } }
                            });
                        }
                    }
                    else if (os.obj.type == "Task")
                    {
                        string name = os.obj.Value.Substring("task-".Length);
                        XElement host = _host.Elements("host").FirstOrDefault(h => (string)h.Attribute("name") == name);
                        TaskInfo info = new TaskInfo { state = host == null ? TaskInfoState.error : TaskInfoState.success };
                        if (host != null)
                        {
                            XElement response = new XElement("esxupdate-response",
                                host.Elements("bulletin").Select(b => new XElement("bulletin", new XElement("id", b.Value))));
                            info.result = new HostPatchManagerResult { xmlResult = response.ToString() };
                        }
                        result.Add(new ObjectContent { propSet = new[] { new DynamicProperty { val = info } } });
                    }
                }
            }
            return result.ToArray();
        }

        public void Dispose()
        {
            _host = null;
            _loggedIn = false;
        }
    }
}
