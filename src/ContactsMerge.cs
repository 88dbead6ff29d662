using System.IO;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;

namespace PelveTra
{
    /// <summary>
    /// Merges a feed of changed contacts into a group's saved Atom feed.
    /// </summary>
    public class ContactsMerge
    {
        /// <summary>
        /// Copies the saved feed, taking for each entry whose id is also in $changes the newer one
        /// by updated (to the second; the change on a tie), and adds the entries of $changes the
        /// saved feed lacks at its end.
        /// </summary>
        private const string MergeXslt =
@"<xsl:stylesheet version='1.0' xmlns:xsl='http://www.w3.org/1999/XSL/Transform' xmlns:a='http://www.w3.org/2005/Atom'>
  <xsl:param name='changes'/>
  <xsl:variable name='changedEntries' select='$changes/a:feed/a:entry'/>
  <xsl:template match='@*|node()'>
    <xsl:copy><xsl:apply-templates select='@*|node()'/></xsl:copy>
  </xsl:template>
  <xsl:template match='/a:feed'>
    <xsl:copy>
      <xsl:apply-templates select='@*|node()'/>
      <xsl:copy-of select='$changedEntries[not(a:id = current()/a:entry/a:id)]'/>
    </xsl:copy>
  </xsl:template>
  <xsl:template match='/a:feed/a:entry'>
    <xsl:variable name='change' select='$changedEntries[a:id = current()/a:id][1]'/>
    <xsl:choose>
      <xsl:when test='$change and translate(substring($change/a:updated, 1, 19), ""-:T"", """") &gt;= translate(substring(a:updated, 1, 19), ""-:T"", """")'>
        <xsl:copy-of select='$change'/>
      </xsl:when>
      <xsl:otherwise>
        <xsl:copy-of select='.'/>
      </xsl:otherwise>
    </xsl:choose>
  </xsl:template>
</xsl:stylesheet>";

        /// <summary>
        /// Both files are read whole before the saved XML is overwritten with the result.
        /// </summary>
        public static void MergeXmlsWithXslt(string xmlFile, string tempFile)
        {
            XslCompiledTransform transform = new XslCompiledTransform();
            using (XmlReader reader = XmlReader.Create(new StringReader(MergeXslt)))
            {
                transform.Load(reader);
            }

            XsltArgumentList arguments = new XsltArgumentList();
            arguments.AddParam("changes", "", new XPathDocument(tempFile).CreateNavigator());

            XPathDocument savedFeed = new XPathDocument(xmlFile);
            using (MemoryStream merged = new MemoryStream())
            {
                transform.Transform(savedFeed, arguments, merged);
                File.WriteAllBytes(xmlFile, merged.ToArray());
            }
        }
    }
}
