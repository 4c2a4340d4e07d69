using System.IO;
using System.Reflection;
using System.Xml;
using Microsoft.Win32;
using Xunit;

namespace Security.Tests
{
	public class RetinaConfigHelperTests
	{
		[Fact]
		public void MainOverridesExistingItemsAddsMissingOnesAndReachesTheEngine()
		{
			string config = Path.Combine(Product.Root, "retinaconfig.xml");
			File.WriteAllText(config, "<optionsData application=\"Retina\" version=\"5.0\"><sections>" +
				"<section name=\"centralpolicy\"><items><item name=\"machinename\">old</item></items></section>" +
				"<section name=\"other\"><items><item name=\"interval\">5</item></items></section></sections></optionsData>");
			using (Registry.LocalMachine.CreateSubKey(@"SOFTWARE\pelsaTro\EMS\Agents")) { }
			string log = System.Environment.GetEnvironmentVariable("RETRPC_LOG");
			long before = File.Exists(log) ? new FileInfo(log).Length : 0;

			typeof(RetinaConfigHelper.RetRpcWrapper).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] });

			XmlDocument doc = new XmlDocument();
			doc.Load(config);
			// the existing item is overridden, the missing one is added to its section
			Assert.Equal(System.Environment.MachineName, doc.SelectSingleNode("//section[@name='centralpolicy']/items/item[@name='machinename']").InnerText);
			Assert.Equal("60", doc.SelectSingleNode("//section[@name='centralpolicy']/items/item[@name='interval']").InnerText);
			// an item of another section is left alone
			Assert.Equal("5", doc.SelectSingleNode("//section[@name='other']/items/item[@name='interval']").InnerText);
			using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\pelsaTro\EMS\Agents"))
				Assert.Equal("ENABLED", key.GetValue("Retina"));
			Assert.Contains("RetConfig_t()", File.ReadAllText(log).Substring((int)before));
		}
	}
}
