namespace xccdf_main
{
	using System;
	using System.IO;
	using System.Net;
	using System.Net.NetworkInformation;
	using System.Net.Sockets;
	using Microsoft.Win32;

	using pelsaTro.Common;
	using pelsaTro.Common.Helper;
	using Common.Target;
	using xccdf;

	partial class xccdf_main
	{
		/// <summary>
		/// Sets up a target for XCCDF processing. A host whose IPC connection opens (or this machine
		/// when it runs Windows) is a Windows target with its users and groups; any other host is
		/// a Unix target over SSH with the request's credentials, tried in turn. Returns null after
		/// recording the host's status when no credential or connection serves.
		/// </summary>
		static Target TargetInit(string IP, string inputPath, string Profile)
		{
			Target t = null;
			try{
				Log.writeline(2, 1, "Creating Target " + IP);
				bool local = IsTargetLocal(IP);
				if(rsrdoc.rsr.Credentials.Count == 0 && !(local && IsWindows())){
					StatusLog.sAddTargetStatus(IP, StatusLog.TSEnum.TS_ERR_CREDENTIALS, "Error Getting credentials");
					return null;
				}

				WindowsTarget wt = new WindowsTarget();
				wt.IP = IP;
				bool ipc = local && IsWindows();
				string err = "";
				if(!local){
					foreach(global::Common.Credential cred in rsrdoc.rsr.Credentials.Values){
						wt.Username = cred.UserName;
						wt.Password = cred.Password;
						// Impersonation has to be in place before OpenIPC, so it runs under the
						// scan account.
						RetinaDetails.iu.Impersonate();
						int ret;
						try{
							ret = MPR.OpenIPC(wt);
						}catch(Exception e){
							ret = -1;
							err = e.Message;
						}
						if(ret == 0){
							ipc = true;
							break;
						}
						RetinaDetails.iu.Revert();
						err = "Error Making IPC connection: " + ret.ToString() + " " + err;
					}
				}

				if(ipc){
					t = wt;
					wt.GatherTargetInformation();
					RetinaDetails.iu.Revert();
					t.FileFinder = new Oval5.specifics.win.Common.FileFinder(t);
					t.EnvironmentVariableCollector = new Oval5.specifics.win.Common.EnvironmentVariableCollector();
				}
				else{
					UnixTarget ut = new UnixTarget();
					int port = SSHPort();
					StatusLog.TSEnum reason = StatusLog.TSEnum.TS_ERR_IPC;
					foreach(global::Common.Credential cred in rsrdoc.rsr.Credentials.Values){
						try{
							ut.SSH_Session = new SSH(IP, port, cred.UserName, cred.Password, null);
							ut.Username = cred.UserName;
							ut.Password = cred.Password;
							break;
						}catch(Exception e){
							err = "Error Making SSH connection: " + e.Message;
							// the host answered but took none of the credentials
							if(e is Renci.SshNet.Common.SshAuthenticationException)
								reason = StatusLog.TSEnum.TS_ERR_CREDENTIALS;
							Log.writeline(1, 1, "TargetInit: " + IP + " " + err);
						}
					}
					if(ut.SSH_Session == null){
						StatusLog.sAddTargetStatus(IP, reason, err);
						return null;
					}
					t = ut;
					t.FileFinder = new Oval5.specifics.unix.common.FileFinder(t);
					t.EnvironmentVariableCollector = new Oval5.specifics.unix.common.EnvironmentVariableCollector();
				}

				t.IP = IP;
				IPAddress address;
				if(IPAddress.TryParse(IP, out address)){
					t.Address = address;
					t.IPv6 = address.AddressFamily == AddressFamily.InterNetworkV6;
				}
				t.local = local;
				t.docPath = inputPath;
				t.profileName = Profile;
				t.tproc = TargetProcess.XCCDF_PROCESS;
				t.resultsPath = outputDir;
				t.cpe_dictionary = LoadCPEDictionary(inputPath);
			}
			catch(Exception e)
			{
				Log.writeline(1, 1, "TargetInit: err - " + e.ToString());
				StatusLog.sAddTargetStatus(IP, StatusLog.TSEnum.TS_ERR_IPC, e.Message);
				if(t != null)
					t.Dispose();
				return null;
			}
			return t;
		}

		/// <summary>
		/// The port of the targets' SSH servers: HKLM\SOFTWARE\pelsaTro\Retina\5.0 value SSHPort,
		/// else 22.
		/// </summary>
		static int SSHPort()
		{
			using(RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\pelsaTro\Retina\5.0"))
			{
				object port = key == null ? null : key.GetValue("SSHPort");
				return port == null ? 22 : Convert.ToInt32(port);
			}
		}

		static bool IsWindows()
		{
			return Environment.OSVersion.Platform == PlatformID.Win32NT;
		}

		/// <summary>
		/// The target counts as local when its text equals the string form of a unicast address
		/// of one of this machine's IPv4-capable adapters.
		/// </summary>
		static bool IsTargetLocal(string IP)
		{
			foreach(NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
			{
				if(adapter.Supports(NetworkInterfaceComponent.IPv4))
				{
					foreach(UnicastIPAddressInformation utma in adapter.GetIPProperties().UnicastAddresses)
					{
						if(utma.Address.ToString().Equals(IP))
						{
							Log.writeline(2, 1, "Target is local");
							return true;
						}
					}
				}
			}
			Log.writeline(2, 1, "Target is remote");
			return false;
		}

		/// <summary>
		/// The CPE dictionary that comes with the benchmark: the file in its folder whose name holds
		/// "cpe-dictionary" (its OVAL checks are relative to that folder). Null when there is none.
		/// </summary>
		static CPEDictionaryDoc LoadCPEDictionary(string inputPath)
		{
			string dir = Path.GetDirectoryName(inputPath);
			foreach(string f in Directory.GetFiles(dir))
			{
				if(Path.GetFileName(f).ToLower().Contains("cpe-dictionary"))
				{
					xccdf.cpe.ListType list = (xccdf.cpe.ListType)XMLFreeze.Thaw(f, typeof(xccdf.cpe.ListType));
					if(list != null)
						return new CPEDictionaryDoc(dir, list);
				}
			}
			return null;
		}
	}
}
