<?xml version="1.0" encoding="utf-8"?>
<!-- A report in its plainest form: the report's style and logo, then every section of the report XML in the order the
     report manager wrote it. An element shows its attributes that hold a value as label and value, a list one paragraph
     a line. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8" indent="yes"/>
  <xsl:variable name="settings" select="(//Settings[@Style])[1]"/>
  <xsl:variable name="labels" select="//Labels/@*"/>
  <xsl:variable name="title" select="$settings/@Hours_Summary_Label"/>

  <!-- What the user chose to leave out of the summary (Settings > Order): prices, line dates, article numbers, salary code numbers. -->
  <xsl:variable name="hidden" select="//@*[contains(name(), 'Price')][$settings/@ShowPrices = '0'] | (//Material/@Date | //HourCost/@Date)[$settings/@ShowDates = '0'] | //@*[starts-with(name(), 'ItemNo')][$settings/@ShowItemNumber = '0'] | //@SalarycodeID[$settings/@Show_Salary_Code = 'False']"/>

  <xsl:template match="/">
    <html>
      <head>
        <title><xsl:value-of select="$title"/></title>
        <style type="text/css"><xsl:value-of select="$settings/@Style"/></style>
      </head>
      <body>
        <xsl:if test="$settings/@Logo">
          <img class="logo" src="{$settings/@Logo}"/>
        </xsl:if>
        <h1><xsl:value-of select="$title"/></h1>
        <p class="period"><xsl:value-of select="concat($settings/@Period_Label, ': ', $settings/@Date_From, ' - ', $settings/@Date_To)"/></p>
        <xsl:apply-templates select="/*/*"/>
      </body>
    </html>
  </xsl:template>

  <xsl:template match="Settings|Labels|ChecklistSettings|Images"/>

  <!-- A section: its own values as label and value, one paragraph a line, then any deeper sections. -->
  <xsl:template match="*">
    <div class="{name()}">
      <h2><xsl:call-template name="label"/></h2>
      <xsl:if test="@*[normalize-space()]">
        <table class="values">
          <xsl:for-each select="@*[normalize-space()][count(. | $hidden) != count($hidden)]">
            <tr><th><xsl:call-template name="label"/></th><td><xsl:call-template name="value"/></td></tr>
          </xsl:for-each>
        </table>
      </xsl:if>
      <xsl:if test="normalize-space(text())"><p><xsl:value-of select="text()"/></p></xsl:if>
      <xsl:for-each select="*[@* and not(*)]">
        <p class="{name()}">
          <xsl:for-each select="@*[normalize-space()][count(. | $hidden) != count($hidden)]">
            <span><b><xsl:call-template name="label"/></b>&#160;<xsl:call-template name="value"/></span>
            <xsl:if test="position() != last()"> | </xsl:if>
          </xsl:for-each>
        </p>
      </xsl:for-each>
      <xsl:apply-templates select="*[not(@* and not(*))]"/>
    </div>
  </xsl:template>

  <!-- A name's label: Labels/@name, else the name's "_Label" in Labels or Settings, else the name itself. -->
  <xsl:template name="label">
    <xsl:variable name="name" select="name()"/>
    <xsl:variable name="label" select="$labels[name() = concat($name, '_Label')] | $settings/@*[name() = concat($name, '_Label')]"/>
    <xsl:choose>
      <xsl:when test="$labels[name() = $name]"><xsl:value-of select="$labels[name() = $name]"/></xsl:when>
      <xsl:when test="$label"><xsl:value-of select="$label"/></xsl:when>
      <xsl:otherwise><xsl:value-of select="$name"/></xsl:otherwise>
    </xsl:choose>
  </xsl:template>

  <!-- A value that names a picture (a signature, an icon) shows the picture too. -->
  <xsl:template name="value">
    <xsl:value-of select="."/>
    <xsl:if test="substring(., string-length(.) - 3) = '.png'"><br/><img src="{.}"/></xsl:if>
  </xsl:template>
</xsl:stylesheet>
