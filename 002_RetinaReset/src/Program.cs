/*
 * Asks the user to confirm a reset and makes sure the engine service is running, offering to start
 * it if not. It then preloads the RPC client DLL from the install root found in the registry and
 * calls its cleanup export with all four flags. A zero result shows a success box, and any other
 * value is formatted into an error box. Declining either question ends Main before any native
 * call.
 */
using RetinaReset.Properties;

using System;
using System.Globalization;
using System.IO;
using System.ServiceProcess;
using System.Windows.Forms;

using Microsoft.Win32;

namespace RetinaReset
{
    internal static class Program
    {
        [STAThread]
        static void Main()
        {
            var message =
                    String.Format(CultureInfo.CurrentUICulture, Resources.QuestionDefaultSettings, "Retina");
            // Button2 makes No the default, so pressing Enter does not start a reset by accident.
            var confirmation =
                    MessageBox.Show(
                            message,
                            String.Empty,
                            MessageBoxButtons.YesNo,
                            MessageBoxIcon.Question,
                            MessageBoxDefaultButton.Button2,
                            0);

            if (DialogResult.Yes == confirmation)
            {
                // Disposed in the finally below, so the handle is released on the early return and
                // on any exception from Start or WaitForStatus.
                ServiceController service = new ServiceController("RetinaEngine");
                try
                {
                    // Check whether the service is running.
                    if (ServiceControllerStatus.Running != service.Status)
                    {
                        // The Retina service is not running. Ask the user whether to start it.
                        DialogResult startServiceConfirmation =
                                MessageBox.Show(
                                        Resources.QuestionStartService,
                                        String.Empty,
                                        MessageBoxButtons.YesNo,
                                        MessageBoxIcon.Question,
                                        MessageBoxDefaultButton.Button1,
                                        0);
                        // Yes is the default here; choosing No returns before anything is cleaned.
                        if (DialogResult.Yes == startServiceConfirmation)
                        {
                            // Start the service.
                            service.Start();
                            // Wait up 30 seconds for the serivce to start.
                            service.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(30));
                        }
                        else
                        {
                            // User wants not the serivce is started.
                            return;
                        }
                    }
                }
                finally
                {
                    // Dispose native resources.
                    if (null != service)
                        service.Dispose();
                }
                
                // Must run before the first RetClean_t call: once a module named retrpc_c.dll is
                // loaded in the process, the DllImport binds to it instead of searching the
                // executable's folder and the system path.
                LoadRetRpc();

                // The combined flags are 1|2|4|8 = 15, which asks the native side to clear all
                // four kinds of data.
                int errorCode =
                        NativeMethods.RetClean_t(
                                RetinaClean.Queue | RetinaClean.Schedule | RetinaClean.Logs | RetinaClean.Jobs);
                if (0 == errorCode)
                {
                    message =
                            String.Format(
                                    CultureInfo.CurrentUICulture, Resources.ResetSuccess, "Retina");
                    MessageBox.Show(
                            message,
                            String.Empty,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Information,
                            MessageBoxDefaultButton.Button1,
                            0);
                }
                else
                {
                    // The nonzero code goes in as the second format argument so that the failure
                    // text can show it.
                    message =
                            String.Format(
                                    CultureInfo.CurrentUICulture, Resources.ResetFailure, "Retina", errorCode);
                    MessageBox.Show(
                            message,
                            String.Empty,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error,
                            MessageBoxDefaultButton.Button1,
                            0);
                }
            }
        }

        /// <summary>
        /// If the key is missing, or Root is absent or not a string, nothing is preloaded and the
        /// later call falls back to normal DLL search.
        /// </summary>
        private static void LoadRetRpc()
        {
            // Locate the retrpc_c.dll.
            // Load the dll containing exported functionality.
            using (RegistryKey keyPaths = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\pelsaTro\Retina\5.0\Paths"))
            {
                if (null != keyPaths)
                {
                    string retinaRoot = keyPaths.GetValue("Root") as string;
                    if (null != retinaRoot)
                        NativeMethods.LoadLibrary(Path.Combine(retinaRoot, @"Scanner\retrpc_c.dll"));
                }
            }
        }
    }
}
