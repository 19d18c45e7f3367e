// Stand-in for the NGUI package's UILabel and UIPanel: plain behaviours holding the values.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text;
}

public class UIPanel : MonoBehaviour
{
	public float alpha = 1;
}
