/*
 * Provides two kinds of helpers for hand-parsed XML. The Check methods throw XmlException naming
 * the node and the missing or unexpected item. The Get methods return a value or fall back to a
 * caller-supplied default instead of throwing.
 */
using System;
using System.Xml;

namespace BravaTro.Common
{
    internal static class XmlHelper
    {
        

        #region XmlNode check methods

        internal static void CheckElementName(XmlElement xmlElement, string elementName)
        {
            if (xmlElement.Name != elementName)
                throw new XmlException("Expected '" + elementName + "' node instead of '" + xmlElement.Name + "'");
        }

        internal static void CheckAttributeExists(XmlElement xmlElement, string attributeName)
        {
            // GetAttribute returns "" for an absent attribute, so an attribute present but empty
            // also fails here, unlike the XmlNode overload below.
            if (string.IsNullOrEmpty(xmlElement.GetAttribute(attributeName)))
                throw new XmlException("Node '" + xmlElement.Name + "' does not contain attribute '" + attributeName + "'");
        }

        internal static void CheckChildExist(XmlElement xmlElement, string childNodeName)
        {
            // An empty or null child name skips the check entirely.
            if (!string.IsNullOrEmpty(childNodeName) && (xmlElement.ChildNodes == null || xmlElement[childNodeName] == null))
                throw new XmlException("Node '" + xmlElement.Name + "' does not contain child node '" + childNodeName + "'");
        }

        internal static void CheckElementName(XmlNode xmlElement, string elementName)
        {
            if (xmlElement.Name != elementName)
                throw new XmlException("Expected '" + elementName + "' node instead of '" + xmlElement.Name + "'");
        }

        internal static void CheckAttributeExists(XmlNode xmlElement, string attributeName)
        {
            if (xmlElement.Attributes[attributeName] == null)
                throw new XmlException("Node '" + xmlElement.Name + "' does not contain attribute '" + attributeName + "'");
        }

        #endregion XmlNode check methods

        #region Xml Nodes Value stuff

        internal static string GetAttribute(XmlNode node, string attributeName, string defaultValue)
        {
            if (node.Attributes[attributeName] != null)
                return node.Attributes[attributeName].InnerText;
            else
                return defaultValue;
        }

        internal static string GetChildNode(XmlNode node, string childNodeName, string defaultValue)
        {
            // Returns InnerXml, so child markup is kept; for <a><b>x</b></a>, asking for "a" gives
            // "<b>x</b>".
            if (node.ChildNodes != null && node[childNodeName] != null)
                return node[childNodeName].InnerXml;
            else
                return defaultValue;
        }

        internal static bool? GetAttributeBool(XmlNode node, string attributeName, bool? defaultValue = null)
        {
            if (node.Attributes[attributeName] != null)
                return node.Attributes[attributeName].InnerText.ToLower() == "true";
            else
                return defaultValue;
        }

        internal static int GetAttributeInt(XmlNode node, string attributeName, int defaultValue)
        {
            int value;
            // A present but unparsable value such as "12a" also yields defaultValue.
            if (node.Attributes[attributeName] != null && int.TryParse(node.Attributes[attributeName].InnerText, out value))
                return value;
            else
                return defaultValue;
        }

        #endregion

    }
}
