/*
 * Registers a device through a JSON POST at /userinfo. reguser looks up an active tbl_device_info
 * row by device identifier and returns its di_id, or inserts a new row and returns the value from
 * that insert. Queries are built as SQL text with each input passed through SqlText and are run on
 * the mydb held in db. The shared reader dr is disposed and the connection closed before the
 * insert runs.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Runtime.Serialization.Json;
using System.Data.SqlClient;
using mydb1;
[System.ServiceModel.ServiceContract]
public interface Iusers
{
	[System.ServiceModel.OperationContract]
	[System.ServiceModel.Web.WebInvoke(Method = "POST", BodyStyle = System.ServiceModel.Web.WebMessageBodyStyle.Wrapped, ResponseFormat = System.ServiceModel.Web.WebMessageFormat.Json, RequestFormat = System.ServiceModel.Web.WebMessageFormat.Json, UriTemplate = "/userinfo")]

	items1 reguser(string date, string device, string lg, string lt, string img, string token);

}

[System.ServiceModel.Activation.AspNetCompatibilityRequirements(RequirementsMode = System.ServiceModel.Activation.AspNetCompatibilityRequirementsMode.Allowed)]

public class users : Iusers
{
	mydb db = new mydb();
	string st = "";
	string st2 = "";
	String st_cat;
	SqlDataReader dr;
	int x, y, z;
	string abc;
	List<string> result;
	string cat_id, nodeid, program, catid, att, menuid, itemid, vessel, c_title, c_value, dt, indt;
	int dt_key;
	string cat_div, code_otp, readmore, comment;
	string article_base64_thumb_data;
	string art_title;
	string description_data, article_keyword;
	string related_data;
	string image, image1, dd;
	string desc_dt_article;
	string image_section2;
	string image_section3;
	string image_section1;

	/// <summary>
	/// Doubles each apostrophe so a value stays inside its quoted SQL literal, for example it's
	/// becomes it''s; null passes through as null.
	/// </summary>
	private static string SqlText(string value)
	{
		return value == null ? null : value.Replace("'", "''");
	}

	public items1 reguser(string date, string device, string lg, string lt, string img, string token)
	{
	List<user1> user = new List<user1>();
        items1 items = new items1();
		// device, lg and lt must be non-null because ToString is called on them; if any is empty,
		// an items1 with no fields set is returned.
		if ((device.ToString() != "") && (lg.ToString() != "") && (lt.ToString() != ""))
        {
			// Only rows with status=1 match, so an inactive row for the same device does not
			// prevent a new insert.
			string sql = "SELECT  di_id, device_imei, device_token, longitude, lattitude, date, img, status, e_date, ent_by FROM  tbl_device_info  where (device_imei='" + SqlText(device) + "') and status=1";
			dr = db.readall(sql);
			if (dr.HasRows)
			{
				// Only the first matching row's di_id is returned, even when several active rows
				// share the device.
				if (dr.Read())
				{
					var data = new user1();
					data.uid = dr["di_id"].ToString();
					
					user.Add(data);
					dr.Dispose();
					db.db_close();
					items.Status = "Device_ID_Already_Exists";
					items.Message = "Data found";
					items.Result = user;
				}
			}
			else
			{
					// The lookup reader and connection are released before the insert runs on the
					// same db.
					dr.Dispose();
				db.db_close();
				var data = new user1();
				string query = "insert into tbl_device_info (device_imei, device_token, longitude, lattitude, date, img, status, e_date, ent_by) output inserted.di_id";
				// Style 103 makes SQL Server read date day first as dd/mm/yyyy; status and ent_by
				// are fixed at 1, and e_date takes the server's current time.
				query = query + " Values('" + SqlText(device) + "','" + SqlText(token) + "','" + SqlText(lg) + "','"+ SqlText(lt) +"',convert(date,'" + SqlText(date) + "',103),'"+ SqlText(img) +"',1,getdate(),1)";
				z = db.return_affectedrow(query);
				// A positive result is returned as uid; zero or less gives Failure with a single
				// null entry in Result.
				if (z > 0)
				{
					data.uid = z.ToString();
					user.Add(data);
					items.Status = "Success";
					items.Message = "Data found";
					items.Result = user;
				}
				else
				{
					user.Add(null);
					items.Status = "Failure";
					items.Message = "Data not found";
					items.Result = user;
				}
			}
		}
		return items;
	}
}
