// Stand-in for System.Data.OleDb with the Jet 4.0 provider (Microsoft.Jet.OLEDB.4.0), which Mono
// does not implement ("OleDb is not implemented"). Only the members that PackageDiagnostics'
// DatabaseManager calls. It hands the Jet file (.rtd) on to Debian's mdbtools ODBC driver
// (odbc-mdbtools, driver "MDBTools") through System.Data.Odbc.
// mdbtools' SQL knows neither "AS" aliases nor "?" markers, and its driver does not bind parameters:
// the command sends the bare column names (the reader answers to the aliases) and writes each
// parameter into the text as a literal: a number as it is, any other value quoted.
using System.Collections.Generic;
using System.Data.Odbc;
using System.Data.Common;
using System.Text;
using System.Text.RegularExpressions;

namespace System.Data.OleDb
{
    public class OleDbConnection
    {
        private string m_sConnectionString;
        private OdbcConnection m_oConnection;

        public OleDbConnection(string sConnectionString)
        {
            m_sConnectionString = sConnectionString;
        }

        public ConnectionState State
        {
            get { return m_oConnection == null ? ConnectionState.Closed : m_oConnection.State; }
        }

        internal OdbcConnection OdbcConnection
        {
            get { return m_oConnection; }
        }

        /// <summary>
        /// Opens the file named by "Data Source" with the MDBTools driver; a missing or non-Jet file
        /// throws here, as Jet does.
        /// </summary>
        public void Open()
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder.ConnectionString = m_sConnectionString;
            string sFile = (string)builder["Data Source"];
            // MONO_IOMAP maps backslashes for managed code only; the driver gets a native path.
            if (IO.Path.DirectorySeparatorChar == '/')
            {
                sFile = sFile.Replace('\\', '/');
            }
            if (!IO.File.Exists(sFile))
            {
                throw new IO.FileNotFoundException("Could not find file '" + sFile + "'.", sFile);
            }
            m_oConnection = new OdbcConnection("Driver={MDBTools};DBQ=" + sFile);
            m_oConnection.Open();
        }

        public void Close()
        {
            if (m_oConnection != null)
            {
                m_oConnection.Close();
            }
        }
    }

    public class OleDbParameter
    {
        public string ParameterName;
        public object Value;
    }

    public class OleDbParameterCollection
    {
        internal readonly List<OleDbParameter> m_aParameters = new List<OleDbParameter>();

        public OleDbParameter AddWithValue(string sName, object oValue)
        {
            OleDbParameter oParameter = new OleDbParameter();
            oParameter.ParameterName = sName;
            oParameter.Value = oValue;
            m_aParameters.Add(oParameter);
            return oParameter;
        }
    }

    public class OleDbCommand
    {
        private static readonly Regex s_oSelect = new Regex(@"^\s*select\s+(.+?)\s+from\s+(.+)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex s_oColumn = new Regex(@"^\s*(\S+)(?:\s+as\s+(\S+))?\s*$", RegexOptions.IgnoreCase);
        private readonly OleDbParameterCollection m_oParameters = new OleDbParameterCollection();

        public OleDbConnection Connection { get; set; }
        public CommandType CommandType { get; set; }
        public string CommandText { get; set; }

        public OleDbParameterCollection Parameters
        {
            get { return m_oParameters; }
        }

        public OleDbDataReader ExecuteReader()
        {
            Match oSelect = s_oSelect.Match(CommandText);
            if (!oSelect.Success)
            {
                throw new NotSupportedException("Only SELECT commands are handed on to mdbtools: " + CommandText);
            }
            string[] asColumns = oSelect.Groups[1].Value.Split(',');
            string[] asNames = new string[asColumns.Length];
            for (int i = 0; i < asColumns.Length; i++)
            {
                Match oColumn = s_oColumn.Match(asColumns[i]);
                if (!oColumn.Success)
                {
                    throw new NotSupportedException("Column not handed on to mdbtools: " + asColumns[i]);
                }
                asColumns[i] = oColumn.Groups[1].Value;
                asNames[i] = oColumn.Groups[2].Success ? oColumn.Groups[2].Value : asColumns[i];
            }
            string sSql = "select " + String.Join(", ", asColumns) + " from " + BindParameters(oSelect.Groups[2].Value);

            OdbcCommand oCommand = new OdbcCommand(sSql, Connection.OdbcConnection);
            return new OleDbDataReader(oCommand.ExecuteReader(), asNames);
        }

        /// <summary>
        /// Puts the parameters, in order, in place of the "?" markers outside quoted text.
        /// </summary>
        private string BindParameters(string sText)
        {
            StringBuilder sb = new StringBuilder();
            bool bQuoted = false;
            int iParameter = 0;
            foreach (char c in sText)
            {
                if (c == '\'')
                {
                    bQuoted = !bQuoted;
                }
                if (c != '?' || bQuoted)
                {
                    sb.Append(c);
                    continue;
                }
                if (iParameter >= m_oParameters.m_aParameters.Count)
                {
                    throw new InvalidOperationException("No value given for one or more required parameters.");
                }
                sb.Append(ToLiteral(m_oParameters.m_aParameters[iParameter++].Value));
            }
            return sb.ToString();
        }

        private static string ToLiteral(object oValue)
        {
            string sValue = Convert.ToString(oValue, Globalization.CultureInfo.InvariantCulture);
            if (Regex.IsMatch(sValue, @"^-?\d+(\.\d+)?$"))
            {
                return sValue;
            }
            // mdbtools' SQL has no escape for a quote inside a string.
            if (sValue.IndexOf('\'') >= 0)
            {
                throw new ArgumentException("A quote cannot be handed on to mdbtools: " + sValue);
            }
            return "'" + sValue + "'";
        }
    }

    public class OleDbDataReader
    {
        private readonly OdbcDataReader m_oReader;
        private readonly string[] m_asNames;

        internal OleDbDataReader(OdbcDataReader oReader, string[] asNames)
        {
            m_oReader = oReader;
            m_asNames = asNames;
        }

        public bool Read()
        {
            return m_oReader.Read();
        }

        /// <summary>
        /// The value of the column selected under this name (or alias), DBNull for no value.
        /// </summary>
        public object this[string sName]
        {
            get
            {
                for (int i = 0; i < m_asNames.Length; i++)
                {
                    if (String.Equals(m_asNames[i], sName, StringComparison.OrdinalIgnoreCase))
                    {
                        return m_oReader.GetValue(i);
                    }
                }
                throw new IndexOutOfRangeException(sName);
            }
        }

        public void Close()
        {
            m_oReader.Close();
        }
    }
}
