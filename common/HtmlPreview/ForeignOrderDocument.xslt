<?xml version="1.0" encoding="utf-8"?>
<!-- Layout of the foreign order preview (data: ForeignOrderDocument.xml). -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:template match="/ForeignOrderDocument">
    <html lang="pl">
      <head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /></head>
      <body>
        <h1>Zamówienie obce <xsl:value-of select="Number" /></h1>
        <table>
          <tr><th>Rodzaj</th><td><xsl:value-of select="Kind" /></td></tr>
          <tr><th>Katalog</th><td><xsl:value-of select="Catalog" /></td></tr>
        </table>
        <h2>Pozycje</h2>
        <table>
          <tr><th>Lp.</th><th>Symbol</th><th>Nazwa</th><th>Ilość</th><th>Jm</th></tr>
          <xsl:for-each select="Positions/Position">
            <tr><td><xsl:value-of select="position()" /></td><td><xsl:value-of select="Shortcut" /></td><td><xsl:value-of select="Name" /></td><td><xsl:value-of select="format-number(Quantity, '0.####')" /></td><td><xsl:value-of select="UnitOfMeasure" /></td></tr>
          </xsl:for-each>
        </table>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
