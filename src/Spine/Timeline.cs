/*
 * Declares a timeline applied to a skeleton between two times, collecting events, with an alpha
 * weight.
 */
namespace Spine {
public interface Timeline {
	void Apply (Skeleton skeleton, float lastTime, float time, ExposedList<Event> events, float alpha);
}
}
