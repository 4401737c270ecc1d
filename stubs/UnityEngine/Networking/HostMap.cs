// Part of the stand-in for Unity's engine: the host map for networking (like a hosts file); written for this project, no Unity code.
// Every System.Net request of the process (UnityWebRequest, WWW, and the project's own HttpWebRequest calls) goes through it:
// a mapped host goes to its address on this machine (https as plain http, the Host header kept), a loopback host is left
// as it is, and any other host fails at once as unreachable: nothing leaves this machine.
using System;
using System.Collections.Generic;
using System.Net;

namespace UnityEngine.Networking
{
    internal sealed class HostMap : IWebRequestCreate
    {
        static readonly Dictionary<string, string> s_Map = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        static bool s_Installed;

        // "http://" and "https://" are longer than the built-in "http:" and "https:" prefixes, so WebRequest.Create comes
        // here first, while WebRequest.CreateDefault (by scheme only) still makes the real request.
        internal static void Install()
        {
            lock (s_Map)
            {
                if (s_Installed) return;
                s_Installed = true;
                WebRequest.RegisterPrefix("http://", new HostMap());
                WebRequest.RegisterPrefix("https://", new HostMap());
            }
        }

        internal static void Map(string host, string hostAndPort)
        {
            Install();
            lock (s_Map)
            {
                if (string.IsNullOrEmpty(hostAndPort)) s_Map.Remove(host);
                else s_Map[host] = hostAndPort;
            }
        }

        public WebRequest Create(Uri uri)
        {
            string target;
            lock (s_Map) s_Map.TryGetValue(uri.Host, out target);
            if (target == null)
            {
                if (uri.IsLoopback) return WebRequest.CreateDefault(uri);
                throw new WebException("Cannot resolve destination host (not mapped by EngineHost.MapHost): " + uri.Host, WebExceptionStatus.NameResolutionFailure);
            }
            Uri mapped = new Uri("http://" + target + uri.PathAndQuery);
            HttpWebRequest request = (HttpWebRequest)WebRequest.CreateDefault(mapped);
            request.Host = uri.IsDefaultPort ? uri.Host : uri.Authority;
            return request;
        }
    }
}
