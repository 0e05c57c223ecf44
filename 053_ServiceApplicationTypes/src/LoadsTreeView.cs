using System;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;

namespace ServiceApplication.Types
{
	/// <summary>
	/// Дерево серии нагрузок: узел на каждый поддиапазон элемента range
	/// (&lt;subrange lrv urv units&gt;), дочерние узлы - его точки (&lt;point units&gt;v&lt;/point&gt;).
	/// Щелчок по узлу сообщает индексы [поддиапазон] или [поддиапазон, точка] (для RangesEnumerator.MoveTo).
	/// </summary>
	public class LoadsTreeView : TreeView
	{
		public event EventHandler<PointClickEventArgs> PointClick;

		public LoadsTreeView()
		{
			HideSelection = false;
			FullRowSelect = true;
		}

		/// <summary>
		/// Заполняет дерево поддиапазонами и точками диапазона.
		/// </summary>
		public void ApplyData(XmlNode range)
		{
			BeginUpdate();
			Nodes.Clear();
			if (range != null)
			{
				// Units are inherited from point to subrange to range to None. A subrange without
				// units uses the range's units.
				HartUnits rangeUnits = ReadUnits(range, HartUnits.None);
				foreach (XmlNode subrange in range.SelectNodes("subrange"))
				{
					HartUnits units = ReadUnits(subrange, rangeUnits);
					LoadPoint lrv = new LoadPoint(ReadDouble(subrange.Attributes["lrv"]), units);
					LoadPoint urv = new LoadPoint(ReadDouble(subrange.Attributes["urv"]), units);
					// The lower limit shows its bare Value, and the upper one uses
					// LoadPoint.ToString.
					TreeNode subNode = Nodes.Add(string.Format("{0} ... {1}", lrv.Value, urv));
					// SelectPoint reads these tags, so every top-level node must hold a two-item
					// limits array.
					subNode.Tag = new LoadPoint[] { lrv, urv };
					foreach (XmlNode point in subrange.SelectNodes("point"))
					{
						LoadPoint value = new LoadPoint(ReadDouble(point), ReadUnits(point, units));
						TreeNode pointNode = subNode.Nodes.Add(value.ToString());
						pointNode.Tag = value;
					}
				}
			}
			EndUpdate();
		}

		/// <summary>
		/// Выделяет точку value поддиапазона lrv..urv (без события PointClick).
		/// Если точки нет - выделяется поддиапазон.
		/// </summary>
		public void SelectPoint(LoadPoint value, LoadPoint lrv, LoadPoint urv)
		{
			foreach (TreeNode subNode in Nodes)
			{
				LoadPoint[] limits = (LoadPoint[])subNode.Tag;
				if (limits[0] == lrv && limits[1] == urv)
				{
					TreeNode found = subNode;
					foreach (TreeNode pointNode in subNode.Nodes)
					{
						if ((LoadPoint)pointNode.Tag == value)
						{
							found = pointNode;
							break;
						}
					}
					// Setting SelectedNode does not raise PointClick; only a mouse click does.
					SelectedNode = found;
					return;
				}
			}
		}

		protected override void OnNodeMouseClick(TreeNodeMouseClickEventArgs e)
		{
			base.OnNodeMouseClick(e);
			if (e.Button != MouseButtons.Left || e.Node == null)
				return;
			// The selection is set before the event, so handlers see the clicked node selected.
			SelectedNode = e.Node;
			// Example: the second point of the first subrange gives [0, 1], and a subrange node
			// alone gives [0].
			int[] indexes = e.Node.Parent == null
				? new int[] { e.Node.Index }
				: new int[] { e.Node.Parent.Index, e.Node.Index };
			EventHandler<PointClickEventArgs> ev = PointClick;
			if (ev != null)
				ev(this, new PointClickEventArgs(indexes));
		}

		private static HartUnits ReadUnits(XmlNode node, HartUnits def)
		{
			XmlAttribute attr = node.Attributes["units"];
			if (attr == null || string.IsNullOrEmpty(attr.Value))
				return def;
			// The attribute is parsed as invariant text, not by localized description.
			return (HartUnits)GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertFromInvariantString(attr.Value);
		}

		private static double ReadDouble(XmlNode node)
		{
			// A missing node gives 0. Numbers use a '.' decimal point, as in "0.25", and an empty
			// value throws FormatException.
			return node == null ? 0 : Convert.ToDouble(node is XmlAttribute ? node.Value : node.InnerText, CultureInfo.InvariantCulture);
		}
	}
}
