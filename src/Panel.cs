/*
 * Base for animated panels: Awake caches the required Animator, OnClickDisable fires the
 * "PanelOut" trigger, and OnDisablePanel hides the object only if it is active.
 */
using UnityEngine;

[RequireComponent (typeof (Animator))]
public class Panel : MonoBehaviour {

    protected Animator animator;

    virtual protected void Awake () {
        animator = GetComponent<Animator> ();
    }

    public void OnDisablePanel () {
        if (gameObject.activeInHierarchy) {
            gameObject.SetActive (false);
        }
    }

    public virtual void OnClickDisable () {
        animator.SetTrigger ("PanelOut");
    }
}
