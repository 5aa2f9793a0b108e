using UnityEngine;
using UnityEngine.UI;

public class URLButton : MonoBehaviour {

	string bundle;
	string companyName;

	void Awake () {
		bundle = Application.bundleIdentifier;
	}

	void SetCompanyName()
	{
		// Only the first 15 characters are matched. An unmatched prefix leaves companyName as it
		// was, and an identifier shorter than 15 characters makes Substring throw.
		switch(bundle.Substring(0,15))
		{
		case("com.studioalpha"):
			companyName = "Studio+Alpha";
			break;
		case("com.studiobravo"):
			companyName = "Studio+Bravo";
			break;
		case("com.studiodelta"):
			companyName = "Studio+Delta";
			break;
		case("com.studiosigma"):
			companyName = "Studio+Sigma";
			break;
		case("com.studiogamma"):
			companyName = "Studio+Gamma";
			break;
		}
	}
	
	public void FreeGamesBtn () {
		SetCompanyName ();

		if (Debug.isDebugBuild)
			Debug.Log (companyName);
		
		Application.OpenURL ("market://search?q=pub:"+companyName);
	}
	public void RateUs () {
		if (Debug.isDebugBuild)
			Debug.Log (bundle);
		
		Application.OpenURL ("market://details?id=" + bundle);
	}
}
