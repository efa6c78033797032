/*
 * Response shapes: otp_item wraps Status, Message and a Date string around otp_data entries of
 * uid, otp and phone; post_data carries only article_id.
 */
using System.Collections.Generic;
using System.Web;

public class otp_item
{
    public string Status { get; set; }
    public string Message { get; set; }
    public string Date { get; set; }

    public List<otp_data> Result { get; set; }
    public otp_item()
    {
    }
}
public class otp_data
{
    public string uid { get; set; }
    public string otp { get; set; }
    public string phone { get; set; }
    public otp_data()
    {
    }
}

public class post_data
{
    public string article_id { get; set; }
}
