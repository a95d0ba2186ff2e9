/*
 * Moves a wing toward a target with the inherited coroutine, stopping every coroutine when
 * disabled.
 */
using UnityEngine;

public class MoveChickenWing : MovementProduct {
    private void OnDisable() {
        StopAllCoroutines();
    }

    public void InitMoveChickenWing(Vector3 targetPosition) {
        StartCoroutine(MoveProduct(targetPosition));
    }
}
