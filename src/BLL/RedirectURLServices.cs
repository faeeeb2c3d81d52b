/*
 * Looks up the replacement address for an incoming URL by running the Get_NewURLByOldURL stored
 * procedure and returning its rows as a DataTable.
 */
using ZENTEVEL.DAL;
using ZENTEVEL.Utilities;
using System;
using System.Data;
using System.Data.SqlClient;

namespace ZENTEVEL.BLL
{
    public class RedirectURLServices
    {
        public DataTable Rewrite_BeginRequest(string oldURL)
        {
            // The table is created before the try, so callers always get a non-null DataTable; on
            // failure it comes back empty because the exception is only logged.
            DataTable dt = new DataTable();
            string connetionString = Utility.GetDBConnectionString();
            SqlConnection cnn = new SqlConnection(connetionString);
            using (SqlCommand cmd = new SqlCommand("[dbo].[Get_NewURLByOldURL]", cnn))
            {
                try
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@OldURL", oldURL);
                    // @ErrorNo is sent as an input value of 0.
                    cmd.Parameters.AddWithValue("@ErrorNo", 0);
                    //open connection
                    cnn.Open();
                    //execute the SQLCommand
                    SqlDataAdapter sda = new SqlDataAdapter(cmd);
                    // Because the connection is already open, Fill leaves it open, and the finally
                    // block closes it.
                    sda.Fill(dt);
                }
                catch (Exception ex)
                {
                    SystemMessaging.WriteToLog("Error in Rewrite_BeginRequest() method of RedirectURLServices.cs", ex);
                }
                finally
                {
                    //close connection
                    if (cnn.State == ConnectionState.Open)
                    {
                        cnn.Close();
                    }
                }
            }
            return dt;
        }
    }
}
