using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;

namespace Retina.Config
{
    /// <summary>
    /// One SSL certificate binding of the HTTP Server API (an IP address and port bound to a
    /// certificate of a store), read with QueryConfig and written back with Save by its Status.
    /// </summary>
    internal class SslConfigItem
    {
        public IPAddress Address { get; set; }
        public ushort Port { get; set; }
        public Guid AppId { get; set; }
        public string CertStoreName { get; set; }
        public byte[] Hash { get; set; }
        public ModifiedStatus Status { get; set; }

        /// <summary>
        /// The key of a binding in the collection that QueryConfig returns.
        /// </summary>
        public static string GenerateKey(IPAddress address, ushort port)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}:{1}", address, port);
        }

        /// <summary>
        /// Reads every SSL binding of the HTTP Server API, keyed by GenerateKey.
        /// </summary>
        public static Dictionary<string, SslConfigItem> QueryConfig()
        {
            var items = new Dictionary<string, SslConfigItem>();
            var query = new HttpApi.HTTP_SERVICE_CONFIG_SSL_QUERY { QueryDesc = HttpApi.HTTP_SERVICE_CONFIG_QUERY_TYPE.HttpServiceConfigQueryNext };
            for (uint token = 0; ; token++)
            {
                query.dwToken = token;
                int size;
                var error = HttpApi.HttpQueryServiceConfiguration(IntPtr.Zero, HttpApi.HTTP_SERVICE_CONFIG_ID.HttpServiceConfigSSLCertInfo, ref query, Marshal.SizeOf(query), IntPtr.Zero, 0, out size, IntPtr.Zero);
                if (error == HttpApi.Error.ERROR_NO_MORE_ITEMS)
                {
                    break;
                }
                if (error != HttpApi.Error.ERROR_INSUFFICIENT_BUFFER)
                {
                    throw new HttpApiException(error, "HttpQueryServiceConfiguration failed.");
                }

                IntPtr buffer = Marshal.AllocHGlobal(size);
                try
                {
                    error = HttpApi.HttpQueryServiceConfiguration(IntPtr.Zero, HttpApi.HTTP_SERVICE_CONFIG_ID.HttpServiceConfigSSLCertInfo, ref query, Marshal.SizeOf(query), buffer, size, out size, IntPtr.Zero);
                    if (error != HttpApi.Error.ERROR_SUCCESS)
                    {
                        throw new HttpApiException(error, "HttpQueryServiceConfiguration failed.");
                    }
                    var set = (HttpApi.HTTP_SERVICE_CONFIG_SSL_SET)Marshal.PtrToStructure(buffer, typeof(HttpApi.HTTP_SERVICE_CONFIG_SSL_SET));
                    var endPoint = ReadSocketAddress(set.KeyDesc.pIpPort);
                    var item = new SslConfigItem
                                   {
                                       Address = endPoint.Address,
                                       Port = (ushort)endPoint.Port,
                                       AppId = set.ParamDesc.AppId,
                                       CertStoreName = set.ParamDesc.pSslCertStoreName,
                                       Hash = new byte[set.ParamDesc.SslHashLength],
                                       Status = ModifiedStatus.Unmodified
                                   };
                    Marshal.Copy(set.ParamDesc.pSslHash, item.Hash, 0, item.Hash.Length);
                    items.Add(GenerateKey(item.Address, item.Port), item);
                }
                finally
                {
                    Marshal.FreeHGlobal(buffer);
                }
            }
            return items;
        }

        /// <summary>
        /// Writes the binding by its Status: adds it, replaces it or removes it.
        /// </summary>
        public void Save()
        {
            switch (Status)
            {
                case ModifiedStatus.Added:
                    Apply(false, true);
                    break;
                case ModifiedStatus.Modified:
                    Apply(true, true);
                    break;
                case ModifiedStatus.Removed:
                    Apply(true, false);
                    break;
            }
            Status = ModifiedStatus.Unmodified;
        }

        private void Apply(bool delete, bool set)
        {
            byte[] address = SerializeSocketAddress(new IPEndPoint(Address, Port));
            IntPtr pAddress = Marshal.AllocHGlobal(address.Length);
            IntPtr pHash = Marshal.AllocHGlobal(Hash == null ? 0 : Hash.Length);
            try
            {
                Marshal.Copy(address, 0, pAddress, address.Length);
                var config = new HttpApi.HTTP_SERVICE_CONFIG_SSL_SET();
                config.KeyDesc.pIpPort = pAddress;
                if (Hash != null)
                {
                    Marshal.Copy(Hash, 0, pHash, Hash.Length);
                    config.ParamDesc.SslHashLength = Hash.Length;
                    config.ParamDesc.pSslHash = pHash;
                }
                config.ParamDesc.AppId = AppId;
                config.ParamDesc.pSslCertStoreName = CertStoreName;

                if (delete)
                {
                    var error = HttpApi.HttpDeleteServiceConfiguration(IntPtr.Zero, HttpApi.HTTP_SERVICE_CONFIG_ID.HttpServiceConfigSSLCertInfo, ref config, Marshal.SizeOf(config), IntPtr.Zero);
                    if (error != HttpApi.Error.ERROR_SUCCESS)
                    {
                        throw new HttpApiException(error, string.Format(CultureInfo.CurrentUICulture, "Failed to remove the SSL binding of {0}.", GenerateKey(Address, Port)));
                    }
                }
                if (set)
                {
                    var error = HttpApi.HttpSetServiceConfiguration(IntPtr.Zero, HttpApi.HTTP_SERVICE_CONFIG_ID.HttpServiceConfigSSLCertInfo, ref config, Marshal.SizeOf(config), IntPtr.Zero);
                    if (error != HttpApi.Error.ERROR_SUCCESS)
                    {
                        throw new HttpApiException(error, string.Format(CultureInfo.CurrentUICulture, "Failed to set the SSL binding of {0}.", GenerateKey(Address, Port)));
                    }
                }
            }
            finally
            {
                Marshal.FreeHGlobal(pAddress);
                Marshal.FreeHGlobal(pHash);
            }
        }

        /// <summary>
        /// The SOCKADDR of an end point, as the Windows socket API lays it out.
        /// </summary>
        private static byte[] SerializeSocketAddress(IPEndPoint endPoint)
        {
            SocketAddress socketAddress = endPoint.Serialize();
            var bytes = new byte[socketAddress.Size];
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = socketAddress[i];
            }
            return bytes;
        }

        private static IPEndPoint ReadSocketAddress(IntPtr pAddress)
        {
            var family = (AddressFamily)Marshal.ReadInt16(pAddress);
            var socketAddress = new SocketAddress(family, family == AddressFamily.InterNetworkV6 ? 28 : 16);
            for (int i = 2; i < socketAddress.Size; i++)
            {
                socketAddress[i] = Marshal.ReadByte(pAddress, i);
            }
            return (IPEndPoint)new IPEndPoint(IPAddress.Any, 0).Create(socketAddress);
        }
    }
}
