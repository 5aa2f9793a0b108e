/*
 * When the player's health reaches zero, eases the camera pivot toward the local position of
 * cameraWhenPlayerDie. The local positions are read once in Start.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(PlayerController))]
public class PlayerCameraController : MonoBehaviour
{
	public Transform cameraPivot;
	public Transform cameraWhenPlayerShooting;
    public Transform cameraWhenPlayerDie;

    Vector3 normalPivot;
    Vector3 playerShootingCameraPivot;
    Vector3 playerWhenDieCameraPivot;
    PlayerController player;
    Vector3 currentPivot;
    private bool block;

    private void Start()
    {
        normalPivot = cameraPivot.localPosition;
        currentPivot = normalPivot;
        playerShootingCameraPivot = cameraWhenPlayerShooting.localPosition;
        playerWhenDieCameraPivot = cameraWhenPlayerDie.localPosition;
        player = GetComponent<PlayerController>();
        block = false;
        player.HealthChanged += PlayerDie;
    }

    void OnDestroy()
    {
		StopAllCoroutines();
        // Unsubscribes so the PlayerController no longer calls into this destroyed component.
        player.HealthChanged -= PlayerDie;
    }

    private void PlayerDie(float healthVal)
    {
        // block stops later zero-health events from starting a second move.
        if (healthVal <=0 && !block)
        {
            block = true;
            StartCoroutine(ChangeCameraPivot());
        }
    }

    private IEnumerator ChangeCameraPivot()
    {
        for (int i = 0; i < 100; i++)
        {
            yield return null;
            // Uses unscaled time so the pivot still moves while timeScale is 0 or 0.5 after a
            // loss. Each frame covers a fraction of the remaining gap, so after 100 frames the
            // pivot may not have reached the target.
            cameraPivot.localPosition = Vector3.Lerp(cameraPivot.localPosition, playerWhenDieCameraPivot, Time.unscaledDeltaTime);
        }
	}
}
