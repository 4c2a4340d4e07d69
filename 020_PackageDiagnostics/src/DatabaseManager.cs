/*
 * Looks up one activity row by group ID in the scan database file through OLE DB and adds its
 * start and end times to a caller-owned hashtable, which PackageManager later uses to pick log and
 * dump files by date.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.OleDb;


namespace PackageDiagnostics
{
    public class DatabaseManager
    {
        /// <summary>
        /// Retrieve startTime/endTime from RTD file based on the given GroupID
        /// </summary>
        public static void GetStartEndTime(string sDatabaseName, string sGroupID, Hashtable ht)
        {
        	OleDbDataReader dr = null;
            OleDbConnection conn = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + sDatabaseName);
        	OleDbCommand cmd = new OleDbCommand();
        	cmd.Connection = conn;
        	cmd.CommandType = CommandType.Text;
        	cmd.CommandText = "select DTS as startTime, dtsScanEnd as endTime from pelsatro_Activity where GroupID = ?";
            // OLE DB parameters bind by position to each ?, so the name given here is not what
            // matches the placeholder.
            cmd.Parameters.AddWithValue("GroupID", sGroupID);

            try
            {                
                conn.Open();
                dr = cmd.ExecuteReader();
                
                if (!dr.Read())
                {
                    dr.Close();
                    return ;
                }
                DateTime startTime = (DateTime)dr["startTime"];
                DateTime endTime;
                // A null scan end falls back to the start time, so a found row with a start time
                // yields both keys.
                if (dr["endTime"] != System.DBNull.Value)                
                    endTime = (DateTime)dr["endTime"]; 
                else
                    endTime = startTime;
                ht.Add("StartTime",  startTime);
                ht.Add("EndTime", endTime);
            }
            catch (Exception )
            {                
            }
            finally
            {
                if (conn.State == ConnectionState.Open)
                    conn.Close();
            }
        }
    }
}
