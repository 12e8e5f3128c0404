<?xml version="1.0" encoding="utf-8"?>
<!-- EFONELFO 1.1 order file: one "OH" head line and one "OL" line a purchase order line, semicolon separated, laid out
     in the same fields as EFONELFO 3.0 (the app reads no 1.1 answer): the buyer's order
     reference "O<order>" in field 8, the buyer's store "H<store>" in 12; on a line the item number in field 4, the text
     in 5, the quantity in hundredths in 8 and the unit code (1 STK, 2 M, 3 L, 4 KG) in 10. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:o="http://www.wholesale-orders.example/WholesalerService">
  <xsl:output method="text" encoding="utf-8"/>
  <xsl:variable name="order" select="/o:SendOrder/o:order"/>
  <xsl:variable name="company" select="/o:SendOrder/o:instillinger"/>
  <xsl:variable name="ftp" select="/o:SendOrder/o:grossistftp"/>
  <!-- In a free text a semicolon becomes a comma and a line break a space, so each field stays in its place. -->
  <xsl:variable name="separators" select="';&#10;&#13;'"/>
  <xsl:variable name="replacements" select="',  '"/>

  <xsl:template match="/">
    <xsl:value-of select="concat('OH;EFONELFO;1.1;', $ftp/o:KundeNr, ';', $company/o:OrgNummer, ';', $order/o:UnikID, ';',
      translate(substring($order/o:BestiltDato, 1, 10), '-', ''), ';')"/>
    <xsl:if test="$order/o:IdOrdre != 0"><xsl:value-of select="concat('O', $order/o:IdOrdre)"/></xsl:if>
    <xsl:value-of select="concat(';', translate($order/o:LevDato, '-', ''), ';', translate($order/o:LevMerkes, $separators, $replacements), ';', translate($order/o:LevNavn, $separators, $replacements), ';')"/>
    <xsl:if test="normalize-space($order/o:BaksystemIdLager)"><xsl:value-of select="concat('H', $order/o:BaksystemIdLager)"/></xsl:if>
    <xsl:value-of select="concat(';', translate($order/o:LevAdr1, $separators, $replacements), ';', translate($order/o:LevAdr2, $separators, $replacements), ';', $order/o:LevPostNr, ';', translate($order/o:LevPostSted, $separators, $replacements), ';',
      translate($order/o:LevMelding, $separators, $replacements), ';', translate($company/o:AnsattNavn, $separators, $replacements), ';', translate($order/o:Referanse, $separators, $replacements), ';', $order/o:Opprinelse, '&#10;')"/>
    <xsl:for-each select="$order/o:Varer/o:BestillingVare">
      <xsl:value-of select="concat('OL;', o:LinjeNummer, ';;', o:VareNummer, ';', translate(o:Beskrivelse, $separators, $replacements), ';;;', format-number(o:Antall * 100, '0'), ';;')"/>
      <xsl:call-template name="unit"/>
      <xsl:value-of select="concat(';', o:Enhet, '&#10;')"/>
    </xsl:for-each>
  </xsl:template>

  <xsl:template name="unit">
    <xsl:variable name="unit" select="translate(o:Enhet, 'mlkg', 'MLKG')"/>
    <xsl:choose>
      <xsl:when test="$unit = 'M'">2</xsl:when>
      <xsl:when test="$unit = 'L'">3</xsl:when>
      <xsl:when test="$unit = 'KG'">4</xsl:when>
      <xsl:otherwise>1</xsl:otherwise>
    </xsl:choose>
  </xsl:template>
</xsl:stylesheet>
