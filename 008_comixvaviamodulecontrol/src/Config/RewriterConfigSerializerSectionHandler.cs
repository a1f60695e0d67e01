/*
 * Turns a configuration section's XML into a RewriterConfiguration object by deserializing it with
 * an XmlSerializer, and returns that object as the section handler's result.
 */
using System.Configuration;
using System.Xml;
using System.Xml.Serialization;

namespace com.ixvavia.modulecontrol.Config
{
    /// <summary>
    /// Config file reader
    /// </summary>
    public class RewriterConfigSerializerSectionHandler : IConfigurationSectionHandler
    {
        #region IConfigurationSectionHandler Members

        public object Create(object parent, object configContext, XmlNode section)
        {
            XmlSerializer xs = new XmlSerializer(typeof(RewriterConfiguration));

            // The XmlNodeReader lets the serializer read the section node in place, so the
            // section's root element must match the root that RewriterConfiguration's
            // serialization expects.
            return xs.Deserialize(new XmlNodeReader(section));
        }

        #endregion
    }
}
