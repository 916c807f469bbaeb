// Stand-in for Unity's audio mixer assets: groups to route sources to, snapshots that write their transitions.
using System.Globalization;

namespace UnityEngine.Audio
{
	public class AudioMixerGroup : Object
	{
	}

	public class AudioMixerSnapshot : Object
	{
		public void TransitionTo(float timeToReach)
		{
			Host.Write("Mixer snapshot: " + name + " (over " + timeToReach.ToString("0.##", CultureInfo.InvariantCulture) + " s)");
		}
	}
}
