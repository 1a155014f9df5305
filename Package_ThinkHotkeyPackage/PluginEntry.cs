/*
 * Implements the IPlugin entry point by passing every event and app request unchanged to a
 * PluginEntryWrapper built around a CommandMapper.
 */
using System;
using Lenovo.Modern.ImController.PluginUtilities;
using System.Threading;
using System.Xml.Serialization;

namespace Package_ThinkHotkeyPackage
{
    public class PluginEntry : IPlugin
    {
        private readonly CommandMapper _commandMapper;
        private readonly PluginEntryWrapper _pluginEntryWrapper;

        public PluginEntry()
        {
            _commandMapper = new CommandMapper();
            // The wrapper receives the mapper created just above, so the mapper must be built
            // first.
            _pluginEntryWrapper = new PluginEntryWrapper(_commandMapper);
        }

        public string HandleEvent(string eventReaction)
        {
            return _pluginEntryWrapper.HandleEvent(eventReaction);
        }

		private Boolean TempResponseFunction(String input)
        {
            return true;
        }

        public string HandleAppRequest(string contractRequestXml, Func<string, bool> responseFunction, WaitHandle cancelEvent)
        {
            // The callback and cancel handle pass through untouched, and the wrapper's string is
            // returned as is.
            return _pluginEntryWrapper.HandleAppRequest(contractRequestXml, responseFunction, cancelEvent);
        }
    }
}
