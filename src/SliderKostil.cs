using UnityEngine;
using UnityEngine.UI;

public class SliderKostil : MonoBehaviour {


	// Use this for initialization
	void Start () {
		
		Transform fillArea = transform.FindChild ("Fill Area");
		Slider slider = GetComponent<Slider>();

		slider.onValueChanged.AddListener((float val)=>
			{
				// Values under 0.02 hide the whole fill area; every other value shows it.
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

	/// <summary>
	/// Start runs once per component, so after re-enabling, this listener is not added again.
	/// </summary>
	void OnDisable () {
		Slider slider = GetComponent<Slider>();
		slider.onValueChanged.RemoveAllListeners();
	}
}
