/*
 * Reads an XML file named on the command line and hands it to the plug-in, as one event through
 * HandleEvent when /event comes first, otherwise as a request through HandleAppRequest, then
 * prints the reply.
 */
using System;
using System.IO;
using System.Threading;
using Package_ThinkHotkeyPackage;

namespace PluginHostExample
{
    /// <summary>
    /// Does the host's part: loads the plug-in and hands it one request, or with /event one event.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            // /event counts only with exactly two arguments, so /event alone is a usage error.
            bool isevent = args.Length == 2 && args[0] == "/event";
            if (args.Length != 1 && !isevent)
            {
                Console.Error.WriteLine("usage: PluginHostExample.exe [/event] FILE.xml");
                return 2;
            }
            // The file is the last argument in both forms.
            string xml = File.ReadAllText(args[args.Length - 1]);
            PluginEntry plugin = new PluginEntry();
            string reply;
            if (isevent)
            {
                reply = plugin.HandleEvent(xml);
            }
            else
            {
                // Nothing sets this event, so the request is never cancelled from here.
                using (ManualResetEvent cancelEvent = new ManualResetEvent(false))
                {
                    reply = plugin.HandleAppRequest(xml, interim => { Console.WriteLine("interim: " + interim); return true; }, cancelEvent);
                }
            }
            // A null reply still exits with 0.
            Console.WriteLine(reply ?? "The plug-in gave no reply.");
            return 0;
        }
    }
}
