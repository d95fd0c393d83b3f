namespace GameAnalyticsSDK
{
	#region Enums

	/// <summary>
	/// Resource flow type for progression events.
	/// </summary>
	public enum GAResourceFlowType
	{
		/// <summary>
		/// Undefined is 0 in each of these enums, so an unset field reads as Undefined rather than
		/// as a real value.
		/// </summary>
		Undefined,
		Source,
		Sink
	}

	/// <summary>
	/// Progression event state.
	/// </summary>
	public enum GAProgressionStatus
	{
		Undefined,
		Start,
		Complete,
		Fail
	}

	/// <summary>
	/// Severity.
	/// </summary>
	public enum GAErrorSeverity
	{
		/// <summary>
		/// After Undefined, severities rise in order from Debug 1 to Critical 5.
		/// </summary>
		Undefined,
		Debug,
		Info,
		Warning,
		Error,
		Critical
	}

	/// <summary>
	/// Gender
	/// </summary>
	public enum GAGender
	{
		Undefined,
		male,
		female
	}

	#endregion
}
