/*
 * Response envelope carrying Status and Message text plus a list of user records with uid and otp
 * strings.
 */
using System.Collections.Generic;

public class items
{
    public string Status { get; set; }
    public string Message { get; set; }
    public List<user> Result { get; set; }

    public items()
    {
    }
}

public class user
{
    public string uid { get; set; }
    public string otp { get; set; }

    public user()
    {
    }
}
