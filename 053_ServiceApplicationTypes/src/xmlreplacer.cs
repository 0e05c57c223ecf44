/*
 * Rewrites decimal commas to points in numeric XML text, so numbers written with a comma separator
 * become parseable. A match needs an optional sign, digits, a comma, digits and an optional
 * exponent, bounded by '>' or a quote on the left and '<' or a quote on the right, so that >-1,5<
 * becomes >-1.5<.
 */
using System;
using System.Text.RegularExpressions;
using System.Xml;

namespace ServiceApplication.Types
{
    public static class XmlReplacer
    {
        private static Regex mReg;

        private static Regex GetReg()
        {
            if (mReg == null)
            {
                mReg = new Regex(@"(?<=(\>|""))(\+|\-)?\d+,\d+(e|E)?\d*?(?=(\<|""))");
            }
            return mReg;
        }

        public static void Replace(XmlDocument doc)
        {
            if (doc != null)
            {
                String s = doc.InnerXml;
                s = GetReg().Replace(s, new MatchEvaluator(DecimalReplacerDelegate));
                // LoadXml re-parses the whole document, so nodes taken from it earlier are no
                // longer part of it.
                doc.LoadXml(s);
            }
        }

        public static void Replace(XmlNode node)
        {
            if (node != null)
            {
                String s = node.InnerXml;
                s = GetReg().Replace(s, new MatchEvaluator(DecimalReplacerDelegate));
                node.InnerXml = s;
            }
        }

        private static String DecimalReplacerDelegate(Match m)
        {
            return m.Value.Replace(',', '.');
        }
    }
}
