// Stand-in for System.Configuration.Configuration as 009 RetinaConfig uses it, for Mono: Mono's
// Configuration.Save writes every section it has loaded anew, and writes a behavior of
// system.serviceModel/behaviors without its extension elements (serviceCredentials ...): the
// scan manager service's configuration would lose its service certificate. Declared in the
// global namespace, this class hides System.Configuration.Configuration from the part's code
// without an edit there. It hands every call on to the configuration, and after Save puts the
// behaviors' elements back from the file as it was, with the service certificate's name that the
// program set.
using System.Configuration;
using System.ServiceModel.Configuration;
using System.Xml;

internal class Configuration
{
    private const string BehaviorsPath = "/configuration/system.serviceModel/behaviors";

    private readonly System.Configuration.Configuration _configuration;
    private BehaviorsSection _behaviors;

    private Configuration(System.Configuration.Configuration configuration)
    {
        _configuration = configuration;
    }

    public static implicit operator Configuration(System.Configuration.Configuration configuration)
    {
        return new Configuration(configuration);
    }

    public string FilePath
    {
        get { return _configuration.FilePath; }
    }

    public AppSettingsSection AppSettings
    {
        get { return _configuration.AppSettings; }
    }

    public ConfigurationSection GetSection(string sectionName)
    {
        ConfigurationSection section = _configuration.GetSection(sectionName);
        if (section is BehaviorsSection)
        {
            _behaviors = (BehaviorsSection)section;
        }
        return section;
    }

    public ConfigurationSectionGroup GetSectionGroup(string sectionGroupName)
    {
        return _configuration.GetSectionGroup(sectionGroupName);
    }

    public void Save()
    {
        var before = new XmlDocument();
        before.Load(FilePath);
        _configuration.Save();
        if (_behaviors == null)
        {
            return;
        }

        var saved = new XmlDocument();
        saved.Load(FilePath);
        foreach (XmlElement behavior in saved.SelectNodes(BehaviorsPath + "/*/behavior[not(*)]"))
        {
            var kept = before.SelectSingleNode(string.Format("{0}/{1}/behavior[@name='{2}']", BehaviorsPath, behavior.ParentNode.Name, behavior.GetAttribute("name")));
            if (kept != null)
            {
                foreach (XmlNode child in kept.ChildNodes)
                {
                    behavior.AppendChild(saved.ImportNode(child, true));
                }
            }
        }
        foreach (ServiceBehaviorElement behavior in _behaviors.ServiceBehaviors)
        {
            var credentials = behavior[typeof(ServiceCredentialsElement)] as ServiceCredentialsElement;
            var certificate = saved.SelectSingleNode(string.Format("{0}/serviceBehaviors/behavior[@name='{1}']/serviceCredentials/serviceCertificate", BehaviorsPath, behavior.Name)) as XmlElement;
            if (credentials != null && certificate != null)
            {
                certificate.SetAttribute("findValue", credentials.ServiceCertificate.FindValue);
            }
        }
        saved.Save(FilePath);
    }
}
