/*
 * Marker attribute for Unity inspector fields; it holds no data.
 */
using UnityEngine;

public class ReadOnlyAttribute : PropertyAttribute {

}
