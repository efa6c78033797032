/*
 * Holds a single public Message string with an empty constructor.
 */
using System.Web;
using System.Web.Script.Serialization;

namespace mydb1
{
    public class HelloWorldData
    {
        public string Message;
        public HelloWorldData()
        {
        }
    }
}
