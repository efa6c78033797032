/*
 * Declares the WCF service contract Ilogin with one JSON POST operation at /userinfo that takes
 * device details and returns an items1, using the same signature and route as Iusers.
 */
using System;
using System.Web;
using System.Runtime.Serialization.Json;
using System.Data.SqlClient;
using mydb1;
[System.ServiceModel.ServiceContract]
public interface Ilogin
{
	[System.ServiceModel.OperationContract]
	[System.ServiceModel.Web.WebInvoke(Method = "POST", BodyStyle = System.ServiceModel.Web.WebMessageBodyStyle.Wrapped, ResponseFormat = System.ServiceModel.Web.WebMessageFormat.Json, RequestFormat = System.ServiceModel.Web.WebMessageFormat.Json, UriTemplate = "/userinfo")]

	items1 reguser(string date, string device, string lg, string lt, string img, string token);

}
