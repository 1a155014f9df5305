// Stand-in for the host service's plug-in library: finds the handler mapped to a command name.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Lenovo.Modern.ImController.PluginUtilities
{
    public class CommandMapper
    {
        private readonly Dictionary<string, Func<string, Func<string, bool>, WaitHandle, string>> handlers =
            new Dictionary<string, Func<string, Func<string, bool>, WaitHandle, string>>();

        /// <summary>
        /// The handler mapped to the command, or null where nothing is mapped.
        /// </summary>
        public Func<string, Func<string, bool>, WaitHandle, string> GetHandler(string command)
        {
            Func<string, Func<string, bool>, WaitHandle, string> handler;
            return handlers.TryGetValue(command, out handler) ? handler : null;
        }
    }
}
