using UnityEngine;

/// <summary>
/// Desactiva las animaciones del objeto donde se encuentra
/// </summary>
public class DisableAnimations : MonoBehaviour 
{
    /// <summary>
    /// Turns off the whole GameObject; DisableAnimator below stops only its Animator.
    /// </summary>
    public void DisableAnimation()
    {
        gameObject.SetActive(false);
    }

    public void DisableAnimator()
    {
        GetComponent<Animator>().enabled = false;
    }
}
