/*
 * Tracks whether a prop being moved overlaps other Prop-tagged colliders and tints its mesh to
 * match: green when free, red when overlapping, white once placed, cyan while hovered. CanBePlaced
 * is true only while the overlap count is zero.
 */
using UnityEngine;

public class DetectCollision : MonoBehaviour
{ 
    MeshRenderer meshRenderer;
    bool hasBeenPlaced;
    /// <summary>
    /// Number of current overlaps with Prop-tagged colliders; it only changes while the object is
    /// not placed.
    /// </summary>
    int hittingColliders;

    public bool CanBePlaced
    {
        get
        {
            return hittingColliders == 0;
        }
    }

    void Awake()
    {
        // Reading material gives this renderer its own material instance, so the tint does not
        // change other objects that share the material.
        meshRenderer = GetComponentInChildren<MeshRenderer>();
        meshRenderer.material.color = Color.green;
    }

    void OnEnable()
    {
        hittingColliders = 0;
    }

    public void OnMoving()
    {
        hittingColliders = 0;
        hasBeenPlaced = false;
        meshRenderer.material.color = Color.green;
    }

    public void OnPlace()
    {
        hittingColliders = 0;
        // Once placed, trigger events are ignored, so the count stays zero until OnMoving.
        hasBeenPlaced = true;
        meshRenderer.material.color = Color.white;
    }

    public void OnStartHovering()
    {
        meshRenderer.material.color = Color.cyan;
    }

    public void OnStopHovering()
    {
        meshRenderer.material.color = Color.white;
    }

    void OnTriggerEnter(Collider other)
    {
        if (hasBeenPlaced)
            return;

        if(other.CompareTag("Prop"))
        {
            hittingColliders += 1;
            meshRenderer.material.color = Color.red;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (hasBeenPlaced)
            return;

        if (other.CompareTag("Prop"))
        {
            hittingColliders -= 1;
            if (hittingColliders == 0)
            {
                meshRenderer.material.color = Color.green;
            }
        }
    }
}
