using System;
using System.Xml;

/// <summary>
/// Helpers for the score server's XML replies and for the values put into its request URLs.
/// </summary>
public static class XmlParser
{
	/// <summary>
	/// Parses the text of a server reply. A leading byte order mark or whitespace is skipped;
	/// text that is not XML (or null) throws XmlException.
	/// </summary>
	public static XmlDocument loadXml(string xml)
	{
		if (xml == null)
		{
			throw new XmlException("XmlParser.loadXml: no reply text");
		}
		XmlDocument doc = new XmlDocument();
		doc.LoadXml(xml.TrimStart('\uFEFF', ' ', '\t', '\r', '\n'));
		return doc;
	}


	/// <summary>
	/// Percent-encodes a URL query value as UTF-8, so a base64 string keeps its + / = and a Korean
	/// name survives. Null gives an empty string.
	/// </summary>
	public static string UTF8Encording(string text)
	{
		if (string.IsNullOrEmpty(text))
		{
			return string.Empty;
		}
		return Uri.EscapeDataString(text);
	}


	/// <summary>
	/// Reverses UTF8Encording: %XX sequences are decoded as UTF-8; other text is kept as it is.
	/// Null gives an empty string.
	/// </summary>
	public static string UTF8Decording(string text)
	{
		if (string.IsNullOrEmpty(text))
		{
			return string.Empty;
		}
		return Uri.UnescapeDataString(text);
	}
}
