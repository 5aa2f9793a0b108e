/*
 * ScriptableObject asset, created from the Data menu, that holds only a name string.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Text Data", menuName = "Data/Text data", order = 2)]
public class TextData : ScriptableObject
{
	public string objectName = "TextData";
}
