<?xml version="1.0" encoding="utf-8"?>
<!-- Layout of the product preview (data: Product.xml). -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:template match="/Product">
    <html lang="pl">
      <head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /></head>
      <body>
        <h1><xsl:value-of select="Name" /></h1>
        <table>
          <tr><th>Symbol</th><td><xsl:value-of select="Shortcut" /></td></tr>
          <tr><th>Nazwa</th><td><xsl:value-of select="Name" /></td></tr>
          <tr><th>Rodzaj</th><td><xsl:value-of select="Kind" /></td></tr>
          <tr><th>Jednostka miary</th><td><xsl:value-of select="UnitOfMeasure" /></td></tr>
          <tr><th>Stawka VAT</th><td><xsl:value-of select="VatRate" /></td></tr>
          <tr><th>Cena podstawowa</th><td><xsl:value-of select="format-number(BasePrice, '0.00')" /><xsl:text> </xsl:text><xsl:value-of select="BasePriceCurrency" /></td></tr>
        </table>
        <xsl:if test="Elements/Element">
          <h2>Składniki kompletu</h2>
          <table>
            <tr><th>Symbol</th><th>Nazwa</th><th>Ilość</th></tr>
            <xsl:for-each select="Elements/Element">
              <tr><td><xsl:value-of select="Shortcut" /></td><td><xsl:value-of select="Name" /></td><td><xsl:value-of select="format-number(Count, '0.####')" /></td></tr>
            </xsl:for-each>
          </table>
        </xsl:if>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
