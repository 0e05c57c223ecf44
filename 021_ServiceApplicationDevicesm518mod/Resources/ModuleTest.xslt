<?xml version="1.0" encoding="utf-8"?>
<!-- Протокол проверки модуля давления в формате RTF из XML, собранного ControlVerify (9 точек). -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="text" encoding="windows-1251"/>
  <xsl:template match="/data">
    <xsl:text>{\rtf1\ansi\ansicpg1251\deff0{\fonttbl{\f0 Times New Roman;}}\fs24&#10;</xsl:text>
    <xsl:text>\qc\b ПРОТОКОЛ ПРОВЕРКИ МОДУЛЯ ДАВЛЕНИЯ\b0\par\ql&#10;</xsl:text>
    <xsl:text>Модуль: </xsl:text><xsl:value-of select="name"/>
    <xsl:text>, зав. № </xsl:text><xsl:value-of select="serial"/>
    <xsl:text>, тип: </xsl:text><xsl:value-of select="type"/><xsl:text>\par&#10;</xsl:text>
    <xsl:text>Диапазон: </xsl:text><xsl:value-of select="lrv"/><xsl:text>...</xsl:text><xsl:value-of select="urv"/>
    <xsl:text> </xsl:text><xsl:value-of select="units"/><xsl:text>\par&#10;</xsl:text>
    <xsl:text>Температура: </xsl:text><xsl:value-of select="temperature"/><xsl:text> °C\par&#10;</xsl:text>
    <xsl:text>Дата: </xsl:text><xsl:value-of select="date/day"/>.<xsl:value-of select="date/month"/>.<xsl:value-of select="date/year"/>
    <xsl:text> </xsl:text><xsl:value-of select="date/hour"/>:<xsl:value-of select="date/min"/>:<xsl:value-of select="date/sec"/><xsl:text>\par\par&#10;</xsl:text>
    <xsl:text>\trowd\cellx2000\cellx4000\cellx6000\cellx8000&#10;</xsl:text>
    <xsl:text>Эталон\cell Измерено\cell Погрешность, %\cell Вариация\cell\row&#10;</xsl:text>
    <xsl:for-each select="points/point">
      <xsl:text>\trowd\cellx2000\cellx4000\cellx6000\cellx8000&#10;</xsl:text>
      <xsl:value-of select="standart"/><xsl:text>\cell </xsl:text>
      <xsl:value-of select="measure"/><xsl:text>\cell </xsl:text>
      <xsl:value-of select="accuracy"/><xsl:text>\cell </xsl:text>
      <xsl:value-of select="variation"/><xsl:text>\cell\row&#10;</xsl:text>
    </xsl:for-each>
    <xsl:text>\pard\par&#10;</xsl:text>
    <xsl:text>Наибольшая погрешность: </xsl:text><xsl:value-of select="maxpoints/accuracy"/>
    <xsl:text> % (допускается </xsl:text><xsl:value-of select="limits/accuracy"/><xsl:text> %)\par&#10;</xsl:text>
    <xsl:text>Наибольшая вариация: </xsl:text><xsl:value-of select="maxpoints/variation"/>
    <xsl:text> (допускается </xsl:text><xsl:value-of select="limits/variation"/><xsl:text>)\par&#10;</xsl:text>
    <xsl:text>Заключение: </xsl:text>
    <xsl:choose>
      <xsl:when test="(maxpoints/accuracy &lt;= limits/accuracy and maxpoints/accuracy &gt;= -limits/accuracy) and maxpoints/variation &lt;= limits/variation">годен</xsl:when>
      <xsl:otherwise>не годен</xsl:otherwise>
    </xsl:choose>
    <xsl:text>\par&#10;</xsl:text>
    <xsl:text>Протокол сформирован: </xsl:text><xsl:value-of select="generator"/><xsl:text>\par&#10;}</xsl:text>
  </xsl:template>
</xsl:stylesheet>
