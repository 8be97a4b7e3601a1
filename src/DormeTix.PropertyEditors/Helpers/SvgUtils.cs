/*
 * Two string-in, string-out SVG transforms built on XmlDocument. ConvertSvgToSymbol moves an SVG's
 * children under a symbol element that carries a given id plus the root's viewBox, width and
 * height. MinifySvg parses the markup, then in order removes comments, metadata elements and
 * hidden elements. It then drops empty and xml:space="preserve" attributes, shortens hex colours,
 * and finally squeezes whitespace with regexes. Both parsers have their XML resolver set to null,
 * so external resources are not resolved.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;

namespace DormeTix.PropertyEditors.Helpers;

public static class SvgUtils
{
    /// <summary>
    /// Throws ArgumentException for blank content, a blank id, unparseable XML (wrapping the
    /// parser's exception) or a root not named exactly "svg"; a prefixed root such as "svg:svg"
    /// fails that test.
    /// </summary>
    public static string ConvertSvgToSymbol(string svgContent, string symbolId)
    {
        if (string.IsNullOrWhiteSpace(svgContent))
        {
            throw new ArgumentException("SVG content is empty.", nameof(svgContent));
        }

        if (string.IsNullOrWhiteSpace(symbolId))
        {
            throw new ArgumentException("Symbol ID must be provided.", nameof(symbolId));
        }

        var svgDoc = new XmlDocument { XmlResolver = null };
        try
        {
            svgDoc.LoadXml(svgContent);
        }
        catch (Exception ex)
        {
            throw new ArgumentException("Invalid SVG XML content.", ex);
        }

        var svgRoot = svgDoc.DocumentElement;

        if (svgRoot is null || svgRoot.Name != "svg")
        {
            throw new ArgumentException("SVG content must have an <svg> root element.");
        }

        var symbolDoc = new XmlDocument();
        // Created in the SVG namespace so the serialised symbol carries that namespace declaration
        // itself.
        var symbolElement = symbolDoc.CreateElement("symbol", "http://www.w3.org/2000/svg");
        symbolElement.SetAttribute("id", symbolId);

        // Only these three root attributes are copied; any other attribute on the svg root, such
        // as fill or class, is dropped.
        if (svgRoot.HasAttribute("viewBox"))
        {
            symbolElement.SetAttribute("viewBox", svgRoot.GetAttribute("viewBox"));
        }

        if (svgRoot.HasAttribute("width"))
        {
            symbolElement.SetAttribute("width", svgRoot.GetAttribute("width"));
        }

        if (svgRoot.HasAttribute("height"))
        {
            symbolElement.SetAttribute("height", svgRoot.GetAttribute("height"));
        }

        // Every child node is deep-imported, including text, comments and whitespace; ImportNode
        // copies into symbolDoc and leaves the source document as it was.
        foreach(XmlNode node in svgRoot.ChildNodes)
        {
            var importedNode = symbolDoc.ImportNode(node, true);
            symbolElement.AppendChild(importedNode);
        }

        symbolDoc.AppendChild(symbolElement);

        using var stringWriter = new StringWriter();
        // No XML declaration, because this fragment is concatenated inside another svg document,
        // where a declaration would be out of place.
        using var xmlWriter = XmlWriter.Create(stringWriter, new XmlWriterSettings
        {
            Indent = false,
            OmitXmlDeclaration = true
        });
        symbolDoc.WriteTo(xmlWriter);
        // The XmlWriter buffers, so it is flushed before the StringWriter is read; otherwise the
        // returned text could be incomplete.
        xmlWriter.Flush();
        return stringWriter.ToString();
    }

    /// <summary>
    /// Unlike ConvertSvgToSymbol, parse errors are not wrapped: LoadXml throws XmlException, which
    /// the icon picker converter catches. Each pass edits the tree in place. Hidden elements are
    /// removed before the attribute and colour passes, so those passes never visit removed
    /// subtrees.
    /// </summary>
    public static string MinifySvg(string svgContent)
    {
        // Create an XmlDocument to parse the SVG
        var xmlDocument = new XmlDocument { XmlResolver = null };
        xmlDocument.LoadXml(svgContent);

        RemoveComments(xmlDocument);
        RemoveMetadataElements(xmlDocument);
        RemoveHiddenElements(xmlDocument.DocumentElement);
        RemoveUnusedAttributes(xmlDocument.DocumentElement);
        ShortenColors(xmlDocument.DocumentElement);

        // The declaration is kept. Because the writer targets a StringWriter, it reads
        // encoding="utf-16" even though callers serve the text as UTF-8 or embed it.
        var settings = new XmlWriterSettings
        {
            Indent = false,
            OmitXmlDeclaration = false,
            NewLineHandling = NewLineHandling.None
        };

        using var stringWriter = new StringWriter();
        using var xmlWriter = XmlWriter.Create(stringWriter, settings);
        xmlDocument.Save(xmlWriter);

        // Final cleanup: remove extra spaces and newlines
        var minifiedSvg = stringWriter.ToString();
        // Runs on the serialised text, so it also rewrites whitespace inside text nodes and
        // attribute values; two spaces in a path's d attribute become one.
        minifiedSvg = Regex.Replace(minifiedSvg, @"\s{2,}", " "); // Remove multiple spaces
        // Also removes whitespace-only text between sibling elements, so a space between two tspan
        // elements disappears.
        minifiedSvg = Regex.Replace(minifiedSvg, @">\s+<", "><"); // Remove whitespace between tags
        minifiedSvg = minifiedSvg.Trim();                        // Trim leading and trailing whitespace

        return minifiedSvg;
    }

    /// <summary>
    /// Walks children from last to first so that removing one does not shift the indices still to
    /// visit; recursion reaches every depth.
    /// </summary>
    private static void RemoveComments(XmlNode node)
    {
        for (var i = node.ChildNodes.Count - 1; i >= 0; i--)
        {
            var child = node.ChildNodes[i];

            if (child.NodeType == XmlNodeType.Comment)
            {
                node.RemoveChild(child);
            }
            else
            {
                RemoveComments(child); // Recursively remove comments
            }
        }
    }

    /// <summary>
    /// GetElementsByTagName returns a live list, so the matches are copied out before any are
    /// removed. It matches the qualified name, so a prefixed "svg:metadata" is not found.
    /// </summary>
    private static void RemoveMetadataElements(XmlDocument doc)
    {
        var metadataNodes = doc.GetElementsByTagName("metadata");
        var nodesToRemove = new List<XmlNode>();

        foreach (XmlNode node in metadataNodes)
        {
            nodesToRemove.Add(node);
        }

        foreach (var node in nodesToRemove)
        {
            node.ParentNode?.RemoveChild(node);
        }
    }

    /// <summary>
    /// Hidden children are collected and removed after the loop, since removing during enumeration
    /// of ChildNodes would disturb it. A hidden element goes with its whole subtree unvisited, and
    /// the root element itself is never tested.
    /// </summary>
    private static void RemoveHiddenElements(XmlElement? element)
    {
        if (element == null)
        {
            return;
        }

        var nodesToRemove = new List<XmlNode>();

        foreach (XmlNode node in element.ChildNodes)
        {
            if (node is XmlElement childElement)
            {
                // Check for hidden attributes
                if (IsHiddenElement(childElement))
                {
                    nodesToRemove.Add(childElement);
                }
                else
                {
                    // Recursively remove hidden elements from child nodes
                    RemoveHiddenElements(childElement);
                }
            }
        }

        foreach (var node in nodesToRemove)
        {
            element.RemoveChild(node);
        }
    }

    private static bool IsHiddenElement(XmlElement element)
    {
        // Check for style attribute
        var style = element.GetAttribute("style").ToLowerInvariant();
        if (!string.IsNullOrEmpty(style))
        {
            if (style.Contains("display:none") || style.Contains("visibility:hidden"))
            {
                return true;
            }

            // Also check for opacity: 0
            if (Regex.IsMatch(style, @"(?<![\w-])opacity\s*:\s*0(\.0*)?(?![\d.])"))
            {
                return true;
            }
        }

        // Check for attributes that directly define visibility or opacity
        if (element.GetAttribute("display").ToLowerInvariant() == "none")
        {
            return true;
        }

        if (element.GetAttribute("visibility").ToLowerInvariant() == "hidden")
        {
            return true;
        }

        // The attribute form only matches the exact text "0" or "0.0", so "0.00" or " 0" keeps the
        // element.
        var opacity = element.GetAttribute("opacity");
        if (opacity == "0" || opacity == "0.0")
        {
            return true;
        }

        return false;
    }

    private static void RemoveUnusedAttributes(XmlElement? element)
    {
        if (element == null)
        {
            return;
        }

        // Names are collected and removed after the loop because Attributes cannot change while
        // being enumerated; whitespace-only values count as empty.
        var attributesToRemove = new List<string>();

        // Remove empty or redundant attributes
        foreach (XmlAttribute attribute in element.Attributes)
        {
            var value = attribute.Value.Trim();

            if (string.IsNullOrEmpty(value))
            {
                attributesToRemove.Add(attribute.Name);
            }

            // Remove attributes like "xml:space" if the value is redundant
            if (attribute.Name == "xml:space" && value == "preserve")
            {
                attributesToRemove.Add(attribute.Name);
            }
        }

        foreach (var attr in attributesToRemove)
        {
            element.RemoveAttribute(attr);
        }

        // Recursively clean up child nodes
        foreach (XmlNode childNode in element.ChildNodes)
        {
            if (childNode is XmlElement childElement)
            {
                RemoveUnusedAttributes(childElement);
            }
        }
    }

    private static void ShortenColors(XmlElement? element)
    {
        if (element == null)
        {
            return;
        }

        // Check fill and stroke attributes for hex colors
        var colorAttributes = new[] { "fill", "stroke", "stop-color" };

        foreach (var attributeName in colorAttributes)
        {
            if (element.HasAttribute(attributeName))
            {
                var colorValue = element.GetAttribute(attributeName).Trim();
                if (IsHexColor(colorValue))
                {
                    var shortenedColor = ShortenHexColor(colorValue);
                    if (shortenedColor != colorValue)
                    {
                        element.SetAttribute(attributeName, shortenedColor);
                    }
                }
            }
        }

        // Process child nodes recursively
        foreach (XmlNode childNode in element.ChildNodes)
        {
            if (childNode is XmlElement childElement)
            {
                ShortenColors(childElement);
            }
        }
    }

    // Helper method to check if a color is in hex format
    private static bool IsHexColor(string color)
    {
        // Accepts only #RGB or #RRGGBB, so four- and eight-digit alpha forms and named colours are
        // left alone.
        return Regex.IsMatch(color, @"^#([0-9a-fA-F]{3}|[0-9a-fA-F]{6})$");
    }

    // Helper method to shorten hex colors
    private static string ShortenHexColor(string color)
    {
        // "#AABBCC" becomes "#abc", "#AABBCD" stays six digits but is lower-cased, and "#ABC"
        // becomes "#abc". The pair test is case-sensitive, so "#AaBbCc" stays six digits as
        // "#aabbcc".
        if (color.Length == 7 && color[1] == color[2] && color[3] == color[4] && color[5] == color[6])
        {
            // Convert #RRGGBB to #RGB
            return $"#{color[1]}{color[3]}{color[5]}".ToLower();
        }

        // Ensure lowercase
        return color.ToLower();
    }
}
