// Stand-in for the NGUI UI kit: widgets keep their colour, text or sprite; a button keeps its
// state and the behaviours + method names the scene wires to its onClick.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UI2DSprite : UIWidget
{
	public Sprite sprite2D;
}

public class UIButton : MonoBehaviour
{
	public bool isEnabled = true;
	public string normalSprite;
	public List<EventDelegate> onClick = new List<EventDelegate>();
}

public class EventDelegate
{
	public MonoBehaviour target;
	public string methodName;
	public EventDelegate(MonoBehaviour target, string methodName) { this.target = target; this.methodName = methodName; }
	public void Execute() { Engine.Guard(() => Engine.Method(target.GetType(), methodName).Invoke(target, null)); }
}
