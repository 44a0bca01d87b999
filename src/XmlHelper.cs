/*
 * Reads optional XML attributes: each helper returns the supplied default when the attribute is
 * absent and converts its text otherwise.
 */
using System;
using System.Xml;

namespace Sollano.IceAudio
{
    public static class XmlHelper
    {
        public static int NodeAttributeToInt32(XmlNode node, string attribute, int defaultValue)
        {
            if (node.Attributes[attribute] != null)
            {
                // XmlConvert parses with XML Schema rules rather than the current culture, so a
                // value reads the same on every machine. Text that cannot be parsed throws instead
                // of falling back to the default.
                return XmlConvert.ToInt32(node.Attributes[attribute].Value);
            }
            return defaultValue;
        }

        public static float NodeAttributeToSingle(XmlNode node, string attribute, float defaultValue)
        {
            if (node.Attributes[attribute] != null)
            {
                return XmlConvert.ToSingle(node.Attributes[attribute].Value);
            }
            return defaultValue;
        }

        public static string NodeAttributeToString(XmlNode node, string attribute, string defaultValue)
        {
            if (node.Attributes[attribute] != null)
            {
                return node.Attributes[attribute].Value;
            }
            return defaultValue;
        }

        public static T NodeAttributeToEnum<T>(XmlNode node, string attribute, T defaultValue)
        {
            if (node.Attributes[attribute] != null)
            {
                // Enum.Parse matches member names case-sensitively and also accepts numeric
                // strings; an unknown name throws instead of returning the default.
                return (T)Enum.Parse(typeof(T), node.Attributes[attribute].Value);
            }
            return defaultValue;
        }
    }
}
