/*
 * Hides a Slider's "Fill Area" child while its value is below 0.02 and shows it otherwise,
 * reacting only to value changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderKostil : MonoBehaviour {


	// Runs on each enable, since OnDisable removes the listener.
	void OnEnable () {
		
		Transform fillArea = transform.FindChild ("Fill Area");
		Slider slider = GetComponent<Slider>();

		slider.onValueChanged.AddListener((float val)=>
			{
				if(val < 0.02)
				{
					fillArea.gameObject.SetActive(false);
				}
				else
				{
					fillArea.gameObject.SetActive(true);
				}
			});
	}

	void OnDisable () {
		Slider slider = GetComponent<Slider>();
		// Clears every runtime listener on onValueChanged, including any added by other scripts,
		// so each enable starts with a single handler.
		slider.onValueChanged.RemoveAllListeners();
	}
}
