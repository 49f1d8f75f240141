// Stand-in for the game's server: the resource server (cdn) of a partition.
using System;
using System.IO;
using System.Net;

namespace GameServer
{
    public partial class Server
    {
        /// <summary>
        /// The folder of the data tables that the cdn serves ("cdn/NAME" is the file NAME in it).
        /// </summary>
        public const string CDN_FOLDER = "cdn";

        /// <summary>
        /// The cdn address the partition list gives (--cdn); null: this server's own "cdn/".
        /// </summary>
        public string Cdn;

        private string CdnUrl
        {
            get { return Cdn != null ? Cdn : Url + CDN_FOLDER + "/"; }
        }

        /// <summary>
        /// GET cdn/NAME: the file NAME of the tables' cdn folder, else 404.
        /// </summary>
        private void ServeCdn(HttpListenerContext context)
        {
            string name = Path.GetFileName(context.Request.Url.AbsolutePath);
            string file = Path.Combine(Tables.Folder, CDN_FOLDER, name);
            bool found = name.Length > 0 && File.Exists(file);
            byte[] bytes = found ? File.ReadAllBytes(file) : new byte[0];
            context.Response.StatusCode = found ? 200 : 404;
            context.Response.ContentType = "text/plain; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.OutputStream.Close();
        }
    }
}
