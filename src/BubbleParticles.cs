/*
 * Scales the particle start-size range by a curve: Awake keeps the original min and max, and each
 * UpdateBubbles call multiplies those stored values by the curve's value at the input, so scaling
 * never compounds.
 */
using UnityEngine;

public class BubbleParticles : MonoBehaviour
{
    [SerializeField] private AnimationCurve animationCurve;
    
    private float curveValue;

    private ParticleSystem particles;

    private ParticleSystem.MainModule main;

    private Vector2 startSize;

    private ParticleSystem.MinMaxCurve minMaxCurve;

    private void Awake()
    {
        particles = GetComponent<ParticleSystem>();
        startSize.x = particles.main.startSize.constantMin;
        startSize.y = particles.main.startSize.constantMax;
    }

    internal void UpdateBubbles(float value)
    {
        curveValue = animationCurve.Evaluate(value);
        main = particles.main;
        main.startSize = new ParticleSystem.MinMaxCurve(startSize.x*curveValue, startSize.y * curveValue);
    }
}
