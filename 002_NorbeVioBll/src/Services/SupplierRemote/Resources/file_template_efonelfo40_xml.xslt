<?xml version="1.0" encoding="utf-8"?>
<!-- EFONELFO 4.0 XML order: an Envelope whose Melding holds a Bestilling (Hode, Linjer, Oppsummering), in the element
     names the app's EFONELFO 4.0 XML reader (SupplierEfoNelfo40XmlFormater) reads from the wholesaler's answer. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:o="http://www.wholesale-orders.example/WholesalerService" exclude-result-prefixes="o">
  <xsl:output method="xml" encoding="utf-8" indent="yes" omit-xml-declaration="yes"/>
  <xsl:variable name="order" select="/o:SendOrder/o:order"/>
  <xsl:variable name="company" select="/o:SendOrder/o:instillinger"/>
  <xsl:variable name="ftp" select="/o:SendOrder/o:grossistftp"/>

  <xsl:template match="/">
    <Envelope>
      <Hode>
        <Til><xsl:value-of select="$ftp/o:Grossist/o:Navn"/></Til>
        <Fra><xsl:value-of select="$company/o:FirmaNavn"/></Fra>
        <Dato><xsl:value-of select="$order/o:BestiltDato"/></Dato>
        <AntallMeldinger>1</AntallMeldinger>
      </Hode>
      <Melding>
        <Bestilling Versjon="4.0" ProdusertDato="{$order/o:BestiltDato}" Eier="{$company/o:FirmaNavn}">
          <Hode>
            <Bestillingsnummer><xsl:value-of select="$order/o:UnikID"/></Bestillingsnummer>
            <KjopersKundenummer><xsl:value-of select="$ftp/o:KundeNr"/></KjopersKundenummer>
            <Referanser>
              <KjopersOrdrenummer><xsl:if test="$order/o:IdOrdre != 0"><xsl:value-of select="concat('O', $order/o:IdOrdre)"/></xsl:if></KjopersOrdrenummer>
              <Kjopersreferanse><xsl:value-of select="$order/o:Referanse"/></Kjopersreferanse>
            </Referanser>
            <Selger><ID><xsl:value-of select="$ftp/o:Grossist/o:OrgNummer"/></ID></Selger>
            <Kjoper>
              <ID><xsl:value-of select="$company/o:OrgNummer"/></ID>
              <Navn><xsl:value-of select="$company/o:FirmaNavn"/></Navn>
              <Adresse>
                <Adresse1><xsl:value-of select="$company/o:AvdAdresse1"/></Adresse1>
                <Adresse2><xsl:value-of select="$company/o:AvdAdresse2"/></Adresse2>
                <PostNummer><xsl:value-of select="$company/o:AvdPostnr"/></PostNummer>
                <PostSted><xsl:value-of select="$company/o:AvdPoststed"/></PostSted>
              </Adresse>
              <Kontakt>
                <Navn><xsl:value-of select="$company/o:AnsattNavn"/></Navn>
                <Telefon><xsl:value-of select="$company/o:AnsattTlf"/></Telefon>
                <Email><xsl:value-of select="$company/o:AnsattEmail"/></Email>
              </Kontakt>
            </Kjoper>
            <Varemottaker>
              <Navn><xsl:value-of select="$order/o:LevNavn"/></Navn>
              <Adresse>
                <Adresse1><xsl:value-of select="$order/o:LevAdr1"/></Adresse1>
                <Adresse2><xsl:value-of select="$order/o:LevAdr2"/></Adresse2>
                <PostNummer><xsl:value-of select="$order/o:LevPostNr"/></PostNummer>
                <PostSted><xsl:value-of select="$order/o:LevPostSted"/></PostSted>
              </Adresse>
            </Varemottaker>
            <Transportform><xsl:value-of select="$order/o:TransportCode"/></Transportform>
            <Merket><xsl:value-of select="$order/o:LevMerkes"/></Merket>
            <Melding><xsl:value-of select="$order/o:LevMelding"/></Melding>
            <Leveringsdato><xsl:value-of select="$order/o:LevDato"/></Leveringsdato>
            <Opprinnelse><xsl:value-of select="$order/o:Opprinelse"/></Opprinnelse>
            <Kjoperslager><xsl:if test="normalize-space($order/o:BaksystemIdLager)"><xsl:value-of select="concat('H', $order/o:BaksystemIdLager)"/></xsl:if></Kjoperslager>
          </Hode>
          <Linjer>
            <xsl:for-each select="$order/o:Varer/o:BestillingVare">
              <Linje>
                <Linjenummer><xsl:value-of select="o:LinjeNummer"/></Linjenummer>
                <Varemerknad><xsl:value-of select="$ftp/o:Grossist/o:VareNrType"/></Varemerknad>
                <Varenummer><xsl:value-of select="o:VareNummer"/></Varenummer>
                <Varebetegnelse><xsl:value-of select="o:Beskrivelse"/></Varebetegnelse>
                <AntallBestilt><xsl:value-of select="o:Antall"/></AntallBestilt>
                <Prisenhet><xsl:value-of select="o:Enhet"/></Prisenhet>
              </Linje>
            </xsl:for-each>
          </Linjer>
          <Oppsummering><AntallLinjer><xsl:value-of select="count($order/o:Varer/o:BestillingVare)"/></AntallLinjer></Oppsummering>
        </Bestilling>
      </Melding>
    </Envelope>
  </xsl:template>
</xsl:stylesheet>
