// Stand-in for the host service's plug-in library: the contract the host calls on a plug-in.
using System;
using System.Threading;

namespace Lenovo.Modern.ImController.PluginUtilities
{
    public interface IPlugin
    {
        string HandleEvent(string eventReaction);

        string HandleAppRequest(string contractRequestXml, Func<string, bool> responseFunction, WaitHandle cancelEvent);
    }
}
