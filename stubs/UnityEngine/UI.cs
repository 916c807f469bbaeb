// Stand-in for Unity's UI: CanvasGroup, and Graphic with its alpha cross-fade over time.
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
		public bool interactable = true;
	}
}

namespace UnityEngine.UI
{
	// Abstract in Unity; concrete here so a host can add one without an Image or Text.
	public class Graphic : UIBehaviour
	{
		private Color _color = Color.white;
		private bool _fading;
		private float _fadeFrom;
		private float _fadeTo;
		private float _fadeStart;
		private float _fadeDuration;
		private bool _fadeUnscaled;

		public Color color
		{
			get
			{
				Color c = _color;
				if (_fading)
				{
					float now = _fadeUnscaled ? Time.unscaledTime : Time.time;
					c.a = Mathf.Lerp(_fadeFrom, _fadeTo, (now - _fadeStart) / _fadeDuration);
				}
				return c;
			}
		}

		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
		{
			Color current = color;
			_color = current;
			if (duration <= 0f || !gameObject.activeInHierarchy)
			{
				_color.a = alpha;
				_fading = false;
				return;
			}
			_fading = true;
			_fadeFrom = current.a;
			_fadeTo = alpha;
			_fadeUnscaled = ignoreTimeScale;
			_fadeStart = ignoreTimeScale ? Time.unscaledTime : Time.time;
			_fadeDuration = duration;
		}
	}
}
