using System;
using System.IO;
using System.Web;
using System.Web.Hosting;

namespace Tests
{
    /// <summary>
    /// A web application on the folder given, hosted by Mono's System.Web in a domain of its own whose program
    /// folder is that folder: a job runs there within a request, where Server.MapPath("/x") is Folder/x.
    /// </summary>
    public class WebSite : MarshalByRefObject
    {
        public static WebSite Create(string Folder)
        {
            string Bin = Path.Combine(Folder, "bin");
            Directory.CreateDirectory(Bin);
            foreach (string FullPath in Directory.GetFiles(ProgramRunner.BinFolder, "*.dll"))
                File.Copy(FullPath, Path.Combine(Bin, Path.GetFileName(FullPath)));
            return (WebSite)ApplicationHost.CreateApplicationHost(typeof(WebSite), "/", Folder);
        }

        /// <summary>
        /// Job crosses into the site's domain, so it must capture nothing.
        /// </summary>
        public T Run<T>(Func<T> Job)
        {
            return Run(Argument => Job(), "");
        }

        /// <summary>
        /// The same, handing Job the text it needs.
        /// </summary>
        public T Run<T>(Func<string, T> Job, string Argument)
        {
            HttpContext.Current = new HttpContext(new SimpleWorkerRequest("default.aspx", "", new StringWriter()));
            return Job(Argument);
        }
    }
}
