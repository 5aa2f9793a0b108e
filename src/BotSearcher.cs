/*
 * Raises ReadyToAttack with the Bot on a collider tagged Player that stays inside this trigger. A
 * shot fires at most once per accumulated second of stay time.
 */
using UnityEngine;
using System;

public class BotSearcher : MonoBehaviour {

    public Action<Bot> ReadyToAttack;
    const string searchTag = "Player";

    const float intersectionTime = 1f;
    float currentIntersectionTime;
    private void OnTriggerStay(Collider other)
    {
        if(other.CompareTag(searchTag) &&( currentIntersectionTime > intersectionTime))
        {
            currentIntersectionTime = 0f;
            if(ReadyToAttack != null && other.gameObject.GetComponent<Bot>() != null)
                ReadyToAttack(other.gameObject.GetComponent<Bot>());
        }
        // The time accumulates on every call, whatever the collider, so several colliders staying
        // inside make it fill faster.
        currentIntersectionTime += Time.deltaTime;
    }
}
