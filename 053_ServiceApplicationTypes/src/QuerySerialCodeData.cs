namespace ServiceApplication.Types
{
	/// <summary>
	/// Данные запроса кода доступа для FormSerialCode: маска ввода кода
	/// (IAccessProtected.Mask, например "0000-0000-0000-000").
	/// </summary>
	public class QuerySerialCodeData
	{
		private string mMask;

		public QuerySerialCodeData(string mask)
		{
			mMask = mask;
		}

		public string Mask
		{
			get { return mMask; }
		}
	}
}
