// Stand-in for NGUI's UILabel widget: a component that holds the text it would draw.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
}
