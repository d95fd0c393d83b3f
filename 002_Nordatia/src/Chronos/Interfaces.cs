namespace Chronos
{
	/// <summary>
	/// Signals a custom class as a Chronos component timeline. Please refer to the Scripting API for more details on component timelines.
	/// </summary>
	public interface IComponentTimeline
	{
		/// <summary>
		/// Called by <see cref="Timekeeper"/> right after the timeline has been last cached, restored and readjusted.
		/// </summary>
		void Start();

		/// <summary>
		/// Called by <see cref="Timekeeper"/> upon updating every frame after adjusting the component by the time scale.
		/// Will not be called if the timeline is suspended to a state other than <see cref="TimeState.Normal"/>.
		/// Also, all code within this method will be suspended if the timeline's state is set to <see cref="TimeState.Paused"/>.
		/// </summary>
		void Update();

		/// <summary>
		/// Behaves similarly to PhysX' FixedUpdate, in that it is called at a fixed rate independent from the framerate.
		/// Will not be called if the timeline is suspended to a state other than <see cref="TimeState.Normal"/>.
		/// </summary>
		void FixedUpdate();

		/// <summary>
		/// Called by <see cref="Timekeeper"/> when it is about to adjust the properties of the component.
		/// Use this as an opportunity to reassign the adjustable properties of the component before they are modified by the time scale.
		/// </summary>
		void AdjustProperties();
	}

	/// <summary>
	/// Signals a custom class as a Chronos component timeline bound to a specific type of component.
	/// </summary>
	/// <typeparam name="T">The specific type of timeline component this component timeline is associated with. <see cref="Component"/></typeparam>
	public interface IComponentTimeline<T> : IComponentTimeline where T : UnityEngine.Component
	{
		/// <summary>
		/// The component this timeline is bound to.
		/// </summary>
		T component { get; }

		/// <summary>
		/// Caches the source component's adjustable properties.
		/// </summary>
		/// <param name="source">The source component to be cached.</param>
		/// <returns><c>True</c> if the component's properties were cached, <c>false</c> if the component has already been cached.</returns>
		bool Cache(T source);
	}

	/// <summary>
	/// Signals a custom class as a record keeper.
	/// </summary>
	public interface IRecorder
	{
		/// <summary>
		/// Clears the record and resets the recorder.
		/// </summary>
		void Reset();

		/// <summary>
		/// For debug purposes only. Estimates this recorder's memory usage.
		/// </summary>
		/// <returns>This recorder's estimated memory usage, in bytes.</returns>
		int EstimateMemoryUsage();
	}
}
