using System.IO;
using Microsoft.Win32;

namespace Security.Tests
{
	/// <summary>The product folder that the installer stand-in laid out (tests/run-tests.sh), read as the parts read it.</summary>
	public static class Product
	{
		public static string Path(string name)
		{
			using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\pelsaTro\Retina\5.0\Paths"))
				return (string)key.GetValue(name);
		}

		public static string Root { get { return Path("Root"); } }
		public static string Output { get { return Path("Output"); } }

		/// <summary>A new empty folder under the product's Temp folder.</summary>
		public static string NewFolder(string name)
		{
			string dir = System.IO.Path.Combine(Root, "Temp", name + "-" + System.Guid.NewGuid().ToString("N").Substring(0, 8));
			Directory.CreateDirectory(dir);
			return dir;
		}
	}
}
