/*
 * One tutorial step asset: text, a StepType, an animation clip, an audio clip and a stepClients
 * count.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Tutorial", menuName = "Pizza Maker/Tutorial", order = 4)]
public class TutorialStepSO : ScriptableObject
{
    [SerializeField] private string stepText;
    [SerializeField] private StepType stepType;
    [SerializeField] private AnimationClip stepAnimation;
    [SerializeField] private AudioClip audioClip;

    [Header("InGame")]
    [SerializeField] private int stepClients;

    public string StepText => stepText;
    public StepType StepType => stepType;
    public AnimationClip StepAnimation => stepAnimation;
    public AudioClip AudioClip => audioClip;
    public int StepClients => stepClients;
}
