/*
 * Scrolls the main texture offset of the first material on this object's MeshRenderer. It scrolls
 * either continuously from elapsed time or in discrete jumps every timeToChangeUV seconds. Start
 * picks the mode once, so changing timeToChangeUV afterwards does not switch modes.
 */
using UnityEngine;

public class ScrollTexture : MonoBehaviour {

	[Range (0, 1)]
	public float scrollSpeedX = 0.5f;
	[Range (0, 1)]
	public float scrollSpeedY = 0.5f;

	[Header("Step Scrolling")]

	//0 default native scrolling
	public float timeToChangeUV;

	private MeshRenderer meshRend;
	bool scrollWithStep;
	float currentTimeChangeUV;

	float offsetX;
	float offsetY;

	// Use this for initialization
	void Start () {
		meshRend = GetComponent<MeshRenderer> ();

		scrollWithStep = timeToChangeUV > 0;
	}

	

	// Update is called once per frame
	void Update () {
		if(!scrollWithStep)
		{
			offsetX = Time.time * scrollSpeedX;
			offsetY = Time.time * scrollSpeedY;
			// Offsets wrap with % 1, e.g. speed 0.5 at time 3.2 gives 1.6 % 1 = 0.6.
			meshRend.materials[0].mainTextureOffset = new Vector2 (offsetX % 1, offsetY % 1);
		}
		else
		{
			currentTimeChangeUV += Time.deltaTime;
			if(currentTimeChangeUV > timeToChangeUV)
			{
				currentTimeChangeUV = 0;
				// Each jump adds the full speed value, so 0.5 per jump alternates the offset
				// between 0.5 and 0.
				offsetX = scrollSpeedX + offsetX;
				offsetY = scrollSpeedY + offsetY;
				meshRend.materials[0].mainTextureOffset = new Vector2 (offsetX % 1, offsetY % 1);
			}
		}
	}
}
