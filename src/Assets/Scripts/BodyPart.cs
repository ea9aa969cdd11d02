/*
 * Records a limb joint's starting local rotation on Awake so it can be put back later, and tints
 * the limb cyan while hovered and white afterwards.
 */
using UnityEngine;

public class BodyPart : MonoBehaviour
{
    /// <summary>
    /// the joint that PlayerInput turns while posing
    /// </summary>
    public Transform JointTransform;

    public BodyPartRotation BodyPartRotation;

    MeshRenderer meshRenderer;
    Quaternion startRotation;

    void Awake()
    {
        // The search includes the part's own object, so a renderer on the part itself is the one
        // tinted.
        meshRenderer = GetComponentInChildren<MeshRenderer>();
        startRotation = JointTransform.localRotation;
    }

    /// <summary>
    /// called by PlayerInput.ResetLastBodyPart / ResetWholeBody
    /// </summary>
    public void ResetRotation()
    {
        JointTransform.localRotation = startRotation;
    }

    public void OnStartHovering()
    {
        meshRenderer.material.color = Color.cyan;
    }

    public void OnStopHovering()
    {
        meshRenderer.material.color = Color.white;
    }
}
