using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;

namespace Retina.Config
{
    /// <summary>
    /// Certificate helper methods.
    /// </summary>
    sealed class CertificateManager
    {
        /// <summary>
        /// Store name passed to the native store selector before the CA certificate is created.
        /// </summary>
        const string CAStore = "ROOT";
        const string CertStore = "MY";

        #region Private Methods
        private CertificateManager() { }

        /// <summary>
        /// Create a certificate for certification authority
        /// </summary>
        /// <param name="certName">Name of certificate authority certificate</param>
        static bool MakeCACert(string certName)
        {
            int eThis;
            // Returns early when a matching CA already builds a valid chain, so repeated runs do
            // not create a second CA with the same name.
            if (DoesCertExist(StoreName.Root, certName) != null)
            {
                Logging.Logger.TraceInformation("Cert {0} exists.", certName);
                return true;
            }
            // The store must be selected before the create call, because the create call takes
            // only the certificate name.
            NativeMethods.pelsaTroPKISetStore(CAStore, 0);
            if (0 == NativeMethods.pelsaTroPKICreateCA(certName))
            {
                // cert creation failed so get the error
                eThis = Marshal.GetLastWin32Error();
                Logging.Logger.TraceInformation("pelsaTroPKICreateCA( {0} ) returned {1}.", certName, eThis);
                return false;
            }
            Logging.Logger.TraceInformation("Cert {0} created successfully.", certName);
            return true;
        }

        /// <summary>
        /// Encapsulates your standard cert verification logic including path validation.
        /// </summary>
        static private X509Certificate2 DoesCertExist(X509Store store, string certSubjectName, bool checkChain)
        {
            // Remove "CN=" from start of Certificate Subject Name, we'll look for partial matches only.
            if (certSubjectName.Substring(0, 3) == "CN=")
            {
                certSubjectName = certSubjectName.Substring(3);
            }

            // try to find a similar cert in the store using certSubjectName parameter
            X509Certificate2Collection col = store.Certificates.Find(X509FindType.FindBySubjectName, certSubjectName, false);

            // Stays null when no candidate matches exactly, or when the first exact match fails
            // chain validation.
            X509Certificate2 match = null;
            foreach (X509Certificate2 cer in col)
            {
                Logging.Logger.TraceInformation("Found certificate - " + cer.SubjectName.Name);

                // ignore case comparison on 'certSubjectName' parameter and check for exact match, we don't want partial match!
                if (string.Compare("CN=" + certSubjectName, cer.SubjectName.Name, StringComparison.OrdinalIgnoreCase) != 0)
                {
                    continue; // we're here but this is an invalid match
                }

                if (!checkChain)
                {
                    // Found a match, path validation isn't required
                    match = cer;
                    Logging.Logger.TraceInformation("Certificate was found");
                    break;
                }

                // Find out if certificate has valid certificate chain
                X509Chain chain = new X509Chain();
                // Revocation is not checked, so a chain of locally generated certificates can
                // succeed without reachable revocation lists.
                chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
                if (chain.Build(cer))
                {
                    match = cer;
                    Logging.Logger.TraceInformation("Certificate was found");
                    break;
                }
                else
                {
                    // a match was found but the certificate chain validation failed
                    Logging.Logger.TraceInformation("A matching certificate was found, but the validation check failed.");

                    X509ChainStatus[] chainStatus = chain.ChainStatus;
                    foreach (X509ChainStatus vError in chainStatus)
                    {
                        Logging.Logger.TraceInformation(vError.StatusInformation);
                    }
                    Logging.Logger.TraceInformation("The above error needs to be resolved for the current certificate.");
                    // Stops at the first exact match whose chain fails, so later certificates with
                    // the same subject are not tried.
                    break;
                }
            }

            return match;
        }
        #endregion

        #region Internal or Public Methods
        /// <summary>
        /// Finds a certificate in the certificate store
        /// wraps DoesCertExist( X509Store store, string certSubjectName, bool checkChain )
        /// </summary>
        /// <param name="store">Which x509 certificate store to look in</param>
        /// <param name="certSubjectName">Certificate Subject Name</param>
        static public X509Certificate2 DoesCertExist(StoreName store, string certSubjectName)
        {
            Logging.Logger.TraceInformation("DoesCertExist({0}, {1})", store, certSubjectName);

            // Always the LocalMachine store, opened read-only; lookups here never change it.
            X509Store x509Store = new X509Store(store, StoreLocation.LocalMachine);
            x509Store.Open(OpenFlags.ReadOnly);
            X509Certificate2 cert = DoesCertExist(x509Store, certSubjectName, true);
            x509Store.Close();

            return cert;
        }

        /// <summary>
        /// Create a certificate signed by the certification authority
        /// </summary>
        public static X509Certificate2 CreateCert(StoreName store, string certificateName, string caCertificate)
        {
            // An existing, valid server certificate is returned as is, and the CA is then neither
            // checked nor created.
            X509Certificate2 cert = DoesCertExist(store, certificateName);
            if (null != cert)
            {
                Logging.Logger.TraceInformation("Cert {0} exists.", certificateName);
                return cert;
            }

            if (!MakeCACert(caCertificate))
            {
                return null;
            }

            // Creation is skipped for a null or empty CA name, and the final lookup alone decides
            // the result.
            if (!string.IsNullOrEmpty(caCertificate))
            {
                // StoreName.ToString() gives the enum member name, e.g. "My" for StoreName.My,
                // which becomes the native store name.
                NativeMethods.pelsaTroPKISetStore(store.ToString(), 0);
                if (0 == NativeMethods.pelsaTroPKICreateCert(caCertificate, certificateName))
                {
                    // cert creation failed so get the error
                    Logging.Logger.TraceInformation("pelsaTroPKICreateCert( {0}, {1} ) returned {2}.\n", caCertificate, certificateName, Marshal.GetLastWin32Error());
                    return null;
                }
                Logging.Logger.TraceInformation("Cert {0} created successfully.", certificateName);
            }

            // Looks the certificate up again, so the caller gets the stored instance, and only if
            // it passes chain validation; otherwise null.
            return DoesCertExist(store, certificateName);
        }

        /// <summary>
        /// Export certificate to pfx file
        /// </summary>
        public static void ExportCert(string fileName, string certificateName, string password)
        {
            // The password is masked in the trace.
            Logging.Logger.TraceInformation("ExportCert({0}, {1}, {2}", fileName, certificateName, "xxx");
            X509Certificate2 cert = DoesCertExist(StoreName.My, certificateName);
            if (null == cert)
            {
                throw new ApplicationException(string.Format("Certificate {0} was not found.", certificateName));
            }
            byte[] certData = cert.Export(X509ContentType.Pfx, password);
            // FileMode.Create overwrites any existing file at fileName.
            using (FileStream fs = new FileStream(fileName, FileMode.Create))
            {
                fs.Write(certData, 0, certData.Length);
            }
        }
        #endregion
    }
}
