// Stand-in for the game's score server: listens on the loopback address given as its argument
// (e.g. http://127.0.0.1:8080) and prints the fields of each POST to /jogodatabela/SetScore.php.
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Web;

HttpListener listener = new HttpListener();
listener.Prefixes.Add(args[0].TrimEnd('/') + "/");
listener.Start();
Console.WriteLine("Ouvindo em " + args[0]);
while (true)
{
	HttpListenerContext context = listener.GetContext();
	if (context.Request.HttpMethod == "POST" && context.Request.Url.AbsolutePath == "/jogodatabela/SetScore.php")
	{
		NameValueCollection form = HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd());
		Console.WriteLine("id=" + form["id"] + " score=" + form["score"] + " tempo=" + form["tempo"] + " objetivo=" + form["objetivo"]);
	}
	else
		context.Response.StatusCode = 404;
	context.Response.Close();
}
