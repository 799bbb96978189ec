// Stand-in for the site's server: HTTP on 127.0.0.1 at the port it is given. A POST of JSON {Email, FullName}
// (to /mobile-external-login) answers the path of that account's page; no Email answers 400.
using System.Net;
using System.Text.Json.Nodes;

var listener = new HttpListener();
listener.Prefixes.Add($"http://127.0.0.1:{args[0]}/");
listener.Start();
while (true)
{
    var context = listener.GetContext();
    string path = null;
    try { path = "/account/" + Uri.EscapeDataString(JsonNode.Parse(context.Request.InputStream)["Email"].GetValue<string>()); }
    catch (Exception) { }
    context.Response.StatusCode = path == null ? 400 : 200;
    using (var writer = new StreamWriter(context.Response.OutputStream))
        writer.Write(path);
}
