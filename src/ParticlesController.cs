/*
 * Death effect that respawns the player. On start, if the GameManager reports lives left, it waits
 * waitUntilRespawn seconds, spawns a new player at respawnLocation and hands it to the camera to
 * follow.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ParticlesController : MonoBehaviour
{
    public int waitUntilRespawn = 3;
    public GameObject playerPrefab;
    private CameraController cam;
    public Vector3 respawnLocation;

    void Start()
    {
        cam = GameObject.FindWithTag("MainCamera").GetComponent<CameraController>();
        // With no lives left no respawn is scheduled, and the effect stays without spawning
        // anyone.
        if(GameManager.GetLives() > 0)
        {
            StartCoroutine(RespawnPlayer());
        }
    }

    /// <summary>
    /// The camera is given the new instance before following resumes, because the old player object
    /// has already been destroyed.
    /// </summary>
    IEnumerator RespawnPlayer()
    {
        yield return new WaitForSeconds(waitUntilRespawn);
        GameObject instance = Instantiate(playerPrefab, respawnLocation, Quaternion.identity);
        cam.SetPlayer(instance);
        cam.followPlayer = true;
    }
}
