/*
 * Runs SQL on a new connection from the "mydb" connection string for each call. Each call
 * overwrites the shared con field, so db_close closes only the latest connection.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace mydb1
{
	public class mydb
	{
		SqlConnection con;

		SqlCommand command(string sql)
		{
			con = new SqlConnection(ConfigurationManager.ConnectionStrings["mydb"].ConnectionString);
			con.Open();
			return new SqlCommand(sql, con);
		}

		public SqlDataReader readall(string sql)
		{
			// Closing the returned reader also closes its connection.
			return command(sql).ExecuteReader(CommandBehavior.CloseConnection);
		}

		public int return_affectedrow(string query)
		{
			try
			{
				return Convert.ToInt32(command(query).ExecuteScalar());
			}
			finally
			{
				db_close();
			}
		}

		public void db_close()
		{
			con.Close();
		}
	}
}
