<?xml version="1.0" encoding="utf-8"?>
<!-- Cover page of the SCAP PDF report. SCAPReport transforms the job's jobLogItem node of
     xccdf-jobs.xml (the transform starts at that node) with the parameters startTime and endTime. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" indent="yes"/>
  <xsl:param name="startTime"/>
  <xsl:param name="endTime"/>

  <xsl:template match="jobLogItem">
    <html>
      <head>
        <title>SCAP Compliance Report</title>
        <style type="text/css">
          body { font-family: Verdana, sans-serif; margin: 60px 50px; }
          h1 { font-size: 26pt; margin-top: 200px; border-bottom: 2px solid #333; }
          td { font-size: 12pt; padding: 4px 12px 4px 0; }
          td.label { font-weight: bold; }
        </style>
      </head>
      <body>
        <h1>SCAP Compliance Report</h1>
        <table>
          <tr><td class="label">Job Name</td><td><xsl:value-of select="JobName"/></td></tr>
          <tr><td class="label">Job ID</td><td><xsl:value-of select="JobId"/></td></tr>
          <tr><td class="label">Instance ID</td><td><xsl:value-of select="InstanceID"/></td></tr>
          <tr><td class="label">Start Time</td><td><xsl:value-of select="$startTime"/></td></tr>
          <tr><td class="label">End Time</td><td><xsl:value-of select="$endTime"/></td></tr>
        </table>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
