<?xml version="1.0" encoding="utf-8"?>
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8"/>
  <xsl:template match="/data">
    <html>
      <head>
        <style>body { font-family: sans-serif; font-size: 10pt; } table { border-collapse: collapse; margin-bottom: 12px; } td, th { border: 1px solid #888; padding: 2px 6px; }</style>
      </head>
      <body>
        <xsl:for-each select="ModuleInformation">
          <h3>Модуль</h3>
          <table>
            <xsl:for-each select="*">
              <tr><th><xsl:value-of select="name()"/></th><td><xsl:value-of select="."/></td></tr>
            </xsl:for-each>
          </table>
        </xsl:for-each>
        <xsl:for-each select="ModuleSettings">
          <h3>Настройки и коэффициенты модуля</h3>
          <table>
            <xsl:for-each select="*">
              <tr><th><xsl:value-of select="name()"/></th><td><xsl:value-of select="."/></td></tr>
            </xsl:for-each>
          </table>
        </xsl:for-each>
        <xsl:if test="rowset/row">
          <h3>Калибровочные данные</h3>
          <table>
            <tr><th>T, °C</th><th>P</th><th>Код P</th><th>Код T</th></tr>
            <xsl:for-each select="rowset/row">
              <tr>
                <td><xsl:value-of select="@TemperaturePoint"/></td>
                <td><xsl:value-of select="@PressurePoint"/></td>
                <td><xsl:value-of select="@PmeasPcode"/></td>
                <td><xsl:value-of select="@PmeasTcode"/></td>
              </tr>
            </xsl:for-each>
          </table>
        </xsl:if>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
