// NGUI stand-in: only the widgets that the project's scripts use. Nothing is drawn; the host sends a
// button's click or press to its object, as NGUI would.
using UnityEngine;

public class UIPanel : MonoBehaviour { }

public class UIButton : MonoBehaviour { }

public class UILabel : MonoBehaviour
{
	public string text = "";
}
