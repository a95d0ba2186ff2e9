using System;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Clase temp para eventos a los que llaman los animaciones del juego
/// </summary>
public class AnimaionEvents : MonoBehaviour
{
    /// <summary>
    /// The empty default handler lets FinishAnimation raise this with no subscribers.
    /// </summary>
    internal event Action OnFinishAnimation = () => { };

    public void FinishAnimation()
    {
        OnFinishAnimation();
    }
}
