using UnityEngine;
using System.IO;
using System.Xml;
using System.Globalization;

/*
 * QuamelixUtility class
 * Small helpers: bool and float values in PlayerPrefs, the XML data in Resources
 * (root <params>, values in attributes) and the Lerp step used by the menus.
 */

namespace GalleNo.FoodTruck
{
    public static class QuamelixUtility
    {
        public static void SetBool(string key, bool value)
        {
            PlayerPrefs.SetInt(key, value ? 1 : 0);
        }

        public static bool GetBool(string key, bool defaultValue)
        {
            return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
        }

        public static void SetFloat(string key, float value)
        {
            PlayerPrefs.SetFloat(key, value);
        }

        public static float GetFloat(string key, float defaultValue)
        {
            return PlayerPrefs.GetFloat(key, defaultValue);
        }

        // XML document of a text asset in Resources, null when there is none
        public static XmlDocument GetDocument(string name)
        {
            TextAsset textAsset = Resources.Load(name) as TextAsset;
            if (textAsset == null || textAsset.bytes == null)
            {
                Debug.LogWarning("QuamelixUtility: no text asset " + name);
                return null;
            }

            XmlDocument document = new XmlDocument();
            using (MemoryStream stream = new MemoryStream(textAsset.bytes))
            {
                document.Load(stream);
            }
            return document;
        }

        // Next child of parent called name, searching from index; index moves past it
        public static XmlNode GetNextNodeByName(XmlNode parent, string name, ref int index)
        {
            if (parent == null)
                return null;

            XmlNodeList children = parent.ChildNodes;
            while (index < children.Count)
            {
                XmlNode node = children[index];
                index++;
                if (node.NodeType == XmlNodeType.Element && node.Name == name)
                    return node;
            }
            return null;
        }

        // Attribute text, empty when the attribute is missing
        public static string GetAttributeValueString(XmlNode node, string name)
        {
            if (node == null || node.Attributes == null)
                return string.Empty;

            XmlAttribute attribute = node.Attributes[name];
            return attribute != null ? attribute.Value : string.Empty;
        }

        // Attribute number, 0 when the attribute is missing or not a number
        public static float GetAttributeValue(XmlNode node, string name)
        {
            float value;
            if (float.TryParse(GetAttributeValueString(node, name), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                return value;
            return 0f;
        }

        public static float Lerp(float from, float to, float time)
        {
            return BMApplicationData.Lerp(from, to, time);
        }
    }
}
