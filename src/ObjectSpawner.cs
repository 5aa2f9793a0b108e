using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Хранит префаб, маску слоёв и точки маршрута для появления объектов на уровне.
/// </summary>
public class ObjectSpawner : MonoBehaviour
{
	public GameObject prefab;
	public LayerMask layerMask;
	public List<Transform> waypoints = new List<Transform>();
}
