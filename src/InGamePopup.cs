/*
 * Pooled floating label. Show places, colours and sorts the text, and cr_Flash then raises it,
 * turns it toward the camera, fades it and hands it back to ObjectPoolManager.
 */
using System.Collections;
using UnityEngine;

public class InGamePopup : MonoBehaviour
{
	public float TTL;
	public float speed;
	public TextMesh text;
	private Color color;
	private float special_ttl;
	public float fade_time = 1f;

	public void Show(Vector3 point, Color col, string val, float ttl = 0f)
	{
		gameObject.SetActive(true);
		transform.position = point;
		text.color = col;
		text.text = val;
		color = col;
		// A ttl of 0 means the inspector TTL is used.
		special_ttl = ttl==0 ? TTL : ttl;
		StartCoroutine ("cr_Flash");
		text.GetComponent<Renderer> ().sortingOrder = 10;
	}

	IEnumerator cr_Flash ()
	{
		float t = 0f;
		Color col = color;
		while (t < special_ttl)
		{
			yield return null;
			transform.LookAt (Camera.main.transform);
			transform.rotation = Quaternion.Euler(0.0f, transform.eulerAngles.y  + 180f, 0.0f); 
			t += Time.deltaTime;
			transform.Translate (0f, speed * Time.deltaTime, 0f);
			// Example: a lifetime of 2 and fade_time of 1 keep the alpha at 1 until t=1, then 0.5
			// at t=1.5.
			col.a = t < special_ttl - fade_time ? 1f : (special_ttl - t)/fade_time;
			text.color = col;
		}

		ObjectPoolManager.Instance.Release(gameObject);
	}
}
