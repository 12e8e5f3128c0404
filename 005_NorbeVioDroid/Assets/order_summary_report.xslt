<?xml version="1.0" encoding="utf-8"?>
<!-- A report in its plainest form: the report's style and logo, then every section of the report XML in the order the
     report manager wrote it. An element with attributes shows those that hold a value as label and value; a list shows one row a line. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8" indent="yes"/>
  <xsl:key name="column" match="*/*/@*[normalize-space()]" use="concat(generate-id(../..), '|', name())"/>
  <xsl:variable name="settings" select="(//Settings[@Style])[1]"/>
  <xsl:variable name="labels" select="//Labels/@*"/>

  <xsl:template match="/">
    <html>
      <head>
        <title><xsl:value-of select="$labels[name() = 'ReportTitle']"/></title>
        <style type="text/css"><xsl:value-of select="$settings/@Style"/></style>
      </head>
      <body>
        <xsl:if test="$settings/@Logo">
          <img class="logo" src="{$settings/@Logo}"/>
        </xsl:if>
        <h1><xsl:value-of select="$labels[name() = 'ReportTitle']"/></h1>
        <xsl:apply-templates select="/*/*"/>
      </body>
    </html>
  </xsl:template>

  <xsl:template match="Settings|Labels|ChecklistSettings|Images"/>

  <!-- A section: its own values as label and value, its lines as a table, then any deeper sections. -->
  <xsl:template match="*">
    <div class="{name()}">
      <h2><xsl:call-template name="label"/></h2>
      <xsl:if test="@*">
        <table class="values">
          <xsl:for-each select="@*[normalize-space()]">
            <tr><th><xsl:call-template name="label"/></th><td><xsl:call-template name="value"/></td></tr>
          </xsl:for-each>
        </table>
      </xsl:if>
      <xsl:if test="normalize-space(text())"><p><xsl:value-of select="text()"/></p></xsl:if>
      <xsl:variable name="lines" select="*[@* and not(*)]"/>
      <xsl:if test="$lines">
        <xsl:variable name="parent" select="generate-id()"/>
        <xsl:variable name="columns" select="$lines/@*[normalize-space()][generate-id() = generate-id(key('column', concat($parent, '|', name()))[1])]"/>
        <table class="lines">
          <tr><xsl:for-each select="$columns"><th><xsl:call-template name="label"/></th></xsl:for-each></tr>
          <xsl:for-each select="$lines">
            <xsl:variable name="line" select="."/>
            <tr>
              <xsl:for-each select="$columns">
                <xsl:variable name="column" select="name()"/>
                <td><xsl:for-each select="$line/@*[name() = $column]"><xsl:call-template name="value"/></xsl:for-each></td>
              </xsl:for-each>
            </tr>
          </xsl:for-each>
        </table>
      </xsl:if>
      <xsl:apply-templates select="*[not(@* and not(*))]"/>
    </div>
  </xsl:template>

  <xsl:template name="label">
    <xsl:variable name="name" select="name()"/>
    <xsl:choose>
      <xsl:when test="$labels[name() = $name]"><xsl:value-of select="$labels[name() = $name]"/></xsl:when>
      <xsl:otherwise><xsl:value-of select="$name"/></xsl:otherwise>
    </xsl:choose>
  </xsl:template>

  <!-- A value that names a picture (a signature, an icon) shows the picture too. -->
  <xsl:template name="value">
    <xsl:value-of select="."/>
    <xsl:if test="substring(., string-length(.) - 3) = '.png'"><br/><img src="{.}"/></xsl:if>
  </xsl:template>
</xsl:stylesheet>
