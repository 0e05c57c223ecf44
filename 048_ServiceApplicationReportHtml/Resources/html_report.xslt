<?xml version="1.0" encoding="UTF-8"?>
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="UTF-8"/>
  <xsl:template match="/data">
    <html>
      <head>
        <meta http-equiv="Content-Type" content="text/html; charset=utf-8"/>
        <title><xsl:value-of select="title"/></title>
        <style>
          body { font-family: "Times New Roman", serif; font-size: 12pt; }
          table { border-collapse: collapse; width: 100%; margin: 8px 0; }
          th, td { border: 1px solid black; padding: 3px; text-align: center; }
        </style>
      </head>
      <body>
        <h2 style="text-align: center"><xsl:value-of select="title"/></h2>
        <p>Средство измерений: <xsl:value-of select="commonInfo/modelName"/></p>
        <p>Заводской номер: <xsl:value-of select="commonInfo/serialNumber"/></p>
        <p>Владелец: <xsl:value-of select="commonInfo/usingSiteName"/></p>
        <p>Диапазон измерений: <xsl:value-of select="specification/lrv"/> ... <xsl:value-of select="specification/urv"/>&#160;<xsl:value-of select="specification/units"/></p>
        <p>Условия поверки: температура <xsl:value-of select="checkConditions/temperature"/> °C, давление <xsl:value-of select="checkConditions/atmosphericPressure"/> мм рт. ст., влажность <xsl:value-of select="checkConditions/humidity"/> %</p>
        <p>Эталоны: <xsl:value-of select="secondaryDevices/devicesShortList"/></p>
        <p>Дата поверки: <xsl:value-of select="checkDate"/></p>
        <xsl:for-each select="pointsTable">
          <xsl:variable name="columns" select="columns/*"/>
          <table>
            <caption><b><xsl:value-of select="caption"/></b></caption>
            <tr>
              <xsl:for-each select="$columns"><th><xsl:value-of select="."/></th></xsl:for-each>
            </tr>
            <xsl:for-each select="rowset/row">
              <xsl:variable name="row" select="."/>
              <tr>
                <xsl:for-each select="$columns"><td><xsl:value-of select="$row/*[name() = name(current())]"/></td></xsl:for-each>
              </tr>
            </xsl:for-each>
          </table>
        </xsl:for-each>
        <xsl:if test="chart/file">
          <p style="text-align: center"><img src="{chart/file}" alt="chart"/></p>
        </xsl:if>
        <p>Основная погрешность: <xsl:value-of select="results/accuracy/max"/> %, вариация: <xsl:value-of select="results/variation/max"/> %</p>
        <p>Заключение: <xsl:value-of select="results/conclusion"/></p>
        <p>Поверитель: ____________________</p>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
