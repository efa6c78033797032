/*
 * Registers a device through reguser. It first looks in tbl_device_info for an active row matching
 * the given device identifier. If one exists it reports that row's id; otherwise it inserts a new
 * row and reports the id obtained from the insert. Input values are placed into SQL text after the
 * Sql helper doubles their quotes. The mydb instance and reader live on the object, and the reader
 * is released and the connection closed before the insert is sent.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.ServiceModel;
using System.Data.SqlClient;
using System.Security.Cryptography;
using System.Net.Mime;
using System.Net.Mail;
using System.ServiceModel.Web;
using System.Collections.Generic;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using mydb1;
/// <summary>
/// Allowed lets the service run whether or not ASP.NET compatibility mode is switched on in the
/// host.
/// </summary>
[System.ServiceModel.Activation.AspNetCompatibilityRequirements(RequirementsMode = System.ServiceModel.Activation.AspNetCompatibilityRequirementsMode.Allowed)]
public class login : Ilogin
{
    private string st_cat;
    private SqlDataReader dr;
    private int x;
    private int y;
    private int z;
    private string abc;
    private List<string> result;
    private string cat_id;
    private string nodeid;
    private string program;
    private string catid;
    private string att;
    private string menuid;
    private string itemid;
    private string vessel;
    private string c_title;
    private string c_value;
    private string dt;
    private string indt;
    private int dt_key;
    private string cat_div;
    private string code_otp;
    private string readmore;
    private string comment;
    private string article_base64_thumb_data;
    private string art_title;
    private string description_data;
    private string article_keyword;
    private string related_data;
    private string image;
    private string image1;
    private string dd;
    private string desc_dt_article;
    private string image_section2;
    private string image_section3;
    private string image_section1;
    /// <summary>
    /// One mydb instance is held per login object and reused by every query in it.
    /// </summary>
    private mydb db = new mydb();
    private string st = "";
    private string st2 = "";

    /// <summary>
    /// Doubles single quotes so a value can sit inside a quoted SQL literal, so O'Brien becomes
    /// O''Brien; null becomes an empty string.
    /// </summary>
    private static string Sql(string value)
    {
        return value == null ? "" : value.Replace("'", "''");
    }

    /// <summary>
    /// Returns an items1 whose Status is Device_ID_Already_Exists, Success or Failure; if device,
    /// lg or lt is empty, nothing is queried and Status, Message and Result stay null.
    /// </summary>
    public items1 reguser(string date, string device, string lg, string lt, string img, string token)
    {
        List<user1> user = new List<user1>();
        items1 items = new items1();
        if (device.ToString() != "" && lg.ToString() != "" && lt.ToString() != "")
        {
            // Only rows with status 1 count as an existing registration, so an inactive row for
            // the same device leads to a new insert.
            string qrydevice = "SELECT  di_id, device_imei, device_token, longitude, lattitude, date, img, status, e_date, ent_by FROM  tbl_device_info  where (device_imei='" + Sql(device) + "') and status=1";

            dr = db.readall(qrydevice);

            if (dr.HasRows)
            {

                if (dr.Read())
                {
                    user1 data = new user1();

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
                // The reader and connection are released before the insert goes through the same
                // db object.
                dr.Dispose();
                db.db_close();
                user1 data = new user1();
                // The output clause returns the generated di_id of the new row.
                string qry = "insert into tbl_device_info (device_imei, device_token, longitude, lattitude, date, img, status, e_date, ent_by) output inserted.di_id";

                // Style 103 makes SQL Server read date as day/month/year; status is stored as 1
                // and e_date as the server's current time.
                qry = qry + " Values('" + Sql(device) + "','" + Sql(token) + "','" + Sql(lg) + "','" + Sql(lt) + "',convert(date,'" + Sql(date) + "',103),'" + Sql(img) + "',1,getdate(),1)";
                z = db.return_affectedrow(qry);
                // A positive value from return_affectedrow is taken as the new id and returned as
                // uid; zero or less is reported as Failure.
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
                    // The failure result still carries a one-element list whose entry is null.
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
