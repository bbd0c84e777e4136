/*
 * Declares Timeline, whose Apply takes a skeleton, last and current times, an event list and
 * alpha.
 */
namespace Spine {
	/// <summary>
	/// Timeline interface
	/// </summary>
	public interface Timeline {
		void Apply (Skeleton skeleton, float lastTime, float time, ExposedList<Event> events, float alpha);
	}
}
