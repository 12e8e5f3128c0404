<?xml version="1.0" encoding="utf-8"?>
<!-- The purchase order in its plainest form, from the SOAP envelope the report manager writes: who orders, the order's
     values under their labels, the other values it carries, then one row a line. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8" indent="yes"/>
  <xsl:variable name="request" select="//*[local-name() = 'SendOrder']"/>
  <xsl:variable name="labels" select="$request/*[local-name() = 'Labels']"/>
  <xsl:variable name="order" select="$request/*[local-name() = 'order']"/>

  <xsl:template match="/">
    <html>
      <head><title><xsl:value-of select="$labels/*[local-name() = 'PurchaseOrderFrom']"/></title></head>
      <body>
        <h1><xsl:value-of select="$labels/*[local-name() = 'PurchaseOrderFrom']"/></h1>
        <xsl:apply-templates select="$request/*[local-name() = 'instillinger']"/>
        <table class="values">
          <xsl:call-template name="row"><xsl:with-param name="label" select="'OrderNumber'"/><xsl:with-param name="value" select="$labels/*[local-name() = 'OrderNumberValue']"/></xsl:call-template>
          <xsl:call-template name="row"><xsl:with-param name="label" select="'CustomerNumber'"/><xsl:with-param name="value" select="$order/*[local-name() = 'CustomerNumber']"/></xsl:call-template>
          <xsl:call-template name="row"><xsl:with-param name="label" select="'PersonInCharge'"/><xsl:with-param name="value" select="$labels/*[local-name() = 'PersonInChargeValue']"/></xsl:call-template>
          <xsl:call-template name="row"><xsl:with-param name="label" select="'DeliveryDate'"/><xsl:with-param name="value" select="$labels/*[local-name() = 'DeliveryDateValue']"/></xsl:call-template>
          <xsl:call-template name="row"><xsl:with-param name="label" select="'Name'"/><xsl:with-param name="value" select="$order/*[local-name() = 'LevNavn']"/></xsl:call-template>
          <xsl:call-template name="row"><xsl:with-param name="label" select="'Address'"/><xsl:with-param name="value" select="concat($order/*[local-name() = 'LevAdr1'], ' ', $order/*[local-name() = 'LevAdr2'], ' ', $order/*[local-name() = 'LevPostNr'], ' ', $order/*[local-name() = 'LevPostSted'])"/></xsl:call-template>
          <xsl:call-template name="row"><xsl:with-param name="label" select="'LabelMarking'"/><xsl:with-param name="value" select="$order/*[local-name() = 'LevMerkes']"/></xsl:call-template>
          <xsl:call-template name="row"><xsl:with-param name="label" select="'Project'"/><xsl:with-param name="value" select="$order/*[local-name() = 'GrossistProsjektTekst']"/></xsl:call-template>
        </table>
        <xsl:apply-templates select="$order"/>
        <table class="lines">
          <tr>
            <th><xsl:value-of select="$labels/*[local-name() = 'ArticleNumber']"/></th>
            <th><xsl:value-of select="$labels/*[local-name() = 'Description']"/></th>
            <th><xsl:value-of select="$labels/*[local-name() = 'Quantity']"/></th>
            <th><xsl:value-of select="$labels/*[local-name() = 'Unit']"/></th>
          </tr>
          <xsl:for-each select="$order/*[local-name() = 'Varer']/*">
            <tr>
              <td><xsl:value-of select="*[local-name() = 'VareNummer']"/></td>
              <td><xsl:value-of select="*[local-name() = 'Beskrivelse']"/></td>
              <td><xsl:value-of select="*[local-name() = 'Antall']"/></td>
              <td><xsl:value-of select="*[local-name() = 'Enhet']"/></td>
            </tr>
          </xsl:for-each>
        </table>
      </body>
    </html>
  </xsl:template>

  <!-- A section's other values that hold something, as name and value, then its deeper sections (the store) but the
       lines, which the lines table shows. -->
  <xsl:template match="*">
    <table class="{local-name()}">
      <xsl:for-each select="*[not(*) and normalize-space()]">
        <tr><th><xsl:value-of select="local-name()"/></th><td><xsl:value-of select="."/></td></tr>
      </xsl:for-each>
    </table>
    <xsl:apply-templates select="*[* and local-name() != 'Varer']"/>
  </xsl:template>

  <xsl:template name="row">
    <xsl:param name="label"/>
    <xsl:param name="value"/>
    <tr><th><xsl:value-of select="$labels/*[local-name() = $label]"/></th><td><xsl:value-of select="$value"/></td></tr>
  </xsl:template>
</xsl:stylesheet>
