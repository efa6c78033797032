using System.Web;
using System.Web.Script.Serialization;

public class HelloWorldData
{
    public string Message;
    public HelloWorldData()
    {
    }
}
