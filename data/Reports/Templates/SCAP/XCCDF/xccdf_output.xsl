<?xml version="1.0" encoding="utf-8"?>
<!-- One host page of the SCAP PDF report: SCAPReport transforms <ip>-xccdf-out.xml (XCCDF 1.1
     results) with the parameter CssStyle, the root element of style.xml. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
    xmlns:x="http://checklists.nist.gov/xccdf/1.1" exclude-result-prefixes="x">
  <xsl:output method="html" indent="yes"/>
  <xsl:param name="CssStyle"/>
  <xsl:key name="rule" match="x:Rule" use="@id"/>

  <xsl:template match="/">
    <html>
      <head>
        <title>XCCDF Results</title>
        <xsl:copy-of select="$CssStyle"/>
      </head>
      <body>
        <xsl:apply-templates select="x:Benchmark/x:TestResult"/>
      </body>
    </html>
  </xsl:template>

  <xsl:template match="x:TestResult">
    <h1><xsl:value-of select="x:target-address[1]"/></h1>
    <table class="info">
      <tr><th>Benchmark</th><td><xsl:value-of select="../x:title[1]"/> (<xsl:value-of select="../@id"/>)</td></tr>
      <tr><th>Target</th><td><xsl:value-of select="x:target[1]"/></td></tr>
      <tr><th>Address</th><td><xsl:value-of select="x:target-address[1]"/></td></tr>
      <tr><th>Start Time</th><td><xsl:value-of select="@start-time"/></td></tr>
      <tr><th>End Time</th><td><xsl:value-of select="@end-time"/></td></tr>
      <xsl:for-each select="x:score">
        <tr><th>Score</th><td><xsl:value-of select="."/></td></tr>
      </xsl:for-each>
    </table>
    <table class="results">
      <tr><th>Rule</th><th>Title</th><th>Result</th></tr>
      <xsl:for-each select="x:rule-result">
        <tr>
          <td><xsl:value-of select="@idref"/></td>
          <td><xsl:value-of select="key('rule', @idref)/x:title[1]"/></td>
          <td class="{x:result}"><xsl:value-of select="x:result"/></td>
        </tr>
      </xsl:for-each>
    </table>
  </xsl:template>
</xsl:stylesheet>
