/*
 * Spine timeline contract: applies a time span to a skeleton, gathering events, with an alpha
 * weight.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Event = Spine.Event;
using UObject = UnityEngine.Object;

namespace Spine {
	public interface Timeline {
		void Apply (Skeleton skeleton, float lastTime, float time, List<Event> events, float alpha);
	}
}
