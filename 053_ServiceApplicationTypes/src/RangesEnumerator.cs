/*
 * Walks the point elements under the first range element of the variable's XmlLoadSeries document.
 * Each read of Current copies the point's value and units, plus its parent's urv and lrv, into the
 * variable. Points are grouped under subrange elements, and MoveNext moves forward through a
 * subrange's points. When the range's back attribute is true, it then walks back to the subrange's
 * first point before leaving for the next subrange. Position is held only in mCurrentNode and
 * mCurrentBack, which Reset, MoveNext and MoveTo change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;

namespace ServiceApplication.Types
{
    // Перечислитель диапозонов переменной
    public class RangesEnumerator : IEnumerator
    {
        // Перечисляемая переменная
        private Variable mVar;
        // Только первая подточка
        private bool mFirstSubrangeOnly;
        // Ход вперед/назад
        private bool mBack;

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="var"></param>
        /// <param name="firstSubrangeOnly"></param>
        public RangesEnumerator(Variable var, bool firstSubrangeOnly)
        {
            mVar = var;
            mFirstSubrangeOnly = firstSubrangeOnly;
            // The first range element anywhere in the document is used here and in every other
            // member. Its back attribute is parsed only once, so a later change to that attribute
            // does not affect this enumerator.
            XmlNode range = mVar.XmlLoadSeries.DocumentElement.SelectSingleNode("//range");
            mBack = Convert.ToBoolean(range.Attributes["back"].Value);
            // Reset leaves no current point, so Current may be read only after a successful
            // MoveNext or MoveTo.
            Reset();
        }
        // Ноды для движения по перечислителю
        private bool mCurrentBack = false;
        /// <summary>
        /// Null means enumeration has not started; the next MoveNext then descends to the first
        /// point.
        /// </summary>
        private XmlNode mCurrentNode = null;

        /// <summary>
        /// Возвращает перечисляемую переменную
        /// </summary>
        public object Current
        {
            get
            {
                XmlNode range = mVar.XmlLoadSeries.DocumentElement.SelectSingleNode("//range");

                // The current point element's text is the numeric value in invariant culture; for
                // example, "2.5" sets Point to 2.5.
                mVar.SubValues["Point"].Value = Convert.ToDouble(mCurrentNode.InnerText, CultureInfo.InvariantCulture);
                // When the point has no units attribute, or it is empty, UsedUnits keeps whatever
                // the previous point or the caller set.
                if ((mCurrentNode.Attributes["units"] != null)
                    && (!string.IsNullOrEmpty(mCurrentNode.Attributes["units"].Value)))
                {
                    mVar.UsedUnits = (HartUnits)GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertFromInvariantString(mCurrentNode.Attributes["units"].Value);
                }

                // The point's parent is its subrange. The urv and lrv attributes are copied only
                // when the variable defines those subvalues.
                XmlNode rng = mCurrentNode.ParentNode;
                if (mVar.SubValues.ContainsKey("URV"))
                {
                    mVar.SubValues["URV"].Value = Convert.ToDouble(rng.Attributes["urv"].Value, CultureInfo.InvariantCulture);
                }
                if (mVar.SubValues.ContainsKey("LRV"))
                {
                    mVar.SubValues["LRV"].Value = Convert.ToDouble(rng.Attributes["lrv"].Value, CultureInfo.InvariantCulture);
                }

                // The same Variable object is returned on every read and updated in place, so a
                // value taken from Current earlier changes on the next read.
                return mVar;
            }
        }

        /// <summary>
        /// Перход к следующей точке
        /// </summary>
        /// <returns>0, если перход неуспешен</returns>
        public bool MoveNext()
        {
            bool ret = false;
            // Without a range element, MoveNext returns false and the enumeration is empty.
            XmlNode range = mVar.XmlLoadSeries.DocumentElement.SelectSingleNode("//range");
            if (range != null)
            {
                if (mCurrentNode == null)
                {
                    XmlNode node = range;
                    // Descends through first children while they are elements. It stops at the
                    // first node whose first child is text or that has no children, which for
                    // range, subrange, point nesting is the first point of the first subrange.
                    while ((node.HasChildNodes) && (node.FirstChild.NodeType == XmlNodeType.Element))
                    {
                        node = node.FirstChild;
                    }
                    mCurrentNode = node;
                    mCurrentBack = false;
                    ret = true;
                }
                else
                {
                    // Последний ход был назад по закоулку
                    if (mCurrentBack)
                    {
                        // Проверим есть ли следующаяя соседняя точка
                        XmlNode previous = mCurrentNode.PreviousSibling;
                        // In the backward pass each step goes to the previous sibling. Once the
                        // first point is reached, the next call leaves for the next subrange and
                        // moves forward again.
                        if (previous != null)
                        {
                            mCurrentNode = previous;
                            ret = true;
                        }
                        else
                        {
                            // Выйдем в следующий диапозон
                            previous = GetNextSubrangeNode(mCurrentNode);
                            mCurrentBack = false;
                            // An empty subrange element has no children, so reaching one ends the
                            // enumeration rather than yielding it as a point.
                            if ((previous != null) && (previous.ChildNodes.Count > 0))
                            {
                                mCurrentNode = previous;
                                ret = true;
                            }
                        }
                    }
                    else
                    {
                        // Проверим есть ли следующаяя соседняя точка
                        XmlNode next = mCurrentNode.NextSibling;
                        // Если есть - закончили, перход выполнен
                        if (next != null)
                        {
                            mCurrentNode = next;
                            ret = true;
                        }
                        else
                        {
                            // Если мы движемся вперед по закоулку
                            if (mBack)
                            {
                                // At the last point with back enabled, the walk turns round. For
                                // points A, B, C the order is A, B, C, B, A, so the last point is
                                // visited once and the others twice.
                                next = mCurrentNode.PreviousSibling;
                                // A subrange holding a single point has no previous sibling, so
                                // that point is visited once and the walk goes straight on to the
                                // next subrange.
                                if (next == null)
                                {
                                    // Проверим может быть есть еще один закоулок (следующая подточка)
                                    next = GetNextSubrangeNode(mCurrentNode);
                                    if ((next != null) && (next.ChildNodes.Count > 0))
                                    {
                                        mCurrentNode = next;
                                        mCurrentBack = false;
                                        ret = true;
                                    }
                                }
                                else
                                {
                                    // Нашли точку в форвард-закоулке - идем по ней в обратном направлении
                                    mCurrentNode = next;
                                    mCurrentBack = true;
                                    ret = true;
                                }
                            }
                            else
                            {
                                // Пробуем уйти в следующий диапозон
                                next = GetNextSubrangeNode(mCurrentNode);
                                // Without back, each subrange is walked forward once, and the next
                                // subrange starts at its first point.
                                mCurrentBack = false;
                                if ((next != null) && (next.ChildNodes.Count > 0))
                                {
                                    mCurrentNode = next;
                                    ret = true;
                                }
                            }
                        }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Сброс перечислителя
        /// </summary>
        public void Reset()
        {
            // Reset keeps mBack and mFirstSubrangeOnly; the next MoveNext starts again from the
            // first point.
            mCurrentBack = false;
            mCurrentNode = null;
        }

        // Получение следующего диапозона по текущей ноде
        private XmlNode GetNextSubrangeNode(XmlNode current)
        {
            XmlNode node = current.ParentNode;

            // With first-subrange-only set there is never a next subrange, so enumeration ends
            // after the first one.
            if (mFirstSubrangeOnly)
            {
                node = null;
            }
            else
            {
                // The next subrange is the next sibling of the current point's parent. It is
                // descended to its first point the same way as at the start.
                node = node.NextSibling;
                if (node != null)
                {
                    while ((node.HasChildNodes) && (node.FirstChild.NodeType == XmlNodeType.Element))
                    {
                        node = node.FirstChild;
                    }
                }
            }
            return node;
        }

        /// <summary>
        /// Движение к точке в соответствии с индексами
        /// </summary>
        /// <param name="indexes">Массив индексов</param>
        public void MoveTo(bool reverse, params int[] indexes)
        {
            // Each index picks a child one level further below range; for example, MoveTo(false,
            // 1, 2) selects the third point of the second subrange.
            XmlNode range = mVar.XmlLoadSeries.DocumentElement.SelectSingleNode("//range");
            XmlNode node = range;
            foreach (int i in indexes)
            {
                if (i < node.ChildNodes.Count)
                {
                    node = node.ChildNodes[i];
                }
                else
                {
                    // An index past the end of a child list leaves both the position and the
                    // direction unchanged.
                    node = null;
                    break;
                }
            }
            // With no indexes, the range element itself becomes current. The reverse flag sets the
            // direction in which the next MoveNext continues.
            if (node != null)
            {
                mCurrentNode = node;
                mCurrentBack = reverse;
            }
        }

        /// <summary>
        /// Возвращает true, если текущий ход перечислителя - назад
        /// </summary>
        public bool ReverseMode
        {
            get { return mCurrentBack; }
        }

        /// <summary>
        /// Положение точки относительно текущей ноды
        /// </summary>
        public RangePointPosition PointPosition
        {
            get
            {
                if (mCurrentNode == null)
                {
                    // None is reported before the first MoveNext and after Reset.
                    return RangePointPosition.None;
                }
                // A parent with a single point reports First, because that test comes before the
                // test for Last.
                if (mCurrentNode.ParentNode.FirstChild == mCurrentNode)
                {
                    return RangePointPosition.First;
                }
                else if (mCurrentNode.ParentNode.LastChild == mCurrentNode)
                {
                    return RangePointPosition.Last;
                }
                else
                {
                    return RangePointPosition.Middle;
                }
            }
        }
    }
}
