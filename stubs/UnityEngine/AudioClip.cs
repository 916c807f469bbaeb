// Stand-in for Unity's AudioClip: a silent placeholder that only knows its name and length.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		private int _samples;
		private int _frequency;

		private AudioClip()
		{
		}

		public float length
		{
			get { return _frequency > 0 ? (float)_samples / _frequency : 0f; }
		}

		/// <summary>
		/// The channels and stream arguments are ignored here.
		/// </summary>
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip._samples = lengthSamples;
			clip._frequency = frequency;
			return clip;
		}
	}
}
