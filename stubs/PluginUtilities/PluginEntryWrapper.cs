// Stand-in for the host service's plug-in library: reads a request or event XML and hands it to
// the handler that the mapper holds for the command it names (its root element's name).
using System;
using System.Threading;
using System.Xml;

namespace Lenovo.Modern.ImController.PluginUtilities
{
    public class PluginEntryWrapper
    {
        private readonly CommandMapper commandMapper;

        public PluginEntryWrapper(CommandMapper commandMapper)
        {
            this.commandMapper = commandMapper;
        }

        public string HandleEvent(string eventReaction)
        {
            return Dispatch(eventReaction, null, null);
        }

        public string HandleAppRequest(string contractRequestXml, Func<string, bool> responseFunction, WaitHandle cancelEvent)
        {
            return Dispatch(contractRequestXml, responseFunction, cancelEvent);
        }

        /// <summary>
        /// Null where the XML is empty or unreadable, or no handler is mapped to its command.
        /// </summary>
        private string Dispatch(string xml, Func<string, bool> responseFunction, WaitHandle cancelEvent)
        {
            if (string.IsNullOrEmpty(xml))
            {
                return null;
            }
            XmlDocument document = new XmlDocument();
            try
            {
                document.LoadXml(xml);
            }
            catch (XmlException)
            {
                return null;
            }
            Func<string, Func<string, bool>, WaitHandle, string> handler = commandMapper.GetHandler(document.DocumentElement.LocalName);
            return handler == null ? null : handler(xml, responseFunction, cancelEvent);
        }
    }
}
