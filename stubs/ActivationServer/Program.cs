// Stand-in for the vendor's activation server, so that ActivationLib's online activation can be tried
// on this machine. It stands in for a licence server, so it refuses every activation: for each request
// to /activate.php it prints what it received and answers an <answer/> that holds no authentication code.
// Usage: ActivationServer.exe http://localhost:8731/
using System;
using System.Net;
using System.Text;

namespace ActivationServer
{
    static class Program
    {
        static void Main(string[] args)
        {
            var listener = new HttpListener { AuthenticationSchemes = AuthenticationSchemes.Basic };
            listener.Prefixes.Add(args.Length > 0 ? args[0] : "http://localhost:8731/");
            listener.Start();
            Console.WriteLine("Activation server stand-in listening on {0}", string.Join(" ", listener.Prefixes));
            while (true)
            {
                var context = listener.GetContext();
                var request = context.Request;
                if (request.Url.AbsolutePath.EndsWith("/activate.php"))
                    Console.WriteLine("product={0} code={1} user={2}: refused",
                        request.QueryString["product"], request.QueryString["code"], context.User.Identity.Name);
                else
                    context.Response.StatusCode = 404;
                var answer = Encoding.UTF8.GetBytes("<answer/>");
                context.Response.ContentType = "text/xml";
                context.Response.OutputStream.Write(answer, 0, answer.Length);
                context.Response.Close();
            }
        }
    }
}
