using UnityEngine;

public class BodyBag : MonoBehaviour
{
    /// <summary>
    /// hits it takes to open the bag
    /// </summary>
    public int Health;

    int currentHealth;

    public void ResetHealth()
    {
        currentHealth = Health;
    }

    /// <summary>
    /// called by PlayerInput.HittingBodyBag -> true while the bag still holds
    /// </summary>
    public bool TakeDamage()
    {
        currentHealth--;

        return currentHealth > 0;
    }
}
