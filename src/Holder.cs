using UnityEngine;

/// <summary>
/// A row of slots that products are parented to; a slot with no child is free.
/// </summary>
public class Holder : MonoBehaviour
{
    [SerializeField] private Transform[] holderElements;

    public Transform[] HolderElements { get { return holderElements; } }
}
