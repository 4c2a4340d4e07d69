<?xml version="1.0" encoding="utf-8"?>
<!-- MicroARF input: the XCCDF result's Benchmark element with its TestResult only. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:cdf="http://checklists.nist.gov/xccdf/1.1">
  <xsl:output method="xml" indent="yes" />
  <xsl:template match="/cdf:Benchmark">
    <xsl:copy>
      <xsl:copy-of select="@*" />
      <xsl:copy-of select="cdf:TestResult" />
    </xsl:copy>
  </xsl:template>
</xsl:stylesheet>
