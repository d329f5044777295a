using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Tests
{
    /// <summary>
    /// Starts the stand-in server (stubs/StandInServer) over a folder of its own on free ports,
    /// keeps the lines it writes (one per HTTP request) and stops it when disposed.
    /// </summary>
    sealed class StandInServerRunner : IDisposable
    {
        readonly Process _Proc;
        readonly List<string> _Lines = new List<string>();
        readonly ManualResetEvent _Listening = new ManualResetEvent(false);

        public readonly string Folder = ProgramRunner.NewFolder();
        public int PortHttp;
        public int PortTcp;

        public StandInServerRunner()
        {
            ProcessStartInfo psi = new ProcessStartInfo(Path.Combine(ProgramRunner.BinFolder, "StandInServer.exe"),
                "/Folder \"" + Folder + "\" /PortHttp 0 /PortTcp 0");
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            psi.StandardOutputEncoding = System.Text.Encoding.UTF8;
            _Proc = new Process() { StartInfo = psi };
            _Proc.OutputDataReceived += (sender, e) =>
            {
                if (e.Data == null)
                    return;
                string[] aWord = e.Data.Split(' ');
                if (aWord[0] == "http" && PortHttp == 0)
                {
                    PortHttp = int.Parse(aWord[1]);
                    PortTcp = int.Parse(aWord[3]);
                    _Listening.Set();
                }
                lock (_Lines)
                    _Lines.Add(e.Data);
            };
            _Proc.Start();
            _Proc.BeginOutputReadLine();
            if (!_Listening.WaitOne(30000))
            {
                Dispose();
                throw new TimeoutException("StandInServer.exe did not start listening.");
            }
        }

        public string UrlHttp
        {
            get { return "http://127.0.0.1:" + PortHttp; }
        }

        /// <summary>
        /// What the server wrote: its ports, then "METHOD path caller" per HTTP request.
        /// </summary>
        public string[] Lines
        {
            get { lock (_Lines) return _Lines.ToArray(); }
        }

        /// <summary>
        /// A port nobody listens on.
        /// </summary>
        public static int FreePort()
        {
            TcpListener Listener = new TcpListener(IPAddress.Loopback, 0);
            Listener.Start();
            int Port = ((IPEndPoint)Listener.LocalEndpoint).Port;
            Listener.Stop();
            return Port;
        }

        public void Dispose()
        {
            if (!_Proc.HasExited)
                _Proc.Kill();
            _Proc.Dispose();
        }
    }
}
