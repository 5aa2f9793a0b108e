/*
 * Base unit that can take damage. Every write to Health, including the refill to maxHealth in
 * OnEnable, raises HealthChanged with the new value. Awake adds a child object at the centre of
 * the mesh bounds, or of the collider when there is no mesh renderer, and center points to it for
 * aiming.
 */
using UnityEngine;
using System;

public class Bot : MonoBehaviour {

    public event Action<float> HealthChanged;

    public Bot whoOwnsTheBot;

    [HideInInspector]
    public Weapon currentWeapon;

    public bool friendFire;

    public float maxHealth;

    private float health;

    public Transform center;

    protected bool deathFlag;

    public float Health
    {
        get
        {
            return health;
        }
        set
        {
            health = value;
            if (HealthChanged != null)
            {
                HealthChanged(value);
            }
        }
    }

    public bool DeathFlag
    {
        get
        {
            return deathFlag;
        }
    }

    protected virtual void Awake()
    {
        GameObject go = new GameObject(this.name + "target");
        this.center = go.transform;
        MeshRenderer mr = GetComponentInChildren<MeshRenderer>();
        if (mr)
        {
            this.center.position = mr.bounds.center;
        }
        else {
            this.center.position = this.GetComponentInChildren<Collider>().bounds.center;
        }
        go.transform.SetParent(this.transform);
    }

    protected virtual void OnEnable()
    {
        Health = maxHealth;
    }

    /// <summary>
    /// The &amp;&amp; binds before ||, so with friendFire on every hit lands. With it off, a hit
    /// lands only when the two bots' whoOwnsTheBot differ, so bots sharing an owner don't hurt each
    /// other.
    /// </summary>
    public virtual void GetHit(Bot owner, float damage)
    {
        if (!friendFire && whoOwnsTheBot != owner.whoOwnsTheBot || friendFire)
        {
            Health -= damage;
        }
    }
}
