<?xml version="1.0" encoding="utf-8"?>
<!-- Вывод считанных данных модуля: каждый элемент блока памяти строкой таблицы "имя - значение". -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8"/>
  <xsl:template match="/">
    <html>
      <body>
        <table border="1" cellspacing="0" cellpadding="2">
          <xsl:for-each select="//*[not(*)]">
            <tr>
              <td><xsl:value-of select="name(..)"/>/<xsl:value-of select="name()"/></td>
              <td><xsl:value-of select="."/></td>
            </tr>
          </xsl:for-each>
        </table>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
