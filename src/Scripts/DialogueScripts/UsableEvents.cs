namespace PixelCrushers.DialogueSystem
{
    /// <summary>
    /// Defines the delegate for the SelectedUsableObject event. 
    /// The event includes a reference to the Usable object that the
    /// player selected.
    /// </summary>
    public delegate void SelectedUsableObjectDelegate(Usable usable);

    /// <summary>
    /// Defines the delegate for the DeselectedUsableObject event. The event
    /// includes a reference to the Usable object that the player deselected.
    /// </summary>
    public delegate void DeselectedUsableObjectDelegate(Usable usable);
}
