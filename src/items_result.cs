/*
 * Response envelope whose Result lists user1 records carrying only a uid, which login.reguser
 * fills; user2 has the same single uid shape.
 */
using System.Collections.Generic;

public class items1
{

    public string Status { get; set; }
    public string Message { get; set; }
    public List<user1> Result { get; set; }

    public items1()
    {
    }

}

public class user1
{
    public string uid { get; set; }


    public user1()
    {
    }

}




public class user2
{
    public string uid { get; set; }

    public user2()
    {
    }

}
