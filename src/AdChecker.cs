using UnityEngine;
using UnityEngine.UI;

public class AdChecker : MonoBehaviour {

    Image image;
	// Use this for initialization
	void Start () {
        image = GetComponent<Image>();
    }
	
	// Update is called once per frame
	void Update () {
        // Toggles the image's own GameObject, so this only stays visible while the rewarded ad
        // flag is true.
        image.gameObject.SetActive(GMHZ_Show.IncentivizedAvailable);
	}
}
