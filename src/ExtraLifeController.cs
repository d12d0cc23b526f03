/*
 * Pickup that, when the player touches it, grants a life through the GameManager, leaves a
 * particle effect at its position and destroys itself.
 */
using UnityEngine;

public class ExtraLifeController : MonoBehaviour
{
    private GameManager gameManager;
    public AudioClip yumSound;
    public GameObject particlesPrefab;

    void Start()
    {
        gameManager = GameObject.FindWithTag("GameController").GetComponent<GameManager>();
    }

    void OnTriggerEnter(Collider collider)
    {
        if(collider.gameObject.CompareTag("Player"))
        {
            gameManager.GainLife();
            Instantiate(particlesPrefab, transform.position, Quaternion.identity);
            Destroy(gameObject); // remove object
        }
    }
}
