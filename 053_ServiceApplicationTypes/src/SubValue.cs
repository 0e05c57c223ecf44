/*
 * Holds one named reading that belongs to a Variable, with optional smoothing through a
 * WeightAverage and a free-form parameter dictionary. Damping sets the averager's Log2n and
 * reinitialises it. The Value setter passes input through the averager only when Log2n is above 1,
 * so the starting value of 1 stores raw values. ToString appends the parent's current units.
 */
namespace ServiceApplication.Types
{
	public class SubValue
	{
		private double mValue;

		private Variable mParent;

		private string mName;

		private WeightAverage mWeightAver;

		private System.Collections.Generic.Dictionary<string, object> mParameters;

		public SubValue (string name, Variable parent)
		{
			mName = name;
			mParent = parent;
			mValue = 0;
			mWeightAver = new WeightAverage ();
			mWeightAver.Log2n = 1;
			mWeightAver.Init ();
			mParameters = new System.Collections.Generic.Dictionary<string, object> ();
		}
		
		[System.ComponentModel.Description("Значение")]
		public double Value
		{
			get
			{
				return mValue;
			}
			set
			{
				if (mWeightAver.Log2n > 1)
					mValue = mWeightAver.GetNext (value);
				else
					mValue = value;
			}
		}
		
		public int Damping
		{
			get
			{
				return mWeightAver.Log2n;
			}
			set
			{
				if (mWeightAver.Log2n != value)
				{
					mWeightAver.Log2n = value;
					// Reinitialises only on a real change, so assigning the same damping again
					// keeps the averager's state.
					mWeightAver.Init ();
				}
			}
		}
		
		public void ColdRestart ()
		{
			if (mWeightAver != null)
				mWeightAver.Init ();
		}
		
		[System.ComponentModel.Description("Название")]
		public string Name
		{
			get
			{
				return mName;
			}
		}
		
		public Variable Parent
		{
			get
			{
				return mParent;
			}
		}
		
		public System.Collections.Generic.Dictionary<string, object> Parameters
		{
			get
			{
				return mParameters;
			}
		}

		public override string ToString ()
		{
			return string.Format ("{0}: {1} {2}", mName, mValue, mParent.UsedUnits);
		}
	}
}
