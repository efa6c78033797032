/*
 * Nested response model: status_list wraps Status and Message around itemlist entries, each
 * itemlist holds b2b itemlist1 entries, each of those holds doc itemlist2 entries, and each of
 * those holds items itemlist3 entries. Every leaf value is a string, including val, txval, rate,
 * cgst and sgst, so numbers are kept as text.
 */
using System.Collections.Generic;
using System.Web;

public class status_list
{
    public string Status { get; set; }
    public string Message { get; set; }
    public List<itemlist> Result { get; set; }

    public status_list()
    {
        
    }
    
}

public class itemlist
{
    public string gstin { get; set; }
    public string rtnprd { get; set; }
    public string profile { get; set; }
    public string issez { get; set; }
    /// <summary>
    /// The list stays null until assigned, because the constructor leaves it unset.
    /// </summary>
    public List<itemlist1> b2b { get; set; }

    public itemlist()
    {
    }
}

public class itemlist1
{
    public string doctyp { get; set; }
    public string sec7act { get; set; }
    public string rfndelg { get; set; }
    public string pos { get; set; }
    public List<itemlist2> doc { get; set; }

    public itemlist1()
    {
    }
}

public class itemlist2
{
    public string num { get; set; }
    public string dt { get; set; }
    public string val { get; set; }
    public List<itemlist3> items { get; set; }

    public itemlist2()
    {
    }
}

public class itemlist3
{
    public string hsn { get; set; }
    public string txval { get; set; }
    public string rate { get; set; }
    public string cgst { get; set; }
    public string sgst { get; set; }

    public itemlist3()
    {
    }
}
