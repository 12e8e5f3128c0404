<?xml version="1.0" encoding="utf-8"?>
<!-- EDIFACT ORDERS (D.96A): interchange and message headers, the order number, order and delivery dates, the buyer's
     order reference "O<order>", buyer, supplier and delivery party, then LIN, IMD and QTY for each line, and the
     trailers with their counts. Texts escape the separators with the release character "?". -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:o="http://www.wholesale-orders.example/WholesalerService">
  <xsl:output method="text" encoding="utf-8"/>
  <xsl:variable name="order" select="/o:SendOrder/o:order"/>
  <xsl:variable name="company" select="/o:SendOrder/o:instillinger"/>
  <xsl:variable name="ftp" select="/o:SendOrder/o:grossistftp"/>
  <xsl:variable name="lines" select="$order/o:Varer/o:BestillingVare"/>
  <xsl:variable name="date" select="translate(substring($order/o:BestiltDato, 1, 10), '-', '')"/>
  <xsl:variable name="end">'&#10;</xsl:variable>

  <xsl:template match="/">
    <xsl:value-of select="concat('UNA:+.? ', $end)"/>
    <xsl:text>UNB+UNOC:3+</xsl:text><xsl:call-template name="e"><xsl:with-param name="s" select="$company/o:OrgNummer"/></xsl:call-template>
    <xsl:text>+</xsl:text><xsl:call-template name="e"><xsl:with-param name="s" select="$ftp/o:Grossist/o:OrgNummer"/></xsl:call-template>
    <xsl:value-of select="concat('+', substring($date, 3), ':', translate(substring($order/o:BestiltDato, 12, 5), ':', ''), '+')"/>
    <xsl:call-template name="e"><xsl:with-param name="s" select="$order/o:UnikID"/></xsl:call-template>
    <xsl:value-of select="concat($end, 'UNH+1+ORDERS:D:96A:UN', $end, 'BGM+220+')"/>
    <xsl:call-template name="e"><xsl:with-param name="s" select="$order/o:UnikID"/></xsl:call-template>
    <xsl:value-of select="concat('+9', $end, 'DTM+137:', $date, ':102', $end, 'DTM+2:', translate($order/o:LevDato, '-', ''), ':102', $end)"/>
    <xsl:if test="$order/o:IdOrdre != 0"><xsl:value-of select="concat('RFF+CO:O', $order/o:IdOrdre, $end)"/></xsl:if>
    <xsl:call-template name="party"><xsl:with-param name="qualifier" select="'BY'"/><xsl:with-param name="id" select="$ftp/o:KundeNr"/>
      <xsl:with-param name="name" select="$company/o:FirmaNavn"/><xsl:with-param name="street" select="$company/o:AvdAdresse1"/>
      <xsl:with-param name="city" select="$company/o:AvdPoststed"/><xsl:with-param name="postcode" select="$company/o:AvdPostnr"/></xsl:call-template>
    <xsl:call-template name="party"><xsl:with-param name="qualifier" select="'SU'"/><xsl:with-param name="id" select="$ftp/o:Grossist/o:OrgNummer"/>
      <xsl:with-param name="name" select="$ftp/o:Grossist/o:Navn"/></xsl:call-template>
    <xsl:call-template name="party"><xsl:with-param name="qualifier" select="'DP'"/><xsl:with-param name="name" select="$order/o:LevNavn"/>
      <xsl:with-param name="street" select="$order/o:LevAdr1"/><xsl:with-param name="city" select="$order/o:LevPostSted"/>
      <xsl:with-param name="postcode" select="$order/o:LevPostNr"/></xsl:call-template>
    <xsl:for-each select="$lines">
      <xsl:value-of select="concat('LIN+', position(), '++')"/>
      <xsl:call-template name="e"><xsl:with-param name="s" select="o:VareNummer"/></xsl:call-template>
      <xsl:value-of select="concat(':SA', $end, 'IMD+F++:::')"/>
      <xsl:call-template name="e"><xsl:with-param name="s" select="o:Beskrivelse"/></xsl:call-template>
      <xsl:value-of select="concat($end, 'QTY+21:', o:Antall, ':')"/>
      <xsl:call-template name="e"><xsl:with-param name="s" select="o:Enhet"/></xsl:call-template>
      <xsl:value-of select="$end"/>
    </xsl:for-each>
    <xsl:value-of select="concat('UNS+S', $end, 'CNT+2:', count($lines), $end)"/>
    <xsl:value-of select="concat('UNT+', 10 + number($order/o:IdOrdre != 0) + 3 * count($lines), '+1', $end, 'UNZ+1+')"/>
    <xsl:call-template name="e"><xsl:with-param name="s" select="$order/o:UnikID"/></xsl:call-template>
    <xsl:value-of select="$end"/>
  </xsl:template>

  <xsl:template name="party">
    <xsl:param name="qualifier"/>
    <xsl:param name="id"/>
    <xsl:param name="name"/>
    <xsl:param name="street"/>
    <xsl:param name="city"/>
    <xsl:param name="postcode"/>
    <xsl:value-of select="concat('NAD+', $qualifier, '+')"/>
    <xsl:call-template name="e"><xsl:with-param name="s" select="$id"/></xsl:call-template>
    <xsl:text>++</xsl:text><xsl:call-template name="e"><xsl:with-param name="s" select="$name"/></xsl:call-template>
    <xsl:text>+</xsl:text><xsl:call-template name="e"><xsl:with-param name="s" select="$street"/></xsl:call-template>
    <xsl:text>+</xsl:text><xsl:call-template name="e"><xsl:with-param name="s" select="$city"/></xsl:call-template>
    <xsl:text>++</xsl:text><xsl:call-template name="e"><xsl:with-param name="s" select="$postcode"/></xsl:call-template>
    <xsl:value-of select="$end"/>
  </xsl:template>

  <!-- The text with each separator (? ' + :) released by "?", and line breaks as spaces. -->
  <xsl:template name="e">
    <xsl:param name="s"/>
    <xsl:if test="string-length($s) &gt; 0">
      <xsl:variable name="c" select="substring($s, 1, 1)"/>
      <xsl:if test="contains(&quot;?'+:&quot;, $c)">?</xsl:if>
      <xsl:value-of select="translate($c, '&#10;&#13;', '  ')"/>
      <xsl:call-template name="e"><xsl:with-param name="s" select="substring($s, 2)"/></xsl:call-template>
    </xsl:if>
  </xsl:template>
</xsl:stylesheet>
