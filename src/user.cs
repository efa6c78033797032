/*
 * Response envelope: user_data pairs Status and Message with a list of user_profile records, which
 * hold name, contact, location, image and background fields as plain strings.
 */
using System.Collections.Generic;
using System.Web;

public class user_data
{
    public string Status { get; set; }
    public string Message { get; set; }
    public List<user_profile> Result { get; set; }

    public user_data()
    {
    }
}

public class user_profile
{
    public string fname { get; set; }
    public string lname { get; set; }
    public string phone { get; set; }
    public string email { get; set; }
    public string gender { get; set; }
    public string city { get; set; }
    public string img { get; set; }
    public string qualification { get; set; }
    public string profession { get; set; }
}
