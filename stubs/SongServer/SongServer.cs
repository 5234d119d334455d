// Stand-in for the maker's servers, which can't be had: the song service
// (http://songs.example/App.asmx: GetSongList, SetUse) and the media hosts
// (http://songs.example/Data2/..., http://media.example/egVideo/...).
// Songs come from catalogue.json beside it, files from the www folder beside it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Web.Script.Serialization;
using System.Xml;

namespace SongServer
{
    public class SongServer
    {
        const string SoapNs = "http://schemas.xmlsoap.org/soap/envelope/";
        const string XsiNs = "http://www.w3.org/2001/XMLSchema-instance";

        private readonly HttpListener listener = new HttpListener();
        private readonly string root;
        private readonly Dictionary<string, List<Dictionary<string, object>>> catalogue;

        // the codes that SetUse has received
        public readonly List<string> Uses = new List<string>();

        public SongServer(string root)
        {
            this.root = root;
            catalogue = new JavaScriptSerializer().Deserialize<Dictionary<string, List<Dictionary<string, object>>>>(
                File.ReadAllText(Path.Combine(root, "catalogue.json")));
        }

        public void Start(string prefix)
        {
            listener.Prefixes.Add(prefix);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (HttpListenerException)
                {
                    return;
                }
                try
                {
                    if (context.Request.HttpMethod == "POST" && context.Request.Url.AbsolutePath.EndsWith("/App.asmx"))
                    {
                        AnswerSoap(context);
                    }
                    else
                    {
                        SendFile(context);
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                    context.Response.StatusCode = 500;
                }
                context.Response.Close();
            }
        }

        private void SendFile(HttpListenerContext context)
        {
            string path = Path.Combine(root, "www", context.Request.Url.LocalPath.TrimStart('/'));
            if (!File.Exists(path))
            {
                context.Response.StatusCode = 404;
                return;
            }
            byte[] data = File.ReadAllBytes(path);
            context.Response.ContentLength64 = data.Length;
            context.Response.OutputStream.Write(data, 0, data.Length);
        }

        // The answer's body element takes the namespace that the request's body element used.
        private void AnswerSoap(HttpListenerContext context)
        {
            XmlDocument request = new XmlDocument();
            request.Load(context.Request.InputStream);
            XmlElement call = (XmlElement)request.GetElementsByTagName("Body", SoapNs)[0].FirstChild;
            string arg = call["type"] != null ? call["type"].InnerText : call["code"] != null ? call["code"].InnerText : "";
            string result = "1", data = null;
            int type;
            if (call.LocalName == "GetSongList")
            {
                if (int.TryParse(arg, out type) && type >= 1 && type <= 13)
                {
                    data = new JavaScriptSerializer().Serialize(catalogue.ContainsKey(type.ToString())
                        ? catalogue[type.ToString()] : new List<Dictionary<string, object>>());
                }
                else
                {
                    result = "0";
                    data = "no such category: " + arg;
                }
            }
            else if (call.LocalName == "SetUse")
            {
                lock (Uses) Uses.Add(arg);
                Console.WriteLine("SetUse: " + arg);
            }
            else
            {
                context.Response.StatusCode = 400;
                return;
            }

            string ns = call.NamespaceURI;
            MemoryStream body = new MemoryStream();
            using (XmlWriter w = XmlWriter.Create(body, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
            {
                w.WriteStartElement("soap", "Envelope", SoapNs);
                w.WriteAttributeString("xmlns", "xsi", null, XsiNs);
                w.WriteAttributeString("xmlns", "xsd", null, "http://www.w3.org/2001/XMLSchema");
                w.WriteStartElement("Body", SoapNs);
                w.WriteStartElement(call.LocalName + "Response", ns);
                w.WriteStartElement(call.LocalName + "Result", ns);
                w.WriteElementString("Result", ns, result);
                if (data != null)
                {
                    w.WriteStartElement("Data", ns);
                    w.WriteAttributeString("type", XsiNs, "xsd:string");
                    w.WriteString(data);
                    w.WriteEndElement();
                }
                w.WriteEndDocument();
            }
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.ContentLength64 = body.Length;
            body.WriteTo(context.Response.OutputStream);
        }

        static void Main(string[] args)
        {
            string prefix = args.Length > 0 ? args[0] : "http://+:80/";
            new SongServer(AppDomain.CurrentDomain.BaseDirectory).Start(prefix);
            Console.WriteLine("Song server listening on " + prefix);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
