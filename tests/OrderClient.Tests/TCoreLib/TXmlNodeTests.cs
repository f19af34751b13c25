/*
 * Tests the TXmlNode and TXmlNodeList helpers. It builds a document with a namespaced Envelope and
 * Body, adds a child element and an attribute, and finds nodes by name, attribute or XPath. It
 * also round-trips typed attributes, whose getters return the caller's default when the attribute
 * is missing or empty.
 */
using System;
using System.Xml;
using TCoreLib;
using Xunit;

namespace OrderClient.Tests.TCoreLib
{
    public class TXmlNodeTests
    {
        [Fact]
        public void BuildsDocumentAndFindsNodes()
        {
            XmlNode root, envelope;
            // CreateXmlDocument returns the body element as root and the envelope separately; the
            // test appends the envelope to the document itself before serializing.
            XmlDocument doc = TXmlNode.CreateXmlDocument("s", "Body", "urn:x", out root, out envelope);
            doc.AppendChild(envelope);
            // root is passed by ref, so the helper may replace the caller's reference.
            TXmlNode.AppendChildWithInnerText(doc, ref root, "Item", "Tee");
            TXmlNode.SetAttribute(doc, root.FirstChild, "id", "7");

            Assert.StartsWith("<?xml version=\"1.0\" encoding=\"UTF-8\"?><s:Envelope xmlns:s=\"urn:x\"><s:Body>", doc.OuterXml);
            Assert.Equal("Tee", TXmlNode.SearchSingleNodeByName(doc, "Item").InnerText);
            Assert.Null(TXmlNode.SearchSingleNodeByName(doc, "None"));
            // Name search matches the qualified name, prefix included.
            Assert.Single(TXmlNodeList.SearchNodesByName(doc, "s:Body"));
            Assert.Single(TXmlNodeList.SearchNodesWithAttribut(doc, "id"));
            Assert.Equal("Tee", TXmlNodeList.GetSingleNode(doc, "//Item[@id='7']").InnerText);
            Assert.Equal(1, TXmlNodeList.GetNodeList(doc, "//Item").Count);
        }

        [Fact]
        public void TypedAttributesRoundTripAndMissingOnesGiveDefaults()
        {
            var doc = new XmlDocument();
            XmlNode node = doc.AppendChild(doc.CreateElement("n"));
            TXmlNode.SetIntAttribute(doc, node, "i", 42);
            // The second set overwrites the attribute rather than adding another, so 43 reads
            // back.
            TXmlNode.SetIntAttribute(doc, node, "i", 43);
            TXmlNode.SetBoolAttribute(doc, node, "b", true);
            TXmlNode.SetFloatAttribute(doc, node, "f", 1.5f);
            TXmlNode.SetAttribute(doc, node, "c", "xy");
            TXmlNode.SetAttribute(doc, node, "d", "2024-05-06T07:08:09");
            // An empty value is not written, which is why node ends up with no e attribute.
            TXmlNode.SetNotEmptyAttribute(doc, node, "e", "");

            Assert.Equal(43, TXmlNode.GetIntAttribute(doc, node, "i"));
            Assert.True(TXmlNode.GetBoolAttribute(doc, node, "b"));
            Assert.Equal(1.5f, TXmlNode.GetFloatAttribute(doc, node, "f", 0f));
            Assert.Equal('x', TXmlNode.GetCharAttribute(doc, node, "c", '-'));
            Assert.Equal(new DateTime(2024, 5, 6, 7, 8, 9), TXmlNode.GetDateTimeAttribute(doc, node, "d", DateTime.MinValue));
            Assert.Null(node.Attributes["e"]);

            var at = new DateTime(2020, 1, 2, 3, 4, 5);
            Assert.Equal("", TXmlNode.GetAttribute(doc, node, "e"));
            // For the missing attribute each typed getter returns its caller default, while the
            // plain getter gives an empty string.
            Assert.Equal(9, TXmlNode.GetIntAttribute(doc, node, "e", 9));
            Assert.Equal(2.5f, TXmlNode.GetFloatAttribute(doc, node, "e", 2.5f));
            Assert.Equal(at, TXmlNode.GetDateTimeAttribute(doc, node, "e", at));
            // The document node itself has no attributes, so the default comes back.
            Assert.Equal("dflt", TXmlNode.GetAttribute(doc, doc, "x", "dflt"));
        }
    }
}
