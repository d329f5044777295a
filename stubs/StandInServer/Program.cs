// Stand-in for the servers the clients talk to and this repository does not hold: the update web
// page (UpdateXml.aspx and the files beside it), the middle server that answers update messages
// over TCP, and the site's /tool/Upload.aspx, /tool/CopyUploaded.aspx and /tool/UserHostAddress.aspx.
// It answers from the project's own code over the files of one folder, on 127.0.0.1 only.
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using JalbeZa;

namespace StandInServer
{
    /// <summary>
    /// StandInServer.exe /Folder folder /PortHttp port /PortTcp port. A port of 0 takes a free one;
    /// once both listen, the first line out is "http port tcp port", then one line per HTTP request.
    /// </summary>
    static class Program
    {
        static void Main(string[] args)
        {
            NameValueCollection nv = CDelim.GetCommandParameter(args, "/");
            string Folder = Path.GetFullPath(CFindRep.IfNullOrEmptyThen(nv["Folder"], "."));

            TcpListener ListenerHttp = Listen(nv["PortHttp"]);
            TcpListener ListenerTcp = Listen(nv["PortTcp"]);
            Console.WriteLine("http {0} tcp {1}", ((IPEndPoint)ListenerHttp.LocalEndpoint).Port, ((IPEndPoint)ListenerTcp.LocalEndpoint).Port);

            new Thread(() => Accept(ListenerHttp, Client => new CHttpStandIn(Folder).Serve(Client))).Start();
            Accept(ListenerTcp, Client => new CTcpStandIn(Folder).Serve(Client));
        }

        static TcpListener Listen(string Port)
        {
            TcpListener Listener = new TcpListener(IPAddress.Loopback, CFindRep.IfNotNumberThen0(Port));
            Listener.Start();
            return Listener;
        }

        /// <summary>
        /// Serves each connection on a thread of its own.
        /// </summary>
        static void Accept(TcpListener Listener, Action<TcpClient> Serve)
        {
            while (true)
            {
                TcpClient Client = Listener.AcceptTcpClient();
                new Thread(() =>
                {
                    try
                    {
                        Serve(Client);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("error " + ex.Message);
                    }
                    finally
                    {
                        Client.Close();
                    }
                }).Start();
            }
        }
    }
}
