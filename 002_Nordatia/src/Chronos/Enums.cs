using UnityEngine;


namespace Chronos
{
	/// <summary>
	/// Affects <see cref="Timeline"/> and <see cref="Timekeeper"/>'s behavior.
	/// </summary>
	/// 
	/// <remarks>
	/// <para>In <c>Global</c> mode, changes to the time scale will be applied to all objects.
	/// In <c>Local</c> mode, changes to the time scale will only be applied to objects and components dependent (children or sibling components)
	/// of their owner timeline.</para>
	/// 
	/// <para>Note that you still need to use <c>Local</c> timelines to have objects remain local. Spawning a timeline as <c>Global</c> and
	/// setting the time scale to <c>Local</c> will only lead to that timeline preserving its individuality should the time scale be changed.</para> 
	/// </remarks>
	/// 
	public enum TimelineMode
	{
		/// <summary>
		/// In Local mode, changes to the time scale will only be applied to objects and components dependent (children or sibling components)
		/// of their owner timeline.
		/// </summary>
		Local,

		/// <summary>
		/// In Global mode, changes to the time scale will be applied to all objects.
		/// </summary>
		Global
	}

	/// <summary>
	/// Defines a point of view through which time is perceived.
	/// </summary>
	public enum TimeState
	{
		/// <summary>
		/// Time is running in fast forward. Slow down effects are nullified.
		/// </summary>
		Accelerated,

		/// <summary>
		/// Time is running normally.
		/// </summary>
		Normal,

		/// <summary>
		/// Time is moving forward, but it is being slowed down by a freeze factor or a slow down factor.
		/// </summary>
		Slowed,

		/// <summary>
		/// Time is stopped.
		/// </summary>
		Paused,

		/// <summary>
		/// Time is reversing. This is not the same as a negative time scale. The passage of time is still moving forward, but time is <i>played back</i>.
		/// </summary>
		Reversed
	}

	/// <summary>
	/// Affects <see cref="AreaClock"/>'s behavior.
	/// </summary>
	/// <remarks>You can use this to adjust how the affected objects should be slowed down as they enter the clock field.</remarks> 
	public enum AreaClockMode
	{
		/// <summary>
		/// Objects will instantly take the clock's time settings as they enter the clock field.
		/// </summary>
		Instant,

		/// <summary>
		/// The first time settings applied to an object entering the clock field will remain until they exit the clock field.
		/// The time settings will grow progressively stronger the closer the object gets to the edge of the clock.
		/// </summary>
		PointToEdge,

		/// <summary>
		/// Affected objects will receive stronger time settings the further they are from the point of entry.
		/// </summary>
		DistanceFromEntry
	}

	/// <summary>
	/// Defines the behavior of cascading clocks.
	/// </summary>
	public enum ClockBlend
	{
		/// <summary>
		/// Clocks will be affected by previous clocks additive slow down factors.
		/// </summary>
		Multiplicative,

		/// <summary>
		/// Clocks will be affected by each other's cumulative slow down factor.
		/// </summary>
		Additive
	}

	/// <summary>
	/// Describes parameter boundary violations.
	/// </summary>
	public enum Severity
	{
		/// <summary>
		/// Ignore the violation (clamping is still performed).
		/// </summary>
		Ignore,

		/// <summary>
		/// Log a warning to the console.
		/// </summary>
		Warn,

		/// <summary>
		/// Log an error to the console.
		/// </summary>
		Error
	}
}
