/*
 * Describes one measured quantity: its Guid, its names, the HART units it may use and the units in
 * use, a damping level and a set of named SubValues. It also holds an XML document whose range
 * element carries limits, units, a back flag and subranges of point values. UsedUnits, URV and LRV
 * read and write attributes of the first range element. With no document they fall back to the
 * stored units or to zero. The document is filled by LoadFromXmlNode, MergeLoads or the
 * XmlLoadSeries setter, and written out by SaveToXmlNode.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.ComponentModel;

namespace ServiceApplication.Types
{
	[Editor(typeof(VariableEditor), typeof(System.Drawing.Design.UITypeEditor))]
	public class Variable
	{
		private Guid mVarId;

		private HartUnits[] mAvailableUnits;

		private HartUnits mUsedUnits;

		private int mDamping;

		private string mName;

		private string mNameLocal;

		/// <summary>
		/// A non-null units array must hold at least one entry, because the first one becomes the
		/// units in use; null gives HartUnits.None. The "Value" sub-value is created here, so every
		/// Variable starts with it.
		/// </summary>
		public Variable(Guid id, string name, string localName, HartUnits[] units)
		{
			mVarId = id;
			mAvailableUnits = units;
			if (units == null)
				mUsedUnits = HartUnits.None;
			else
				mUsedUnits = units[0];
			mNameLocal = localName;
			mName = name;
			mXmlLoadSeries = null;
			mDamping = 1;

			mSubValues = new Dictionary<string, SubValue>();
			mSubValues.Add("Value", new SubValue(name + "Value", this));


			mErrorState = false;
		}

		#region ErrorState
		private bool mErrorState;
		public bool ErrorState
		{
			get
			{
				return mErrorState;
			}
			set
			{
				mErrorState = value;
			}
		}
		#endregion

		/// <summary>
		/// Raised by the XmlLoadSeries setter, including when MergeLoads adopts a document;
		/// LoadFromXmlNode does not raise it.
		/// </summary>
		public event EventHandler<EventArgs> XmlLoadSeriesChanged;

		private void CallXmlLoadSeriesChanged()
		{
			// Copies the handler to a local so a handler removed between the null check and the
			// call cannot cause a null invocation.
			EventHandler<EventArgs> ev = XmlLoadSeriesChanged;
			if (ev != null)
				ev(this, new EventArgs());
		}

		[Browsable(false)]
		public HartUnits[] AvailableUnits
		{
			get { return mAvailableUnits; }
			set { mAvailableUnits = value; }
		}

		[TypeConverter(typeof(AvailableHartUnitsTypeConverter))]
		[Description("Используемые единицы измерения HART")]
		public HartUnits UsedUnits
		{
			get
			{
				HartUnits res = mUsedUnits;
				if (mXmlLoadSeries != null)
				{
					// A leading "//" searches the whole document, so the first range element
					// anywhere wins. Its units attribute overrides the stored field.
					XmlNode node = mXmlLoadSeries.DocumentElement.SelectSingleNode("//range");
					if (node != null)
					{
						XmlAttribute attr = node.Attributes["units"];
						if (attr != null)
						{
							res = (HartUnits)GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertFromInvariantString(attr.Value);
						}
						else
						{
							// Reading UsedUnits has a side effect: when the range lacks a units
							// attribute, the stored units are written into the document, so a
							// later save carries them.
							attr = node.OwnerDocument.CreateAttribute("units");
							node.Attributes.Append(attr);
							attr.Value = GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToInvariantString(mUsedUnits);
						}
					}
				}
				return res;
			}
			set
			{
				// The getter is checked as well, so a mismatch between the field and the document
				// still triggers the update; that call may first write the missing attribute.
				// Sub-value averagers are restarted so that averaging begins again in the new
				// units.
				if (mUsedUnits != value || UsedUnits != value)
				{
					foreach (SubValue subvalue in SubValues.Values)
						subvalue.ColdRestart();
					mUsedUnits = value;
					if (mXmlLoadSeries != null)
					{
						XmlNode node = mXmlLoadSeries.DocumentElement.SelectSingleNode("//range");
						if (node != null)
						{
							XmlAttribute attr = node.Attributes["units"];
							if (attr == null)
							{
								attr = node.Attributes.Append(node.OwnerDocument.CreateAttribute("units"));
							}
							attr.Value = GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToInvariantString(value);
						}
					}
				}
			}
		}

		[Browsable(false)]
		[Description("Имя пемременной")]
		public string Name
		{
			get
			{
				return mName;
			}
		}

		[Description("Название переменной")]
		[Browsable(false)]
		public string NameLocal
		{
			get
			{
				return mNameLocal;
			}
		}

		#region XmlLoadSeries
		XmlDocument mXmlLoadSeries;
		public XmlDocument XmlLoadSeries
		{
			get { return mXmlLoadSeries; }
			set
			{
				mXmlLoadSeries = value;
				CallXmlLoadSeriesChanged();
			}
		}
		#endregion

		#region Damping
		[Browsable(false)]
		[Description("Массив поддиапазонов")]
		public int Damping
		{
			get { return mDamping; }
			set
			{
				// Only values 1 to 9 are accepted; anything else is ignored without error. The
				// value is pushed only to the "Code" and "Value" sub-values, and any other
				// sub-values keep their own damping.
				if ((0 < value) && (10 > value))
				{
					mDamping = value;
					if (mSubValues.ContainsKey("Code")) mSubValues["Code"].Damping = mDamping;
					if (mSubValues.ContainsKey("Value")) mSubValues["Value"].Damping = mDamping;
				}
			}
		}
		#endregion

		[Description("Верхний предел измерения")]
		[ReadOnly(true)]
		public double URV
		{
			get
			{
				// Returns 0 when there is no document, no range element or no urv attribute. The
				// attribute is parsed with the invariant culture, so "12.5" reads as twelve and a
				// half in any locale.
				double result = 0; 
				if (mXmlLoadSeries != null)
				{
					XmlNode node = mXmlLoadSeries.DocumentElement.SelectSingleNode("//range");
					if (node != null)
					{
						XmlAttribute attr = node.Attributes["urv"];
						if (attr != null)
						{
							result = Convert.ToDouble(attr.Value, System.Globalization.CultureInfo.InvariantCulture);
						}
					}
				}
				return result; 
			}
			set
			{
				// Without a document or a range element the assignment is dropped silently.
				if (mXmlLoadSeries != null)
				{
					XmlNode node = mXmlLoadSeries.DocumentElement.SelectSingleNode("//range");
					if (node != null)
					{
						XmlAttribute attr = node.Attributes["urv"];
						if (attr == null)
						{
							attr = node.Attributes.Append(node.OwnerDocument.CreateAttribute("urv"));
						}
						attr.Value = Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
					}
				}
			}
		}

		/// <summary>
		/// Mirrors URV for the lrv attribute, with the same 0 default and the same silent drop when
		/// there is no range element.
		/// </summary>
		[Description("Нижний предел измерения")]
		[ReadOnly(true)]
		public double LRV
		{
			get
			{
				double result = 0; 
				if (mXmlLoadSeries != null)
				{
					XmlNode node = mXmlLoadSeries.DocumentElement.SelectSingleNode("//range");
					if (node != null)
					{
						XmlAttribute attr = node.Attributes["lrv"];
						if (attr != null)
						{
							result = Convert.ToDouble(attr.Value, System.Globalization.CultureInfo.InvariantCulture);
						}
					}
				}
				return result; 
			}
			set
			{
				if (mXmlLoadSeries != null)
				{
					XmlNode node = mXmlLoadSeries.DocumentElement.SelectSingleNode("//range");
					if (node != null)
					{
						XmlAttribute attr = node.Attributes["lrv"];
						if (attr == null)
						{
							attr = node.Attributes.Append(node.OwnerDocument.CreateAttribute("lrv"));
						}
						attr.Value = Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
					}
				}
			}
		}

		#region VarId
		[Browsable(false)]
		public Guid VarId
		{
			get
			{
				return mVarId;
			}
		}
		#endregion

        public override string ToString()
        {
            // Fallback text used when there is no document, or when the root has no direct range
            // child.
            string res = string.Format("{0}: < пусто... >",mName);
            if (mXmlLoadSeries != null)
            {
                try
                {
                    XmlNode node = mXmlLoadSeries.DocumentElement;
                    XmlNode rnode = null;
                    // The indexer finds only a direct child of the root, unlike the "//range"
                    // search the properties use.
                    rnode = node["range"];
                    if (rnode != null)
                    {
                        string s_urv = string.Empty;
                        string s_lrv = string.Empty;
                        string s_com = string.Empty;
                        HartUnits units = HartUnits.None;
                        bool back = false;

                        if (rnode.Attributes["urv"] != null) s_urv = Convert.ToString(Convert.ToDouble(rnode.Attributes["urv"].Value, System.Globalization.CultureInfo.InvariantCulture));
                        if (rnode.Attributes["lrv"] != null) s_lrv = Convert.ToString(Convert.ToDouble(rnode.Attributes["lrv"].Value, System.Globalization.CultureInfo.InvariantCulture));
                        if (rnode.Attributes["comment"] != null) s_com = rnode.Attributes["comment"].Value;
                        if (rnode.Attributes["back"] != null) back = Convert.ToBoolean(rnode.Attributes["back"].Value, System.Globalization.CultureInfo.InvariantCulture);
                        // The "//" path searches the whole document, not just this range. If that
                        // subrange has no units attribute, the variable's UsedUnits are used.
                        XmlNode subNode = rnode.SelectSingleNode("//subrange");

                        if (subNode.Attributes["units"] != null)
                        {
                            units = (HartUnits)GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertFromInvariantString(subNode.Attributes["units"].Value);
                        }
                        else
                        {
                            units = UsedUnits;
                        }

                        // Example: lrv 0, urv 10, back false and comment "x" give "name: 0 ... 10
                        // <units>, ↑, x". The arrow becomes ↕ when back is true, and the units
                        // part is empty for HartUnits.None.
                        res = string.Format("{5}: {0} ... {1} {2}, {3}, {4}",
                            s_lrv, s_urv, units==HartUnits.None? "": GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(units), back ? "↕" : "↑", s_com,mName);
                        
                    }
                }
                catch (Exception exc)
                {
                    // Any failure while parsing or looking up nodes, such as a limit that is not a
                    // number, becomes the error text instead of leaving ToString.
                    res = string.Format("Ошибка: {0}", exc.Message);
                }
                
            }
            return res;
        }


        /// <summary>
        /// With no document held yet, the other document object itself is adopted through the
        /// setter, which raises XmlLoadSeriesChanged. Otherwise its subranges are merged into the
        /// held document and no event is raised. A null argument does nothing.
        /// </summary>
        public void MergeLoads(System.Xml.XmlDocument otherLoads)
        {
            if (otherLoads != null)
            {
                if (XmlLoadSeries == null)
                    XmlLoadSeries = otherLoads;
                else
                    MergeSubranges(XmlLoadSeries, otherLoads);
            }
        }


        /// <summary>
        /// Each subrange in both documents needs a numeric value attribute, and each of its points
        /// needs numeric text. The first child of each root needs a back attribute. Subrange values
        /// are matched by exact double equality.
        /// </summary>
        private void MergeSubranges(XmlDocument doc1, XmlDocument doc2)
        {
            List<double> list1 = new List<double>();
            List<double> list2 = new List<double>();
            XmlNodeList nList = doc1.DocumentElement.SelectNodes("//subrange");
            foreach (XmlNode nd in nList)
            {
                list1.Add(Convert.ToDouble(nd.Attributes["value"].Value, System.Globalization.CultureInfo.InvariantCulture));
            }
            nList = doc2.DocumentElement.SelectNodes("//subrange");
            foreach (XmlNode nd in nList)
            {
                list2.Add(Convert.ToDouble(nd.Attributes["value"].Value, System.Globalization.CultureInfo.InvariantCulture));
            }

            List<double> newList = new List<double>();
            foreach (double d in list1)
            {
                if (!newList.Contains(d))
                    newList.Add(d);
            }
            foreach (double d in list2)
            {
                if (!newList.Contains(d))
                    newList.Add(d);
            }
            // The order follows the first document: ascending, or descending when its first two
            // subranges descend. Example: doc1 values 10 and 5 plus doc2 value 7 give 10, 5, 7;
            // sorting gives 5, 7, 10, and reversing gives 10, 7, 5. With fewer than two subranges
            // in doc1, the union order is kept.
            if (list1.Count > 1)
            {
                newList.Sort();
                if (list1[0] > list1[1])
                    newList.Reverse();
            }

            // New subranges are built under a detached element owned by doc1, so the old ones can
            // still be read during the loop.
            XmlNode temp = doc1.CreateElement("temp");
            foreach (double d in newList)
            {
                List<double> pList = new List<double>();
                nList = doc1.DocumentElement.SelectNodes("//subrange");
                // IndexOf gives the first subrange with this value, and nList is in the same
                // document order as list1, so the index selects that subrange's points.
                int idx = list1.IndexOf(d);
                if (idx >= 0)
                {
                    nList = nList[idx].SelectNodes("point");
                    foreach (XmlNode nd in nList)
                    {
                        double nd_val = Convert.ToDouble(nd.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                        if (!pList.Contains(nd_val))
                            pList.Add(nd_val);
                    }
                }
                nList = doc2.DocumentElement.SelectNodes("//subrange");
                idx = list2.IndexOf(d);
                if (idx >= 0)
                {
                    nList = nList[idx].SelectNodes("point");
                    foreach (XmlNode nd in nList)
                    {
                        double nd_val = Convert.ToDouble(nd.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                        if (!pList.Contains(nd_val))
                            pList.Add(nd_val);
                    }
                }
                // Points from both documents are joined without duplicates and always sorted
                // ascending, whatever order the subranges are in.
                pList.Sort();

                XmlNode sr = doc1.CreateElement("subrange");
                temp.AppendChild(sr);
                XmlAttribute att = doc1.CreateAttribute("value");
                sr.Attributes.Append(att);
                att.Value = Convert.ToString(d, System.Globalization.CultureInfo.InvariantCulture);
                foreach (double d2 in pList)
                {
                    XmlNode pnt = doc1.CreateElement("point");
                    pnt.InnerText = Convert.ToString(d2, System.Globalization.CultureInfo.InvariantCulture);
                    sr.AppendChild(pnt);
                }
            }
            // Removes every child of the root's first child, not only its subranges, before the
            // merged subranges are moved in.
            while (doc1.DocumentElement.FirstChild.ChildNodes.Count > 0)
                doc1.DocumentElement.FirstChild.RemoveChild(doc1.DocumentElement.FirstChild.FirstChild);

            // AppendChild moves each node out of temp, so the loop ends once temp is empty.
            while (temp.ChildNodes.Count > 0)
            {
                XmlNode nd = temp.FirstChild;
                doc1.DocumentElement.FirstChild.AppendChild(nd);
            }

            // The merged back flag is true if either document had it set.
            bool cur_v = Convert.ToBoolean(doc1.DocumentElement.FirstChild.Attributes["back"].Value, System.Globalization.CultureInfo.InvariantCulture);
            bool rp_v = Convert.ToBoolean(doc2.DocumentElement.FirstChild.Attributes["back"].Value, System.Globalization.CultureInfo.InvariantCulture);
            doc1.DocumentElement.FirstChild.Attributes["back"].Value = Convert.ToString(cur_v | rp_v, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Only public properties whose declared type is exactly Variable are read, and a property
        /// holding null adds a null entry.
        /// </summary>
        public static List<Variable> GetLibraryVariables(object obj)
        {
            List<Variable> result = new List<Variable>();
            Type t = obj.GetType();
            System.Reflection.MemberInfo[] infos = t.GetMembers();
            List<object> vars = new List<object>();
            foreach (System.Reflection.MemberInfo mi in infos)
            {
                if (mi.MemberType == System.Reflection.MemberTypes.Property)
                {
                    vars.Clear();
                    if ((mi as System.Reflection.PropertyInfo).PropertyType == typeof(Variable))
                    {
                        System.Reflection.PropertyInfo pi = mi as System.Reflection.PropertyInfo;
                        if (pi != null)
                        {
                            Variable v = pi.GetValue(obj, null) as Variable;
                            result.Add(v);
                        }
                    }
                }
            }
            return result;
        }

        #region SubValues
        /// <summary>
        /// Keyed by the short name such as "Value", while each SubValue's own Name carries the
        /// variable name as a prefix.
        /// </summary>
        Dictionary<string, SubValue> mSubValues;
        public Dictionary<string, SubValue> SubValues
        {
            get { return mSubValues; }
        }

        public SubValue AddSubValue(string name)
        {
            SubValue res;
            // Returns null instead of throwing when the key already exists.
            if (mSubValues.ContainsKey(name)) res = null;
            else
            {
                res = new SubValue(mName + name, this);
                mSubValues.Add(name, res);
            }
            return res;
        }
        #endregion


        public void SaveToXmlNode(XmlNode node)
        {
            if ((node != null) && (XmlLoadSeries != null))
            {
                // Replaces the node's content with the children of the document root, not the root
                // itself. LoadFromXmlNode reverses this by wrapping that content in a new data
                // root.
                node.InnerXml = XmlLoadSeries.DocumentElement.InnerXml;
            }
        }

        public void LoadFromXmlNode(XmlNode node)
        {
            if (node != null)
            {
                // Assigns the field directly, so XmlLoadSeriesChanged is not raised; a null node
                // leaves the current document in place.
                mXmlLoadSeries = new XmlDocument();
                mXmlLoadSeries.LoadXml("<?xml version=\"1.0\" encoding=\"UTF-8\"?><data/>");
                mXmlLoadSeries.DocumentElement.InnerXml = node.InnerXml;
            }
        }


        /// <summary>
        /// Each of these getters parses a fixed Guid literal, so repeated calls return equal
        /// values.
        /// </summary>
        public static System.Guid PressureId
        {
            get { return new System.Guid("{842C84CE-F257-47f7-A342-0A9E2DE57437}"); }
        }
        public static System.Guid CurrentId
        {
            get { return new System.Guid("{D4494834-A875-4fa5-9F3C-780C4E455670}"); }
        }
        public static System.Guid VoltageId
        {
            get { return new System.Guid("{60F9A019-B328-4cf3-9EF4-761B8B6E4CEF}"); }
        }
        public static System.Guid TemperatureId
        {
            get { return new System.Guid("{683C7933-FB4F-42ce-BC63-5DD0677F3B84}"); }
        }

        public static System.Guid AngleId
        {
            get { return new System.Guid("{CAD8EFCC-DBF4-4d68-A12E-B288A4F301EC}"); }
        }

        public static System.Guid ResistanceId
        {
            get { return new System.Guid("{F6EA4ED7-A932-443d-89E6-5F63265EA022}"); }
        }

        public static System.Guid DistanceId
        {
            get { return new System.Guid("{29e4f74e-4e39-4009-88b6-23cd90fa5fe4}"); }
        }


        public static System.Guid HumidityId
        {
            get { return new System.Guid("{71261702-AE91-11E0-AACF-54FA4724019B}"); }
        }
	}
}
