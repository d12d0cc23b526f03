/*
 * Edible pickup placed one unit above its spawn point. When the player touches it, it adds its
 * weight through the GameManager, which resizes the player via the weight event. It then leaves
 * particles scaled to the player and destroys itself.
 */
using UnityEngine;

public class SnackController : MonoBehaviour
{
    private GameManager gameManager;
    public int weight = 1;
    public float calories = 0.05f;
    public AudioClip yumSound;
    public GameObject particlesPrefab;

    void Start()
    {
        gameManager = GameObject.FindWithTag("GameController").GetComponent<GameManager>();

        // Move up
        transform.position += Vector3.up;
    }

    void OnTriggerEnter(Collider collider)
    {
        if(collider.gameObject.CompareTag("Player"))
        {
            gameManager.GainWeight(weight);
            var particle = Instantiate(particlesPrefab, transform.position, Quaternion.identity);
            // The particles match the eater's current scale, so larger players produce larger
            // effects.
            particle.transform.localScale = collider.transform.localScale;
            Destroy(gameObject); // remove object
        }
    }
}
