using System;
using System.Linq;
using System.Xml;
using System.Reflection;
using System.IO;
using System.Runtime.InteropServices;

namespace RetinaConfigHelper
{
	/// <summary>
	/// Applies the embedded default settings onto the installed retinaconfig.xml, stamps the local
	/// machine name, sets two registry values, then calls the native Configure entry point.
	/// </summary>
	class Program
	{
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		static void Main(string[] args)
		{
			string defaultConfigData = @"";		// the default configuration data
			XmlDocument defaultConfig = new XmlDocument();		// the default config XmlDocument
			XmlDocument currentConfig = new XmlDocument();		// the current installed retinaconfig.xml file

			// read in the default configuration from ConfigurationData.xml
			using (Stream configFile = Assembly.GetExecutingAssembly().GetManifestResourceStream("RetinaConfigHelper.ConfigurationData.xml"))
			{
				// If no resource is embedded under exactly this name, the stream is null and this
				// constructor throws, so nothing below runs.
				using (StreamReader reader = new StreamReader(configFile))
				{
					defaultConfigData = reader.ReadToEnd();
				}
			}
			
			// if the default config contains data,
			//  load the default config, as well as the installed retinaconfig.xml,
			//  override some settings in currentConfig from defaultConfig,
			//  and finally write currentConfig to the retinaconfig.xml file
			if (!string.IsNullOrEmpty(defaultConfigData))
			{
				// load current configuration
				string retinaconfig = Path.Combine(Utility.RegistrySetting.GetPath(Utility.eRegistryPath.Root), "retinaconfig.xml");
				// If the Root path is missing from the registry, GetPath returns "" and
				// Path.Combine yields just "retinaconfig.xml", resolved against the working
				// directory. A missing or malformed file throws here, before anything is written.
				currentConfig.Load(retinaconfig);

				// load default configuration
				defaultConfig.LoadXml(defaultConfigData);

				// override some of the currentConfig settings from the defaultConfig settings
				XmlNodeList defaultSections = defaultConfig.SelectNodes("optionsData/sections/section");
				// With no matching sections nothing is overridden, but the machine name, save and
				// registry steps still run.
				if (defaultSections != null)
				{
					foreach (XmlNode section in defaultSections)
					{
						// Every default section needs a name attribute; without one this throws
						// and the installed file is left unsaved.
						string sectionName = section.Attributes["name"].Value;
						XmlNodeList items = section.SelectNodes("items/item");
						if (items != null)
						{
							// Items are applied in document order, so if a name repeats within a
							// section, the later default wins.
							foreach (XmlNode item in items)
							{
								// NOTE: only need to override according to the below xpath query's.
								//        it was determined what exact nodes needed to be changed.
								//        however, the overrideData function will add new item nodes if need be
								overrideData(sectionName, item, currentConfig);
							}
						}
					}
				}
				// Runs after the defaults so the local machine name replaces any machinename value
				// they supplied for centralpolicy.
				overrideMachineName(currentConfig);

				// save currentConfig (Retinaconfig.xml)
				currentConfig.Save(Path.Combine(Utility.RegistrySetting.GetPath(Utility.eRegistryPath.Root), "retinaconfig.xml"));
                // overriding registry settings
                setEventsClientRegistry();
                // Runs last, after the file is saved and both registry values are written.
                RetRpcWrapper.Configure();
			}
		}

        /// <summary>
        /// override some of the currentConfig settings from the defaultConfig settings
        /// </summary>
        /// <param name="itemNode">item node within the defaultConfig</param>
        /// <param name="currentConfig">current (to be updated) config XmlDocument</param>
        private static void overrideData(string sectionName, XmlNode itemNode, XmlDocument currentConfig)
        {
            // get the data from the default item node
            string itemName = itemNode.Attributes["name"].Value;
            // InnerText flattens the item, so only its text is copied and any child elements are
            // dropped.
            string itemData = itemNode.InnerText;

            // find the current section
            string xpath = "optionsData/sections/section[@name='" + sectionName + "']";
            // Names are placed inside single quotes in the XPath; a name containing an apostrophe
            // makes the expression invalid and the call throws.
            XmlNode currentSection = currentConfig.SelectSingleNode(xpath);
            // Sections that are missing from the installed file are never created, so their
            // default items are skipped.
            if (currentSection != null)
            {
                // find the current item within the current section
                XmlNode currentItem = currentSection.SelectSingleNode("items/item[@name='" + itemName + "']");
                // Only the first item with this name is matched; later duplicates in the installed
                // file keep their old values.
                if (currentItem == null)
                {
                    // add the node, since it does not exist
                    XmlElement newItem = currentConfig.CreateElement("item");
                    newItem.SetAttribute("name", itemName);
                    newItem.InnerText = itemData;
                    // The section must already have an items child; otherwise this lookup returns
                    // null and AppendChild throws.
                    currentSection.SelectSingleNode("items").AppendChild(newItem);
                }
                else
                {
                    // override the value
                    currentItem.InnerText = itemData;
                }
            }
        }

		/// <summary>
		/// override the central policy machine name  value with the local machine name
		/// </summary>
		/// <param name="currentConfig">current (to be updated) config XmlDocument</param>
		private static void overrideMachineName(XmlDocument currentConfig)
		{
			// find the current central policy section
			string xpath = "optionsData/sections/section[@name='centralpolicy']";
			// Same lookup-or-append pattern as overrideData; without a centralpolicy section the
			// file is left unchanged.
			XmlNode currentSection = currentConfig.SelectSingleNode(xpath);
			if (currentSection != null)
			{
				// find the current item within the current section
				XmlNode currentItem = currentSection.SelectSingleNode("items/item[@name='machinename']");
				if (currentItem == null)
				{
					// add the node, since it does not exist
					XmlElement newItem = currentConfig.CreateElement("item");
					newItem.SetAttribute("name", "machinename");
					newItem.InnerText = Environment.MachineName;
					currentSection.SelectSingleNode("items").AppendChild(newItem);
				}
				else
				{
					// override the value
					currentItem.InnerText = Environment.MachineName;
				}
			}
		}

