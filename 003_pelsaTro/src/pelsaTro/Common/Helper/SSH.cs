using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Threading.Tasks;
using Renci.SshNet;

namespace pelsaTro.Common.Helper
{
    /// <summary>
    /// The SSH session to a Unix target or a network device, on SSH.NET. The session signs in when
    /// it is made; a failed sign-in is logged and thrown.
    /// DoCommand's mode is a set of bits:
    ///   MODE_SUDO (0x01)   run the command through sudo when the account is not root (see CheckForSUDO);
    ///   MODE_STDERR (0x02) append the command's error output to its output;
    ///   0x10 (a device's command), MODE_EXEC (0x20) run the command on an exec channel (the plain form);
    ///   MODE_SHELL (0x40)  type the text into an interactive shell ("\r" ends each line, as a
    ///                      device's CLI takes it) and read all output until the shell closes.
    /// A command's return is its exit status, so 0 means success; ERR_FAILED means it could not run.
    /// </summary>
    public class SSH : IDisposable
    {
        public const uint MODE_SUDO = 0x01;
        public const uint MODE_STDERR = 0x02;
        public const uint MODE_EXEC = 0x20;
        public const uint MODE_SHELL = 0x40;

        public const uint ERR_FAILED = 0xFFFFFFFF;
        public const uint ERR_TIMEOUT = 0xFFFFFFFE;

        private SshClient _client;
        private string _host;
        private bool? _isRoot;
        private bool? _haveSudo;

        /// <summary>
        /// Signs in with the private key file when one is given, and with the password when one is given.
        /// </summary>
        public SSH(string host, int port, string user, string password, string privateKeyFile)
        {
            _host = host;
            CommandMode = MODE_EXEC;
            List<AuthenticationMethod> methods = new List<AuthenticationMethod>();
            if (!string.IsNullOrEmpty(privateKeyFile))
            {
                methods.Add(new PrivateKeyAuthenticationMethod(user, new PrivateKeyFile(privateKeyFile)));
            }
            if (password != null)
            {
                methods.Add(new PasswordAuthenticationMethod(user, password));
            }
            _client = new SshClient(new ConnectionInfo(host, port, user, methods.ToArray()));
            try
            {
                _client.Connect();
                Log.writeline(Log.LogArea.LogEngine, TraceLevel.Info, String.Format("SSH({0}): connected as {1}", host, user));
            }
            catch (Exception e)
            {
                Log.writeline(Log.LogArea.LogEngine, TraceLevel.Error, String.Format("SSH({0}): cannot sign in as {1}: {2}", host, user, e.Message));
                _client.Dispose();
                _client = null;
                throw;
            }
        }

        /// <summary>The mode that the collectors' plain commands use.</summary>
        public uint CommandMode { get; set; }

        /// <summary>Seconds that DoCommand waits for a command.</summary>
        private const int Timeout = 120;

        public uint DoCommand(string cmd, uint mode, out string output)
        {
            output = null;
            return DoCommandWithTimeout(cmd, mode, Timeout, ref output);
        }

        public uint DoCommandWithTimeout(string cmd, uint mode, int seconds, ref string output)
        {
            try
            {
                if ((mode & MODE_SHELL) != 0)
                {
                    return shell(cmd, seconds, ref output);
                }
                string text = cmd;
                if ((mode & MODE_SUDO) != 0 && !IsRoot())
                {
                    text = "sudo -n sh -c " + quote(cmd);
                }
                using (SshCommand c = _client.CreateCommand(text))
                {
                    c.CommandTimeout = TimeSpan.FromSeconds(seconds);
                    c.Execute();
                    output = c.Result;
                    if ((mode & MODE_STDERR) != 0)
                    {
                        output += c.Error;
                    }
                    return c.ExitStatus.HasValue ? (uint)c.ExitStatus.Value : ERR_FAILED;
                }
            }
            catch (Renci.SshNet.Common.SshOperationTimeoutException)
            {
                Log.writeline(Log.LogArea.LogEngine, TraceLevel.Error, String.Format("SSH({0}): '{1}' timed out after {2}s", _host, cmd, seconds));
                return ERR_TIMEOUT;
            }
            catch (Exception e)
            {
                Log.writeline(Log.LogArea.LogEngine, TraceLevel.Error, String.Format("SSH({0}): '{1}' failed: {2}", _host, cmd, e.Message));
                return ERR_FAILED;
            }
        }

        private uint shell(string text, int seconds, ref string output)
        {
            using (ShellStream stream = _client.CreateShellStream("vt100", 512, 24, 800, 600, 4096))
            {
                StringBuilder sb = new StringBuilder();
                Task reader = Task.Run(() =>
                {
                    byte[] buffer = new byte[4096];
                    int n;
                    while ((n = stream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        lock (sb)
                        {
                            sb.Append(Encoding.UTF8.GetString(buffer, 0, n));
                        }
                    }
                });
                stream.Write(text);
                stream.Flush();
                bool closed = reader.Wait(TimeSpan.FromSeconds(seconds));
                lock (sb)
                {
                    output = sb.ToString();
                }
                if (!closed)
                {
                    Log.writeline(Log.LogArea.LogEngine, TraceLevel.Error, String.Format("SSH({0}): the shell did not close within {1}s", _host, seconds));
                    return ERR_TIMEOUT;
                }
                return 0;
            }
        }

        private static string quote(string s)
        {
            return "'" + s.Replace("'", "'\\''") + "'";
        }

        private bool IsRoot()
        {
            if (!_isRoot.HasValue)
            {
                using (SshCommand c = _client.RunCommand("id -u"))
                {
                    _isRoot = (c.ExitStatus == 0 && c.Result.Trim() == "0");
                }
            }
            return _isRoot.Value;
        }

        /// <summary>
        /// Whether commands can run with root rights: the account is root, or sudo runs for it
        /// without asking for a password.
        /// </summary>
        public bool CheckForSUDO()
        {
            if (!_haveSudo.HasValue)
            {
                try
                {
                    if (IsRoot())
                    {
                        _haveSudo = true;
                    }
                    else
                    {
                        using (SshCommand c = _client.RunCommand("sudo -n true"))
                        {
                            _haveSudo = (c.ExitStatus == 0);
                        }
                    }
                }
                catch (Exception e)
                {
                    Log.writeline(Log.LogArea.LogEngine, TraceLevel.Error, String.Format("SSH({0}): sudo check failed: {1}", _host, e.Message));
                    return false;
                }
            }
            return _haveSudo.Value;
        }

        public void Dispose()
        {
            if (_client != null)
            {
                if (_client.IsConnected)
                {
                    _client.Disconnect();
                }
                _client.Dispose();
                _client = null;
            }
        }
    }
}
