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
        // Toggles only the image, so this object keeps updating and shows it again whenever the
        // rewarded ad flag turns true.
        image.enabled = GMHZ_Show.IncentivizedAvailable;
	}
}
