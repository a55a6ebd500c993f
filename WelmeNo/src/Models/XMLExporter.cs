/*
 * Base class for XML exporters with two helpers: appending a text element to a parent node and
 * reading the running assembly's version as text.
 */
using WelmeNo.Utility;
using System;
using System.Reflection;
using System.Xml;

namespace WelmeNo.Models
{
    public class XMLExporter
    {
        protected static void AddXmlTextElement(XmlDocument xmlDoc, XmlNode xmlParentNode, string nodeName, string nodeValue)
        {
            // The element is created by the same document the parent belongs to, which AppendChild
            // requires.
            XmlElement node = xmlDoc.CreateElement(nodeName);
            node.InnerText = nodeValue;
            xmlParentNode.AppendChild(node);
        }
        
        protected string GetAppVersion()
        {
            string appVersion = string.Empty;
            // Uses the version of the assembly that contains this code; the result stays empty
            // when no version is present.
            System.Version vers = Assembly.GetExecutingAssembly().GetName().Version;
            if (vers != null)
            {
                appVersion = vers.ToString();
            }
            return appVersion;
        }
    }
}
