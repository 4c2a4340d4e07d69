/*
 * Enumerations for the configuration utility: the chosen command, a change state for tracked
 * items, and the client authentication type.
 */
using System.Xml.XPath;
using System.Xml.Xsl;
using System.ServiceProcess;
using System.Security.Principal;

using Microsoft.Win32;

using System.ServiceModel;

namespace Retina.Config
{
    enum CommandLineMode
    {
        /// <summary>
        /// Numbering starts at 1, so a zero default matches no command.
        /// </summary>
        Enable = 1,
        Disable = 2,
        SetPermissions = 3,
        ExportCert = 4,
    }

    enum ModifiedStatus
    {
        Unmodified = 0,
        Added,
        Modified,
        Removed,
    }

    enum AuthenticationType
    {
        None,
        Windows,
        Certificate
    }
}
