// Stand-in for Unity's EventSystem: holds the UI selection; Up/Down arrows move it along a vertical menu.
namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
	}

	public class EventSystem : UIBehaviour
	{
		private GameObject _selected;

		public GameObject currentSelectedGameObject
		{
			get { return _selected; }
		}

		public void SetSelectedGameObject(GameObject selected)
		{
			_selected = selected;
		}

		// Explicit vertical navigation without wrap: the previous or next active sibling under the same parent.
		private void Update()
		{
			if (_selected == null || _selected.transform.parent == null)
			{
				return;
			}
			int step = Input.GetKeyDown(KeyCode.UpArrow) ? -1 : Input.GetKeyDown(KeyCode.DownArrow) ? 1 : 0;
			if (step == 0)
			{
				return;
			}
			Transform parent = _selected.transform.parent;
			int index = 0;
			while (index < parent.childCount && parent.GetChild(index) != _selected.transform)
			{
				index++;
			}
			for (int i = index + step; i >= 0 && i < parent.childCount; i += step)
			{
				GameObject sibling = parent.GetChild(i).gameObject;
				if (sibling.activeInHierarchy)
				{
					_selected = sibling;
					return;
				}
			}
		}
	}
}
