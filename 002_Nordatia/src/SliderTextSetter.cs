using UnityEngine;
using TMPro;

public class SliderTextSetter : MonoBehaviour {

	public TextMeshProUGUI txt;

	/// <summary>
	/// Uses default, culture-dependent float formatting, e.g. 0.5 shows as "0.5".
	/// </summary>
	public void SetSLider(float v)
	{
		txt.text = v.ToString();
	}
}
