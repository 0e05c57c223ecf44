namespace MChart2
{
	/// <summary>
	/// Выравнивание осей за графиком
	/// </summary>
	public enum AxisAlignment
	{
		/// <summary>
		/// По левому краю
		/// </summary>
		Left = 0,
		
		/// <summary>
		/// По нижней границе
		/// </summary>
		Bottom,
		
		/// <summary>
		/// По правому краю
		/// </summary>
		Right,
		
		/// <summary>
		/// По верхней границе
		/// </summary>
		Top
	}
}