        // Persists enable value for events client in HKLM
        private static void setEventsClientRegistry()
        {
            {
                // Opened writable, so this needs write access under HKLM. A missing key is
                // skipped, never created.
                Microsoft.Win32.RegistryKey registryKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\pelsaTro\\EMS\\Agents", true);
                if (registryKey != null)
                {
                    registryKey.SetValue("Retina", "ENABLED");
                }
            }

            {
                Microsoft.Win32.RegistryKey registryKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\pelsaTro\\EMS\\Client", true);
                if (registryKey != null)
                {
                    registryKey.SetValue("Mode", "PP");
                }
            }

        }
    }
    public class RetRpcWrapper
    {
        [DllImportAttribute("../scanner/retrpc_c.dll", EntryPoint = "_RetStartScan_t@4", CharSet = CharSet.Ansi, BestFitMapping = false, ThrowOnUnmappableChar = true)]
        public static extern int StartScan(IntPtr scanName);

        [DllImportAttribute("../scanner/retrpc_c.dll", EntryPoint = "_RetStopScan_t@4", CharSet = CharSet.Ansi, BestFitMapping = false, ThrowOnUnmappableChar = true)]
        public static extern int StopScan(IntPtr scanName);

        [DllImportAttribute("../scanner/retrpc_c.dll", EntryPoint = "_RetPauseScan_t@4", CharSet = CharSet.Ansi, BestFitMapping = false, ThrowOnUnmappableChar = true)]
        public static extern int PauseScan(IntPtr scanName);

        [DllImportAttribute("../scanner/retrpc_c.dll", EntryPoint = "_RetUnPauseScan_t@4", CharSet = CharSet.Ansi, BestFitMapping = false, ThrowOnUnmappableChar = true)]
        public static extern int ResumeScan(IntPtr scanName);

        [DllImportAttribute("../scanner/retrpc_c.dll", EntryPoint = "_RetStopSchedule_t@4", CharSet = CharSet.Ansi, BestFitMapping = false, ThrowOnUnmappableChar = true)]
        public static extern int StopSchedule(IntPtr scanName);

        [DllImportAttribute("../scanner/retrpc_c.dll", EntryPoint = "_RetConfig_t@0", CharSet = CharSet.Ansi, BestFitMapping = false, ThrowOnUnmappableChar = true)]
        public static extern int Configure();

        [DllImportAttribute("../scanner/retrpc_c.dll", EntryPoint = "_RetModifySchedule_t@4", CharSet = CharSet.Ansi, BestFitMapping = false, ThrowOnUnmappableChar = true)]
        public static extern int ModifySchedule(IntPtr scanName);

        [DllImportAttribute("../scanner/retrpc_c.dll", EntryPoint = "_RetDelCredentials_t@4", CharSet = CharSet.Ansi, BestFitMapping = false, ThrowOnUnmappableChar = true)]
        public static extern int DeleteCredential(IntPtr userName);

        [DllImportAttribute("../scanner/retrpc_c.dll", EntryPoint = "_RetSetCredentials_t@4", CharSet = CharSet.Ansi, BestFitMapping = false, ThrowOnUnmappableChar = true)]
        public static extern int SetCredential(IntPtr credential);

        [DllImportAttribute("../scanner/retrpc_c.dll", EntryPoint = "_RetClean_t@4", CharSet = CharSet.Ansi, BestFitMapping = false, ThrowOnUnmappableChar = true)]
        public static extern int Clean(uint flags);

        [DllImportAttribute("../scanner/retrpc_c.dll", EntryPoint = "_RetGetJobStatus_t@4", CharSet = CharSet.Ansi, BestFitMapping = false, ThrowOnUnmappableChar = true)]
        public static extern int GetJobStatus(IntPtr scanName);

        /// <summary>
        /// scanName is passed by reference so the native side can write a pointer back into it.
        /// </summary>
        [DllImportAttribute("../scanner/retrpc_c.dll", EntryPoint = "_RetGetJobEntryByIndex@8", CharSet = CharSet.Ansi, BestFitMapping = false, ThrowOnUnmappableChar = true)]
        public static extern int RetGetJobEntryByIndex(int index, ref IntPtr scanName);

        [DllImportAttribute("../scanner/retrpc_c.dll", EntryPoint = "_RetGetEngineStatus_t@0", CharSet = CharSet.Ansi, BestFitMapping = false, ThrowOnUnmappableChar = true)]
        public static extern int GetEngineStatus();
    }

    public struct ASDF
    {
        public IntPtr UserName;
        public IntPtr Password;
    }

    /// <summary>
    /// ByValTStr embeds fixed 128-character buffers inline. With the default Ansi struct charset
    /// each field is 128 bytes, one of them for the terminator, giving 384 bytes in all.
    /// </summary>
    public struct TEST_REM_ARGS
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public String IPAddress;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public String Password;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public String AgentName;
    }

    /// <summary>
    /// Sequential layout gives 4 + 128 + 128 = 260 bytes.
    /// </summary>
    public struct FIXIT_ARGS
    {
        public Int32 AuditID;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public String Host;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public String Creds;
    }
}
