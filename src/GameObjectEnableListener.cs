/*
 * Raises Enabled and Disabled from OnEnable and OnDisable, so other scripts can react when this
 * object is shown or hidden.
 */
using System;
using UnityEngine;

public class GameObjectEnableListener : MonoBehaviour
{
    public event Action Enabled;
    public event Action Disabled;

    void OnEnable()
    {
        if (Enabled != null)
            Enabled();
    }

    void OnDisable()
    {
        if (Disabled != null)
            Disabled();
    }
}
