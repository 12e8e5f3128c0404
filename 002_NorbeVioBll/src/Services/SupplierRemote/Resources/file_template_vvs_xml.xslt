<?xml version="1.0" encoding="utf-8"?>
<!-- VVS XML order: MessageInfo, OrderHead and one OrderLine a purchase order line, in the element names of the dispatch
     advice and order response the app's VVS reader (SupplierVssXmlFormater) reads back; the buyer's reference is
     "O<order>" or "H<store>" as that reader expects. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:o="http://www.wholesale-orders.example/WholesalerService" exclude-result-prefixes="o">
  <xsl:output method="xml" encoding="utf-8" indent="yes" omit-xml-declaration="yes"/>
  <xsl:variable name="order" select="/o:SendOrder/o:order"/>
  <xsl:variable name="company" select="/o:SendOrder/o:instillinger"/>
  <xsl:variable name="ftp" select="/o:SendOrder/o:grossistftp"/>

  <xsl:template match="/">
    <Order>
      <MessageInfo>
        <MessageVersion>1.0</MessageVersion>
        <MessageId><xsl:value-of select="$order/o:UnikID"/></MessageId>
        <MessageDate><xsl:value-of select="$order/o:BestiltDato"/></MessageDate>
        <MessageType>Order</MessageType>
      </MessageInfo>
      <OrderHead>
        <OrderDate><xsl:value-of select="$order/o:BestiltDato"/></OrderDate>
        <CustomerNumber><xsl:value-of select="$ftp/o:KundeNr"/></CustomerNumber>
        <CustomerOrderNumber><xsl:value-of select="$order/o:UnikID"/></CustomerOrderNumber>
        <CustomerOrderReference>
          <xsl:choose>
            <xsl:when test="$order/o:IdOrdre != 0"><xsl:value-of select="concat('O', $order/o:IdOrdre)"/></xsl:when>
            <xsl:otherwise><xsl:value-of select="concat('H', $order/o:BaksystemIdLager)"/></xsl:otherwise>
          </xsl:choose>
        </CustomerOrderReference>
        <OrderedBy><xsl:value-of select="$company/o:AnsattNavn"/></OrderedBy>
        <DeliveryDate><xsl:value-of select="$order/o:LevDato"/></DeliveryDate>
        <DeliveryType><xsl:value-of select="$order/o:TransportCode"/></DeliveryType>
        <DeliveryRecipient><xsl:value-of select="$order/o:LevNavn"/></DeliveryRecipient>
        <DeliveryAddress1><xsl:value-of select="$order/o:LevAdr1"/></DeliveryAddress1>
        <DeliveryAddress2><xsl:value-of select="$order/o:LevAdr2"/></DeliveryAddress2>
        <DeliveryPostalCode><xsl:value-of select="$order/o:LevPostNr"/></DeliveryPostalCode>
        <DeliveryPostalName><xsl:value-of select="$order/o:LevPostSted"/></DeliveryPostalName>
        <DeliveryMarking><xsl:value-of select="$order/o:LevMerkes"/></DeliveryMarking>
        <DeliveryMessage><xsl:value-of select="$order/o:LevMelding"/></DeliveryMessage>
        <OrderLineCount><xsl:value-of select="count($order/o:Varer/o:BestillingVare)"/></OrderLineCount>
      </OrderHead>
      <xsl:for-each select="$order/o:Varer/o:BestillingVare">
        <OrderLine>
          <CustomerOrderLineNumber><xsl:value-of select="o:LinjeNummer"/></CustomerOrderLineNumber>
          <ArticleNumber><xsl:value-of select="o:VareNummer"/></ArticleNumber>
          <Description><xsl:value-of select="o:Beskrivelse"/></Description>
          <Quantity><xsl:value-of select="o:Antall"/></Quantity>
          <MeasurementUnit><xsl:value-of select="o:Enhet"/></MeasurementUnit>
        </OrderLine>
      </xsl:for-each>
    </Order>
  </xsl:template>
</xsl:stylesheet>
