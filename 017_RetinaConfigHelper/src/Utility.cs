using Microsoft.Win32;
using System.IO;

namespace RetinaConfigHelper
{
	class Utility
	{
		/// <summary>
		/// various registry paths
		/// </summary>
		public enum eRegistryPath
		{
			/// <summary>
			/// Member names are used verbatim as registry value names, so renaming one changes
			/// which value is read.
			/// </summary>
			Config = 0,
			Data = 1,
			Groups = 2,
			Jobs = 3,
			Logs = 4,
			Output = 5,
			Requests = 6,
			Root = 7,
			ScanRequests = 8
		};

		/// <summary>
		/// possible group files
		/// </summary>
		public enum eGroupFile
		{
			Audit = 0,
			Address = 1,
			Port = 2
		};

		/// <summary>
		/// registry settings and functions to read them
		/// </summary>
		public class RegistrySetting
		{
			/// <summary>
			/// given a registry path type,
			///  use the Microsoft.Win32.Registry class to get the correct value
			/// </summary>
			/// <param name="registyPath">registry path type</param>
			/// <returns>a path to the registry path type</returns>
			public static string GetPath(eRegistryPath registyPath)
			{
				string path = "";
				RegistryKey registryKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\pelsaTro\\Retina\\5.0\\Paths", false);
				// If the key exists but lacks the value, path becomes null rather than "". A value
				// that is not a string makes the cast throw.
				if (registryKey != null)
					path = (string)registryKey.GetValue(registyPath.ToString());

				return path;
			}

			/// <summary>
			/// given a groupFile type
			///  return the correct file path
			/// </summary>
			/// <param name="groupFile">group file type</param>
			/// <returns>the path to the group file type</returns>
			public static string GetGroupFilePath(eGroupFile groupFile)
			{
				// The file name is the bare enum name, with no extension (Audit gives Groups path
				// + "Audit").
				return Path.Combine(RegistrySetting.GetPath(eRegistryPath.Groups), groupFile.ToString());
			}
		}
	}
}
