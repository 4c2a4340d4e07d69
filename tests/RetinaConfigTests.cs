using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using Xunit;

namespace Security.Tests
{
	/// <summary>RetinaConfig.exe run as a user runs it: a copy of its build folder (with Scanner\ holding the scan manager
	/// service and its configuration) per test, under Mono, with the product's registry and its own service and SSL binding state.</summary>
	public class RetinaConfigTests : IDisposable
	{
		readonly string folder = Product.NewFolder("RetinaConfig");
		readonly string certificateName = "Retina Test " + Guid.NewGuid().ToString("N").Substring(0, 8);

		public RetinaConfigTests()
		{
			string build = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "RetinaConfig"));
			foreach (string file in Directory.GetFiles(build, "*", SearchOption.AllDirectories))
			{
				string copy = Path.Combine(folder, file.Substring(build.Length + 1));
				Directory.CreateDirectory(Path.GetDirectoryName(copy));
				File.Copy(file, copy);
			}
		}

		public void Dispose()
		{
			using (var store = new X509Store(StoreName.My, StoreLocation.LocalMachine))
			{
				store.Open(OpenFlags.ReadWrite);
				foreach (var cert in store.Certificates.Find(X509FindType.FindBySubjectName, certificateName, false))
					store.Remove(cert);
			}
		}

		int Run(out string output, params string[] args)
		{
			var info = new ProcessStartInfo("mono", "RetinaConfig.exe " + string.Join(" ", args.Select(a => "\"" + a + "\"")))
			{
				WorkingDirectory = folder, UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardInput = true
			};
			info.EnvironmentVariables["SCM_STATE_PATH"] = Path.Combine(folder, "services");
			info.EnvironmentVariables["HTTPAPI_SSLCERT_PATH"] = Path.Combine(folder, "sslcert");
			using (var process = Process.Start(info))
			{
				output = process.StandardOutput.ReadToEnd();
				process.WaitForExit();
				return process.ExitCode;
			}
		}

		XmlDocument ServiceConfig()
		{
			var doc = new XmlDocument();
			doc.Load(Path.Combine(folder, "Scanner", "Retina.Service.ScanManager.exe.config"));
			return doc;
		}

		string Value(string xpath) { return ServiceConfig().SelectSingleNode(xpath).Value; }
		string Service { get { string f = Path.Combine(folder, "services", "pelsaTroRetinaManagementSvc"); return File.Exists(f) ? File.ReadAllText(f) : "not installed"; } }
		string[] SslBindings { get { string f = Path.Combine(folder, "sslcert"); return File.Exists(f) ? File.ReadAllLines(f) : new string[0]; } }

		void Enable(params string[] switches)
		{
			string output;
			Assert.Equal(0, Run(out output, new[] { "enableservice", "/certificatename", certificateName }.Concat(switches).ToArray()));
			Assert.Contains("Successfully configured Retina management service.", output);
		}

		[Fact]
		public void EnableServiceConfiguresInstallsCertifiesBindsAndStartsTheService()
		{
			Enable("/authtype", "certificate", "/port", "8981");

			Assert.Equal("https://localhost:8981/ScanManager", Value("//service/host/baseAddresses/add/@baseAddress"));
			Assert.Equal("CertificateBinding", Value("//service/endpoint/@bindingConfiguration"));
			Assert.Equal(certificateName, Value("//behavior[@name='ScanManagementServiceBehavior']/serviceCredentials/serviceCertificate/@findValue"));
			Assert.Equal("Running", Service);
			X509Certificate2 cert;
			using (var store = new X509Store(StoreName.My, StoreLocation.LocalMachine))
			{
				store.Open(OpenFlags.ReadOnly);
				cert = store.Certificates.Find(X509FindType.FindBySubjectName, certificateName, false).Cast<X509Certificate2>().Single();
			}
			Assert.StartsWith("CN=" + Environment.MachineName + " Retina Scan Manager CA", cert.Issuer);
			Assert.Equal(new[] { "0.0.0.0:8981 " + cert.Thumbprint }, SslBindings.Select(l => string.Join(" ", l.Split(' ').Take(2))).ToArray());
			Assert.EndsWith(" MY", SslBindings[0]);
		}

		[Fact]
		public void EnableServiceOnAnotherPortMovesTheSslBindingAndKeepsTheAuthentication()
		{
			Enable("/port", "8981");
			Enable("/port", "8982");
			Assert.Single(SslBindings);
			Assert.StartsWith("0.0.0.0:8982 ", SslBindings[0]);
			Assert.Equal("https://localhost:8982/ScanManager", Value("//service/host/baseAddresses/add/@baseAddress"));
			Assert.Equal("WindowsAuthenticationBinding", Value("//service/endpoint/@bindingConfiguration"));
		}

		[Fact]
		public void ExportCertWritesThePfxOfTheConfiguredCertificateWithItsPassword()
		{
			Enable();
			string pfx = Path.Combine(folder, "client.pfx"), output;
			Assert.Equal(0, Run(out output, "exportcert", pfx, "s3cret"));
			var exported = new X509Certificate2(pfx, "s3cret");
			Assert.Equal("CN=" + certificateName, exported.Subject);
			Assert.True(exported.HasPrivateKey);
			Assert.ThrowsAny<CryptographicException>(() => new X509Certificate2(pfx, "wrong"));
		}

		[Fact]
		public void SetPermissionsWritesTheAllowedGroupsAndUsersAndKeepsTheRest()
		{
			string output;
			Assert.Equal(0, Run(out output, "setpermissions", "/allowgroups", "a,b", "/allowusers", "c"));
			Assert.Equal("a,b", Value("//appSettings/add[@key='AuthorizedGroups']/@value"));
			Assert.Equal("c", Value("//appSettings/add[@key='AuthorizedUsers']/@value"));
			Assert.Equal("Retina Scan Manager Server", Value("//serviceCertificate/@findValue"));
		}

		[Fact]
		public void DisableServiceStopsAndRemovesTheServiceAndItsSslBinding()
		{
			Enable("/port", "8981");
			string output;
			Assert.Equal(0, Run(out output, "disableservice"));
			Assert.Contains("Successfully removed Retina management service.", output);
			Assert.Equal("not installed", Service);
			Assert.Empty(SslBindings);
		}

		[Theory]
		[InlineData("Unknown argument: bogus", "bogus")]
		[InlineData("Unknown argument: /bogus", "enableservice", "/bogus", "x")]
		[InlineData("/port argument is not valid for SetPermissions", "setpermissions", "/port", "8981")]
		[InlineData("/port option reqires a valid port number (1-65535)", "enableservice", "/port", "99999")]
		[InlineData("/authtype argument requires Windows or Certificate", "enableservice", "/authtype", "basic")]
		[InlineData("/allowgroups argument requires a following argument.", "setpermissions", "/allowgroups")]
		[InlineData("Missing required certificate options for file path and password.", "exportcert", "file.pfx")]
		[InlineData("Exporting certificate to file.pfx\nCertificate Retina Scan Manager Server was not found.", "exportcert", "file.pfx", "pw")]
		public void RejectedOptionsPrintWhyAndExitWith1(string message, params string[] args)
		{
			string output;
			Assert.Equal(1, Run(out output, args));
			Assert.Equal(message, output.Trim());
		}

		[Fact]
		public void NoArgumentsPrintUsageAndWithoutDotNet35NothingRuns()
		{
			string output;
			Assert.Equal(0, Run(out output));
			Assert.StartsWith("Usage RetinaConfig.exe [enableservice | disableservice | setpermissions | exportcert]", output);

			string key = Path.Combine(Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH"), "LocalMachine", "software", "microsoft", "net framework setup", "ndp", "v3.5");
			Directory.Move(key, key + ".away");
			try { Assert.Equal(1, Run(out output, "setpermissions", "/allowusers", "c")); }
			finally { Directory.Move(key + ".away", key); }
			Assert.StartsWith("Microsoft .NET Framework 3.5 is required", output);
			Assert.Equal("", Value("//appSettings/add[@key='AuthorizedUsers']/@value"));
		}
	}
}
